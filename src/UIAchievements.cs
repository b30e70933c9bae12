/*
 * Achievements button: onAllInitialized shows it only when game services are initialized, and
 * onClick either signs in or opens the achievements list.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAchievements : UIBaseModule
{
    public Image iconiOS;
    public Image iconAndroid;
    public Image background;
    public Button button;

    public void onAllInitialized()
    {
        bool isEnabled = PluginGameServices.isInitialized();

        iconiOS.enabled = isEnabled;
        iconAndroid.enabled = isEnabled;
        button.enabled = isEnabled;
        background.enabled = isEnabled;

        // The iOS icon ends disabled whatever the init state; only the Android icon follows it.
        iconiOS.enabled = false;
        iconAndroid.enabled = isEnabled;
    }
    
    public void onClick()
    {
        KitDebugInfo.d1("UIAchievements.onClick: START");
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }
        
        SoundManager.onButton1();
        
        // Each branch sets a GameManager flag recording whether the player was signed in at the
        // click, then either signs in or syncs before showing the list.
        if (!PluginGameServices.isAuthenticated())
        {
            KitDebugInfo.d1("UIAchievements.onClick: not authenticated");
            GameManager.bPlayServicesWasSignedOutOpeningAchievements = true;
            PluginGameServices.authenticate_Android(false);
        }
        else
        {
            KitDebugInfo.d1("UIAchievements.onClick: authenticated");
            GameManager.bPlayServicesWasSignedInOpeningAchievements = true;
            PluginGameServices.requestSynchAchievements();
            PluginGameServices.showAchievements();
        }
        KitDebugInfo.d1("UIAchievements.onClick: END");
    }
}
