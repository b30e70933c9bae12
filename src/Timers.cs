/*
 * Keeps two static countdowns in seconds: a super pack timer that alternates between an on and an
 * off phase, and a coin pack sale timer driven by a remote sale counter. load restores saved
 * values, and setUpTimers then normalizes them against the current remote durations and sale
 * settings. update ticks both timers down and calls the expiry handlers when one crosses zero. The
 * sale index, percent and counter live in Profile, while save persists the timers under Profile
 * keys. The expiry handlers refresh UIManager modules, so update relies on UIManager.pThis being
 * set when a timer runs out.
 */
using UnityEngine;

/// <summary>
/// Static countdowns for the super pack offer and the coin pack sale, in seconds, ticked by update
/// and persisted by save and load.
/// </summary>
public class Timers
{
    /// <summary>
    /// Remaining seconds of the current super pack phase; zero means no phase is running, so update
    /// leaves it alone.
    /// </summary>
    private static float fTimerSuperPack = 0;
    /// <summary>
    /// True during the on phase, false during the off phase or when no pack is valid.
    /// </summary>
    public static bool bTimerSuperPack = false;
    /// <summary>
    /// Remaining seconds of the coin pack sale; zero or less means no sale is running.
    /// </summary>
    private static float fTimerCoinPackSale = 0;
	
    /// <summary>
    /// Advances to the next phase and loads its full length from DefinesRemote: on becomes off with
    /// the off duration, and off becomes on with the on duration. If Profile reports no valid pack,
    /// both values reset to zero and false, so update stops ticking the timer.
    /// </summary>
    private static void toggleTimerSuperPack()
    {
        if (Profile.isPackValid())
        {
            bTimerSuperPack = !bTimerSuperPack;
            fTimerSuperPack = !bTimerSuperPack ? DefinesRemote.getDuration_PackDurationOff() : DefinesRemote.getDuration_PackDurationOn();
        }
        else
        {
            fTimerSuperPack = 0;
            bTimerSuperPack = false;
        }
    }

    /// <summary>
    /// update calls this when the pack timer crosses zero; the toggle comes first so the UI modules
    /// read the new phase and time.
    /// </summary>
    public static void onTimerExpiredSuperPack()
    {
        toggleTimerSuperPack();
       UIManager.pThis.modulePack.onTimerExpired();
       UIManager.pThis.moduleCurrencyOpen.updatePackButton();
    }

    public static string getTimerStringSuperPack()
    {
        return KitUtil.getTimeFormattedHourMinSec(fTimerSuperPack);
    }
    /// <summary>
    /// Clears the pack timer so that hasSuperPackExpired reports true and the next setUpTimers
    /// starts a fresh phase.
    /// </summary>
    public static void onSuperPackInvalidated()
    {
        fTimerSuperPack = 0;
        bTimerSuperPack = false;
    }

    /// <summary>
    /// Exact zero only comes from the explicit resets, since update stops the countdown once it
    /// reaches zero or below. A slightly negative leftover therefore does not count as expired.
    /// </summary>
    public static bool hasSuperPackExpired()
    {
        return fTimerSuperPack == 0; 
    }
    
    private static string debug_getCoinPackSaleInfo()
    {
        return "index=" + Profile.nCurrentCoinPackSaleIndex
            + ", percent=" + Profile.nCurrentCoinPackSalePercentExtra
            + ", timer=" + fTimerCoinPackSale
            + ", counter=" + Profile.nCoinPackSaleCounter;
    }

    /// <summary>
    /// Clamps the sale settings: percent at most 100, timer at most 240 minutes (14400 seconds),
    /// and an index outside 1 to 6 clears the sale. Changes stay in memory, because this method
    /// does not call Profile.save.
    /// </summary>
    private static void validateCoinPackSale()
    {
        int max_percent = 100;
        int max_timer = 240 * 60;

        if (Profile.nCurrentCoinPackSalePercentExtra > max_percent)
        {
            Profile.nCurrentCoinPackSalePercentExtra = max_percent;
        }
        if (fTimerCoinPackSale > max_timer)
        {
            fTimerCoinPackSale = max_timer;
        }
        if (Profile.nCurrentCoinPackSaleIndex < 1 || Profile.nCurrentCoinPackSaleIndex > 6)
        {
            fTimerCoinPackSale = 0;
            Profile.nCurrentCoinPackSaleIndex = -1;
            Profile.nCurrentCoinPackSalePercentExtra = 0;
        }
        KitDebugInfo.d("Timers.validateCoinPackSale: " + debug_getCoinPackSaleInfo());
    }

    public static bool isCoinPackSaleInProgress(ShopItem coin_pack_)
    {
        bool retVal = false;
        if (isCoinPackSaleInProgress())
        {
            // The shop index is zero based and the sale index is one based, so an item at position
            // 2 matches sale index 3 after the increment; an item missing from the list never
            // matches.
            int index = Profile.getIndexByShopitem(Profile.mItemCoinPack, coin_pack_);
            if (index != -1)
            {
                index++;
                retVal = index == Profile.nCurrentCoinPackSaleIndex;
            }
        }
        return retVal;
    }

    public static bool isCoinPackSaleInProgress()
    {
        // All three conditions must hold, so a positive timer with a cleared index or a zero
        // percent counts as no sale.
        return fTimerCoinPackSale > 0 && Profile.nCurrentCoinPackSaleIndex > 0 && Profile.nCurrentCoinPackSalePercentExtra > 0;
    }
    
    /// <summary>
    /// Ends the sale and saves the profile; the timer drops to zero so update stops counting it.
    /// </summary>
    public static void setCurrentCoinPackSaleNo()
    {
        KitDebugInfo.d("Timers.setCurrentCoinPackSaleNo");

        fTimerCoinPackSale = 0;
        Profile.nCurrentCoinPackSaleIndex = -1;
        Profile.nCurrentCoinPackSalePercentExtra = 0;
        Profile.save();
    }
    
    /// <summary>
    /// Applies a remote sale only when its counter is newer than the one stored locally, so each
    /// remote sale starts once. For example, local 4 and remote 5 starts the sale and stores 5; a
    /// later call that still has remote 5 does nothing.
    /// </summary>
    public static void setCurrentCoinPackSaleFromRemote()
    {
        if (DefinesRemote.nSaleCounter > Profile.nCoinPackSaleCounter)
        {
            fTimerCoinPackSale = DefinesRemote.getDuration_SaleDuration();
            Profile.nCurrentCoinPackSaleIndex = DefinesRemote.nSalePackIndex;
            Profile.nCurrentCoinPackSalePercentExtra = DefinesRemote.nSalePercentExtra;
            Profile.nCoinPackSaleCounter = DefinesRemote.nSaleCounter;
            KitDebugInfo.d("Timers.setCurrentCoinPackSaleFromRemote: YES: " + debug_getCoinPackSaleInfo());   

            Profile.save();
        }
        else
        {
            KitDebugInfo.d("Timers.setCurrentCoinPackSaleFromRemote: NO: local counter=" + Profile.nCoinPackSaleCounter
            + ", remote counter=" + DefinesRemote.nSaleCounter);           
        }
    }
    

    /// <summary>
    /// update calls this when the sale timer crosses zero; the reset comes before the UI refresh so
    /// both currency modules see no sale.
    /// </summary>
    public static void onTimerExpiredCoinPackSale()
    {
        KitDebugInfo.d("Timers.onTimerExpiredCoinPackSale");
        setCurrentCoinPackSaleNo();
        UIManager.pThis.moduleCurrencyOpen.updateUI();
        UIManager.pThis.moduleCurrency.updateUI();
    }
  
    public static string getTimerStringCoinPackSale()
    {
        return KitUtil.getTimeFormattedHourMinSec(fTimerCoinPackSale);
    }

    /// <summary>
    /// Resets the timers in memory only; the sale values kept in Profile are untouched.
    /// </summary>
    public static void initialize()
    {
        fTimerSuperPack = 0;
        bTimerSuperPack = false;
        fTimerCoinPackSale = 0;
    }
    /// <summary>
    /// Works on the values currently in memory, so any loaded values must be in place before it
    /// runs.
    /// </summary>
    public static void setUpTimers()
    {
        KitDebugInfo.d("Timers.setUpTimers");

        // A pack timer at exactly zero starts a new phase. Otherwise the remaining time is capped
        // at the current phase length, so a shorter remote duration takes effect at once.
        if (hasSuperPackExpired())
        {
            toggleTimerSuperPack();
        }
        else
        {
            if (bTimerSuperPack)
            {
                if (fTimerSuperPack > DefinesRemote.getDuration_PackDurationOn())
                {
                    fTimerSuperPack = DefinesRemote.getDuration_PackDurationOn();
                }
            }
            else
            {
                if (fTimerSuperPack > DefinesRemote.getDuration_PackDurationOff())
                {
                    fTimerSuperPack = DefinesRemote.getDuration_PackDurationOff();
                }
            }
        }

        // A remote sale is considered only when none is running locally. Validation then runs
        // either way and clamps whatever was loaded or applied.
        if (!isCoinPackSaleInProgress())
        {
            KitDebugInfo.d("Timers.setUpTimers: coin pack sale in progress: NO");
            setCurrentCoinPackSaleFromRemote();
        }
        else
        {
            KitDebugInfo.d("Timers.setUpTimers: coin pack sale in progress: YES: " + debug_getCoinPackSaleInfo());
        }
        validateCoinPackSale();

        KitDebugInfo.d("Timers.setUpTimers: fTimerPack=" + fTimerSuperPack
            + ", fTimerSale=" + fTimerCoinPackSale
            + ", bTimerPack=" + bTimerSuperPack);   
    }
  
    /// <summary>
    /// Stores only the three timer values; the sale fields in Profile are not written here.
    /// </summary>
    public static void save()
    {
        StorageBase.saveFloat(Profile.sID_mTimerValuePack, fTimerSuperPack);
        StorageBase.saveBool(Profile.sID_mTimerOnPack, bTimerSuperPack);
        StorageBase.saveFloat(Profile.sID_mTimerValueSale, fTimerCoinPackSale);
    }
    
    public static void load()
    {
        // Missing keys fall back to zero and false, which setUpTimers treats as an expired pack
        // and no running sale.
        fTimerSuperPack = StorageBase.loadFloat(Profile.sID_mTimerValuePack, 0f);
        bTimerSuperPack = StorageBase.loadBool(Profile.sID_mTimerOnPack, false);
        fTimerCoinPackSale = StorageBase.loadFloat(Profile.sID_mTimerValueSale, 0f);

    }

    /// <summary>
    /// Ticks by delta_ seconds, and only positive timers count down. Each expiry handler runs once
    /// per crossing, because it either loads a new positive duration or leaves the timer at or
    /// below zero.
    /// </summary>
    public static void update(float delta_)
    {
        if (fTimerSuperPack > 0)
        {
            fTimerSuperPack -= delta_;
            if (fTimerSuperPack <= 0)
            {
                onTimerExpiredSuperPack();
            }
        }
        if (fTimerCoinPackSale > 0)
        {
            fTimerCoinPackSale -= delta_;
            if (fTimerCoinPackSale <= 0)
            {
                onTimerExpiredCoinPackSale();
            }
        }
    }   
}
