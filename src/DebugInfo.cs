/*
 * Holds static debug switches and applies them at fixed points. initialize picks a preset and
 * forces a few values. onProfileLoad edits the freshly loaded profile's coins, cups, best laps,
 * cars and levels. onProfileLoaded then applies the skip-distance, physics and tutorial options.
 * Other code reads the flags directly; for instance, ChallengeManager uses nForceChallenge.
 * Fast-forward raises gravity and Time.timeScale together, setGripFastNormal restores both, and
 * nSkipToDistanceOn records which state is on.
 */
using UnityEngine;


public class DebugInfo : KitDebugInfo {
	
	// Debug Options - Constants
	static public bool	bSuperPackInvalid			= false;
	static public bool 	bDeleteProfile				= false;
	static public bool	bNoSteering					= false;
	static public bool	bNoMusic					= false;
	static public bool	bNoSound					= false;
	static public bool	bShowFPS					= false;
	static public bool	bNoCheckpoints				= false;
	static public float fForceFuelConsumption		= 1f;
	static public int	nForceCoins					= 0;
	static public bool	bDrawDiscretizedPath		= false;
	static public bool	bChangeWorldProperties		= false;
	static public bool	bNoSkyBox					= false;
	static public bool 	bNoDamage					= false;
	static public int	nUIForceBestPair			= -1;
	static public bool	bNoProps					= false;
	static public int	nDirectlyIntoGameLevel		= -1;// -1 means no, otherwise level
	static public bool	bDebugWindow				= false;
	static public bool	bUINoMinimap				= false;
	static public bool	bShortCups					= false;
	static public bool	bAllCupsExceptFirst			= false;
	static public bool	bMeasureAccelerationAndBraking = false;
	static public bool	bAddNewFieldsToWorldPropertiesThisRun = false;
	static public bool	bLowGrip					= false;
	static public bool	bAllCups					= false;
	/// <summary>
	/// Read as level/cup pairs, so the array needs an even length; with an odd length, reading
	/// index i+1 throws IndexOutOfRangeException.
	/// </summary>
	static public int[]	bForceCupsOn				= null; // new int[] {level, cup_number, level, cup_number ..}
	static public int[]	bForceCupsOff				= null; // new int[] {level, cup_number, level, cup_number ..}
	static public int[]	bForceCars					= null;
	static public int[] bForceLevels				= null;
	static public int[]	bResetBest					= null; // int = level to reset best lap
	static public bool	bForceAI					= false;
	static public bool	bForceAICubes				= false;
	static public float	bExtraRoadGrip				= 0f;
	static public float fTimeScale					= 1f;
	static public bool	bNoCelebrations				= false;
	static public bool	bNoFuelDisableOnDamage		= false;
	static public bool	bFuelIsTime					= false;
	static public bool	bDrawTrack					= false;
	/// <summary>
	/// onProfileLoaded turns values of 0 or below into -1 and switches fast-forward on for any
	/// positive value.
	/// </summary>
	static public int	nSkipToDistance				= -1;		// -1 dont skip
	static public bool 	nForceUserCarUpgradesFuelMinRestMax	= false;
	static public bool 	nForceUserCarUpgradesFuelMaxRestMax	= false;
	static public bool 	nForceUserCarUpgradesFuelMaxRestMin	= false;
	static public bool 	nForceUserCarUpgradesFuelMinRestMin	= false;
	static public int	nForceUserCarUpgrades		= 0;
	static public bool 	nForceUserCarUpgrades_MinAcc_MaxSpeed	= false;
	static public bool 	nForceUserCarUpgrades_MaxAcc_MinSpeed	= false;
	static public bool 	nForceUserCarUpgrades_MaxAcc_MaxSpeed	= false;
	static public bool 	nForceUserCarUpgrades_MinAcc_MinSpeed	= false;
	static public float	fSkipToDistanceDurationAccelerate = -1;
	static public float	fSkipToDistanceDurationBrake = -1;
	static public bool 	bSkipToDistancePauseOnBeginBrake = false;
	static public int	nForceLoadCar			= -1;		// <0: ignore
	static public bool 	bCollisionsDisabledCarProps = false;
	static public bool	bResetCarOnFall			= false;
	static public bool	bPrintTrackLoop			= false;
	static public bool	bResetCarDamage			= false;
	static public bool	bNoSkyboxModulation		= false;
	static public int	nFakeCoinsAtCheckpoint	= 0;
	static public bool	bShowLikeAlways			= false;
	static public bool	bShortTutorials			= false;
	static public bool	bForceTutorialsShown	= false;
	static public bool 	bNoCupLocking			= false;
	static public bool 	bHighGraphicsOption		= false;
	static public float fChallengeMultiplier	= 1f;
	/// <summary>
	/// Any value other than -1 is taken as the challenge index in
	/// ChallengeManager.determineActiveChallenge.
	/// </summary>
	static public int	nForceChallenge			= -1;
	static public bool	bDisplayTimeInsteadOfDistance = false;
	static public bool	bAllCars				= false;
	static public bool	bAllLevels				= false;
	static public bool	bShowRateAlways			= false;
	static public bool	bShowAdsExplainedAlwaysIfNotRemoved	= false;
	static public bool	bAllowCupFirstRun		= false;
	static public bool	bCompleteChallenge		= false;
	static public bool	bDontAuthenticateGameServices = false;
	static public bool	bFakeIAP				= false;
	static public bool	bShowPackOfferAlwaysIfValid	= false;
	static public bool	bNeverShowInterstitialAds	= false;
	static public bool	bForceSuperPackAvailableNo	= false;
	static public bool	bAlwaysShowAdsExplained 	= false;
	
	static public bool	bAlwaysShowInterstitials		= false;
	static public bool	bInterstitialsBypassTestNoAds	= false;
	static public bool	bInterstitialsBypassTestCups	= false;
	static public bool	bInterstitialsBypassTestTimeStartApp = false;
	
	static public bool	bAdsExplainedBypassTestNoAds	= false;
	static public bool	bAdsExplainedBypassTestTimeSinceStartup	= false;
	static public bool	bNeverShowRate					= false;
	static public bool	bNeverShowAdsExplained			= false;	
	static public bool	bNeverUpdateAchievements		= false;
	static public bool	bWatermark						= false;
	static public bool	bDisableIAP						= false;

	static public bool	bNeverShowLike					= false;
	static public bool	bShowLeaderboardsAlways			= false;
	static public Strings.GameLanguage mForceLanguage	= Strings.GameLanguage.None;
	static public bool	bFakeGPGSLogin					= false;
	static public bool  bFakeGPGSgetRankMe				= false;
	static public bool 	bDisableLeaderboards			= false;
	
	static public float				fMeasureAccelerationTimeStart;
	static public float				fMeasureBrakingTimeStart;
	static public bool				bMeasuredAcceleration;
	static public bool				bMeasuredBraking;
	
	static public int nDistanceFillTankUp				= 0;
	static public int	nDistanceFillTankDown			= 0;

	// Measurement for the car load times
	static private KitDebugMeasure	mMeasureCarLoad;

	
	static public void onMeasureTimeStart() {
		mMeasureCarLoad = new KitDebugMeasure("Car load", true);
		mMeasureCarLoad.snapshot("1");
	}
	static public void onMeasureTimeEnd() {
		mMeasureCarLoad.snapshot("2");
		mMeasureCarLoad.reportTime();
		mMeasureCarLoad.reportMemory();
		// F3 keeps three decimals, so 1.23456 shows as "Car loaded: 1.235s".
		string seconds = mMeasureCarLoad.getTime(0, 1).ToString("F3")+"s";
		UIManager.pThis.debug_MeasureTime.text = "Car loaded: " + seconds;
	}

	
	/// <summary>
	/// Below 10 one cube shows the digit. Otherwise, tens and units go one unit apart, with the
	/// units cube twice the size; 37 gives a 3 at x-0.5 and a larger 7 at x+0.5. For 123, tens is
	/// 12, which shows as 2 after the %10 below.
	/// </summary>
	static public void debug_addCube(Vector3 p, int index_) {
		if (index_ < 10) { // single cube
			debug_addCubeScale(p, index_, 1f);
		} else { // two cubes
			int tens = index_ / 10;
			int units = index_ % 10;
			debug_addCubeScale(new Vector3(p.x-0.5f, p.y, p.z), tens, 1f);
			debug_addCubeScale(new Vector3(p.x+0.5f, p.y, p.z), units, 2f);
		}
	}
	
	static public void debug_addCubeScale(Vector3 p, int index_, float scale_) {
		GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
		cube.transform.position = p;
		cube.transform.localScale = new Vector3(scale_, scale_, scale_);
		// The %10 keeps the material lookup within digits 0 to 9 for non-negative indices.
		cube.renderer.sharedMaterial = Defines.pThis.debugNumbers[index_%10];
	} 
	
	/// <summary>
	/// Loads the garage track and then every level, each written straight back after loading. Runs
	/// from onProfileLoad when bChangeWorldProperties is set.
	/// </summary>
	static public void addFieldsToWorldProperties() {
		Storage.loadLevel(Defines.sTrackGarage);
		Storage.saveLevel(Defines.sTrackGarage);
		for (int i=0; i<DefineConst.NUM_LEVELS; i++) {
			Storage.loadLevel(i);	// default
			Storage.saveLevel(i);	// save (no 2 different saves allowed in the same run)
		}
	}

	static public void onProfileLoad() {
		Profile.addCoins(nForceCoins, 0);
		
		if (bChangeWorldProperties) {
			addFieldsToWorldProperties();
		}


		if (nDirectlyIntoGameLevel != -1) {
			Profile.setLastValidSelectedLevel(nDirectlyIntoGameLevel);
		}
		
		// Shared by both all-cups loops, which use NUM_CARS as the number of cups per level.
		int lev, cup;
		if (DebugInfo.bAllCups) {
			for (lev=0; lev<DefineConst.NUM_LEVELS; lev++) {
				for (cup=0; cup<DefineConst.NUM_CARS; cup++) {
					Profile.mItemLevel[lev].setCup(cup);
				}
			}
		}
		
		// For example, {2, 1, 0, 3} sets cup 1 of level 2 and cup 3 of level 0 and queues each one
		// in UILevels.LevelCupsToExplode.
		if (bForceCupsOn != null) {
			for (int i=0; i<bForceCupsOn.Length; i+=2) {
				int level 	= bForceCupsOn[i];
				int cup_number 	= bForceCupsOn[i+1];
				Profile.mItemLevel[level].setCup(cup_number);
				UILevels.LevelCupsToExplode.add(level, cup_number);
			}
		}
		
		// Runs after the forced-on pass, so a pair listed in both ends up cleared, although
		// bAllCupsExceptFirst further down sets it again unless it is cup 0 of level 0.
		if (bForceCupsOff != null) {
			for (int i=0; i<bForceCupsOff.Length; i+=2) {
				int level 	= bForceCupsOff[i];
				int cup_number 	= bForceCupsOff[i+1];
				Profile.mItemLevel[level].clearCup(cup_number);
			}
		}
		
		if (bResetBest != null) {
			for (int i=0; i<bResetBest.Length; i++) {
				int level 	= bResetBest[i];
				Profile.mItemLevel[level].debug_resetBest();
			}
		}
		
		// The condition skips only cup 0 of level 0.
		if (DebugInfo.bAllCupsExceptFirst) {
			for (lev=0; lev<DefineConst.NUM_LEVELS; lev++) {
				for (cup=0; cup<DefineConst.NUM_CARS; cup++) {
					if (lev != 0 || cup != 0) {
						Profile.mItemLevel[lev].setCup(cup);
					}
				}
			}
		}
		
		if (bAllCars) {
			for (int i=0; i<DefineConst.NUM_CARS; i++) {
				Profile.mItemCar[i].unlock();
			}
		}		
		
		// Each entry is a car index and must be below NUM_CARS to stay inside Profile.mItemCar.
		if (bForceCars != null) {
			for (int i=0; i<bForceCars.Length; i++) {
				Profile.mItemCar[bForceCars[i]].unlock();
			}
		}		
		
		if (bAllLevels) {
			for (int i=0; i<DefineConst.NUM_LEVELS; i++) {
				Profile.mItemLevel[i].unlock();
			}
		}

		// Each entry is a level index and must be below NUM_LEVELS to stay inside
		// Profile.mItemLevel.
		if (bForceLevels != null) {
			for (int i=0; i<bForceLevels.Length; i++) {
				Profile.mItemLevel[bForceLevels[i]].unlock();
			}
		}
	}
	
	static public void onProfileLoaded() {
		// Normalising here means the check further down fires only for a positive distance.
		if (nSkipToDistance <= 0) {
			nSkipToDistance = -1;
		}
		
		if (bAddNewFieldsToWorldPropertiesThisRun) {
			addNewFieldsToWorldProperties();
		}
		
		if (nSkipToDistance > 0) {
			setGripFastForward();
		}
		
		if (bCollisionsDisabledCarProps) {
			// Switches off collisions between the props layer and the body collider layer for the
			// whole physics scene, and nothing here turns them back on.
			Physics.IgnoreLayerCollision(Defines.nLayerProps, Defines.nLayerBodyCollider, true);
		}
		
		if (bForceTutorialsShown) {
			// Each counter goes up by one on every load while the flag is set.
			Profile.nTutorialShownCup++;
			Profile.nTutorialShownPedals++;
			Profile.nTutorialShownUnlockCar++;
			Profile.nTutorialShownUnlockLevel++;
			Profile.nTutorialShownUpgrades++;
		}
	}
	
	static public void reset() {
		DebugFPS.reset();
	}
	
	/// <summary>
	/// Gravity and time scale both rise tenfold, and setGripFastNormal undoes them together.
	/// </summary>
	static public void setGripFastForward() {
		nSkipToDistanceOn = true;
		World.setGravity(10f * Defines.fGravity);
		Time.timeScale = 10f;
	}
	
	/// <summary>
	/// Set by setGripFastForward, cleared by setGripFastNormal and by initialize.
	/// </summary>
	static public bool nSkipToDistanceOn = false;
	static public bool bIsFastForward() {
		return nSkipToDistanceOn;
	}
	
	static public void setGripFastNormal() {
		nSkipToDistanceOn = false;
		World.setGravity(Defines.fGravity);
		// Goes back to exactly 1 rather than to any earlier time scale.
		Time.timeScale = 1f;
		// Dereferences CarManager.pCarLoaded, so this must run while a car is loaded.
		d("setGripFastNormal: index=" + CarManager.pCarLoaded.getClosestSegPointBodyIndex());
	}
	
	/// <summary>
	/// Saves each level and then the garage under Storage.getLast() rather than by index, then
	/// pauses the Unity editor with Debug.Break. Runs from onProfileLoaded when
	/// bAddNewFieldsToWorldPropertiesThisRun is set.
	/// </summary>
	static private void addNewFieldsToWorldProperties() {
		for (int i=0; i<DefineConst.NUM_LEVELS; i++) {
			Storage.loadLevel(i);
			Storage.saveLevel(Storage.getLast());	// save (no 2 different saves allowed in the same run)
		}
		Storage.loadLevelGarage();
		Storage.saveLevel(Storage.getLast());	// save (no 2 different saves allowed in the same run)
		d("addNewFieldsToWorldProperties finished OK, ignore all errors afterwards");
		Debug.Break();
	}
	
	// Methods grouping options
	static private void initializeDevelopment() { // You may want to change these ones manually before each play.
		bNeverShowInterstitialAds	= true;
		bSuperPackInvalid			= true;
		bNeverShowAdsExplained		= true;
		bShowLikeAlways				= true; // always shows like on main
		bNoCupLocking				= true; // no locking in the main menu of cups
		bNoMusic					= true; // annoying
		bNoSound					= true; // annoying
	}
	/// <summary>
	/// Same as the development preset except that music and sound stay on.
	/// </summary>
	static private void initializeRelease() { // You may want to change these ones manually before each play.
		bNeverShowInterstitialAds	= true;
		bSuperPackInvalid			= true;
		bNeverShowAdsExplained		= true;
		bShowLikeAlways				= true; // always shows like on main
		bNoCupLocking				= true; // no locking in the main menu of cups
	}
	
	

	static public void initialize() {
		// call one of them, or independently set up the debug options above
		initializeRelease();
		
		// STATIC INITS
		nSkipToDistanceOn = false;
		// Set after the preset runs, so IAP stays disabled whichever preset is chosen.
		bDisableIAP	= true;
		
		DebugFPS.initialize();
		
	}
}
