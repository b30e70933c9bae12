/*
 * Screen that explains ads and offers to watch a video, buy the super pack or buy ad removal, plus
 * static checks that decide whether an interstitial ad may be preloaded or shown. The time marks
 * are static and seeded in initialize, so the spacing check passes once the first second has gone
 * by. show picks which purchase offer to present, marks the screen as in progress and counts it in
 * Profile. Each button path ends through finish or a shop purchase attempt, and finish clears the
 * flag and hands control back to UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAds : UIBaseModule
{
    public Text infoBottom;

    public Text titleWatch;
    public Text priceWatch;

    public Text titleNoAds;
    public Text priceNoAds;

    public Text titleSuperPack;
    public Text priceSuperPack;

    /// <summary>
    /// The smaller info size is used for any ratio other than the three phone ratios tested in
    /// scaleItemsByDevice.
    /// </summary>
    const int nFontSizeInfoTablet = 35;
    const int nFontSizeInfoNonTablet = 40;

    /// <summary>
    /// Time.time marks for the ad timing checks, seeded in initialize; setTimeLastSecsBetweenAds
    /// and disableAdsBecauseWatchedAd reset two of them.
    /// </summary>
    private static float fTimeLastMinutesBetweenScreen = 0;
    private static float fTimeLastSecsBetweenAds = 0;
    private static float fTimeLastMinutesWithoutAds = 0;

    public GameObject containerSuperPack, containerNoAds;

    private void scaleItemsByDevice()
    {
        int fontSize;

        if (Device.isRatio1_iPhone5())
        {  
            fontSize = nFontSizeInfoNonTablet;
        }
        else if (Device.isRatio2_GS2())
        {
            fontSize = nFontSizeInfoNonTablet;
        }
        else if (Device.isRatio3_iPhone4())
        {
            fontSize = nFontSizeInfoNonTablet;
        }
        else
        {
            fontSize = nFontSizeInfoTablet;
        }

        infoBottom.fontSize = fontSize;
    }

    public override void initialize()
    {
        KitUtil.enhance(infoBottom.gameObject, false, true, true, Color.white, false);

        KitUtil.enhance(priceNoAds.gameObject, false, true, true, UIManager.pThis.mColorText1);
        KitUtil.enhance(priceSuperPack.gameObject, false, true, true, UIManager.pThis.mColorText1);
        KitUtil.enhance(priceWatch.gameObject, false, true, true, UIManager.pThis.mColorText1);

        KitUtil.enhance(titleWatch.gameObject, false, true, true, UIManager.pThis.mColorText2);
        KitUtil.enhance(titleNoAds.gameObject, false, true, true, UIManager.pThis.mColorText2);
        KitUtil.enhance(titleSuperPack.gameObject, false, true, true, UIManager.pThis.mColorText2);

        // Each mark is set one second less than its interval into the past, so the interval counts
        // as elapsed one second after start. Example: with a 120 second spacing at Time.time 10
        // the mark is -109, and at Time.time 11 the difference of 120 is no longer below the
        // spacing.
        fTimeLastMinutesWithoutAds = Time.time + 1 - DefinesRemote.getDuration_AdsExplainedWithoutAds();
        fTimeLastMinutesBetweenScreen = Time.time + 1 - DefinesRemote.getDuration_AdsExplainedBetweenScreen();
        fTimeLastSecsBetweenAds = Time.time + 1 - DefinesRemote.getDuration_sKeyAdsExplainedBetweenAds();

        KitDebugInfo.d("UIAds.initialize: fTimeLastMinutesWithoutAds=" + fTimeLastMinutesWithoutAds
            + ", fTimeLastMinutesBetweenScreen=" + fTimeLastMinutesBetweenScreen
            + ", fTimeLastSecsBetweenAds=" + fTimeLastSecsBetweenAds);  

        scaleItemsByDevice();
    }

    public static bool areAdsDisabledBecauseOfVideoWatched()
    {
        return false;
    }    
    public bool decideIfShowAdsExplained()
    {
        return false;
    }

  

    /// <summary>
    /// The debug flags decide first. After them, an unlocked no ads item blocks the preload unless
    /// that test is bypassed.
    /// </summary>
    public static bool decideIfPreLoadAdInterstitial()
    {
        if (DebugInfo.bAlwaysShowInterstitials)
        {
            KitDebugInfo.d("UIAds.decideIfCheckInterstitialAdAndPreLoad: Yes - DebugInfo flag");
            return true;
        }

        if (DebugInfo.bNeverShowInterstitialAds)
        {
            KitDebugInfo.d("UIAds.decideIfCheckInterstitialAdAndPreLoad: No - DebugInfo flag");
            return false;
        }

        if (!DebugInfo.bInterstitialsBypassTestNoAds)
        {
            if (!Profile.mItemNoAds.isLocked())
            {
                KitDebugInfo.d("UIAds.decideIfCheckInterstitialAdAndPreLoad: No - mItemNoAds unlocked");
                return false;
            }
        }
        else
        {
            KitDebugInfo.d("UIAds.decideIfCheckInterstitialAdAndPreLoad: Bypassing test mItemNoAds...");            
        }

        KitDebugInfo.d("UIAds.decideIfCheckInterstitialAdAndPreLoad: Yes");
        return true;
    
    }
    
    /// <summary>
    /// Runs the checks in order and returns at the first that fails: debug flags, unlocked no ads
    /// item, watched video, cups won, time since start, spacing since the last ad and ad
    /// availability. Each bypass flag in DebugInfo skips only its own check.
    /// </summary>
    public bool decideIfShowInterstitialAd()
    {
        if (DebugInfo.bAlwaysShowInterstitials)
        {
            KitDebugInfo.d("UIAds.decideIfShowInterstitialAd: Yes - DebugInfo flag");
            return true;
        }

        if (DebugInfo.bNeverShowInterstitialAds)
        {
            KitDebugInfo.d("UIAds.decideIfShowInterstitialAd: No - DebugInfo flag");
            return false;
        }

        if (!DebugInfo.bInterstitialsBypassTestNoAds)
        {
            if (!Profile.mItemNoAds.isLocked())
            {
                KitDebugInfo.d("UIAds.decideIfShowAdsBeforeResult: Nothing - mItemNoAds unlocked");
                return false;
            }
        }
        else
        {
            KitDebugInfo.d("UIAds.decideIfShowAdsBeforeResult: Bypassing test mItemNoAds...");
        }
       
        // areAdsDisabledBecauseOfVideoWatched returns false, so this check does not stop the ad.
        if (areAdsDisabledBecauseOfVideoWatched())
        {
            KitDebugInfo.d("UIAds.decideIfShowAdsBeforeResult: Nothing - time without ads, delta=" + (Time.time - fTimeLastMinutesWithoutAds + "/" + DefinesRemote.getDuration_AdsExplainedWithoutAds()));    
            return false;
        }

        if (!DebugInfo.bInterstitialsBypassTestCups)
        {
            if (Profile.getCupsWon() < DefinesRemote.nAdsExplainedCupsBeforeFirstScreen)
            {
                KitDebugInfo.d("UIAds.decideIfShowAdsBeforeResult: Nothing - number of cups required: required=" + DefinesRemote.nAdsExplainedCupsBeforeFirstScreen);
                return false;
            }
        }
        else
        {
            KitDebugInfo.d("UIAds.decideIfShowAdsBeforeResult: Bypassing test cups...");
        }

        if (!DebugInfo.bInterstitialsBypassTestTimeStartApp)
        {
            if (GameManager.pThis.getTimeSinceStartApplication() < DefinesRemote.getDuration_sKeyAdsExplainedBeforeAdsExplained())
            {
                KitDebugInfo.d("UIAds.decideIfShowAdsBeforeResult: Nothing - time passed since starting the application, delta=" + GameManager.pThis.getTimeSinceStartApplication() + "/" + DefinesRemote.getDuration_sKeyAdsExplainedBeforeAdsExplained());               
                return false;
            }
        }
        else
        {
            KitDebugInfo.d("UIAds.decideIfShowAdsBeforeResult: Bypassing test time since startup...");
        }
        
        bool bShow = false;
        // Spacing is measured from the mark set by initialize or by setTimeLastSecsBetweenAds.
        if (Time.time - fTimeLastSecsBetweenAds < DefinesRemote.getDuration_sKeyAdsExplainedBetweenAds())
        {       
            KitDebugInfo.d("UIAds.decideIfShowAdsBeforeResult: No - too quickly, delta=" + (Time.time - fTimeLastSecsBetweenAds + "/" + DefinesRemote.getDuration_sKeyAdsExplainedBetweenAds()));
        }
        else if (!PluginFuse.isAdAvailable_Interstitial())
        {
            KitDebugInfo.d("UIAds.decideIfShowAdsBeforeResult: No - ads not available");
        }
        else
        {
            bShow = true;
        }

        if (bShow)
        {
            KitDebugInfo.d("UIAds.decideIfShowAdsBeforeResult: Yes");
            return true;
        }
        return false;
    }

    public static void setTimeLastSecsBetweenAds()
    {
        KitDebugInfo.d("UIAds.setTimeLastSecsBetweenAds");
        fTimeLastSecsBetweenAds = Time.time;
    }

    /// <summary>
    /// Records when the video was watched, then closes the screen the same way as continue.
    /// </summary>
    public void disableAdsBecauseWatchedAd()
    {
        fTimeLastMinutesWithoutAds = Time.time;
        finish();
    }

    /// <summary>
    /// Clears the in-progress flag and saves before returning control to UIManager, so the saved
    /// profile no longer marks the screen as open.
    /// </summary>
    public void finish()
    {
        Profile.bAdsExplainedInProgress = false;
        Profile.save();

        PluginFlurry.logAdsExplainedClosed();
        UIManager.pThis.finishedShowOffersBeforeGameplay();
    }
    public void onClickWatch()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        // Action code 1 is logged for the video, 2 for either purchase and 3 for continue.
        PluginFlurry.Info.onAdsExplainedAction(1);
        PluginFuse.event_AdsExplained(Profile.getAdsExplainedShown(), false, true, false, false);
        PluginFuse.showAd_OnDemand_DisableAds();
    }
    public void onClickPack()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        // Only a pack that is still locked can be bought; otherwise the click is ignored.
        if (!Profile.mItemPack.isLocked())
        {
            return;
        }

        PluginFlurry.Info.onAdsExplainedAction(2);
        ShopManager.buyAttempt(Profile.mItemPack);
    }
    public void onClickNoAds()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        // Same guard for the no ads item.
        if (!Profile.mItemNoAds.isLocked())
        {
            return;
        }

        PluginFlurry.Info.onAdsExplainedAction(2);
        ShopManager.buyAttempt(Profile.mItemNoAds);
    }
    public void onClickContinue()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        } 

        PluginFlurry.Info.onAdsExplainedAction(3);
        PluginFuse.event_AdsExplained(Profile.getAdsExplainedShown(), true, false, false, false);
        finish();
    }

    
    /// <summary>
    /// Prepares the texts and containers before base.show, which calls updateUI and starts the
    /// transition.
    /// </summary>
    public override void show(bool show_)
    {
        if (show_)
        {    
            PluginFuse.preloadAdOnDemand();           
            bool bShowPack;
            
            // The pack offer wins when its button should show, and the no ads offer is the
            // fallback. If neither applies, an error is logged and the no ads container still
            // shows.
            bool pack_valid   = UIManager.pThis.modulePack.decideIfShowCurrencyOpenButton();
            bool noAds_valid  = Profile.mItemNoAds.isLocked();
            if (pack_valid)
            {
                bShowPack = true;            
            }
            else if (noAds_valid)
            {
                bShowPack = false;
            }
            else
            {
                bShowPack = false;
                KitDebugInfo.e("Bad branch");
            }
                  
            // The in-progress flag and the shown counter are saved right away.
            Profile.bAdsExplainedInProgress = true;
            Profile.incAdsExplainedShown();
            Profile.save();


            PluginFlurry.Info.onAdsExpainedOpened();


            if (bShowPack)
            {              
                // The pack title puts ad removal on one line and double coins, with the first coin
                // pack's amount, on the next.
                string s = Strings.sRemoveAdsForever + "\n";
                s += "+" + Strings.s2XCoins;
                s += " " + KitUtil.getNumberFormattedPlus(Profile.mItemCoinPack[0].getCurrencyAmount()) + " " + Strings.sCoins;

                titleSuperPack.text = s;
                priceSuperPack.text = Profile.mItemPack.getPriceFormatted();
            }
            else
            {
                titleNoAds.text = Strings.sRemoveAdsForever;
                priceNoAds.text = Profile.mItemNoAds.getPriceFormatted();
            }

            // Exactly one of the two offer containers is active.
            containerSuperPack.SetActive(bShowPack);
            containerNoAds.SetActive(!bShowPack);

            titleWatch.text = Strings.getAdsExplainedWatchTitle();
            priceWatch.text = Strings.sWatchPrice;
            infoBottom.text = Strings.sAdsInfoBottom;
        }

        base.show(show_);
    }  
}
