/*
 * Wraps in-app billing for five coin packs and a donation. Initialize subscribes to the billing
 * events and maps every product id to itself on the Android and iOS stores, then starts billing.
 * The billingSupported callback is the only place that marks the wrapper ready. A purchase runs
 * from purchaseProduct to the purchase-succeeded event, which consumes the product. The
 * consume-succeeded event then grants coins, hides ads, and for the donation saves the profile.
 * Inventory queries cache the last non-null inventory, which Consume and CheckExists read.
 */
using UnityEngine; 
using System.Collections.Generic; 
using OnePF; 
 
public class OpenIABJam: MonoBehaviour 
{ 
	public bool debugMode = false;
	private bool _isInitialized = false; 
	/// <summary>
	/// Null until a query succeeds, so Consume does nothing and CheckExists returns false before
	/// then.
	/// </summary>
	private Inventory _inventory; 
	 
    public const string coinVerySmall = "coin_pack_very_small_1_0";
    public const string coinSmall = "coin_pack_small_1_0";
    public const string coinMedium = "coin_pack_medium_1_0";
    public const string coinLarge = "coin_pack_large_1_0";
    public const string coinVeryLarge = "coin_pack_very_large_1_0";
    public const string donate = "donate_1_0";
    
    /// <summary>
    /// Holds only the payload of the most recent Purchase call, and is overwritten each time.
    /// </summary>
    private string payload;
	
	private void OnEnable() 
	{ 
	} 
	 
	private void OnDisable()
	{ 
	} 
	 
	public bool IsInitialized() 
	{ 
		return _isInitialized; 
	} 
	 
	public void Initialize() 
	{ 
		// Removing every handler before adding it again keeps repeated Initialize calls from
		// registering duplicates.
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent; 
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent; 
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent; 
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent; 
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent; 
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent; 
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent; 
		OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent; 
		 
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent; 
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent; 
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent; 
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent; 
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent; 
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent; 
		OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent; 
		OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent; 
		 
		// _isInitialized only becomes true once billingSupportedEvent fires. If init throws, the
		// exception is logged and the flag stays false, so later Initialize calls try again.
		if (!_isInitialized) 
		{ 
			try 
			{ 
				OpenIAB.mapSku(coinVerySmall, OpenIAB_Android.STORE_GOOGLE, coinVerySmall);
				OpenIAB.mapSku(coinSmall, OpenIAB_Android.STORE_GOOGLE, coinSmall);
				OpenIAB.mapSku(coinMedium, OpenIAB_Android.STORE_GOOGLE, coinMedium);
				OpenIAB.mapSku(coinLarge, OpenIAB_Android.STORE_GOOGLE, coinLarge);
				OpenIAB.mapSku(coinVeryLarge, OpenIAB_Android.STORE_GOOGLE, coinVeryLarge);
				OpenIAB.mapSku(donate, OpenIAB_Android.STORE_GOOGLE, donate);
				
				OpenIAB.mapSku(coinVerySmall, OpenIAB_Android.STORE_AMAZON, coinVerySmall);
				OpenIAB.mapSku(coinSmall, OpenIAB_Android.STORE_AMAZON, coinSmall);
				OpenIAB.mapSku(coinMedium, OpenIAB_Android.STORE_AMAZON, coinMedium);
				OpenIAB.mapSku(coinLarge, OpenIAB_Android.STORE_AMAZON, coinLarge);
				OpenIAB.mapSku(coinVeryLarge, OpenIAB_Android.STORE_AMAZON, coinVeryLarge);
				OpenIAB.mapSku(donate, OpenIAB_Android.STORE_AMAZON, donate);
				
				OpenIAB.mapSku(coinVerySmall, OpenIAB_iOS.STORE, coinVerySmall);
				OpenIAB.mapSku(coinSmall, OpenIAB_iOS.STORE, coinSmall);
				OpenIAB.mapSku(coinMedium, OpenIAB_iOS.STORE, coinMedium);
				OpenIAB.mapSku(coinLarge, OpenIAB_iOS.STORE, coinLarge);
				OpenIAB.mapSku(coinVeryLarge, OpenIAB_iOS.STORE, coinVeryLarge);
				OpenIAB.mapSku(donate, OpenIAB_iOS.STORE, donate);
				
				
				string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
				
				Options options = new Options {
        			checkInventoryTimeoutMs = 20000,
        			discoveryTimeoutMs = 10000,
        			checkInventory = false,
        			verifyMode = OptionsVerifyMode.VERIFY_SKIP,
        			prefferedStoreNames = new[] { OpenIAB_Android.STORE_GOOGLE, OpenIAB_Android.STORE_AMAZON, OpenIAB_iOS.STORE },
        			availableStoreNames = new[] { OpenIAB_Android.STORE_GOOGLE, OpenIAB_Android.STORE_AMAZON, OpenIAB_iOS.STORE },

        			storeKeys = new Dictionary<string, string> { 
						{ OpenIAB_Android.STORE_GOOGLE, key}
					}, // tells to OpenIAB where to search for keys

        			storeSearchStrategy = SearchStrategy.INSTALLER   // describes how OpenIAB looks for the appropriate store
				};
				OpenIAB.init(options); 
			} 
			catch(System.Exception e) 
			{
				Debug.LogError(e);
			} 
		} 
	}
	
	public void Purchase(string SKU)
	{ 
		payload = GeneratePayload(SKU);
		
		// Before billing reports support, the request is dropped without any callback.
		if (_isInitialized) 
		{ 
			OpenIAB.purchaseProduct(SKU, payload); 
		} 
	}
	
	public void Consume(string SKU)
	{ 
		if(_inventory != null && _inventory.HasPurchase(SKU))
		{ 
			OpenIAB.consumeProduct(_inventory.GetPurchase(SKU)); 
		} 
	}
	
	public bool CheckExists(string SKU)
	{
		if(_inventory != null)
		{
			return _inventory.HasPurchase(SKU);
		}
		else
		{
			return false;	
		}
	}
	
	public void QueryInventory(string[] SKUs)
	{
		OpenIAB.queryInventory(SKUs);
	}
	
	private void billingSupportedEvent() 
	{ 
		_isInitialized = true; 
		
		if(debugMode)
			Debug.Log("billingSupportedEvent"); 
	} 
	 
	private void billingNotSupportedEvent( string error ) 
	{ 
		if(debugMode)
			Debug.Log("billingNotSupportedEvent: " + error); 
	} 
	 
	private void queryInventorySucceededEvent( Inventory inventory ) 
	{ 
		if(debugMode)
			Debug.Log("queryInventorySucceededEvent: " + inventory); 
		
		if(inventory != null)
		{
			_inventory = inventory;
		}
	} 
	 
	private void queryInventoryFailedEvent( string error ) 
	{ 
		if(debugMode)
			Debug.Log("queryInventoryFailedEvent: " + error); 
	} 
	 
	private void purchaseSucceededEvent( Purchase purchase ) 
	{ 
		if(debugMode)
			Debug.Log("purchaseSucceededEvent: " + purchase); 
		
		if(!VerifyDeveloperPayload(purchase.DeveloperPayload))
			return;
		
		// Every known product is consumed at once, so coins are granted only in the consume
		// callback. An unknown id is logged and left unconsumed.
		switch(purchase.Sku)
		{
			case coinVerySmall:
				OpenIAB.consumeProduct(purchase);
				break;
			case coinSmall:
				OpenIAB.consumeProduct(purchase);
				break;
			case coinMedium:
				OpenIAB.consumeProduct(purchase);
				break;
			case coinLarge:
				OpenIAB.consumeProduct(purchase);
				break;
			case coinVeryLarge:
				OpenIAB.consumeProduct(purchase);
				break;
			case donate:
				OpenIAB.consumeProduct(purchase);
				break;
			default:
				Debug.LogWarning("UnknownSKU:" + purchase.Sku);
				break;
		}
	}
	 
	private void purchaseFailedEvent( int errorCode, string errorMessage ) 
	{ 
		if(debugMode)
			Debug.Log("purchaseFailedEvent: " + errorMessage); 
	} 
	 
	private void consumePurchaseSucceededEvent( Purchase purchase ) 
	{ 
		if(debugMode)
			Debug.Log("consumePurchaseSucceededEvent: " + purchase); 
		
		
		if(!VerifyDeveloperPayload(purchase.DeveloperPayload))
			return;
		
		// Coin packs add 50,000, 100,000, 200,000, 500,000 or 1,000,000 coins. Every product also
		// turns ads off.
		switch(purchase.Sku)
		{
			case coinVerySmall:
			GameCore.core.profile.hideAds = true;
			GameCore.core.AdjustCoins(50000);
				break;
			case coinSmall:
				GameCore.core.profile.hideAds = true;
				GameCore.core.AdjustCoins(100000);
				break;
			case coinMedium:
				GameCore.core.profile.hideAds = true;
				GameCore.core.AdjustCoins(200000);
				break;
			case coinLarge:
				GameCore.core.profile.hideAds = true;
				GameCore.core.AdjustCoins(500000);
				break;
			case coinVeryLarge:
				GameCore.core.profile.hideAds = true;
				GameCore.core.AdjustCoins(1000000);
				break;

			case donate:
				GameCore.core.profile.hideAds = true;
				// Only this branch saves the profile here, because it changes nothing but the ad
				// flag.
				ProfileLoader.Save(GameCore.core.profile);
				break;

			default:
				Debug.LogWarning("UnknownSKU:" + purchase.Sku);
				break;
		}
	}
	 
	private void consumePurchaseFailedEvent( string error ) 
	{ 
		if(debugMode)
			Debug.Log("consumePurchaseFailedEvent: " + error); 
	} 
	
	private bool VerifyDeveloperPayload(string PurchasePayload)
	{
		return true;
	}
	
	private string GeneratePayload(string SKU)
	{
		string glyphs = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
    	// Unity's integer Range with equal bounds returns that bound, so the payload is always 32
    	// characters.
    	int charAmount = UnityEngine.Random.Range(32, 32);
  		string payload = "";
  		for(int i=0; i<charAmount; i++)
        	payload += glyphs[UnityEngine.Random.Range(0,glyphs.Length - 1)];
		
		return payload;
	}
} 
