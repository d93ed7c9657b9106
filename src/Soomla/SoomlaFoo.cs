/*
 * Registers in-app purchases with the Soomla store and reacts to them. SoomlaFoo.Start builds a
 * SoomlaTest from its purchaseIDs array, passes it to SoomlaStore.Initialize, then subscribes to
 * the store events. SoomlaTest wraps each ID as a lifetime good bought through the market and
 * exposes them through GetGoods, with no currencies, packs or categories. Purchase callbacks map
 * IDs by position: the first removes ads, and the second and third send unlock messages to the
 * MenuController object.
 */
using UnityEngine;
using System.Collections.Generic;
  
  namespace Soomla {
  	
  	public class SoomlaTest : Soomla.Store.IStoreAssets {
  		
  		/** Static Members **/
  		
  		public static Soomla.Store.VirtualGood[] goods;  
  		
  		/** Constructor **/

  		public SoomlaTest(string[] purchases) {

  			goods = new Soomla.Store.VirtualGood[purchases.Length];
			for (int i=0;i<purchases.Length;i++)
			{
  				// Every good gets the same display name and description; only the product ID, used
  				// as both item ID and market ID, differs.
  				goods[i] = new Soomla.Store.LifetimeVG(
  					                          "No Ads",                                       // name
  					                          "Test purchase of MANAGED item.",      // description    
  					                          purchases[i],                              // product id
											new Soomla.Store.PurchaseWithMarket(new Soomla.Store.MarketItem(purchases[i], Soomla.Store.MarketItem.Consumable.CONSUMABLE, 0.99))		 // purchase type 
  				                        );
				Debug.Log("purchaseID:" + purchases[i]);
			}
			Debug.Log("Constructor Ends ..!");
			Debug.Log("Soomla Test Num of Purchase items in Goods Array- "+goods.Length);
  		}
  		
  		/** IStoreAssets Methods **/
  		
  		public int GetVersion() {
  			return 0;
  		}
  		
  		public Soomla.Store.VirtualCurrency[] GetCurrencies() {
  			return new Soomla.Store.VirtualCurrency[]{};
  		}
  		
  		public Soomla.Store.VirtualCurrencyPack[] GetCurrencyPacks() {
  			return new Soomla.Store.VirtualCurrencyPack[]{};
  		}
  		
  		public Soomla.Store.VirtualCategory[] GetCategories() {
  			return new Soomla.Store.VirtualCategory[]{};
  		}

  		public Soomla.Store.VirtualGood[] GetGoods() {
			Debug.Log("Get Goods call !");
  			return goods;
  		}
  		
  	}
  }
public class SoomlaFoo : MonoBehaviour {

	public string[] purchaseIDs;

	/// <summary>
	/// Accumulates event text without separators; it is only written within this class.
	/// </summary>
	private string eventLog = "<nothing>";
	
	// Use this for initialization
	void Start () {
		// purchaseIDs must be set on the component before Start, since its length sizes the goods
		// array.
		Debug.Log("Initialize Soomla Foo Purchase Items No-"+purchaseIDs.Length);
		Soomla.Store.SoomlaStore.Initialize(new Soomla.SoomlaTest(purchaseIDs));
		Soomla.Store.StoreEvents.OnMarketPurchaseStarted += OnMarketPurchaseStarted;
		Soomla.Store.StoreEvents.OnMarketPurchase += OnMarketPurchase;
		Soomla.Store.StoreEvents.OnItemPurchaseStarted += OnItemPurchaseStarted;
		Soomla.Store.StoreEvents.OnItemPurchased += OnItemPurchased;
		Soomla.Store.StoreEvents.OnUnexpectedErrorInStore += OnUnexpectedErrorInStore;
	}

	public void OnMarketPurchaseStarted(Soomla.Store.PurchasableVirtualItem pvi) {
		Debug.Log("OnMarketPurchaseStarted: " + pvi.ItemId);
		eventLog += "OnMarketPurchaseStarted: " + pvi.ItemId;
	}

	public void OnItemPurchaseStarted(Soomla.Store.PurchasableVirtualItem pvi) {
		Debug.Log("OnItemPurchaseStarted: " + pvi.ItemId);
		eventLog += "OnItemPurchaseStarted: " + pvi.ItemId;
	}

	public void OnMarketPurchase(Soomla.Store.PurchasableVirtualItem pvi, string item, Dictionary<string, string> parameters) {
		Debug.Log("OnMarketPurchase: " + pvi.ItemId);
		// The first ID stores the remove-ads flag that GameLogic and SceneAds check before ShowAd,
		// and hides the banner at once. An ID that does not match the first is compared with the
		// second and third, so the array needs at least three entries.
		if(pvi.ItemId == purchaseIDs[0])
		{
			Debug.Log("Test Purchased Successfully !");
			//Remove Ads !
			
			PlayerPrefsX.SetBool("dinoattack_remove_ads",true);
			ConsoliAds.Instance.HideBanner();
			ConsoliAds.Instance.hideAds = true;
		}
		else if(pvi.ItemId == purchaseIDs[1])
		{
			Debug.Log ("Test Purchased Successfully !");
			// SendMessage calls unlockDino2 on the components of the object named MenuController,
			// which must exist in the current scene.
			GameObject.Find("MenuController").SendMessage("unlockDino2");
		}
		else if (pvi.ItemId == purchaseIDs[2]) {
			GameObject.Find ("MenuController").SendMessage ("unlockDino3");
		}
		eventLog += "OnMarketPurchase: " + pvi.ItemId;
	}

	/// <summary>
	/// Same ID handling as OnMarketPurchase, for the item-purchased event.
	/// </summary>
	public void OnItemPurchased(Soomla.Store.PurchasableVirtualItem pvi, string item) {
		Debug.Log("OnItemPurchased: " + pvi.ItemId);
		if (pvi.ItemId == purchaseIDs [0]) {
			Debug.Log ("Test Purchased Successfully !");
			//Remove Ads !
			PlayerPrefsX.SetBool("dinoattack_remove_ads",true);
			ConsoliAds.Instance.HideBanner();
			ConsoliAds.Instance.hideAds = true;
		}
		else if(pvi.ItemId == purchaseIDs[1])
		{
			Debug.Log ("Test Purchased Successfully !");
			GameObject.Find("MenuController").SendMessage("unlockDino2");
		}
		else if (pvi.ItemId == purchaseIDs[2]) {
			GameObject.Find ("MenuController").SendMessage ("unlockDino3");
		}
		eventLog += "OnItemPurchased: " + pvi.ItemId;
	}

	public void OnStoreControllerInitialized() {
		Debug.Log("OnStoreControllerInitialized");
		eventLog += "OnStoreControllerInitialized";
	}

	public void OnUnexpectedErrorInStore(string err) {
		Debug.Log("OnUnexpectedErrorInStore" + err);
		eventLog += "OnUnexpectedErrorInStore" + err;
	}

	
}
