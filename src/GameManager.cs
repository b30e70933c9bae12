using UnityEngine;

/// <summary>
/// Central game state owner. Drives world updates from FixedUpdate, so the world advances only once
/// bInitialized is set at the end of initializeAfterAgeGate.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager pThis;

    public enum GameState { Main, Garage, Death, Play, Pause };
    private GameState mState = GameState.Main;

    public static bool bPlayServicesWasSignedInOpeningAchievements = false;
    public static bool bPlayServicesWasSignedOutOpeningAchievements = false;

    //debug related
    private float fTimeStartApplication;
    public static bool bInitialized = false;
    private static int nFrames = 0;
    private static bool bDoneSetupAll = false;
    private static bool bDoneSetupBooter = false;
    private static bool bDoneSetupScene = false;
    private static bool bDoneSetupCamera = false;
    private static float fTimeLastRequestedIAPData_iOS;
    private static float fTimeLastRequestedIAPDataMax_iOS = 2.75f;
    //

    public void Awake()
    {
        // Other systems reach this instance through pThis, so it is assigned in Awake before any
        // Start can run.
        pThis = this;
        KitDebugInfo.d("GameManager.Awake(): " + Device.debug_getInfo());
        KitUtil.setTargetFPS(Defines.getTargetFPS());
        // Physics steps every 20 ms, i.e. 50 fixed updates per second. Timers.update is fed this
        // same value, so timers follow physics time.
        Time.fixedDeltaTime = 0.020f;
    }

    public void Start()
    {
        KitDebugInfo.d("GameManager.Start: Build info: " + Defines.getCurrentBuildInfo());
        KitDebugInfo.d("GameManager.Start BEGIN");

        // Order matters: profile and language are loaded before sound, and ad, social and
        // analytics plugins start only after the age gate stage.
        initializeBeforeAgeGate();
        initializeDuringAgeGate();
        initializeAfterAgeGate(true);

        KitDebugInfo.d("GameManager.Start END");
    }

    private void initializeBeforeAgeGate()
    {
        KitDebugInfo.d("GameManager.initializeBeforeAgeGate");

        // Time.time is scaled time, so a debug time scale other than 1 or a pause skews
        // getTimeSinceStartApplication.
        fTimeStartApplication = Time.time;

        DebugInfo.initialize();
        setTimeScale(DebugInfo.fTimeScale);

        DefinesRemote.assureInitializedFromDefaults();
        AfterRunRewardInfo.initialize();

        Timers.initialize();
        ChallengeManager.initialize();
        GameCamera.pThis.initialize();
        PluginAmplifyColor.initialize();
        GraphicsSettings.initialize();
        AchievementsManager.initialize();
        CarAI.initialize();
        StorageBase.initialize();
        Profile.initialize();
        World.initialize();
        Minimap.pThis.initialize();
        WorldModulationElevation.initialize();
        WorldModulationProps.initialize();
        WorldModulationSkybox.initialize();
        WorldModulationTrack.initialize();
        WorldProperties.initialize();
        WorldSpecials.initialize();
        UIManager.pThis.initialize();
        PluginIAP.initialize();

        // The device language is the fallback. A language stored in the profile replaces it on
        // load, and DebugInfo.mForceLanguage replaces both.
        Profile.mLanguage = Device.detectDeviceLanguage(); //Default before loading profile
        KitDebugInfo.d("GameManager.initializeBeforeAgeGate: Profile.mLanguage default (before load profile): " + Profile.mLanguage);

        Storage.loadProfile(); //We can load game data that doesn't affect the server call, being Profile, whether it is first time running the app or not

        KitDebugInfo.d("GameManager.initializeBeforeAgeGate: Profile.mLanguage after load profile=" + Profile.mLanguage);

        //DebugInfo: Do this as soon as possible
        if (DebugInfo.mForceLanguage != Strings.GameLanguage.None)
        {
            Profile.mLanguage = DebugInfo.mForceLanguage;
        }
        // Runs after every override so strings are switched once, to the final language.
        Strings.changeLanguage(Profile.mLanguage);
        DebugInfo.onProfileLoaded();

        UIManager.pThis.onProfileLoaded();
        Profile.incSessions();

        //Possible retries of firing AdsExplained event
        if (Profile.bAdsExplainedInProgress)
        {
            Profile.bAdsExplainedInProgress = false;
            Profile.save();
            PluginFuse.event_AdsExplained(Profile.getAdsExplainedShown(), false, false, false, true); //Assure we send this event to Fuse if we got an error last time
        }
    }

    private void initializeDuringAgeGate()
    {
        KitDebugInfo.d("GameManager.initializeDuringAgeGate");

        SoundManager.initialize();
    }

    /// <summary>
    /// Static and public so it can also be called after an age check. When age_over_limit_ is
    /// false, Facebook and game services are never initialized.
    /// </summary>
    public static void initializeAfterAgeGate(bool age_over_limit_)
    {
        KitDebugInfo.d("GameManager.initializeAfterAgeGate: age_over_limit_=" + age_over_limit_);

        //>Do this after we have done the AgeGate to assure we get GAID (Advertising ID)
        PluginFuse.initialize();

        if (age_over_limit_)
        {
            PluginFB.initialize();
            PluginFB.setCallbacks(UIManager.pThis.onFacebookLoginAsExpected,
                                  UIManager.pThis.onFacebookLoginNotAsExpected,
                                  UIManager.pThis.onFacebookLoginFailed,
                                  UIManager.pThis.onFacebookGetFriendsData,
                                  UIManager.pThis.onFacebookProfilePictureCreated,
                                  UIManager.pThis.onFacebookLogout);
            PluginFB.startGetInfoForLoggedInUser();
        }

        PluginFlurry.initialize();

        if (age_over_limit_)
        {
            PluginGameServices.initialize();
            PluginGameServices.setCallbacks(UIManager.pThis.onGameServicesGetRankMe,
                UIManager.pThis.onGameServicesAuthenticated,
                UIManager.pThis.onGameServicesAchievementsSynched);
            // Sign-in is attempted only after more than one run, so a brand new player is not
            // shown the sign-in form on first launch.
            if (Profile.getRunsPlayed() > 1)
            {
                PluginGameServices.authenticate_iOS();
                PluginGameServices.authenticate_Android(true);
            }
        }

        // -1 means no debug shortcut. Any other value skips the demo scene and goes straight to
        // the pre-gameplay flow.
        if (DebugInfo.nDirectlyIntoGameLevel != -1)
        {
            UIManager.pThis.finishedShowOffersBeforeGameplay();
        }
        else
        {
            // A player who has already seen the pedals tutorial gets the menu with a demo behind
            // it. Everyone else is sent into gameplay to start the tutorial.
            if (Profile.nTutorialShownPedals > 0)
            {
                pThis.setGameStateDemo();
            }
            else
            {
                //tut_step_1
                Profile.tutorialStepCompleted(PluginFuse.TutorialStep.Step_0001EnterGameplay, false);
                UIManager.pThis.finishedShowOffersBeforeGameplay();
            }
        }

        DebugInfo.reset();
        UIManager.pThis.moduleAchievements.onAllInitialized();
        Timers.setUpTimers();

        //>Preload Ad on demand
        PluginFuse.preloadAdOnDemand();

        // Set last: FixedUpdate does nothing until this is true, so nothing updates a
        // half-initialized world.
        bInitialized = true;
    }

    public static void onGameConfigurationSetFromFuse()
    {
        KitDebugInfo.d("GameManager.onGameConfigurationSetFromFuse");
        Timers.setUpTimers();
    }

    public static void onBooterFinished()
    {
        KitDebugInfo.d("GameManager.onBooterFinished");
        bDoneSetupBooter = true;
    }

    public float getTimeSinceStartApplication()
    {
        return Time.time - fTimeStartApplication;
    }

    public void onFirstRun()
    {
        KitDebugInfo.d("GameManager.onFirstRun");
        // Index 0 of each list is unlocked, so a new profile always has at least one car and one
        // level.
        Profile.mItemCar[0].unlock(); //car_1
        Profile.mItemLevel[0].unlock(); //level_0
    }

    /// <summary>
    /// Shared by every scene change. It runs after a level or the garage is loaded and before the
    /// car is spawned, and it restarts the frame-rate evaluation window in GraphicsSettings.
    /// </summary>
    public void reset()
    {
        KitDebugInfo.d("GameManager.reset()...");
        WorldModulationElevation.reset(); //needed? /1
        WorldModulationProps.reset();
        WorldModulationSkybox.reset();
        WorldModulationTrack.reset(); //needed? /2
        WorldSpecials.reset();

        WorldProps.reset(); //needed? /3
        World.reset();
        InvisibleWall.reset();

        GameCamera.pThis.reset();
        GraphicsSettings.reset();
    }

    /// <summary>
    /// Sets mState to Main. bDoneSetupScene is set so the camera unblock countdown in
    /// updateInitializations can start.
    /// </summary>
    public void setGameStateDemo() //Gameplay is loaded in background. Car tries to move forward by it self. It's only to show gameplay behind main menu. Doesn't count for achievements
    {
        int level_index = Profile.getLastLevelLoaded();

        InvisibleWall.enable(false);
        WorldSpecials.enableSpecials(false);

        // The level must be loaded before reset() and loadCar, because the spawn index is looked
        // up in the loaded world.
        Storage.loadLevel(level_index);

        reset();

        CarManager.loadCar(Profile.getLastValidSelectedCar(), World.getInitialCarSpawnIndexLevel(level_index), false);
        CarManager.pCarLoaded.onExitGarage();
        CarManager.pCarLoaded.onEnterMain();

        UIManager.pThis.showScreenMain();
        SoundManager.onMain();
        WorldFade.setModeMain();
        PluginAmplifyColor.setEffectTextureLevel(level_index);

        mState = GameState.Main;
        // One immediate world update, so the first rendered frame already shows the new state.
        updateWorld();

        bDoneSetupScene = true;
    }

    public void OnApplicationFocus(bool focus_)
    {
        // Runs only when focus is regained, and only once UIManager exists; the callback can fire
        // before initialization.
        if (focus_ && (UIManager.pThis != null))
        {
            UILocation location = UIManager.pThis.getLocation();

            if (location == UILocation.InGame)
            {
                //Pause
                if (UIManager.pThis.moduleHUD != null)
                {
                    KitDebugInfo.d("GameManager.OnApplicationFocus: pausing game...");
                    UIManager.pThis.moduleHUD.onClickPause();
                }
            }

            if (location == UILocation.Main)
            {
                //Detect if we had a sign-out from the Gameservices dashboard
                KitDebugInfo.d("GameManager.OnApplicationFocus: checkDashboardSignOut_Android...");
                checkDashboardSignOut_Android();
            }
        }
    }

    public static void checkDashboardSignOut_Android()
    {
        KitDebugInfo.d("checkDashboardSignOut_Android: bPlayServicesWasSignedInOpeningAchievements=" + bPlayServicesWasSignedInOpeningAchievements);
        // Catches a sign-out done from the outside dashboard: signed in when achievements were
        // opened, but not authenticated now.
        if (bPlayServicesWasSignedInOpeningAchievements == true && PluginGameServices.isAuthenticated() == false)
        {
            PluginGameServices.onUserSignedOut();
        }
    }

    public void setGameStateGarage()
    {
        checkDashboardSignOut_Android();
        UIManager.processQueuedCloudMessage();
        Profile.getBestValuesBetweenLocalAndCloudSaves();

        //Not for server request, but on first run would immediately opened the Play Services login form
        if (Profile.nTutorialShownUpgrades > 0)
        {
            PluginGameServices.authenticate_iOS();
            PluginGameServices.authenticate_Android(true);
        }

        DefinesRemote.assureInitializedFromFuse("GameManager.setGameStateGarage");

        InvisibleWall.enable(false);
        WorldSpecials.enableSpecials(false);

        Storage.loadLevelGarage(); //Garage is like a level...

        reset();

        CarManager.loadCar(Profile.getLastValidSelectedCar(), World.getInitialCarSpawnIndexGarage(Profile.getLastValidSelectedCar()), false);
        CarManager.pCarLoaded.onExitMain();
        CarManager.pCarLoaded.onEnterGarage();

        UIManager.pThis.showScreenGarage();
        WorldFade.setModeGarage();
        // Forced immediately because updateWorld does nothing in the Garage state, so the fade
        // would never be applied otherwise.
        WorldFade.forceUpdateImmediate();
        PluginAmplifyColor.setEffectTextureGarage();

        mState = GameState.Garage;

        updateWorld();
        PluginGameServices.processUnlockQueue();
    }

    public void setGameStatePlay()
    {
        // Enabled before the level loads and the car respawns.
        CarManager.pThis.enableCar(true, 0.0f);

        InvisibleWall.enable(true);
        WorldSpecials.enableSpecials(true);

        int level_index = Profile.getLastValidSelectedLevel();
        Score.setLevelInfo(level_index);

        Storage.loadLevel(level_index);

        reset();

        CarManager.loadCar(Profile.getLastValidSelectedCar(), World.getInitialCarSpawnIndexLevel(level_index), false);
        CarManager.pCarLoaded.onExitGarage();

        Score.onPlay(level_index);

        UIManager.pThis.onPlay();
        SoundManager.onPlay();
        WorldFade.setModeGame();
        PluginAmplifyColor.setEffectTextureLevel(level_index);

        mState = GameState.Play;
        updateWorld();

        // Done after loadCar, because pCarLoaded is the newly spawned car.
        if (DebugInfo.bForceAI)
        {
            CarManager.pCarLoaded.mController.enableInput(false, true);
        }

        bDoneSetupScene = true;
    }

    public void setGameStatePause(bool show_pause_screen_)
    {
        // Time scale 0 freezes physics and Time.time, so the FixedUpdate world logic stops. Tweens
        // that ignore time scale keep running.
        setTimeScale(0.0f);

        mState = GameState.Pause;

        SoundManager.onPause();
        if (show_pause_screen_)
        {
            UIManager.pThis.showScreenPause();
        }
    }

    public void setGameStateDeath()
    {
        // Restores the debug time scale rather than 1, so debug slow motion survives a death that
        // happens during a pause.
        setTimeScale(DebugInfo.fTimeScale);

        mState = GameState.Death;

        CarManager.pCarLoaded.onDeath();
    }

    public void setTimeScale(float s_)
    {
        Time.timeScale = s_;
    }

    public void onResume()
    {
        setTimeScale(DebugInfo.fTimeScale);

        mState = GameState.Play;

        UIManager.pThis.showScreenHUD();
        SoundManager.onResume();
    }

    public void Update()
    {
        
        DebugFPS.update();
    }

    private void updateWorld()
    {
        switch (mState)
        {
            case GameState.Main: //Occurs when setting demo scene in behind menu. We process the scene...
                World.update();
                WorldFade.update();
                InvisibleWall.update();
                WorldModulationSkybox.update();

                break;

            case GameState.Garage:
                //World: no need to anything here, the car scene is static
                break;

            // The Death state is expected to last only about one frame before another state takes
            // over.
            case GameState.Death: //Only seen 1 frame or so right after on death
                Score.update();
                InvisibleWall.update(); //needed?
                break;

            case GameState.Play:
                World.update();
                WorldFade.update();
                Score.update();
                InvisibleWall.update(); //needed?
                WorldModulationSkybox.update();
                GraphicsSettings.update();

                break;

            // Nothing runs here; with time scale at 0 FixedUpdate normally does not fire anyway.
            case GameState.Pause:
                break;
        }
    }

    /// <summary>
    /// Startup sequence: count frames once the booter and scene are both ready, unblock the camera
    /// at frame 4, then destroy the booter and free memory when the camera reaches frame 12.
    /// </summary>
    private void updateInitializations()
    {
        //New code after Booter: we access here the initial 2 frames
        //We need we know if booter is or not set
        if (Booter.pThis == null)
        {
            if (bDoneSetupCamera == false)
            {
                bDoneSetupBooter = true; //Just in case the booter gameobject was deleted before...
            }
        }

        if (bDoneSetupBooter && bDoneSetupScene)
        {
            nFrames++;
        }

        //4: provides correct visuals preventing the car model from flickering (when instantaneously changing from Garage to Play as a consequence of a pressing Start
        if (nFrames == 4)
        {
            GameCamera.pThis.deblockCamera();
            bDoneSetupCamera = true;
        }

        if (bDoneSetupCamera)
        {
            //Delete booter images someframe after deblocking camera, unload unused assets, and force garbage collection!
            if (GameCamera.nFrames == 12)
            {
                Booter.destroyAll(); //We delete these images after we safely know the camera has already rendered the first frames...
                UIManager.pThis.onBooterDestroyed();

                //Free unused assets
                //(Resources.UnloadUnusedAssets uses a lot of time to writeAccumulatedMemory(), but this event won't be noticed by player since firstPlayEventObjects are already deactivated)
                KitUtil.cleanUpMemory();

                bDoneSetupAll = true;
            }
        }
    }

    public void FixedUpdate()
    {
        if (!bInitialized)
        {
            return;
        }

        //First UploadToCloud processes
        if (PluginCloudSave.readFromCloud() == false)
        {
            PluginCloudSave.updateLogic();
        }

        //Timers update
        Timers.update(Time.fixedDeltaTime);

        //World update
        updateWorld();

        //Must be the last FU each frame in Game scene
        if (!bDoneSetupAll)
        {
            updateInitializations();
        }
    }
}
