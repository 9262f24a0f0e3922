/*
 * Manages in-app purchases through Unibill on an object that persists across scene loads. Start
 * registers the purchase callbacks and then initialises the biller, whose ready callback caches
 * the purchasable items and enables Buy. A completed or restored purchase switches ads off in
 * GameController, AdController, PlayerPrefs and the buttons. A completed purchase also reports
 * price, currency and receipt to MAT and Unity Analytics, but an item listed as non-consumable is
 * reported only once per run, tracked in a static list that the Google Play confirmation callback
 * also fills.
 */
using UnityEngine;
using System.Collections.Generic;
using MATSDK;

public class ShopManager : MonoBehaviour {

	public static ShopManager SM;
	public  ButtonsMgr noAddsButtons;
	/// <summary>
	/// Ids of non-consumable items already counted in this run; it is static, so both purchase
	/// callbacks share it.
	/// </summary>
	public static List<string> nonConsumablePurchasesCompleted = new List<string>();

	PurchasableItem[] items;
	bool ready;
	public decimal price;
	public string currency;
	public string receipt;
	public List<string> nonConsumableItems;

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (gameObject);
		SM = this;
		Unibill.Impl.GooglePlayBillingService.onPurchaseConfirmed+=OnPurchaseDownloaded;
		
		// Register events
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseCancelled += onCancelled;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		Unibiller.onPurchaseDeferred += onDeferred;

		Unibiller.Initialise(null);
	}
	
	void OnPurchaseDownloaded(string id){
		if(!nonConsumablePurchasesCompleted.Contains(id) && nonConsumableItems.Contains(id)){
			nonConsumablePurchasesCompleted.Add(id);
		}
	}
	
	void onBillerReady(UnibillState state) {
		Debug.Log("onBillerReady:" + state);
		items = Unibiller.AllPurchasableItems;
		ready=true;
	}
	
	void onTransactionsRestored (bool success) {
		if (!success) {
			return;
		}
		GameController.GC.noAds=true;
		AdController.ac.noAds = true;
		PlayerPrefs.SetInt("NoAds",1);
		noAddsButtons.NoAds ();
	}
	
	/// <summary>
	/// This will be called when a purchase
	/// completes.
	/// </summary>
	void onPurchased (PurchaseEvent e) {
		string id = e.PurchasedItem.Id;
		
		GameController.GC.noAds=true;
		AdController.ac.noAds = true;
		PlayerPrefs.SetInt("NoAds",1);
		noAddsButtons.NoAds ();

		// These values come from items[0], not from the purchased item, which matches Buy, since
		// Buy only ever buys items[0].
		price = items[0].priceInLocalCurrency;
		currency = items[0].isoCurrencySymbol;
		receipt =items[0].receipt;
		bool esUnConsumible = nonConsumableItems.Contains(id);
		bool yaComprado = nonConsumablePurchasesCompleted.Contains(id);
		// A consumable always reports; a non-consumable reports only when its id is not yet in the
		// list, so buying it twice reports once.
		if(!esUnConsumible || (esUnConsumible && !yaComprado)){
			if(esUnConsumible)nonConsumablePurchasesCompleted.Add(id);

			// MAT SDK measure event
			MATEvent matEvent = new MATEvent("cow_AdWords_iap_1_done_manual");
			MATItem matItem = new MATItem("NoAds");
			matItem.name = "NoAds"; // User-friendly name of this item.
			matItem.quantity = 1; // The number of items purchased.
			matItem.revenue = (double) price; // The unit price of this item.
			matEvent.eventItems = new MATItem[] {matItem};
			matEvent.revenue = (double) price;    // Total revenue for this event
			matEvent.currencyCode = currency;         // The currency code for the revenue.
			MATBinding.MeasureEvent(matEvent); // MAT Unity Plugin

			UnityAnalyticsIntegration.instance.PurchaseDone(price, currency, receipt);
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add("amount", 1);
			UnityAnalyticsIntegration.instance.CustomEvent("iap_done", parameters);
		}
	}

	void onCancelled (PurchasableItem item) {
	}
	
	void onDeferred (PurchasableItem item) {
	}
	
	void onFailed (PurchasableItem item) {
	}
	public void Buy(){
		// Does nothing until onBillerReady has cached the items; before that, items would still be
		// null.
		if(ready)Unibiller.initiatePurchase(items[0],string.Empty);
	}
}
