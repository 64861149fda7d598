// Test driver: the example host plus the test's own answers from the billing stand-in, which no start or
// setting of the example can give: "paid SKU", "failed CODE", "restore", and the role bought ("bought", the SDK's
// callback for the selected role). Arguments: rank URL, receipt URL.
using System;
using OnePF;
using UnityEngine;

public static class Driver
{
	public static void Main(string[] args)
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		Scenes.RankUrl = args[0];
		Shop.VerifyReceipt_URL = args[1];
		Scenes.Register();
		Engine.LoadScene("Start");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(' ');
			if (w[0] == "paid") OpenIABEventManager.PurchaseSucceeded(w[1]);
			else if (w[0] == "failed") OpenIABEventManager.PurchaseFailed(int.Parse(w[1]), "test");
			else if (w[0] == "restore") OpenIABEventManager.RestoreSucceeded();
			else if (w[0] == "bought") UIManager.instance.OnBuySucceed(Singleton<PurchaseManager>.Instance.getPurchaseItem(GlobalManager.GloSelectedRoleId, PurchaseItemType.Role));
			else Program.Exec(line);
		}
		Engine.DestroyAll();
	}
}
