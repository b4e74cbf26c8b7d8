// Stand-in for the OpenIAB billing plugin (OnePF): billing is supported and the inventory is empty; every purchase
// answers failed, as nothing is paid here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
	/// <summary>
	/// Mimics OpenIAB's static API. OpenIAB keeps a sku map, a bound flag and an inventory, and
	/// answers each call at once by raising the matching static event of OpenIABEventManager.
	/// </summary>
	public enum OptionsVerifyMode { VERIFY_EVERYTHING = 0, VERIFY_SKIP = 1, VERIFY_ONLY_KNOWN = 2 }

	public enum SearchStrategy { INSTALLER = 0, BEST_FIT = 1, INSTALLER_THEN_BEST_FIT = 2 }

	public class Options
	{
		public int checkInventoryTimeoutMs;
		public int discoveryTimeoutMs;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public string[] prefferedStoreNames;
		public string[] availableStoreNames;
		public Dictionary<string, string> storeKeys;
		public SearchStrategy storeSearchStrategy;
	}

	public class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
		public const string STORE_AMAZON = "com.amazon.apps";
	}

	public class OpenIAB_iOS
	{
		public const string STORE = "appstore";
	}

	public class Purchase
	{
		public string Sku;
		public string DeveloperPayload;

		public override string ToString() { return "Purchase " + Sku; }
	}

	public class Inventory
	{
		internal Dictionary<string, Purchase> purchases = new Dictionary<string, Purchase>();

		public bool HasPurchase(string sku) { return purchases.ContainsKey(sku); }

		public Purchase GetPurchase(string sku)
		{
			Purchase purchase;
			return purchases.TryGetValue(sku, out purchase) ? purchase : null;
		}

		public override string ToString() { return "Inventory of " + purchases.Count; }
	}

	public class OpenIABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
		internal static void BillingNotSupported(string error) { if (billingNotSupportedEvent != null) billingNotSupportedEvent(error); }
		internal static void InventoryQueried(Inventory inventory) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(inventory); }
		internal static void InventoryFailed(string error) { if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error); }
		internal static void PurchaseFailed(int code, string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(code, error); }
		internal static void ConsumeSucceeded(Purchase purchase) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase); }
		internal static void ConsumeFailed(string error) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
		internal static void PurchaseSucceeded(Purchase purchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }
	}

	public class OpenIAB
	{
		// store -> store sku -> sku
		static Dictionary<string, Dictionary<string, string>> skus = new Dictionary<string, Dictionary<string, string>>();
		static Inventory inventory = new Inventory();
		static bool bound;

		public static void mapSku(string sku, string storeName, string storeSku)
		{
			if (!skus.ContainsKey(storeName)) skus[storeName] = new Dictionary<string, string>();
			skus[storeName][storeSku] = sku;
		}

		/// <summary>
		/// Unlike OpenIAB, which binds to a store and reports later, this marks the service bound
		/// and raises billingSupportedEvent before returning, whatever the options hold. It reads
		/// the first preferred store name, so that array must hold at least one.
		/// </summary>
		public static void init(Options options)
		{
			bound = true;
			Engine.Print("Billing: connected to " + options.prefferedStoreNames[0]);
			OpenIABEventManager.BillingSupported();
		}

		public static void unbindService()
		{
			if (!bound) return;
			bound = false;
			Engine.Print("Billing: disconnected");
		}

		static bool Known(string sku)
		{
			foreach (Dictionary<string, string> store in skus.Values)
				if (store.ContainsValue(sku)) return true;
			return false;
		}

		// nothing is paid here: the store answers that the purchase failed
		public static void purchaseProduct(string sku, string developerPayload)
		{
			if (!bound) { OpenIABEventManager.PurchaseFailed(-1001, "Billing service is not connected"); return; }
			if (!Known(sku)) { OpenIABEventManager.PurchaseFailed(-1006, "Unknown sku " + sku); return; }
			Engine.Print("Billing: purchase of " + sku + " not paid");
			OpenIABEventManager.PurchaseFailed(-1005, "Purchase of " + sku + " was not paid");
		}

		public static void consumeProduct(Purchase purchase)
		{
			if (purchase == null || !inventory.purchases.Remove(purchase.Sku)) { OpenIABEventManager.ConsumeFailed("Item not owned"); return; }
			OpenIABEventManager.ConsumeSucceeded(purchase);
		}

		public static void queryInventory(string[] inAppSkus)
		{
			if (!bound) { OpenIABEventManager.InventoryFailed("Billing service is not connected"); return; }
			OpenIABEventManager.InventoryQueried(inventory);
		}
	}
}
