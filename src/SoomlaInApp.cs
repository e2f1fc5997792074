using System.Collections.Generic;
using Soomla;
using Soomla.Store;
using UnityEngine;
using Assets.Scripts.Base.Network;

/// <summary>
/// Subscribes to store events and initializes Soomla as soon as it is constructed, so create only
/// one instance or handlers will run more than once.
/// </summary>
public class SoomlaInApp
{
	public SoomlaInApp()
	{
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnMarketRefund += onMarketRefund;
		StoreEvents.OnItemPurchased += onItemPurchased;
        StoreEvents.OnGoodEquipped += onGoodEquipped;
        StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
        StoreEvents.OnGoodUpgrade += onGoodUpgrade;
        StoreEvents.OnBillingSupported += onBillingSupported;
        StoreEvents.OnBillingNotSupported += onBillingNotSupported;
        StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
        StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
        StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
        StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
		StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
		StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnIabServiceStarted += onIabServiceStarted;
		StoreEvents.OnIabServiceStopped += onIabServiceStopped;
		// Handlers are attached before Initialize so events raised during startup are not missed.
		SoomlaStore.Initialize(new SoomlaAssets());

       
	}

    public void refresh()
    {
        SoomlaStore.RefreshInventory();
    }

    public void initialize_purchise(string product_id)
    {
       // The second argument is passed as the purchase payload.
       SoomlaStore.BuyMarketItem(product_id, "paid content");
    }

	void onSoomlaStoreInitialized ()
	{
		Debug.Log("Soomla initialization complete");
	}

	public void onUnexpectedStoreError (int errorCode) {
		SoomlaUtils.LogError ("ExampleEventHandler", "error with code: " + errorCode);
	}

    public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
    {
        // The mapped internal ID is what the game server receives as the purchase code.
        Debug.Log("InternalID" + SoomlaAssets.GetID(pvi.ItemId));
        Debug.Log("item id" + pvi.ItemId);
        string method;
        Dictionary<string, string> data = new Dictionary<string, string>();
        foreach (var key in extra.Keys)
        {
            Debug.Log(key);
        }
        
        method = "BuyPremiumCurrency";

        // The market's raw receipt JSON and its signature go to the server, which grants the
        // premium currency; throws KeyNotFoundException if either key is absent from extra.
        data = new Dictionary<string, string>
        {
            { "socialId", UserController.NetworkModel.SocialId },
            { "iapCode", SoomlaAssets.GetID(pvi.ItemId) },
            { "data", extra["originalJson"] },
            { "signature", extra["signature"] }
        };
        var path = PathGenerator.Path("Api/Game/" + method);

        // Balances change only after the server answers, not when the market reports success.
        NetworkRequestHelper.Post(path, data, iap_server_callback, iap_error_callback);
    }

    public void onMarketRefund(PurchasableVirtualItem pvi)
    {
       
    }

    void iap_server_callback(string answer)
    {
        // The server answer replaces the local model first, so the labels below show server-side
        // totals.
        UserController.NetworkModel.Update(answer);

        ScreenController.Instance.StarmatterLabel.text = UserController.NetworkModel.PremiumCoins.ToString();
        // Commit is called after each text change so the new value is applied to the label.
        ScreenController.Instance.StarmatterLabel.Commit();

        ScreenController.Instance.CreditsLabel.text = UserController.NetworkModel.Coins.ToString();
        ScreenController.Instance.CreditsLabel.Commit();
       
        Debug.Log("answer !!!!!!!!!!!!!!!!!!!!!!!+++. " + answer);
    }

    void iap_error_callback(ErrorNetworkModel error)
    {
        // On failure the purchase is only logged and the on-screen balances are left unchanged.
        Debug.LogError(error.Error);
    }

    public void onItemPurchased(PurchasableVirtualItem pvi, string payload)
    {
		//An Item of type PURCHASABLE was bought. (Only available to PURCHASABLE)
    }

	public void onGoodEquipped (EquippableVG good)
	{
		//A good has been equipped. (Only available to EQUIPPING virtual good)
	}
	
	public void onGoodUnequipped (EquippableVG good)
	{
		//An "Equipping" object was unequipped. (Only available to EQUIPPING virtual good)
	}
	
	public void onGoodUpgrade (VirtualGood good, UpgradeVG currentUpgrade)
	{
		//You've just upgraded your good to a higher level. (Available only to UPGRADING virtual good)
	}
	
	public void onBillingSupported()
	{
		/** sent after checking the billing supported flag in IAB. **/
	}

	public void onBillingNotSupported() {
		/** sent after checking the billing supported flag in IAB. **/
	
	}

	public void onMarketPurchaseStarted (PurchasableVirtualItem pvi)
	{
		//A purchase process outside of the app is spawned. In order to let the user
		//see what is happening under the hood, you may leave the app, for example.
        Debug.Log("started " + pvi.ItemId);
	}

	public void onItemPurchaseStarted (PurchasableVirtualItem pvi)
	{
	}

	public void onMarketPurchaseCancelled (PurchasableVirtualItem pvi)
	{
		//In case the user decides not to go with the purchase, onMarketPurchaseCancelled is called for
		//you to let the user know that the purchase is cancelled.
	}

	public void onCurrencyBalanceChanged (VirtualCurrency virtualCurrency, int balance, int amountAdded)
	{
		//the currency balance after change.
	}

	public void onGoodBalanceChanged (VirtualGood good, int balance, int amountAdded)
	{

	}
	
	public void onRestoreTransactionsStarted()
	{
		//Sent when a user initiates restoring of transactions
	}

	public void onRestoreTransactionsFinished (bool success)
	{
		//Sent when the process of restoring transactions has finished
	}

	public void onIabServiceStarted() {

	}

	public void onIabServiceStopped() {

	}
}
