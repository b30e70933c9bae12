/*
 * Drives the one-time tutorial overlays and tips of the menus and the race: pedal hints, the first
 * upgrades, the cup goal, unlocking a second car or level, and prompts that auto-select a car or
 * level after a run. Callers first ask the shouldShow predicates, several of which also store the
 * target car or level in the static selection fields, then pass the answers to show. show sets
 * texts, grants missing coins, flags what is showing and animates each panel. flagShownAndHide
 * later counts a finished tutorial in Profile, optionally saves and hides everything, while
 * cancelShowing hides without counting. FixedUpdate runs the delayed level scroll and times out
 * the pedal and cup hints.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITutorials : UIBaseModule
{
    public RectTransform tipChallenge;
    public Text          tipChallengeText;
    public Text          tipChallengeTextSizer;

    public RectTransform tipCup;
    public Text          tipCupText;
    public Text          tipCupTextSizer;

    public RectTransform pedalLeft,
                         pedalRight;
    public Text          pedalLeftText,
                         pedalRightText,
                         pedalLeftTextVisible,
                         pedalRightTextVisible;
    public UIBackground  backgroundUnlock,
                         backgroundUpgrade;
    public RectTransform upgrade;
    public Text          upgradeText;
    public Text          autoSelectCarOrLevelText;
    public Text          autoSelectCarOrLevelTextSizer;

    public RectTransform upgradeArrowLeft,
                         upgradeArrowRight;
                         
    public RectTransform autoSelectCarOrLevelContainer,
                         autoSelectCarOrLevelContainerToScale;
    public Image         upgradeArrowLeftImage,
                         upgradeArrowRightImage;
    public RectTransform cup;
    public Text          cupMessage;
    public RectTransform unlock;
    public Text          unlockMessage;

    /// <summary>
    /// Count of upgrade arrows tapped while the upgrade tutorial shows; reaching 2 ends that
    /// tutorial.
    /// </summary>
    private int          nUpgradesMade;
    /// <summary>
    /// Set when the unlock-car tutorial shows and cleared by onPlay, so shouldShowUnlockLevel
    /// cannot fire after the same run.
    /// </summary>
    private bool         bShownCarTutorialAfterLastRun;
    /// <summary>
    /// Per-run guards cleared by onPlay, so each auto-select prompt appears at most once between
    /// runs.
    /// </summary>
    private bool         bAutoSelectedCarAfterLastRun;
    private bool         bAutoSelectedLevelAfterLastRun;

    /// <summary>
    /// Which panels are up; set by show, cleared by flagShownAndHide or cancelShowing, and read by
    /// FixedUpdate and the click handlers.
    /// </summary>
    public bool          bShowingCup,
                         bShowingUnlockCar,
                         bShowingUnlockLevel,
                         bShowingUpgrade,
                         bShowingTipCup,
                         bShowingTipChallenge,
                         bShowingAutoSelectCar,
                         bShowingAutoSelectLevel,
                         bShowingPedals;

    /// <summary>
    /// Once an arrow is tapped it stays flagged until initialize, so a later show of the upgrade
    /// tutorial does not restart that arrow's hover.
    /// </summary>
    private bool         bAlreadyShownUpgradeArrowLeft,
                         bAlreadyShownUpgradeArrowRight;
    
    public KitHover      hoverUpgradeArrowLeft,
                         hoverUpgradeArrowRight,
                         hoverUnlock;
   
    /// <summary>
    /// Time.time of a pending scroll to nLevelToSelect; 0 means no request, and FixedUpdate
    /// performs it 0.4 s later.
    /// </summary>
    private static float fTimeRequestSelectLevel;
    /// <summary>
    /// Targets chosen by the shouldShow predicates and consumed by show and selectCar; -1 means no
    /// target.
    /// </summary>
    private static int   nLevelToSelect,
                         nCarToSelect;
    private static string sAutoSelectMessage;

    /// <summary>
    /// Shrinks the object to zero over 0.42 s, after which onComplete deactivates it.
    /// </summary>
    private void animateScaleDown(GameObject obj_)
    {
        LTDescr tween = LeanTween.scale(obj_, Vector3.zero, 0.42f);
        tween.setEase(LeanTweenType.easeInOutQuart);
        tween.setOnComplete(this.onComplete, obj_);
    }
    
    /// <summary>
    /// Tween callback that receives the object passed to setOnComplete and switches it off.
    /// </summary>
    private void onComplete(System.Object obj_)
    {
        GameObject obj = (GameObject) obj_;
        obj.SetActive(false);
    }

    /// <summary>
    /// Grants just enough coins to buy the remaining of the first two upgrades at the first-tier
    /// price. Example: 0 upgrades made, price 100 and 150 coins gives 2*100-150 = 50 coins added;
    /// with 1 upgrade made the need is 100, so nothing is added.
    /// </summary>
    private void ensureEnoughCoinsFirstUpgrades()
    {
        // We want to ensure the base speed isnt the only thing stopping them from getting the first 2 upgrades
        // Calc 2 base speeds
        int delta = 2 - nUpgradesMade;
        delta = (delta * Prices.mCarUpgrades[0, 0]) - Profile.getCoins();

        if (delta > 0)
        {
            Profile.addCoins(delta, UIDefines.fCurrencyDurationIncrementGeneric);
        }
    }   
    
    /// <summary>
    /// Tops the coins up to the price of car index_ so the unlock tutorial can be completed;
    /// nothing is added when the player already has enough.
    /// </summary>
    private void ensureEnoughCoinsCar(int index_)
    {
        int delta = Prices.mCars[index_] - Profile.getCoins();
        
        if (delta > 0)
        {
            Profile.addCoins(delta, UIDefines.fCurrencyDurationIncrementGeneric);
        }
    }

    /// <summary>
    /// Same top-up as ensureEnoughCoinsCar, using the level price table.
    /// </summary>
    private void ensureEnoughCoinsLevel(int index_)
    {
        int delta = Prices.mLevels[index_] - Profile.getCoins();
        
        if (delta > 0)
        {
            Profile.addCoins(delta, UIDefines.fCurrencyDurationIncrementGeneric);
        }
    }

    // client functions

    private void onUpgradeMade()
    {
        nUpgradesMade++;

        // Only the second tap completes the tutorial and saves; any later taps just keep counting.
        if (nUpgradesMade == 2)
        {
            this.flagShownAndHide(true);
        }
    }

    private void selectCar()
    {
        // The garage is moved by the offset from the loaded car, e.g. loaded 0 and target 1 gives
        // a step of +1; no call is made when the target is already loaded.
        int delta = nCarToSelect - Profile.getLastCarLoaded();

        if (delta != 0)
        {
            UIManager.pThis.moduleNavigation.onClickGarage(delta);
        }
    }

    //
    // UIBaseModule:
    //

    public override void initialize()
    {
        KitUtil.enhance(pedalLeftTextVisible.gameObject,    false, true, true, UIManager.pThis.mColorText1, true, 1.0f);
        KitUtil.enhance(pedalRightTextVisible.gameObject,   false, true, true, UIManager.pThis.mColorText1, true, 1.0f);
        KitUtil.enhance(upgradeText.gameObject,             false, true, true, UIManager.pThis.mColorText1, true, 1.0f);
        KitUtil.enhance(cupMessage.gameObject,              false, true, true, UIManager.pThis.mColorText1, true, 1.0f);
        KitUtil.enhance(unlockMessage.gameObject,           false, true, true, UIManager.pThis.mColorText1, true, 1.0f);
        KitUtil.enhance(tipChallengeText.gameObject,        false, false, false, UIManager.pThis.mColorText4, true, 1.0f);
        KitUtil.enhance(tipCupText.gameObject,              false, false, false, UIManager.pThis.mColorText4, true, 1.0f);
        KitUtil.enhance(autoSelectCarOrLevelText.gameObject,false, true, true, UIManager.pThis.mColorText1, true, 1.2f);

        // Resets all tutorial state, including the statics shared by every instance; the
        // per-profile tutorial counters in Profile are not touched here.
        nUpgradesMade                 = 0;

        bShowingPedals                = false;
        bShowingCup                   = false;
        bShowingUnlockCar             = false;
        bShowingUnlockLevel           = false;
        bShowingUpgrade               = false;
        bShowingAutoSelectCar         = false;
        bShowingAutoSelectLevel       = false;
        bAlreadyShownUpgradeArrowLeft = false;
        bAlreadyShownUpgradeArrowRight= false;
        bShownCarTutorialAfterLastRun = false;
        bAutoSelectedCarAfterLastRun  = false;
        bAutoSelectedLevelAfterLastRun= false;
        bShowingTipCup                = false;
        bShowingTipChallenge          = false;
        fTimeRequestSelectLevel       = 0.0f;
        nLevelToSelect                = -1;
        nCarToSelect                  = -1;
        sAutoSelectMessage            = string.Empty;
    }

    /// <summary>
    /// Called for a new run: clears the per-run guards and targets so the checks after the next run
    /// can choose again.
    /// </summary>
    public void onPlay()
    {
        bShownCarTutorialAfterLastRun = false;
        bAutoSelectedCarAfterLastRun  = false;
        bAutoSelectedLevelAfterLastRun= false;
        nCarToSelect                  = -1;
        nLevelToSelect                = -1;
    }

    public bool shouldShowUpgrades()
    {
        // True until the upgrade tutorial has been counted once in Profile.
        return 0 == Profile.nTutorialShownUpgrades;
    }

    public bool shouldShowPedals()
    {
        return true;
    }

    public bool shouldShowCups()
    {
        // Waits for at least one finished run and stays true only until the cup tutorial is
        // counted.
        return 0 == Profile.nTutorialShownCup && Profile.getRunsPlayed() > 0;
    }

    /// <summary>
    /// Writes the index of the first locked car among 0 to 9 into car_, leaving it unchanged if
    /// none is locked, so callers preset -1.
    /// </summary>
    private void getFirstLockedCar(ref int car_)
    {
        for (int i = 0; i < 10; i++)
        {
            if (Profile.isLocked(true, i))
            {
                car_ = i;
                return;
            }
        }
    }

    /// <summary>
    /// Level counterpart of getFirstLockedCar; level_ is untouched when no level in 0 to 9 is
    /// locked.
    /// </summary>
    private void getFirstLockedLevel(ref int level_)
    {
        for (int i = 0; i < 10; i++)
        {
            if (Profile.isLocked(false, i))
            {
                level_ = i;
                return;
            }
        }
    }

    /// <summary>
    /// Scans unlocked cars in order and, for each, the unlocked levels, returning the first pair
    /// without a cup; both outputs stay -1 when every unlocked pair has one. Example: car 0 has
    /// cups on levels 0 and 1, level 2 is locked, and car 1 has no cup on level 0, giving car 1 and
    /// level 0.
    /// </summary>
    private void getFirstCarLevelUnlockedNoCup(ref int car_, ref int level_)
    {
        car_    = -1;
        level_ = -1;

        for (int i = 0; i < 10; i++)
        {
            if (Profile.isLocked(true, i))
            {
                continue;
            }
            for (int j = 0; j < 10; j++)
            {
                if (Profile.isLocked(false, j))
                {
                    continue;
                }
                if (!Profile.hasCup(j, i))
                {
                    car_   = i;
                    level_ = j;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Fires once the player has a cup, still has only one car unlocked and has played more than
    /// one run; it sets car 1 as the target that show will fund and select.
    /// </summary>
    public bool shouldShowUnlockCar()
    {
        if (    0 == Profile.nTutorialShownUnlockCar &&
                Profile.getCupsWon() > 0 &&
                1 == Profile.getUnlockedCars() &&
                Profile.getRunsPlayed() > 1)
        {
            nCarToSelect = 1;
            return true;
        }

        return false;
    }

    /// <summary>
    /// After both unlock tutorials and a cup won this run, prefers an unlocked car and level still
    /// without a cup, otherwise the first locked car; on success the targets and message are stored
    /// for show.
    /// </summary>
    public bool shouldShowAutoSelectCar()
    {
        if (    !bAutoSelectedCarAfterLastRun &&
                Profile.nTutorialShownUnlockCar > 0 &&
                Profile.nTutorialShownUnlockLevel > 0 &&
                Score.hasWonCupThisRun()
           )
        {
            int car     = -1;
            int level   = -1;

            getFirstCarLevelUnlockedNoCup(ref car, ref level);

            if (car != -1 && level != -1)
            {
                nCarToSelect        = car;
                nLevelToSelect      = level;
                sAutoSelectMessage  = Strings.sAutoSelectMessageCombo;
                return true;
            }

            // Both outputs of the previous call are -1 here, so car stays -1 when no car is
            // locked.
            getFirstLockedCar(ref car);

            if (car != -1)
            {
                nCarToSelect        = car;
                nLevelToSelect      = -1;
                sAutoSelectMessage  = Strings.sAutoSelectMessageCar;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Called when the unlock module sends navigation back to the last valid item, which overrides
    /// an auto-select prompt, so the prompt is closed without saving.
    /// </summary>
    public void onNavigateToLastValid()
    {
        if (bShowingAutoSelectCar || bShowingAutoSelectLevel)
        {
            this.flagShownAndHide(false);
        }
    }

    /// <summary>
    /// Needs more than one cup and a single unlocked level, and is skipped after a run that already
    /// showed the unlock-car tutorial; sets level 1 as the target.
    /// </summary>
    public bool shouldShowUnlockLevel()
    {
        if (    !bShownCarTutorialAfterLastRun &&
                0 == Profile.nTutorialShownUnlockLevel &&
                Profile.getCupsWon() > 1 &&
                1 == Profile.getUnlockedLevels() &&
                Profile.getRunsPlayed() > 1)
        {
            nLevelToSelect = 1;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Depends on shouldShowAutoSelectCar running first in the same pass: if it left a car and
    /// level pair, the combo message is used again here.
    /// </summary>
    public bool shouldShowAutoSelectLevel()
    {
        if (    !bAutoSelectedLevelAfterLastRun &&
                Profile.nTutorialShownUnlockCar > 0 &&
                Profile.nTutorialShownUnlockLevel > 0
           )
        {
            if (nCarToSelect != -1 && nLevelToSelect != -1)
            {
                sAutoSelectMessage = Strings.sAutoSelectMessageCombo;
                return true;
            }

            int first_car   = -1;
            int first_level = -1;
            getFirstCarLevelUnlockedNoCup(ref first_car, ref first_level);

            // A locked level is proposed only when every unlocked car and level pair already has a
            // cup; when such a pair exists this returns false.
            if (first_car == -1 && first_level == -1)
            {
                // We have no cup unlocked levels, unlock a level.

                getFirstLockedLevel(ref first_level);

                if (first_level != -1)
                {
                    nCarToSelect        = -1;
                    nLevelToSelect      = first_level;
                    sAutoSelectMessage  = Strings.sAutoSelectMessageLevel;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// With show_won_, the tip also shows when the current car and level already has a cup;
    /// otherwise it shows only for a missing cup once the cup tutorial has been counted.
    /// </summary>
    public bool shouldShowTipCup(bool show_won_)
    {
        // ignore on first run only
        if (Profile.getRunsPlayed() == 0)
        {
            return false;
        }

        int car   = Profile.getLastCarLoaded();
        int level = Profile.getLastValidSelectedLevel();
        bool has_cup = Profile.hasCup(level, car);

        if (show_won_)
        {
            if (has_cup)
            {
                return true;
            }
        }

        return !has_cup && (Profile.nTutorialShownCup > 0);
    }

    public bool shouldShowTipChallenge()
    {
        return ChallengeManager.isChallengeNotYetCompleted();
    }

    // Flag we're done showing and hide whatever is showing now.
    public void flagShownAndHide(bool save_)
    {
        // Only one of the upgrade, unlock-car and unlock-level branches runs per call, checked in
        // that order; the later blocks are independent, and each flagged one is handled.
        if (bShowingUpgrade)
        {
            KitDebugInfo.d("UITutorials.flagShownAndHide: bShowingUpgrade");
            this.hoverUpgradeArrowLeft.stopHover();
            this.hoverUpgradeArrowRight.stopHover();
            
            bShowingUpgrade = false;
            // Raising the Profile counter is what turns shouldShowUpgrades false from now on;
            // save_ decides whether it is written to storage here.
            Profile.nTutorialShownUpgrades++;
            UIManager.pThis.showScreenGarage();

            Profile.tutorialStepCompleted(PluginFuse.TutorialStep.Step_0002UpgradeFirstCar, false);

            if (save_)
            {
                Storage.saveProfile();
            }

            UIManager.requestLoginGameServices();
        }
        else if (bShowingUnlockCar)
        {
            KitDebugInfo.d("UITutorials.flagShownAndHide: bShowingUnlockCar");
            this.hoverUnlock.stopHover();

            bShowingUnlockCar = false;
            Profile.nTutorialShownUnlockCar++;
            UIManager.pThis.showScreenGarage();
            
            Profile.tutorialStepCompleted(PluginFuse.TutorialStep.Step_0004UnlockedSecondCar, false);

            if (save_)
            {
                Storage.saveProfile();
            }
        }
        else if (bShowingUnlockLevel)
        {
            KitDebugInfo.d("UITutorials.flagShownAndHide: bShowingUnlockLevel");
            this.hoverUnlock.stopHover();

            bShowingUnlockLevel = false;
            Profile.nTutorialShownUnlockLevel++;
            UIManager.pThis.showScreenLevels();
            
            Profile.tutorialStepCompleted(PluginFuse.TutorialStep.Step_0006UnlockedSecondLevel, false);

            if (save_)
            {
                Storage.saveProfile();
            }
        }

        // The cup counter is raised without its own save; it is written here only when the pedals
        // branch below also runs with save_.
        if (bShowingCup)
        {
            KitDebugInfo.d("UITutorials.flagShownAndHide: bShowingCup");
            bShowingCup = false;
            Profile.nTutorialShownCup++;
        }

        if (bShowingPedals)
        {
            KitDebugInfo.d("UITutorials.flagShownAndHide: bShowingPedals");
            bShowingPedals = false;
            Profile.nTutorialShownPedals++;
            // Brings the HUD back once the pedal hints close, asking for the cup tip in won mode.
            UIManager.pThis.moduleHUD.show(true, true, true, true, true, true, shouldShowTipCup(true), shouldShowTipChallenge());

            if (save_)
            {
                Storage.saveProfile();
            }
        }

        if (bShowingTipCup)
        {
            KitDebugInfo.d("UITutorials.flagShownAndHide: bShowingTipCup");
            bShowingTipCup = false;
        }

        if (bShowingTipChallenge)
        {
            KitDebugInfo.d("UITutorials.flagShownAndHide: bShowingTipChallenge");
            bShowingTipChallenge = false;
        }

        if (bShowingAutoSelectCar)
        {
            KitDebugInfo.d("UITutorials.flagShownAndHide: bShowingAutoSelectCar");
            bShowingAutoSelectCar = false;
            // Clearing the targets stops a later shouldShowAutoSelectLevel from treating them as a
            // combo.
            nCarToSelect          = -1;
            nLevelToSelect        = -1;
        }

        if (bShowingAutoSelectLevel)
        {
            bShowingAutoSelectLevel = false;
            // The prompt's scroll to its track is dropped if it has not run yet.
            fTimeRequestSelectLevel = 0.0f;
            KitDebugInfo.d("UITutorials.flagShownAndHide: bShowingAutoSelectLevel");
        }

        // With every flag false, show hides each panel and background and hides the module itself.
        this.show(false, false, false, false, false, false, false, false, false);
    }

    /// <summary>
    /// Garage dragging is blocked while these tutorials point at a particular car.
    /// </summary>
    public bool blockGarageDrag()
    {
        return this.bShowingUpgrade || this.bShowingUnlockCar;
    }

    /// <summary>
    /// Ignored mid-transition or outside the upgrade tutorial; the tapped arrow shrinks away and
    /// counts toward the two upgrades.
    /// </summary>
    public void onUpgradeLeft()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        if (!bShowingUpgrade)
        {
            return;
        }

        this.animateScaleDown(upgradeArrowLeft.gameObject);
        bAlreadyShownUpgradeArrowLeft = true;
        this.onUpgradeMade();
    }
    
    public void onUpgradeRight()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        if (!bShowingUpgrade)
        {
            return;
        }
        
        this.animateScaleDown(upgradeArrowRight.gameObject);
        bAlreadyShownUpgradeArrowRight = true;
        this.onUpgradeMade();
    }

    /// <summary>
    /// Acts like a press of the unlock button, so the same cups and coins rules apply.
    /// </summary>
    public void onClickForceCloseUnlock()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        if (!bShowingUnlockCar && !bShowingUnlockLevel)
        {
            return;
        }

        UIManager.pThis.moduleUnlock.onButtonClicked();
    }

    /// <summary>
    /// Closes the upgrade tutorial early, still counting it as shown and saving.
    /// </summary>
    public void onClickForceCloseUpgrades()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        if (!bShowingUpgrade)
        {
            return;
        }

        this.flagShownAndHide(true);
    }

    /// <summary>
    /// Hides without raising any Profile counter, so a cancelled tutorial can show again; when
    /// nothing is up it returns before calling show.
    /// </summary>
    public void cancelShowing()
    {
        if (!bShowingUpgrade && !bShowingUnlockCar && !bShowingUnlockLevel && !bShowingCup && !bShowingPedals && !bShowingTipCup && !bShowingTipChallenge && !bShowingAutoSelectCar && !bShowingAutoSelectLevel)
        {
            return;
        }

        bShowingUpgrade               = false;
        bShowingUnlockCar             = false;
        bShowingUnlockLevel           = false;
        bShowingCup                   = false;
        bShowingPedals                = false;
        bShowingTipCup                = false;
        bShowingTipChallenge          = false;
        bShowingAutoSelectCar         = false;
        bShowingAutoSelectLevel       = false;
        this.show(false, false, false, false, false, false, false, false, false);
    }

    /// <summary>
    /// Fills the tip template: &lt;1&gt; becomes the drift word for drift challenges and the jump
    /// word for any other type, and &lt;2&gt; the required amount truncated to an int, e.g. 12.7
    /// becomes 12.
    /// </summary>
    private static string getTipChallenge(VRAchievement a_)
    {
        string res       = Strings.sTipChallenge;
        string challenge;

        if (a_.getType() == VRAchievement.Type.Drift)
        {
            challenge   = Strings.sDrift;
        }
        else
        {
            challenge = Strings.sJump;
        }

        string requirement  = ((int)a_.getAmountRequired()).ToString();

        res = res.Replace("<1>", challenge);
        res = res.Replace("<2>", requirement);
        return res;
    }


    /// <summary>
    /// Each flag turns one panel on; a false flag does not clear the matching bShowing field.
    /// Panels animate by the flags, except the cup, which follows bShowingCup. The module itself
    /// shows if any flag is set.
    /// </summary>
    public void show(bool pedals_, bool upgrade_, bool cup_, bool unlock_cars_, bool unlock_levels_, bool show_tip_cup_, bool show_tip_challenge_, bool show_auto_select_car_, bool show_auto_select_level_)
    {
        int  car                  = Profile.getLastCarLoaded();
        int  level                = Profile.getLastValidSelectedLevel();
        bool unlock               = unlock_cars_ || unlock_levels_;
        bool show                 = pedals_ || upgrade_ || cup_ || unlock || show_tip_cup_ || show_tip_challenge_ || show_auto_select_car_ || show_auto_select_level_;

        // Tip cup
        if (show_tip_cup_)
        {
            // The sizer text receives the same string as the visible text, here and in the blocks
            // below.
            string s = Strings.getCupMessage((int)DefinesRemote.getDistanceRequiredForCup(level, car), false);
            tipCupTextSizer.text = s;
            tipCupText.text      = s;
            bShowingTipCup       = true;
        }

        if (show_tip_challenge_)
        {
            VRAchievement challenge = ChallengeManager.getActiveChallenge();

            // With no active challenge the tip gets no text and bShowingTipChallenge stays unset,
            // although its panel still animates by the flag.
            if (challenge != null)
            {
                string s = getTipChallenge(challenge);
                tipChallengeTextSizer.text = s;
                tipChallengeText.text      = s;
                bShowingTipChallenge       = true;
            }
        }

        // Pedals
        if (pedals_)
        {
            pedalLeftText.text                  = Strings.sTutorialBrake;
            pedalRightText.text                 = Strings.sTutorialGas;
            pedalLeftTextVisible.text           = Strings.sTutorialBrake;
            pedalRightTextVisible.text          = Strings.sTutorialGas;
            bShowingPedals                      = true;
        }

        // Upgrades?
        if (upgrade_)
        {
            SoundManager.onShowTutorialUpgrade();

            // Update so they can afford their first upgrade.
            this.ensureEnoughCoinsFirstUpgrades();
            upgradeText.text = Strings.sTutorialUpgrades;
            bShowingUpgrade  = true;       

            if (!bAlreadyShownUpgradeArrowLeft)
            {
                hoverUpgradeArrowLeft.startHover();
            }
            if (!bAlreadyShownUpgradeArrowRight)
            {
                hoverUpgradeArrowRight.startHover();
            }
        }

        // Cup?
        if (cup_)
        {
            // If the cup is already won, the message is skipped and the cup tutorial is counted as
            // shown at once.
            if (!Profile.hasCup(level, car))
            {
                string s = Util.getDistanceFormattedKM(DefinesRemote.getDistanceRequiredForCup(level, car), false);
                cupMessage.text = Strings.sTutorialCup.Replace("<1>", s);
                bShowingCup     = true;
            }
            else
            {
                Profile.nTutorialShownCup++;
                bShowingCup     = false;
            }
        }

        // Unlock car?
        if (unlock_cars_)
        {
            // Uses the nCarToSelect set by shouldShowUnlockCar: the player is given coins for that
            // car and the garage moves to it.
            bShowingUnlockCar = true;
            this.ensureEnoughCoinsCar(nCarToSelect);
            unlockMessage.text = Strings.sTutorialUnlockCar;
            hoverUnlock.startHover();
            bShownCarTutorialAfterLastRun = true;
            this.selectCar();   
        }

        // Unlock level?
        if (unlock_levels_)
        {
            // Uses the nLevelToSelect set by shouldShowUnlockLevel for the coin top-up and the
            // delayed scroll.
            bShowingUnlockLevel = true;
            this.ensureEnoughCoinsLevel(nLevelToSelect);
            unlockMessage.text  = Strings.sTutorialUnlockLevel;
            hoverUnlock.startHover();

            fTimeRequestSelectLevel = Time.time; // We can't call it directly,
                                                 // we want the UIUnlockButton (or whatever is showing) to be visible first.
        }

        if (show_auto_select_car_)
        {
            bShowingAutoSelectCar                         = true;
            autoSelectCarOrLevelTextSizer.text            = sAutoSelectMessage;
            autoSelectCarOrLevelText.text                 = sAutoSelectMessage;
            bAutoSelectedCarAfterLastRun                  = true;
            this.selectCar();
            // The car prompt starts at full scale, while the level prompt below starts with zero
            // height.
            autoSelectCarOrLevelContainerToScale.localScale = new Vector3(1,1,1);
        }

        if (show_auto_select_level_)
        {
            bShowingAutoSelectLevel                       = true;
            autoSelectCarOrLevelTextSizer.text            = sAutoSelectMessage;
            autoSelectCarOrLevelText.text                 = sAutoSelectMessage;
            bAutoSelectedLevelAfterLastRun                = true;
            fTimeRequestSelectLevel                       = Time.time;
            autoSelectCarOrLevelContainerToScale.localScale = new Vector3(1,0,1);
        }

        // Show shaded background
        backgroundUnlock.gameObject.SetActive(unlock             && show);
        backgroundUpgrade.gameObject.SetActive(upgrade_           && show);

        KitAnimationTransitions.animate(pedalLeft.gameObject, pedals_);
        KitAnimationTransitions.animate(pedalRight.gameObject, pedals_);
        KitAnimationTransitions.animate(upgrade.gameObject, upgrade_);
        KitAnimationTransitions.animate(cup.gameObject, bShowingCup);
        KitAnimationTransitions.animate(this.unlock.gameObject, unlock);
        KitAnimationTransitions.animate(tipCup.gameObject, show_tip_cup_);  
        KitAnimationTransitions.animate(tipChallenge.gameObject, show_tip_challenge_);
        KitAnimationTransitions.animate(autoSelectCarOrLevelContainer.gameObject, show_auto_select_car_ || show_auto_select_level_);

        base.show(show);
    }

    public void FixedUpdate()
    {
        // The level scroll fires on the first fixed step more than 0.4 s after the request, then
        // the timer resets to 0 so it runs once.
        if (fTimeRequestSelectLevel > 0 && Time.time - fTimeRequestSelectLevel > 0.4f)
        {
            UIManager.pThis.moduleNavigation.levels.scrollToItem(nLevelToSelect, LeanTweenType.easeInOutExpo, true, KitScrollList.fSnapDuration);
            fTimeRequestSelectLevel = 0.0f;
        }

        // Pedal hints wait while the cup message is up; after the duration they close, saving only
        // on the very first showing, when the counter is still 0.
        if (bShowingPedals && !bShowingCup)
        {
            float duration = UIDefines.getDurationShowPedals(Profile.nTutorialShownPedals);
            
            if (DebugInfo.bShortTutorials)
            {
                duration = 0.5f;   
            }
            // Example: a start at 10 s with a 3 s duration closes the hints on the first step
            // after 13 s; a start time of 0 means no race has begun.
            if (Score.fTimePlayStart > 0 && Time.time - Score.fTimePlayStart > duration)
            {
                this.flagShownAndHide(Profile.nTutorialShownPedals == 0);
            }
        }

        // Only the first cup message times out by itself; closing it also closes pedal hints still
        // up, because flagShownAndHide handles every flag.
        if (bShowingCup && Profile.nTutorialShownCup == 0)
        {
            float duration = UIDefines.getDurationShowCup();

            if (DebugInfo.bShortTutorials)
            {
                duration = 0.5f;   
            }
            if (Score.fTimePlayStart > 0 && Time.time - Score.fTimePlayStart > duration)
            {
                this.flagShownAndHide(true);
            }
        }
    }
}
