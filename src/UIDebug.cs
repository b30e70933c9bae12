/*
 * Debug menu whose buttons toggle global DebugInfo switches, reset the saved profile or trigger
 * plugin test calls for ads, achievements, cloud save and the IAP log. Toggles call updateUI so
 * the labels follow the new state. Every handler returns early while a transition animation is
 * playing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDebug : UIBaseModule
{
    public Text textButtonReset;
    public Text textButtonConsumption;
    public Text textLabel;
    public Text textCupLocking;
    public Text textFPS;
    public Text textResetAchievements;
    public Text textClearCloud;
    public Text textIapLog;

    #region UIBaseModule

    public override void initialize()
    {
    }

    public override void updateUI()
    {
        // Any nonzero forced consumption reads as On, matching the toggle that switches between 0
        // and 1.
        textButtonConsumption.text = "Fuel consumption: " + (DebugInfo.fForceFuelConsumption != 0 ? "On" : "Off");
        // The label describes locking itself, so it reads Off when the "no cup locking" flag is
        // set.
        textCupLocking.text = "Cars and levels locked by cups: " + (DebugInfo.bNoCupLocking ? "Off" : "On");
        textButtonReset.text = "Reset game";
        textLabel.text = "Debug Menu";
        textFPS.text = "Show FPS: " + (DebugInfo.bShowFPS ? "On" : "Off");
    }

    public override void show(bool show_)
    {
        base.show(show_);
    }

    #endregion

    public void onClickReset()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        // Deletes the stored profile, then quits. The label tells the player to restart, because
        // the running game still holds the old state in memory.
        Storage.deleteProfile();
        textLabel.text = "Reset done, please restart the game";
        Application.Quit();
    }

    public void onClickConsumption()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        // Toggles between 0 and 1 rather than negating, because the value is a float.
        if (DebugInfo.fForceFuelConsumption == 0)
        {
            DebugInfo.fForceFuelConsumption = 1;
        }
        else
        {
            DebugInfo.fForceFuelConsumption = 0;
        }

        updateUI();
    }

    public void onClickVintage()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        PluginAmplifyColor.enableEffect(!PluginAmplifyColor.isEnabledEffect());

        updateUI();
    }

    public void onClickCupLocking()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        DebugInfo.bNoCupLocking = !DebugInfo.bNoCupLocking;
        updateUI();
    }

    public void onClickFPS()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        DebugInfo.bShowFPS = !DebugInfo.bShowFPS;
        // Refreshes the FPS display through the UI manager before the label is redrawn.
        UIManager.pThis.debug_updateShowFPS();
        updateUI();
    }

    public void onClickResetAchievements()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        PluginGameServices.resetAchievements_iOS();
    }

    public void onClickClearCloud()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        PluginCloudSave.debug_clearCloudSave();
    }

    public void onClickIAPLog()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        UIManager.pThis.moduleDebugIAP.show(true);
    }

    public void onClickAdCheck1()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        PluginFuse.debug_checkAdRewarded();
    }

    public void onClickAdPreload1()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        PluginFuse.debug_preloadAdRewarded();
    }

    public void onClickAdShow1()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        PluginFuse.debug_showAdRewarded();
    }

    public void onClickAdCheck2()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        PluginFuse.debug_checkAdInterstitial();
    }

    public void onClickAdPreload2()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        PluginFuse.debug_preloadAdInterstitial();
    }

    public void onClickAdShow2()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        PluginFuse.debug_showAdInterstitial();
    }

    public void onGift()
    {
    }
}
