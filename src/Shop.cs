/*
 * Handles in-app purchases through OpenIAB on Google Play by mapping the product SKUs, starting
 * billing and reacting to billing events. When billing is available, it queries the inventory and
 * consumes any currency packs still owned. A successful purchase is checked by posting its receipt
 * to a server in a coroutine; the code then grants currency or the season unlock and updates the
 * on-screen count and purchase panel. An already-owned error or a successful restore grants the
 * season unlock if UserData does not yet record it.
 */
using UnityEngine;
using System.Collections;
using System;
using OnePF;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Must sit on an active GameObject, because its handlers are attached only while it is enabled and
/// the receipt check runs as its coroutine.
/// </summary>
public class Shop:MonoBehaviour
{
	//所有游戏内商品列表（解锁场景，充值点数）
	//包名
	public const string PACKAGE_NAME = "cn.com.dorbefen.tadpole";
	/// <summary>
	/// The numbers in these product IDs are not the amounts granted; purchaseSucceded sets those.
	/// </summary>
	public const string SKU_EPHEMERA200  = "cn.com.dorbefen.tadpole.c200";
	public const string SKU_EPHEMERA440  = "cn.com.dorbefen.tadpole.c440";
	public const string SKU_EPHEMERA1200  = "cn.com.dorbefen.tadpole.c1200";
	public const string SKU_EPHEMERA2600  = "cn.com.dorbefen.tadpole.c2600";
	public const string SKU_EPHEMERA7000  = "cn.com.dorbefen.tadpole.c7000";
	public const string SKU_EPHEMERA30000  = "cn.com.dorbefen.tadpole.c30000";
	//对后台进行验证
	public static string VerifyReceipt_URL = "http://www.zennono.com/game/gate/verifyReceipt.php";
	//解锁场景
	public const string SKU_SEASONSEASON = "cn.com.dorbefen.tadpole.season";
	// style
	public GUIStyle TEST;
	// messages
	private string msg1;
	private string msg2;
	private string msg3;
	private string msg4;
	private string msg5;
	private string msg6;
	private string msg7;
	private string msg8;
	private string msg9;
	private string msg10;
	private string msg11;
	private string msg12;
	private string msg13;
	private string msg14;
	private string msg15;
	private int gemCounts = 0;
	private string msg16;
	private string msg17;
	public Shop ()
	{
	}
	/// <summary>
	/// Handlers are attached on enable and detached on disable, so events raised while the
	/// component is disabled or destroyed never reach it.
	/// </summary>
	void OnEnable() {
		OpenIABEventManager.billingSupportedEvent += OnBillingSupported;
		OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupported;
		OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
		OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
		OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceded;
		OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
		OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceeded;
		OpenIABEventManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;
		OpenIABEventManager.transactionRestoredEvent += OnTransactionRestored;
		OpenIABEventManager.restoreSucceededEvent += OnRestoreSucceeded;
		OpenIABEventManager.restoreFailedEvent += OnRestoreFailed;
	}
	void OnDisable() {
		OpenIABEventManager.billingSupportedEvent -= OnBillingSupported;
		OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupported;
		OpenIABEventManager.queryInventorySucceededEvent -= OnQueryInventorySucceeded;
		OpenIABEventManager.queryInventoryFailedEvent -= OnQueryInventoryFailed;
		OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceded;
		OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;
		OpenIABEventManager.consumePurchaseSucceededEvent -= OnConsumePurchaseSucceeded;
		OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumePurchaseFailed;
		OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestored;
		OpenIABEventManager.restoreSucceededEvent -= OnRestoreSucceeded;
		OpenIABEventManager.restoreFailedEvent -= OnRestoreFailed;
	}


	void Start() {
		// map skus for different stores
		OpenIAB.mapSku(SKU_EPHEMERA200, OpenIAB_Android.STORE_GOOGLE, SKU_EPHEMERA200);
		OpenIAB.mapSku(SKU_EPHEMERA440, OpenIAB_Android.STORE_GOOGLE, SKU_EPHEMERA440);
		OpenIAB.mapSku(SKU_EPHEMERA1200, OpenIAB_Android.STORE_GOOGLE, SKU_EPHEMERA1200);
		OpenIAB.mapSku(SKU_EPHEMERA2600, OpenIAB_Android.STORE_GOOGLE, SKU_EPHEMERA2600);
		OpenIAB.mapSku(SKU_EPHEMERA7000, OpenIAB_Android.STORE_GOOGLE, SKU_EPHEMERA7000);
		OpenIAB.mapSku(SKU_EPHEMERA30000, OpenIAB_Android.STORE_GOOGLE, SKU_EPHEMERA30000);
		OpenIAB.mapSku(SKU_SEASONSEASON, OpenIAB_Android.STORE_GOOGLE, SKU_SEASONSEASON);
		
		Options options = new Options();
		// Inventory is not checked during init; OnBillingSupported starts the query instead.
		options.checkInventory = false;
		options.prefferedStoreNames = new string[]{OpenIAB_Android.STORE_GOOGLE};
		options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
		options.storeKeys = new Dictionary<string, string>{{OpenIAB_Android.STORE_GOOGLE, "YOUR_GOOGLE_PLAY_PUBLIC_KEY"}};
		options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;

		OpenIAB.init(options);
	}

	// Billing supported event handler
	void OnBillingSupported() {
		msg12 = "Billing is supported";
		// The season SKU is queried but not consumed afterwards, so a bought unlock stays owned
		// and can be restored.
		OpenIAB.queryInventory(new string[] {SKU_EPHEMERA200, SKU_EPHEMERA440, SKU_EPHEMERA1200, SKU_EPHEMERA2600, SKU_EPHEMERA7000, SKU_EPHEMERA30000, SKU_SEASONSEASON});
	}

	// Billing not supported event handler
	void OnBillingNotSupported(string error) {
	}

	bool VerifyDeveloperPayload(string developerPayload) {
				return true;
	}

	// Inventory query succeeded event handler
	void OnQueryInventorySucceeded(Inventory inventory) {
		msg2 = "Query inventory succeeded: " + inventory.ToString();
		// Consuming leftover currency purchases lets them be bought again. The season SKU is left
		// out of these calls.
		OnQueryInventorySucceededConsume(inventory, SKU_EPHEMERA200);
		OnQueryInventorySucceededConsume(inventory, SKU_EPHEMERA440);
		OnQueryInventorySucceededConsume(inventory, SKU_EPHEMERA1200);
		OnQueryInventorySucceededConsume(inventory, SKU_EPHEMERA2600);
		OnQueryInventorySucceededConsume(inventory, SKU_EPHEMERA7000);
		OnQueryInventorySucceededConsume(inventory, SKU_EPHEMERA30000);
		
}

	void OnQueryInventorySucceededConsume(Inventory inventory,string sku){
		Purchase purchase = inventory.GetPurchase (sku);
		
		// Consumes only when the inventory holds a purchase for this SKU.
		if (purchase != null&&VerifyDeveloperPayload(purchase .DeveloperPayload)){
			OpenIAB.consumeProduct(inventory.GetPurchase (sku));
		}
	}

	// Inventory query failed event handler
	void OnQueryInventoryFailed(string error) {
		msg3 = "Query inventory failed: " + error;
	}

	private IEnumerator verifyReceipt(Purchase purchase) {
		WWWForm form = new WWWForm ();
		// The form carries the user, the store signature and the original purchase JSON, so the
		// server can check the receipt against the package name.
		form.AddField ("userid", Singleton<UserData>.Instance.UserId);  
		form.AddField ("nickname", Singleton<UserData>.Instance.NickName);
		form.AddField ("store-type", "GooglePlay" );
		form.AddField ("signature-data", purchase.Signature);
		form.AddField ("purchase-data", purchase.OriginalJson);
		form.AddField ("package-name", PACKAGE_NAME);
		WWW w = new WWW (VerifyReceipt_URL, form);
		// Yields until the request finishes, so the grant below happens at least a frame after the
		// purchase event.
		yield return w;
		bool isVerify = false;
		if (string.IsNullOrEmpty (w.error)){
			msg1 = w.text;
			Debug.Log("verifyReceipt return:"+w.text);
			try{
				JsonData jd = JsonMapper.ToObject (w.text);
				// A JSON reply whose status field parses to 0 marks the receipt as verified. A
				// parsed reply without that field, or with another status, goes to
				// OnPurchaseFailed.
				if(jd.Keys.Contains("status")&&int.Parse(jd["status"].ToString ())==0){
					isVerify=true;
				}
			}catch{
				isVerify=true;
			}
		
		}else{
			isVerify =true;
		}
		//isVerify :  true:success , false:fail
		if (!isVerify) {
			OnPurchaseFailed(-1,"verify receipt false");
		}else{
			purchaseSucceded (purchase);
		}
	}
	private void purchaseSucceded (Purchase purchase){

		// Amounts are fixed per SKU here; for example, SKU_EPHEMERA1200 grants 1100. Unknown SKUs
		// grant nothing.
		switch (purchase.Sku) {
			case SKU_EPHEMERA200:
				SucceHuiDiao(purchase,200);
				break;
			case SKU_EPHEMERA440:
				SucceHuiDiao(purchase,440);
				break;
			case SKU_EPHEMERA1200:
				SucceHuiDiao(purchase,1100);
				break;
			case SKU_EPHEMERA2600:
				SucceHuiDiao(purchase,2300);
				break;
			case SKU_EPHEMERA7000:
				SucceHuiDiao(purchase,5800);
				break;
			case SKU_EPHEMERA30000:
				SucceHuiDiao(purchase,24000);
				break;
			case SKU_SEASONSEASON:
				SucceUnlockScene();
				break;
				
			default:
				msg5 = "Unknown SKU:";
				break;
		}
		
	}
	private void SucceUnlockScene(){
		// The season unlock also grants 500 currency and flags the compensation as given. It then
		// swaps the unlock button for the lock display and shows the success panel.
		Singleton<UserData>.Instance.IsCompensationPoint = true;
		Singleton<UserData>.Instance.IsUnlockSeason = true;
		Singleton<UserData>.Instance.EphemeraCount += 500;
		TDGAVirtualCurrency.OnReward(500,"赠送500浮游");
		// GameObject.Find returns only active objects, so these UI objects must be active in the
		// scene or the chained calls throw.
		GameObject.Find("ephemeraCount").GetComponent<UILabel>().text = 
			Singleton<UserData>.Instance.EphemeraCount.ToString();
		GameObject.Find("Bu_UnlockBg").transform.FindChild("Bu_UnlockScene").gameObject.SetActive (false);
		GameObject.Find("Bu_UnlockBg").transform.FindChild("Bu_lock").gameObject.SetActive (true);
		GameObject panel = GameObject.Find ("UIPurchaseSituation").gameObject;
		panel.transform.FindChild("buying_now").gameObject.SetActive (false);
		panel.transform.FindChild("buy_Succes").gameObject.SetActive (true);
	}
	// Purchase succeeded event handler
	void OnPurchaseSucceded(Purchase purchase) {
		msg4 = "Purchase succeded: " + purchase.ToString();
		if(!VerifyDeveloperPayload(purchase.DeveloperPayload)){
			return;
		}
		// Currency is granted only after the receipt coroutine finishes, not in this handler.
		StartCoroutine (verifyReceipt (purchase));

	}
	private void SucceHuiDiao(Purchase purchase , int EphemeraCount){
		// The purchase is consumed before currency is added so that the same pack can be bought
		// again.
		OpenIAB.consumeProduct(purchase);
		Singleton<UserData>.Instance.EphemeraCount += EphemeraCount;
		GameObject.Find("ephemeraCount").GetComponent<UILabel>().text = 
			Singleton<UserData>.Instance.EphemeraCount.ToString();
		GameObject panel = GameObject.Find ("UIPurchaseSituation").gameObject;
		panel.transform.FindChild("buying_now").gameObject.SetActive (false);
		panel.transform.FindChild("buy_Succes").gameObject.SetActive (true);
	}
	// Purchase failed event handler
	void OnPurchaseFailed(int errorCode, string error) {
		//7: item already owned
		if(errorCode==7){
						// Error 7 means the item is already owned. The season SKU is the one
						// product never consumed in this class, so this case is treated as a
						// season unlock unless UserData already records one.
						if(Singleton<UserData>.Instance.IsUnlockSeason){
							return;
						}
						//设置解锁
						SucceUnlockScene();
		}else{
			// Any other error replaces the in-progress panel with the failure panel.
			GameObject panel = GameObject.Find ("UIPurchaseSituation").gameObject;
			panel.transform.FindChild("buying_now").gameObject.SetActive (false);
			panel.transform.FindChild("buy_Failed").gameObject.SetActive (true);
		}
		
	}

	// Consume purchase succeeded handler
	void OnConsumePurchaseSucceeded(Purchase purchase) {
		
	}

	// Consume purchase failed handler
	void OnConsumePurchaseFailed(string error) {
		msg8 = "Consume purchase failed: " + error;
	}

	// Transaction restored handler
	void OnTransactionRestored(string sku) {
		msg9 = "Transaction restored: " + sku;
	}

	// Restoring transactions finished successfully handler
	void OnRestoreSucceeded() {
		msg10 = "Transactions restored successfully";
		//是否 已经 购买 过解锁场景
		if(Singleton<UserData>.Instance.IsUnlockSeason){
			return;
		}
		//补偿 500 个 点数
		Singleton<UserData>.Instance.IsUnlockSeason = true;
		Singleton<UserData>.Instance.IsCompensationPoint = true;
		Singleton<UserData>.Instance.EphemeraCount += 500;
		GameObject.Find("ephemeraCount").GetComponent<UILabel>().text = 
			Singleton<UserData>.Instance.EphemeraCount.ToString();
		GameObject.Find("Bu_UnlockBg").transform.FindChild("Bu_UnlockScene").gameObject.SetActive (false);
		GameObject.Find("Bu_UnlockBg").transform.FindChild("Bu_lock").gameObject.SetActive (true);
	}

	// Restoring transactions failed handler
	void OnRestoreFailed(string error) {
		msg11 = "Transaction restore failed: " + error;
	}
}
