/*
 * Handles purchases of shop items with game coins or real money and applies what was bought.
 * buyAttempt sends real-money items to the store plugin, or straight to success under a debug
 * flag, and charges coin items through consumeCoins; onBuySuccess then unlocks or credits the item
 * by type, saves the profile, plays sounds, logs analytics and shows confirmations. A coin
 * shortfall goes to onBuyCoinsFailure, which opens the currency screen with the missing amount.
 * Car upgrades and customizations charge coins directly and return the shortfall, and
 * getItemByIAPID maps store IDs back to items.
 */
using UnityEngine;
using System;

public class ShopManager
{
   ////////////////// INTERNAL //////////////////
   
   // Returns the price that is left to be paid if price_ > current coins.
   private static int consumeCoins(int price_)
   {
      // All or nothing: with 100 coins a price of 80 deducts 80 and returns 0, while a price of
      // 150 deducts nothing and returns 50.
      int leftToPayWithReal = price_ - Profile.getCoins();
      
      if (leftToPayWithReal <= 0)
      {
         Profile.addCoins(-price_, UIDefines.fCurrencyDurationIncrementGeneric);
         return 0;
      }
      
      return leftToPayWithReal; // not enough money
   }
   
   private static int checkSufficientCups(int price_)
   {
      // Only reports the cup shortfall, e.g. 5 required with 3 won gives 2; cups are never spent.
      int leftToBe = price_ - Profile.getCupsWon();
      
      if (leftToBe <= 0)
      {
         return 0;
      }
      
      return leftToBe;
   }
   
   private static void onBuySuccessConfirm_NoAds()
   {
      if (UIManager.pThis.getLocationPrevious() == UILocation.Levels)
      {
         UIManager.pThis.moduleAds.finish();
      }
   }
   
   private static void onBuySuccessConfirm_Pack()
   {
      UIManager.pThis.modulePack.finish();
   }

   ////////////////// PUBLIC //////////////////
   
   public static bool hasEnoughCoinsFor(int price_)
   {
      return (Profile.getCoins() >= price_);
   }
   
   /// <summary>
   /// Credits coins and plays the sound; the profile is written only when save_ is true.
   /// </summary>
   public static void giveReward(int coins_, bool save_)
   {
      KitDebugInfo.d("giveReward: " + coins_);
      Profile.addCoins(coins_, UIDefines.fCurrencyDurationIncrementGeneric);
      
      if (save_)
      {
         Storage.saveProfile();
         
      }
      
      SoundManager.onCoinsReceive();
   }

   /// <summary>
   /// Each upgrade slot at level L costs price entries 0 to L-1 of this car's row, shared by all
   /// slots: a slot at level 2 adds mCarUpgrades[car, 0] plus mCarUpgrades[car, 1].
   /// </summary>
   public static int getCoinsSpentOnCarUpgrades(int car_index_)
   {
      int coinsSpentOnCarUpgrades = 0;

      CarItem car = Profile.mItemCar[car_index_];
      
      for (int upgrade_index = 0; upgrade_index < car.mUpgrades.Length; upgrade_index++)
      {
         int current_Upgrade = car.mUpgrades[upgrade_index].getUpgrade();
         
         for (int i = 0; i < current_Upgrade; i++)
         {
            coinsSpentOnCarUpgrades += Prices.mCarUpgrades[car_index_, i];
         }
      }
      
      return coinsSpentOnCarUpgrades;
   }
   
   public static ShopItem getItemByIAPID(string iap_id_)
   {
      // 过滤空字符,否则IAP在invokeD4C中会返回一个错误的结果,导致奔溃
		if (string.IsNullOrEmpty(iap_id_))
			return null;

      // Searches coin packs, double coins, no ads, the pack, cars, then levels, returning the
      // first match; no match logs an error and returns null.
      int length = Profile.mItemCoinPack.Length;
      for (int i = 0; i < length; i++)
      {
         if (Profile.mItemCoinPack[i].getIAPID() == iap_id_)
         {
            return Profile.mItemCoinPack[i];
         }
      }

      if (Profile.mItemDoubleCoins.getIAPID() == iap_id_)
      {
         return Profile.mItemDoubleCoins;
      }
      
      if (Profile.mItemNoAds.getIAPID() == iap_id_)
      {
         return Profile.mItemNoAds;
      }
      
      if (Profile.mItemPack.getIAPID() == iap_id_)
      {
         return Profile.mItemPack;
      }
      
      length = Profile.mItemCar.Length;
      for (int i = 0; i < length; i++)
      {
         if (Profile.mItemCar[i].getIAPID() == iap_id_)
         {
            return Profile.mItemCar[i];
         }
      }
      
      length = Profile.mItemLevel.Length;
      for (int i = 0; i < length; i++)
      {
         if (Profile.mItemLevel[i].getIAPID() == iap_id_)
         {
            return Profile.mItemLevel[i];
         }
      }
      
      KitDebugInfo.e("ShopManager.getItemByIAPID: Cannot find ShopItem with IAP ID = " + iap_id_);
      return null;
   }
   
   // Returns coins left to be paid (i.e. zero means no purchase was done)
   public static int buyCarUpgrade(int car_index_, int upgrade_index_)
   {
      CarUpgrade upgrade = Profile.mItemCar[car_index_].mUpgrades[upgrade_index_];
      
      // An upgrade already at maximum returns 0 without charging, the same value a paid upgrade
      // returns.
      if (upgrade.isMaxUpgraded())
      {
         return 0;
      }
      
      int price = upgrade.getPriceForNextUpgrade(car_index_);
      
      // The upgrade is applied and saved only after consumeCoins has deducted the price.
      int currency_needed = consumeCoins(price);
      if (currency_needed == 0)
      {
         upgrade.upgrade();
         AchievementsManager.onCarUpgrade(car_index_);
         
         Storage.saveProfile();
         
         SoundManager.onCoinsConsume();
         
         // After upgrade() the level is one higher, so minus one reports the level just bought.
         PluginFuse.event_SpendCurrency(car_index_, -1, upgrade_index_, upgrade.getUpgrade() - 1, false, price);
         PluginFuse.event_CurrencySpendByStage(false, true, false, price);
         
         return 0;
      }

      KitDebugInfo.d("buyUpgrade: failed, not enough curency");
      
      return currency_needed;
   }
   
   /// <summary>
   /// Only charges coins and sends the sound and analytics events, returning the shortfall as
   /// buyCarUpgrade does.
   /// </summary>
   public static int buyCarCustomize(int price_)
   {
      int currency_needed = consumeCoins(price_);
      if (currency_needed == 0)
      {
         SoundManager.onCoinsConsume();
         
         PluginFuse.event_SpendCurrency(Profile.getLastCarLoaded(), -1, -1, -1, true, price_);
         PluginFuse.event_CurrencySpendByStage(false, false, true, price_);
         
         return 0;
      }
      
      KitDebugInfo.d("buyUpgrade: failed, not enough curency");
      
      return currency_needed;
   }

   public static void buyAttempt(ShopItem item_)
   {
      if (item_ == null)
      {
         KitDebugInfo.e("null ShopItem");
         return;
      }
      
      KitDebugInfo.d("ShopManager.buyAttempt: " + item_.getDebugID());
      
      // Real-money items go to the store plugin, or straight to onBuySuccess when the
      // fake-purchase debug flag is set; the time is saved first for analytics.
      if (item_.getCurrency() == ShopItem.CurrencyType.Money)
      {
         PluginFlurry.Info.saveTimeSinceStartup();
         
         if (DebugInfo.bFakeIAP)
         {
            onBuySuccess(item_);
         }
         else
         {
            PluginIAP.buyAttempt(item_);
         }
      }
      else // it is game coins
      {
         // Coin prices are truncated to int before charging; any shortfall opens the currency
         // screen.
         int currency_needed = consumeCoins((int)item_.getPriceNumeric());
         if (currency_needed == 0)
         {
            onBuySuccess(item_);
         }
         else
         {
            onBuyCoinsFailure(item_, currency_needed);
         }
      }
   }

   public static void onBuySuccess(ShopItem item_)
   {
      if (item_ == null)
      {
         KitDebugInfo.e("ShopManager.onBuySuccess: null ShopItem");
         return;
      }
      
      // Dispatches on item type; a type outside these branches only gets the debug log.
      ShopItem.Type   type      = item_.getType();
      UILocation      location  = UIManager.pThis.getLocation();
      
      KitDebugInfo.d("ShopManager.buySuccess: " + item_.getDebugID() + ", location=" + location);
      
      if (type == ShopItem.Type.UnlockableCar)
      {
         // Cars and levels show an interstitial ad, unlock, update achievements, switch screen and
         // save before the analytics events.
         MyAdsManager.Instance.ShowAds(eMyAdsTypes.INTERSTITIAL);

         item_.unlock();
         
         ShopItem[] shopItems = Profile.mItemCar;
         int car_index = Profile.getIndexByShopitem(shopItems, item_);
			Debug.Log("###: " + car_index);
         AchievementsManager.onCarUnlocked(car_index);
         
         UIManager.pThis.showScreenGarage();
         UIParticles.onBuy(true);
         SoundManager.onCoinsConsume();
         SoundManager.onCarUnlocked();
         
         UIManager.pThis.moduleTutorials.flagShownAndHide(false);
         
         Storage.saveProfile();
         
         // The car's price comes from the last coin transaction, taken to be the charge made in
         // buyAttempt; a car bought with real money spent no coins.
         int priceForCar = item_.getCurrency() == ShopItem.CurrencyType.Money ? 0 : -Profile.getLastCoinTransaction();
         
         PluginFuse.event_SpendCurrency(car_index, -1, -1, -1, false, priceForCar);
         PluginFuse.event_CurrencySpendByStage(true, false, false, priceForCar);
         PluginFuse.event_CarCollection();
      }
      else if (type == ShopItem.Type.UnlockableLevel)
      {
         MyAdsManager.Instance.ShowAds(eMyAdsTypes.INTERSTITIAL);

         item_.unlock();
         
         ShopItem[] shopItems = Profile.mItemLevel;
         int level_index = Profile.getIndexByShopitem(shopItems, item_);
         
         AchievementsManager.onLevelUnlocked(level_index);
         
         UIManager.pThis.showScreenLevels();
         UIParticles.onBuy(true);
         SoundManager.onCoinsConsume();
         SoundManager.onLevelUnlocked();

         UIManager.pThis.moduleTutorials.flagShownAndHide(false);
         
         Storage.saveProfile();
         
         PluginFuse.event_SpendCurrency(-1, level_index, -1, -1, false, item_.getCurrency() == ShopItem.CurrencyType.Money ? 0 : -Profile.getLastCoinTransaction());
      }
      else if (type == ShopItem.Type.CurrencyPack)
      {
         int coin_reward = 0;
         
         // During a running sale for this pack the sale amount replaces the pack's normal amount.
         if (Timers.isCoinPackSaleInProgress(item_))
         {
            coin_reward = Profile.getCurrencyAmountOnSale(item_);
         }
         else
         {
            coin_reward = item_.getCurrencyAmount();
         }
         
         Profile.addCoins(coin_reward, UIDefines.fCurrencyDurationIncrementGeneric);
         
         Profile.incCoinsPurchasesTiers(item_);
         Profile.incIAPsMade();

         SoundManager.onCoinsReceive();
         
         Storage.saveProfile();
         
         PluginFlurry.logFirstIAP(item_);
         PluginFlurry.logCoinPackPurchased(item_);
         PluginFlurry.logIAPSuccess(item_);

         // For Chinese text the confirmation gets -1 and false instead of the reward and true.
         if (Strings.isChinese())
         {
            UIManager.pThis.moduleConfirm.showConfirm(
               Strings.getMessagePurchaseSuccessCoins(coin_reward),
               -1,
               false,
               null,
               null, 
               Strings.sOk,
               string.Empty);
         }
         else
         {
            UIManager.pThis.moduleConfirm.showConfirm(
               Strings.getMessagePurchaseSuccessCoins(coin_reward),
               coin_reward,
               true,
               null,
               null, 
               Strings.sOk,
               string.Empty);
         }
      }
      else if (type == ShopItem.Type.DoubleCoins)
      {
         // Unlocking double coins refreshes the currency and result views and invalidates the
         // super pack timer before saving.
         item_.unlock();
         
         UIManager.pThis.moduleCurrencyOpen.updateDoubleCoins();
         UIManager.pThis.moduleResult.updateVisibilityInEarnedContainer();
         Timers.onSuperPackInvalidated();

         SoundManager.onCoinsConsume();
         
         Profile.incIAPsMade();
         
         Storage.saveProfile();
         
         PluginFlurry.logFirstIAP(item_);
         PluginFlurry.logDoubleCoinsPurchased();
         PluginFlurry.logIAPSuccess(item_);
         
         UIManager.pThis.moduleConfirm.showConfirm(
            Strings.getMessagePurchaseSuccessDoubleCoins(),
            0,
            false,
            null,
            null, 
            Strings.sOk,
            string.Empty);
      }
      else if (type == ShopItem.Type.NoAds)
      {
         item_.unlock();
         UIManager.pThis.moduleCurrencyOpen.updateNoAds();
         Timers.onSuperPackInvalidated();
         
         SoundManager.onCoinsConsume();
         
         Profile.incIAPsMade();
         
         Storage.saveProfile();
         
         PluginFlurry.logFirstIAP(item_);
         PluginFlurry.logNoAdsPurchased();
         PluginFlurry.logIAPSuccess(item_);
         
         // The ads-explained event is sent only when the buyer came from the levels screen, which
         // is also the case where the confirmation callback finishes the ads module.
         if (UIManager.pThis.getLocationPrevious() == UILocation.Levels)
         {
            PluginFuse.event_AdsExplained(Profile.getAdsExplainedShown(), false, false, true, false);
         }

         UIManager.pThis.moduleConfirm.showConfirm(
            Strings.getMessagePurchaseSuccessNoAds(),
            0,
            false,
            new Delegate_void_void(onBuySuccessConfirm_NoAds),
            null,
            Strings.sOk,
            string.Empty);
      }
      else if (type == ShopItem.Type.Pack)
      {
         // The pack unlocks no ads and double coins as well, and credits as many coins as the
         // first coin pack holds.
         item_.unlock();
         Profile.mItemNoAds.unlock();
         Profile.mItemDoubleCoins.unlock();

         UIManager.pThis.moduleCurrencyOpen.updateNoAds();
         UIManager.pThis.moduleCurrencyOpen.updateDoubleCoins();
         UIManager.pThis.moduleResult.updateVisibilityInEarnedContainer();
         Timers.onSuperPackInvalidated();
         
         Profile.addCoins(Profile.mItemCoinPack[0].getCurrencyAmount(), UIDefines.fCurrencyDurationIncrementGeneric);

         SoundManager.onCoinsReceive();
         
         Profile.incIAPsMade();
         
         Storage.saveProfile();
         
         PluginFlurry.logFirstIAP(item_);
         PluginFlurry.logPackPurchased();
         PluginFlurry.logIAPSuccess(item_);
         
         // Confirming closes the pack module through onBuySuccessConfirm_Pack.
         UIManager.pThis.moduleConfirm.showConfirm(
            Strings.getMessagePurchaseSuccessPack(),
            0,
            false,
            new Delegate_void_void(onBuySuccessConfirm_Pack),
            null,
            Strings.sOk,
            string.Empty);
      }
   }
   
   // We don't check if current coins >= currency_needed_, this is done in above methods
   public static void onBuyCoinsFailure(ShopItem item_, int currency_needed_)
   {
      if (item_ == null)
      {
         KitDebugInfo.e("null ShopItem");
         return;
      }
      
      // Cars and levels name their reason; every other type opens the screen with reason None.
      UICurrencyOpen.NeedReason reason = UICurrencyOpen.NeedReason.None;
      ShopItem.Type type = item_.getType();
      
      KitDebugInfo.d("ShopManager.onBuyCoinsFailure: " + item_.getDebugID() + ", currency_needed=" + currency_needed_);
      
      if (type == ShopItem.Type.UnlockableCar)
      {
         reason = UICurrencyOpen.NeedReason.Car;
      }
      else if (type == ShopItem.Type.UnlockableLevel)
      {
         reason = UICurrencyOpen.NeedReason.Level;
      }
      
      UIManager.pThis.showScreenCurrencyOpen(currency_needed_, reason, true);
   }

   /// <summary>
   /// The store error goes only to the debug log; the player sees the generic failure message.
   /// </summary>
   public static void onBuyIAPFailure(string iap_error_)
   {
      KitDebugInfo.d2("ShopManager.onBuyIAPFailure: error=" + iap_error_);
      
      UIManager.pThis.moduleConfirm.showConfirm(
         Strings.sIAPFailure,
         0,
         false,
         null,
         null, 
         Strings.sOk,
         string.Empty);
   }
}
