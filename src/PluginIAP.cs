/*
 * Connects the shop to Google Play in-app billing and to rewarded video ads. initialize assigns
 * store product IDs to shop items, subscribes static handlers to the billing events and starts
 * billing. Once billing is reported as supported, the inventory query fills in prices and the
 * currency code and replays purchases the player already owns. A new purchase whose payload marks
 * it consumable is consumed first and credited only when the consume succeeds. buyAttempt does not
 * call billing; it shows a video ad, and the ad result is credited through the same
 * processPurchaseSuccessful / processPurchaseFailed path that notifies ShopManager and closes the
 * UI buy attempt.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class PluginIAP
{
	/// <summary>
	/// Compared with developerPayload in onPurchaseSucceededEvent: a purchase carrying this value
	/// is consumed before it is credited.
	/// </summary>
	private const string				sConsumablePayload = "consume";
	private const string				sNonConsumablePayload = "nonconsume";
										
	private const string				sPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
										
	/// <summary>
	/// Order matters: entries 0 to 5 go to Profile.mItemCoinPack[0..5] and entry 6 to the
	/// double-coins item in initializeIAPIDs. The whole array is also the product list sent with
	/// the inventory query.
	/// </summary>
	private static string[]				sIAPIDs = 																																	// the only items that can be purchased with a price tag
												{ 		"com.alnovia.vertigoracing.coins1", 
														"com.alnovia.vertigoracing.coins2", 
														"com.alnovia.vertigoracing.coins3", 
														"com.alnovia.vertigoracing.coins4", 
														"com.alnovia.vertigoracing.coins5", 
														"com.alnovia.vertigoracing.coins6", 
														
														"com.alnovia.vertigoracing.doublecoins"
												};
	/// <summary>
	/// Currency code of the first SKU returned by the inventory query. It is null until that query
	/// succeeds, and initialize resets it.
	/// </summary>
	private static string				sCurrencyCode = null;
	/// <summary>
	/// The item whose ad-driven buy is pending. buyAttempt sets it and OnAdsResult reads it.
	/// </summary>
	public static ShopItem				curItem = null;


    // ---------------------------------------------------------------------------------
    //
	private static void initializeIAPIDs()
	{
		KitDebugInfo.d2("PluginIAP.initializeIAPIDs");

		// Needs at least six entries in mItemCoinPack, one per coin pack ID.
		Profile.mItemCoinPack[0].setIAPID(sIAPIDs[0]);
		Profile.mItemCoinPack[1].setIAPID(sIAPIDs[1]);
		Profile.mItemCoinPack[2].setIAPID(sIAPIDs[2]);
		Profile.mItemCoinPack[3].setIAPID(sIAPIDs[3]);
		Profile.mItemCoinPack[4].setIAPID(sIAPIDs[4]);
		Profile.mItemCoinPack[5].setIAPID(sIAPIDs[5]);
		Profile.mItemDoubleCoins.setIAPID(sIAPIDs[6]);
	}

	// ---------------------------------------------------------------------------------
	//
	private static void setPrice(GoogleSkuInfo info_)																									// set price and the associated price tags
	{	
		// SKUs that have no matching shop item are skipped, so they get no price.
		ShopItem	item = ShopManager.getItemByIAPID(info_.productId);
		if (item == null)
			return;

		// The store reports prices in millionths of the currency unit, so 1990000 micros becomes
		// 1.99.
		float	price_numeric = info_.priceAmountMicros / 1000000.0f;
		string	price_formatted = KitUtil.removeSpaces(info_.price);

		item.setPriceNumeric(price_numeric);
        item.setPriceFormatted(price_formatted);
		
		KitDebugInfo.d2("PluginIAP.setPrice: id=" + info_.productId + ", price_numeric=" + price_numeric + ", price_formatted=" + price_formatted);
	}

	// ---------------------------------------------------------------------------------
    //
	private static void processPurchaseSuccessful(string id_)
	{
		KitDebugInfo.d2("PluginIAP.processPurchaseSuccessful: id=" + id_);
		
		// The UIManager call is skipped when no instance exists, so items credited outside the
		// shop UI still reach ShopManager.
		ShopItem	item = ShopManager.getItemByIAPID(id_);
		ShopManager.onBuySuccess(item);
        if (UIManager.pThis != null)
            UIManager.pThis.onBuyAttemptEnd();
	}

	// ---------------------------------------------------------------------------------
    //
	private static void processPurchaseFailed(string error_)
	{
		KitDebugInfo.d2("PluginIAP.processPurchaseFailed: error=" + error_);

		// Ad failures arrive here with an empty error string.
		ShopManager.onBuyIAPFailure(error_);
        if (UIManager.pThis != null)
            UIManager.pThis.onBuyAttemptEnd();
	}

	// ---------------------------------------------------------------------------------
    //
	private static void processRestoreProduct(string id_)
	{
		KitDebugInfo.d2("PluginIAP.processRestoreProduct: id=" + id_);
		
		ShopItem	item = ShopManager.getItemByIAPID(id_);
		if (item == null)
		{
			KitDebugInfo.d2("PluginIAP.processRestoreProduct: id not found, cannot restore. id=" + id_);
			return;
		}
			
		// Owned consumables are consumed again, and they are credited later through
		// onConsumePurchaseSucceededEvent. Owned non-consumables are re-credited only while the
		// item is still locked, so one that is already unlocked is not granted twice.
		if (item.isConsumable())
		{
			KitDebugInfo.d2("PluginIAP.processRestoreProduct: item " + id_ + " is consumable, consuming...");
			GoogleIAB.consumeProduct(id_);
		}
		else if (item.isLocked())
		{
			KitDebugInfo.d2("PluginIAP.processRestoreProduct: item " + id_ + " is not consumable and locked, restoring...");
			processPurchaseSuccessful(id_);
		}
        else
        {
            KitDebugInfo.d2("PluginIAP.processRestoreProduct: item " + id_ + " is not consumable but unlocked, ignored");
        }
	}

	// ---------------------------------------------------------------------------------
	//
	static void	onBillingSupportedEvent()
	{
		KitDebugInfo.d2("PluginIAP.onBillingSupportedEvent");

		// The inventory request is sent only after billing is confirmed. Its result arrives in
		// onQueryInventorySucceededEvent.
		GoogleIAB.queryInventory(sIAPIDs);
	}

	// ---------------------------------------------------------------------------------
    //
	static void onQueryInventorySucceededEvent(List<GooglePurchase> list_purchases_, List<GoogleSkuInfo> list_info_)
	{
		KitDebugInfo.d2("PluginIAP.onQueryInventorySucceededEvent: product info list BEGIN");
		foreach (GoogleSkuInfo info in list_info_)
		{
			KitDebugInfo.d2("   productId=" + info.productId + ", price=" + info.price + ", priceAmountMicros=" + info.priceAmountMicros + ", priceCurrencyCode=" + info.priceCurrencyCode);
			setPrice(info);
			// Only the first non-null code seen is kept.
			if (sCurrencyCode == null)
				sCurrencyCode = info.priceCurrencyCode;
		}
		KitDebugInfo.d2("PluginIAP.onQueryInventorySucceededEvent: product info list END");

		KitDebugInfo.d2("PluginIAP.onQueryInventorySucceededEvent: items already purchased list BEGIN");
		foreach (GooglePurchase purchase in list_purchases_)
		{
			KitDebugInfo.d2("   productId=" + purchase.productId + ", purchaseState=" + purchase.purchaseState);
			// Each owned purchase goes through the consume / unlock / ignore choice in
			// processRestoreProduct.
			processRestoreProduct(purchase.productId);
		}
		KitDebugInfo.d2("PluginIAP.onQueryInventorySucceededEvent: items already purchased list END");
	}

	// ---------------------------------------------------------------------------------
    //
	static void onConsumePurchaseSucceededEvent(GooglePurchase purchase_)
	{
		KitDebugInfo.d2("PluginIAP.onConsumePurchaseSucceededEvent: id=" + purchase_.productId);
		// Crediting waits until the consume succeeds, both for new consumable purchases and for
		// restored ones.
		processPurchaseSuccessful(purchase_.productId);
	}

	// ---------------------------------------------------------------------------------
    //
	static void onConsumePurchaseFailedEvent(string error_)
	{
		KitDebugInfo.d2("PluginIAP.onConsumePurchaseFailedEvent: error=" + error_);
		processPurchaseFailed(error_);
	}

	// ---------------------------------------------------------------------------------
    //
	static void onPurchaseSucceededEvent(GooglePurchase purchase_)
	{
		// The decision uses the payload attached at purchase time, not item.isConsumable() as the
		// restore path does.
		if (purchase_.developerPayload == sConsumablePayload)
		{
			KitDebugInfo.d2("PluginIAP.onPurchaseSucceededEvent: id=" + purchase_.productId + ", is consumable, consuming...");
			GoogleIAB.consumeProduct(purchase_.productId);
		}
		else
		{
			KitDebugInfo.d2("PluginIAP.onPurchaseSucceededEvent: id=" + purchase_.productId + ", is not consumable");
            processPurchaseSuccessful(purchase_.productId);
		}
	}

	// ---------------------------------------------------------------------------------
    //
	static void onPurchaseFailedEvent(string error_, int code_)
	{
		KitDebugInfo.d2("PluginIAP.onPurchaseFailedEvent: error=" + error_ + ", code=" + code_);
		// The code is appended to the message, so "msg" with code 7 becomes "msg (7)".
		processPurchaseFailed(error_ + " (" + code_ + ")");
	}

    // ---------------------------------------------------------------------------------
    //
	public static void initialize()
	{
        KitDebugInfo.d2("PluginIAP.initialize");

		// Cleared so that the next inventory query sets the currency code afresh.
		sCurrencyCode = null;
		initializeIAPIDs();

		GoogleIABManager.billingSupportedEvent += onBillingSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += onQueryInventorySucceededEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += onConsumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += onConsumePurchaseFailedEvent;
		GoogleIABManager.purchaseSucceededEvent += onPurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += onPurchaseFailedEvent;

		// Called after the subscriptions so that billingSupportedEvent, which triggers the
		// inventory query, has a handler in place.
		GoogleIAB.init(sPublicKey);
	}

	// ---------------------------------------------------------------------------------
    //
	public static void buyAttempt(ShopItem item_)
	{
        curItem = item_;
        
        // The callback is registered before the ad is shown so that the result reaches
        // OnAdsResult.
        MyAdsManager.Instance.SetCallback(OnAdsResult);
        MyAdsManager.Instance.ShowAds(eMyAdsTypes.VIDEO);
	}

	// ---------------------------------------------------------------------------------
    //
	public static float getPrice(string product_id_)
	{		
		// Returns 0 for an ID that matches no shop item.
		ShopItem	item = ShopManager.getItemByIAPID(product_id_);
		if (item == null)
			return 0.0f;
		else
            return item.getPriceNumeric();
	}

	// ---------------------------------------------------------------------------------
    //
	public static string getCurrencyCode()
	{
		return sCurrencyCode;
	}

    // ---------------------------------------------------------------------------------
    //
	public static void restorePurchases_iOS()
	{
	}

    // ---------------------------------------------------------------------------------
    //
	public static void requestProductData_iOS()
	{
	}
    
   // ---------------------------------------------------------------------------------
    //
    public static void OnAdsResult(eMyAdsTypes adsType, bool result)
    {
        // With no pending item, the ad result is ignored.
        if (curItem == null)
            return;
        
        switch (adsType)
        {
            case eMyAdsTypes.VIDEO:
                // A completed video credits the pending item exactly as a store purchase would.
                // Any other outcome reports a failure with an empty message.
                if (result)
                {
                    processPurchaseSuccessful(curItem.getIAPID());
                }
                else
                {
                    processPurchaseFailed("");
                }
                break;
                
            // Ad types other than video change nothing here.
            default:
                break;
        }
    }
}
