// Plain stand-ins for the services the game talks to, which are not rebuilt here: the Facebook SDK
// (Facebook.Unity), OnePF's OpenIAB billing (OnePF) and TalkingData analytics. Each call is logged.
// The billing stand-in answers UNPAID: only a test's own call may answer a purchase as paid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		/// <summary>
		/// The callback runs at once inside Init, while the Facebook SDK calls it only after its
		/// asynchronous initialisation has finished.
		/// </summary>
		public static void Init(InitDelegate onInitComplete = null)
		{
			Engine.Log("FB.Init");
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		/// <summary>
		/// Only the link and title are logged; the description and photo are ignored and no share
		/// dialog opens, unlike the Facebook SDK, whose ShareLink opens one.
		/// </summary>
		public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "", Uri photoURL = null)
		{
			Engine.Log("FB.ShareLink " + contentURL + " \"" + contentTitle + "\"");
		}
	}
}

namespace OnePF
{
	public enum OptionsVerifyMode { VERIFY_EVERYTHING }
	public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public class Options
	{
		public bool checkInventory;
		public string[] prefferedStoreNames;
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys;
		public SearchStrategy storeSearchStrategy;
	}

	public class Purchase
	{
		public string Sku;
		public string DeveloperPayload = "";
		public string Signature = "";
		public string OriginalJson = "";
		public override string ToString() { return "Purchase " + Sku; }
	}

	public class Inventory
	{
		readonly Dictionary<string, Purchase> purchases = new Dictionary<string, Purchase>();
		public Purchase GetPurchase(string sku) { Purchase p; return purchases.TryGetValue(sku, out p) ? p : null; }
		public override string ToString() { return "Inventory (" + purchases.Count + " purchases)"; }
	}

	public static class OpenIABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;
		public static event Action<string> transactionRestoredEvent;
		public static event Action restoreSucceededEvent;
		public static event Action<string> restoreFailedEvent;

		internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
		internal static void InventoryQueried() { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(new Inventory()); }
		internal static void Consumed(Purchase p) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); }

		/// <summary>The store's answer to a purchase, delivered on the next frame.</summary>
		public static void PurchaseFailed(int errorCode, string error)
		{
			Engine.Post(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(errorCode, error); });
		}

		/// <summary>For a test's own call only: the store answers the purchase of this SKU as paid.</summary>
		public static void PurchaseSucceeded(string sku)
		{
			Engine.Post(() => { if (purchaseSucceededEvent != null) purchaseSucceededEvent(new Purchase { Sku = sku }); });
		}

		/// <summary>For a test's own call only: the store restores an earlier purchase.</summary>
		public static void RestoreSucceeded()
		{
			Engine.Post(() => { if (restoreSucceededEvent != null) restoreSucceededEvent(); });
		}
	}

	/// <summary>No store here: billing is supported, the inventory is empty and every purchase ends unpaid.</summary>
	public static class OpenIAB
	{
		/// <summary>
		/// Empty body: no SKU mapping is kept, unlike OpenIAB, which records the store SKU to use
		/// for each store.
		/// </summary>
		public static void mapSku(string sku, string storeName, string storeSku) { }

		public static void init(Options options)
		{
			Engine.Log("OpenIAB.init " + string.Join(",", options.prefferedStoreNames));
			Engine.Post(OpenIABEventManager.BillingSupported);
		}

		public static void queryInventory(string[] skus)
		{
			Engine.Log("OpenIAB.queryInventory " + skus.Length + " skus");
			Engine.Post(OpenIABEventManager.InventoryQueried);
		}

		public static void consumeProduct(Purchase purchase)
		{
			Engine.Log("OpenIAB.consumeProduct " + purchase.Sku);
			Engine.Post(() => OpenIABEventManager.Consumed(purchase));
		}

		/// <summary>
		/// No store is contacted: every purchase is answered as failed with code 6, whereas OpenIAB
		/// starts the store's purchase flow.
		/// </summary>
		public static void purchaseProduct(string sku, string developerPayload = "")
		{
			Engine.Log("OpenIAB.purchaseProduct " + sku + ": unpaid");
			OpenIABEventManager.PurchaseFailed(6, "Unable to buy item (response: 6:Error)");
		}
	}
}

public static class TalkingDataGA
{
	public static void OnStart(string appId, string channelId) { Engine.Log("TalkingData OnStart " + channelId); }
	public static void OnEnd() { Engine.Log("TalkingData OnEnd"); }

	public static void OnEvent(string actionId, Dictionary<string, object> parameters)
	{
		Engine.Log("TalkingData OnEvent " + actionId + " " + string.Join(",", parameters.Select(p => p.Key + "=" + p.Value)));
	}
}

public class TDGAAccount
{
	public static TDGAAccount SetAccount(string accountId)
	{
		Engine.Log("TalkingData SetAccount " + accountId);
		return new TDGAAccount();
	}

	public void SetAccountName(string accountName) { Engine.Log("TalkingData SetAccountName " + accountName); }
}

public static class TDGAMission
{
	public static void OnBegin(string missionId) { Engine.Log("TalkingData Mission OnBegin " + missionId); }
	public static void OnCompleted(string missionId) { Engine.Log("TalkingData Mission OnCompleted " + missionId); }
}

public static class TDGAVirtualCurrency
{
	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
	{
		Engine.Log("TalkingData OnChargeRequest " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " " + virtualCurrencyAmount + " " + paymentType);
	}

	public static void OnReward(double virtualCurrencyAmount, string reason)
	{
		Engine.Log("TalkingData OnReward " + virtualCurrencyAmount + " " + reason);
	}
}

public static class TDGAItem
{
	public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
	{
		Engine.Log("TalkingData OnPurchase " + item + " " + itemNumber + " " + priceInVirtualCurrency);
	}
}
