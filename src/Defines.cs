/*
 * Holds the game's tuning numbers, per-level tables, resource paths, tags and layer indices as
 * statics, alongside prefabs and scene objects assigned in the Inspector on one component
 * instance. Awake publishes that instance through pThis and then builds one CarHandling per car
 * into mCarHandling, so code that reads either must run after this component has woken. The
 * private stat helpers turn a car's tier number into a min/max pair for top speed, fuel and damage
 * by sliding a fixed-width window across each stat's overall range, and Awake passes those pairs
 * into every CarHandling. The ten-entry tables match nLevels in length, so adding a level means
 * extending each of them.
 */
using UnityEngine;

public class Defines : MonoBehaviour {

	#region constants ANDROID
	// storage version
	public	const int			nCurrentStorageVersion = 1;							// v2.0.8.15
	/// <summary>
	/// getCurrentBuildInfo returns this string, so it is the one shown at runtime by any caller of
	/// that method.
	/// </summary>
	public	const string		sCurrentBuildInfoAndroid = "v1.0.4";	// Bump each time we release
	/// <summary>
	/// Not returned by getCurrentBuildInfo, which returns the Android string unconditionally.
	/// </summary>
	public	const string		sCurrentBuildInfoiOS = "v1.0.0"; 	// Bump each time we release

	public	const int			nMaxCarUpgrades = 7;
	/// <summary>
	/// Upper bound for the level checks in the particle prefab path getters; a level index must be
	/// below this to get a non-empty path.
	/// </summary>
	public	const int			nLevels = 10;
	/// <summary>
	/// Sizes mCarHandling. Awake fills indices 0 through 9 by hand, so a larger value leaves the
	/// extra slots at their default until entries are added there.
	/// </summary>
	public	const int			nCars = 10;
		
	// Jump/Crash
	public	const float			fNudgeY							= 1f;					// starting height, we do this to avoid collision cracks
	public	const float			fNudgeImpulse					= 45;					// y jump upwards
	
	public	const float				fDiscreteLength					= 4f;
	public	const float				fDiscreteLengthStep				= 0.0025f;
	
	public	const int				nIndexOffsetSpawnCar			= 15;
	
	public	const int				nMaxCheckpointsPerTrack			= 100;
	public	const int				nCheckpointsPoolSize			= 5;
	
	public	const int				nSideStripsCollisionMesh		= 3;
	public	const int				nMinStripsFullAlpha				= 5;
	public	const float 			fFixElevationDeltaTest			= 1f;
	// Gears
	public	const string 			sGearReverse					= "R";
	public	const string 			sGearNone						= "N";
	
	public	const float				fPointFlatTolerance				= 0.5f;
	public	const int				nGetClosestPointOffset			= 4;
	public	const int				nMiddleDiscretePointsPerCurve	= 30;
	
	// World Pieces
	public	const int				nWorldSegmentsNoPropsNearAvatar		= 1;
	public	const int				nCheckpointNoPropsNearIndexRange	= 3;
	public	const int				nNoHighPropsLeyerAtStartSegmentsTestBelow	= 100;
	/// <summary>
	/// Same length as the array below and as nLevels. Level 0 is the only entry here at 100,
	/// matching nNoHighPropsLeyerAtStartSegmentsTestBelow.
	/// </summary>
	public	static  int[]			nNoHighPropsLeyerAtStartSegments	= new int[] {100, 50, 50, 50, 50, 50, 50, 50, 50, 50};
	/// <summary>
	/// Level 7 is the only entry that is not 0; it holds 2.
	/// </summary>
	public	static  int[]			nNoHighPropsLeyerAtStartLayer		= new int[] {0, 0, 0, 0, 0, 0, 0, 2, 0, 0};
	
	public	const int				nMaxScreenWidth					= 1024;
	
	public	const float				fZeroTolerance					= 0.01f;
	
	// Props Layer
	public	const int				nPropsLayers					= 4;
	/// <summary>
	/// Together with nPropsLayers this gives 4 * 3 = 12 prop slots.
	/// </summary>
	public	const int				nPropsPerLayer					= 3;
	
	public	const int				nLoopSafe						= 1000;
	
	// v2.2.3.22 in kph
	public	const float				fOutOfFuelSpeedBelowDeath		= 4f;
	
	/// <summary>
	/// A separate value from getTargetFPS, which returns 41; changing one does not change the
	/// other.
	/// </summary>
	public	const int				nFixedFPS						= 50;
	
	public	const int				nLengthCar1FrontGarage			= 20;
	public	const int				nLengthCar1FrontMain			= 27;
	public	const int				nLength1To0FrontGame			= 2;
	public	const int				nLength1To0FrontGarage			= 5;
	public	const int				nLength1To0FrontMain			= 5;
	public	const int				nLengthCar1BackGame				= 7;
	public	const int				nLengthCar1BackGarage			= 20;
	public	const int				nLengthCar1BackMain				= 8;
	public	const int				nLength1To0BackGame				= 1;
	public	const int				nLength1To0BackGarage			= 5;
	public	const int				nLength1To0BackMain				= 5;
	
	// store
	public static	string			sTrackGarage					= "garage";
	public static 	string			sTrackPrefix					= "level_";
		
	/// <summary>
	/// Null until Awake runs. Awake overwrites it unconditionally, so if more than one Defines
	/// wakes in a scene the last one to wake is the instance that pThis holds.
	/// </summary>
	public static	Defines 		pThis							= null;
	
	// Complete race points
	public static	int[]			mCheckpointForceLevel			= new int[] {0, 8};
	/// <summary>
	/// Entry i of the four mCheckpointForce arrays belongs together: entry 0 pairs level 0 with
	/// index 0, entry 1 pairs level 8 with index 16, both with sign 1.
	/// </summary>
	public static	int[]			mCheckpointForceIndex			= new int[] {0, 16};
	public static	int[]			mCheckpointForceSign			= new int[] {1, 1};
	/// <summary>
	/// Starts as {0, 0}. Being static and not readonly, it can be written at runtime, unlike the
	/// const values in this class.
	/// </summary>
	public static	int[]			mCheckpointForceOffset			= new int[2];
	
	// first run
	public	static	int				nMaxCheckpointsFirstRun			= 5;
	
	// stats min / max
	public	static	float			fAntirollTopSpeedMinPossible		= 4000000f;
	/// <summary>
	/// The Min/Max pairs in this block are the outer bounds that getStatMin slides each car's
	/// window across, e.g. top speed spans 50 to 115.
	/// </summary>
	public	static	float			fAntirollTopSpeedMaxPossible		= 25000000;
	public	static	float			fTopSpeedMinPossible				= 50f;
	public	static	float			fTopSpeedMaxPossible				= 115;
	public	static	float			fFuelMinPossible					= 450f;
	public	static	float			fFuelMaxPossible					= 1100f;
	public	static	float			fDamageMinPossible					= 30f;
	public	static	float			fDamageMaxPossible					= 120f;
	/// <summary>
	/// Width of a car's speed window as a percentage of the whole span: 40% of (115 - 50) = 26, so
	/// every speed pair from getStatMinSpeed/getStatMaxSpeed is 26 apart.
	/// </summary>
	private	const float				fTopSpeedRangePercent				= 40f;
	/// <summary>
	/// Fuel window width: 60% of (1100 - 450) = 390.
	/// </summary>
	private	const float				fFuelRangePercent					= 60f;
	/// <summary>
	/// Damage window width: 50% of (120 - 30) = 45.
	/// </summary>
	private	const float				fDamageRangePercent					= 50f;
	
	
	public	static	float		fFuelRefuelCheckpoint				= 290f;
	public	static	float		fFuelStartRatio						= 0.5f;
	/// <summary>
	/// Ten entries, one per level position; only positions 0 and 3 differ from 1.
	/// </summary>
	public	static	float[]		fFuelStatConsume					= new float[] {0.97f, 1f, 1f, 0.95f, 1f, 1f, 1f, 1f, 1f, 1f};
	public	static	float		fImpactHealthReductionFactorSoftDamage	= 0.75f;
		
	// level scale for minimap
	public	static	float[]		fLevelScale							= new float[] {0.95f, 0.99f, 0.99f, 1.0f, 0.95f, 0.95f, 0.9f, 0.95f, 1.0f, 1.0f};

	public	static  float		fSpeedReductionFactorAtSpeedMinHard		= 1.0f;
	public	static  float		fSpeedReductionFactorAtSpeedMinSoft		= 1.0f;
	public	static  float		fSpeedReductionFactorAtSpeedMaxHard		= 0.25f;
	public	static  float		fSpeedReductionFactorAtSpeedMaxSoft		= 0.33f;
	
	public	static	float		fDownforceAirborneMin					= -510000f;
	/// <summary>
	/// More negative than fDownforceAirborneMin: the endpoints are -510000 and -5600000.
	/// getForcedDownforceAirborne pairs Min with car index 0 and Max with car index 9.
	/// </summary>
	public	static	float		fDownforceAirborneMax					= -5600000f;
	
	/// <summary>
	/// Must stay above fTrackWidthStart. Static field initializers run in textual order, so if this
	/// line moved below the array, every width would be built while ts is still 0. Example: level 0
	/// starts at 0.91 * 8.95 = 8.1445. The array is computed once, so changing ts later at runtime
	/// does not rescale it.
	/// </summary>
	public	static  float		ts												= 0.91f;
	public	static	float[]		fTrackWidthStart							= new float[] {ts*8.95f, ts*11.3f, ts*11.8f, ts*8.8f, ts*8.0f,  ts*9.4f,  ts*10.5f,  ts*6.5f,  ts*7.5f,  ts*7.1f};
	
	/// <summary>
	/// Every level ends at the same width of 6, against start widths from about 5.9 to 10.7.
	/// </summary>
	public	static	float[]		fTrackWidthEnd							= new float[] {6f, 6f, 6f, 6f, 6f, 6f, 6f, 6f, 6f, 6f};
	public	static	float		fTrackWidthGarage						= 5.7f;
	public	static	int			nIndexTrackWidthShrinkStart				= 500000;
	public	static	int			nIndexTrackWidthShrinkDelta				= 10;
	
	public	static	float		fStabilityCrossMin						= 0.5f;
	public	static	float		fStabilityCrossMax						= 1f;
	
	public	static	float		fStabilityMulMin						= 0f;
	public	static	float		fStabilityMulMax						= 2600000;
	
	// cam
	public	static	float		fDistCarCamFactorGame_iPad				= 1.15f;
	public	static	float		fDistCarCamFactorGame_iPhone5			= 1.1f;
	public	static	float		fDistCarCamFactorGame_Else				= 1.1f;
	
	/// <summary>
	/// Private, and it must stay above fTrackGripFactor for the same initializer-order reason as
	/// ts. Example: level 0 grip is 0.96 * 0.13 = 0.1248.
	/// </summary>
	static  float				fg										= 0.96f;
	public	static	float[]		fTrackGripFactor						= new float[] {fg*0.13f, fg*0.128f, fg*0.108f, fg*0.155f, fg*0.175f, fg*0.14f, fg*0.160f, fg*0.125f, fg*0.106f, fg*0.177f};
	
	// overall
	public	static	int[]		nCheckpointSumInitial					= new int[] {155, 350, 360, 400, 370, 360, 430, 380, 370, 320};
	public	static	int[]		nCheckpointSumStage						= new int[] {670, 670, 665, 660, 800, 635, 710, 675, 710, 720};
	/// <summary>
	/// Every level uses the same step of 18.
	/// </summary>
	public	static	int[]		nCheckpointSumStageStep					= new int[] {18, 18, 18, 18, 18, 18, 18, 18, 18, 18};
			
	// imapct physics
	public	static	float[]		fMinimumWhiteLevel						= new float[] {0.15f, 0.05f, 0.15f, 0.12f, 0.2f, 0.13f, 0.15f, 0.15f, 0.15f, 0.05f};
	
	public	static	float		fPedalPressAccelerateStep				= 0.06f;
	public	static	float		fPedalPressAccelerateDamping			= 0.9f;
	public	static	float		fPedalPressBrakeStep					= 0.1f;
	public	static	float		fPedalPressBrakeDamping					= 0.8f;
	
	public	static	float		fAntirollMinSpeedCutoff					= 10f;
	
	public	static	float[]		mInterpolateAmp1						= new float[] {1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f};
	public	static	float[]		mInterpolateAmp2						= new float[] {1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f};
	
	public	static	float[]		fAmplifyBumpsBigger						= new float[] {1.1f, 1.05f, 1.15f, 1f, 1.1f, 1f, 1.15f, 1.1f, 1.15f, 1.15f};
	public	static	float[]		fAmplifyBumpsSmaller					= new float[] {1.35f, 1.4f, 1.55f, 1f, 1.4f, 1f, 1.35f, 1.25f, 1.25f, 1.25f};
	
	public	static	float		fGravity								= -80f;
	public	static	float		fCarMass								= 50000;
	
	public	const	float		fTimeCheckLastFadePropsEvery			= 0.1f;
	public	const	float		fTimeCheckLastFadeTerrainEvery			= 0.01f;
	
	public	const	float		fOfftrackSlowdownDampingMin				= 1f;
	public	const	float		fOfftrackSlowdownDampingMax				= 0.9f;
	public	const	float		fOffTrackSlowdownTrackWidthMin			= 1f;
	public	const	float		fOffTrackSlowdownTrackWidthMax			= 1f;
	
	public	const	float		fOfftrackSlowdownBlockAccelerationTime	= 2f;
	public	const	float		fOfftrackSlowdownBlockAccelerationFactor= 0.6f;
	
	public	static	float		fReverseMaxSpeed						= 20f;// kph
	public	static	float		fReverseAccFactor						= 0.5f;
	
	public	static	float		fDistanceTimeFactor						= 0.021f;
	public	static	float		fFakeSpeedFactor						= 2.4f;
	
	public	const	string		sURLAbyssAttackStore				    = "https://play.google.com/store/apps/details?id=com.alnovia.abyssattack";
	public	const	string		sURLVertigoRacingStore				    = "https://play.google.com/store/apps/details?id=com.alnovia.vertigoracing";
	public	const	string		sURLFacebook						    = "fb://page/YOUR_FACEBOOK_PAGE_ID";
	public	const	string		sURLCreditDetails					    = "http://elvimex.com/vertigo_racing/credits";
	public	const	string		sURLFBInviteAppLink					    = "https://fb.me/YOUR_APP_LINK_ID";
	public	const	string		sURLFBInviteImage					    = "http://elvimex.com/facebook/vertigo_racing_invite2.jpg";
	public	const	string		sURLGames_Android					    = "http://elvimex.com/more/vertigo_racing/android";
	public	const	string		sURLGames_iOS						    = "http://elvimex.com/more/vertigo_racing/ios";
	
	#endregion
	
	#region constant tags
	
	// tags
	public	const	string		sTagImpactCarHigh				= "Impact Car High";
	public	const 	string		sTagImpactCarLow				= "Impact Car Low";
	public	const 	string		sTagCheckpoint					= "Checkpoint";
	public	const	string		sTagBest						= "Best";
	
	// base path
	public  const 	string		sPathMaterialsSkybox			= "Materials/Skybox/";
	/// <summary>
	/// Each base path ends with a slash, so callers can append a bare asset name directly.
	/// </summary>
	public  const 	string		sPathMaterialsTrack				= "Materials/Track/";
	public  const 	string		sPathMaterialsSide				= "Materials/Side/";
	public  const 	string		sPathProps						= "Prefabs/Props/";	
	
	// special
	public  const 	string 		sNameNone						= "(none)";
	public  const 	string 		sNameGarage						= "garage";

	// car
	public	const	string		sCarPrefabsPath								= "Prefabs/Cars/Car_";
	/// <summary>
	/// Ends with a space, so whatever is appended to it follows that space.
	/// </summary>
	public	const	string		sCarParticleSystemAcceleratePrefabPath		= "Prefabs/Particle Systems/Particle System Accelerate ";
	
	// layer
	public 	const 	int 		nLayerTerrainTrack				= 8;
	public 	const 	int 		nLayerTerrainSide				= 9;
	public 	const 	int 		nLayerProps						= 10;
	public 	const 	int 		nLayerDebris					= 11;
	public 	const 	int 		nLayerBodyCollider				= 15;
	public 	const 	int 		nLayerUIParticlesUnder			= 16;
	public 	const 	int 		nLayerUIParticlesOver			= 18;
	
	#endregion
	
	#region inspector fields
	
	// handle container
	public	GameObject 						instancesHandles;
	
	/// <summary>
	/// Instance fields filled in the Inspector; static code elsewhere reaches them through pThis,
	/// so they are only readable once Awake has set it.
	/// </summary>
	public	GameObject[]					instancesLayers;
	public	GameObject						instancesSingleSounds;
	public	GameObject						instancesDebris;
	public 	GameObject						instancesWorldPieces;		
	public	GameObject						instancesSpecials;
	public	GameObject						instancesMinimapPieces;

	public	GameObject 						prefabWheelDebris;						// prefab
	public	GameObject 						prefabParticleSystemDebris;				// prefab
	public	GameObject						prefabCheckpoint;
	public	GameObject						prefabBest;
	public	GameObject						prefabWorldPiece;
	public	GameObject						prefabMinimapPiece;
	public	GameObject[]					prefabParticleSystemAccelerate;
	public	GameObject						prefabParticleSystemSkid;
	public	GameObject						prefabParticleSystemDamage;
	public	GameObject						prefabParticleSystemGearChange;
	public	GameObject						prefabParticleSystemEngine;
	public	GameObject						prefabParticleSystemStart;
	public	GameObject						prefabParticleSystemBackfire;
	public	GameObject						prefabParticleSystemExplosion;
	public	GameObject						prefabSingleSound;
	
	public	int[]							indexPrefabParticleSystemAccelerate;
	
	public	Light							mainLight;
	public	Material[]						debugNumbers;
	
	public	Material						materialBurningCar;
	
	public	PhysicMaterial					physicMaterialDebrisWheel;
	
	public	Transform						invisibleWallBack;
	
	public	Color[]							mParticleSystemAccelerateStartColor;
	
	public	AnimationCurve					mBrakingCurve;
	public	AnimationCurve					mPriceCurve;
	
	public	Color							mFuelBarColor0;
	public	Color							mFuelBarColor1;
	public	Color							mFuelBarColor2;
	
	#endregion
	
	#region get functions
	
	/// <summary>
	/// Returns the Android build string no matter which platform is running.
	/// </summary>
	public static string getCurrentBuildInfo()
	{
		return sCurrentBuildInfoAndroid;
	}
	
	/// <summary>
	/// Returns 41, written as 35+6; the inline note gives the reason for going above 35.
	/// </summary>
	public static int getTargetFPS()
	{
		return 35+6; // BUGFIX: Samsung Galaxy S4 can actually slightly over-perform, sometimes, performing at about 41fps
	}
	
	/// <summary>
	/// Returns a hard-coded identifier; nothing here reads it from the running app.
	/// </summary>
	public static string getPackageName()
	{
        return "com.zalrizo.vertigoracing.android.gplay";
	}
	
	/// <summary>
	/// Valid for level indices 0 to nLevels-1. For example, 3 gives the path ending in "Dust Level
	/// 3". Anything out of range, including negatives, gives string.Empty, which callers should
	/// test for before using the result.
	/// </summary>
	public static string getParticleSystemPrefabNameCarDust( int level_index_ )
	{
		if ( level_index_ < 0 || level_index_ >= nLevels )
			return string.Empty;
		
		return "Prefabs/Particle Systems/Particle System Dust Level " + level_index_;
	}
	
	/// <summary>
	/// Same bounds rule as the dust getter: 0 to 9 gives the path ending in "Brake Level " plus the
	/// index, and anything else gives string.Empty.
	/// </summary>
	public static string getParticleSystemPrefabNameCarBrake( int level_index_ )
	{
		if ( level_index_ < 0 || level_index_ >= nLevels )
			return string.Empty;
		
		return "Prefabs/Particle Systems/Particle System Brake Level " + level_index_;
	}
	
	/// <summary>
	/// Places a window of range_percent_ width inside [min_possible_, max_possible_] and returns
	/// its bottom for step index_ out of n_steps_. For speed (50..115, 40%, 9 steps): width 26,
	/// highest bottom 89, step 39/9 = 4.33, so index 3 gives 63. Index n_steps_ lands exactly on
	/// the highest bottom. No index check is done here.
	/// </summary>
	static float getStatMin (int index_, float min_possible_, float max_possible_, float range_percent_, int n_steps_)
	{
		// Window width, e.g. (115 - 50) * 40 * 0.01 = 26 for speed.
		float range_size = (max_possible_-min_possible_)*range_percent_*0.01f;
		float min = min_possible_;
		// Highest allowed window bottom, so that bottom + width never passes max_possible_; for
		// speed this is 115 - 26 = 89.
		float max = max_possible_-range_size;
		// Divides the room between the lowest and highest bottoms into n_steps_ equal steps, so
		// index 0 gives min and index n_steps_ gives max.
		float delta = (max-min)/n_steps_;
		
		float ret = min + index_*delta;
		
		return ret;
	}
	
	/// <summary>
	/// Maps six speed tiers to getStatMin indices 0, 1, 3, 5, 7 and 9, giving window bottoms 50,
	/// 54.33, 63, 71.67, 80.33 and 89. Any other tier is logged through KitDebugInfo.e and returns
	/// 0.
	/// </summary>
	static float getStatMinSpeed (int stat_index_)
	{
		int index;
		if (stat_index_==0)			index = 0;
		else if (stat_index_==1)	index = 1;
		else if (stat_index_==2)	index = 3;
		else if (stat_index_==3)	index = 5;
		else if (stat_index_==4)	index = 7;
		else if (stat_index_==5)	index = 9;
		else
		{
			KitDebugInfo.e("Bad stat index: " + stat_index_);
			return 0;
		}
		// With 9 steps, tier 5 (index 9) gives 89, whose window ends exactly at 115.
		return getStatMin (index, fTopSpeedMinPossible, fTopSpeedMaxPossible, fTopSpeedRangePercent, 9);
	}
	
	/// <summary>
	/// Adds the fixed speed width of 26 to the tier's bottom; tier 2 gives 63 + 26 = 89. An index
	/// outside 0 to 9 is logged and returns 0 without calling getStatMinSpeed.
	/// </summary>
	static float getStatMaxSpeed (int stat_index_)
	{
		if (stat_index_<0 || stat_index_>9)
		{
			KitDebugInfo.e("Bad stat index");
			return 0f;
		}
		
		return getStatMinSpeed(stat_index_) + (fTopSpeedMaxPossible-fTopSpeedMinPossible)*fTopSpeedRangePercent*0.01f;
	}
	
	/// <summary>
	/// Four fuel tiers map to indices 0, 3, 6 and 9. With width 390, highest bottom 710 and step
	/// 260/9 = 28.89, the bottoms are 450, 536.67, 623.33 and 710. Other tiers are logged and
	/// return 0.
	/// </summary>
	static float getStatMinFuel (int stat_index_)
	{
		int index;
		if (stat_index_==0)			index = 0;
		else if (stat_index_==1)	index = 3;
		else if (stat_index_==2)	index = 6;
		else if (stat_index_==3)	index = 9;
		else
		{
			KitDebugInfo.e("Bad stat index: " + stat_index_);
			return 0;
		}
		
		float ret = getStatMin (index, fFuelMinPossible, fFuelMaxPossible, fFuelRangePercent, 9);
		return ret;
	}
	
	/// <summary>
	/// Adds the 390 fuel width to the bottom, so tier 3 gives 710 + 390 = 1100. It has no check of
	/// its own: a bad tier makes getStatMinFuel return 0, and this then returns 390.
	/// </summary>
	static float getStatMaxFuel (int stat_index_)
	{
		float ret = getStatMinFuel(stat_index_) + (fFuelMaxPossible-fFuelMinPossible)*fFuelRangePercent*0.01f;	
		return ret;
	}
	
	/// <summary>
	/// Three damage tiers map to indices 0, 4 and 9. With width 45, highest bottom 75 and step 5,
	/// the bottoms are 30, 50 and 75. Other tiers are logged and return 0.
	/// </summary>
	static float getStatMinDamage (int stat_index_)
	{
		int index;
		if (stat_index_ == 0)		index = 0;
		else if (stat_index_ == 1)	index = 4;
		else if (stat_index_ == 2)	index = 9;
		else
		{
			KitDebugInfo.e("Bad stat index: " + stat_index_);
			return 0;
		}
		
		float ret = getStatMin (index, fDamageMinPossible, fDamageMaxPossible, fDamageRangePercent, 9);
		return ret;
	}
	
	/// <summary>
	/// Adds the 45 damage width, giving tops of 75, 95 and 120. As with fuel, a bad tier yields
	/// just 45, because getStatMinDamage returns 0.
	/// </summary>
	static float getStatMaxDamage (int stat_index_)
	{
		float ret = getStatMinDamage(stat_index_) + (fDamageMaxPossible-fDamageMinPossible)*fDamageRangePercent*0.01f;	
		return ret;
	}
	
	/// <summary>
	/// Passes the car index to KitUtil.interpolate against the range 0 to 9, with the two airborne
	/// downforce constants as the endpoints.
	/// </summary>
	static float getForcedDownforceAirborne (int car_index_)
	{
		return KitUtil.interpolate(fDownforceAirborneMin, fDownforceAirborneMax, 0, 9, car_index_);
	}
	
	#endregion
	
	/// <summary>
	/// Allocated with nCars slots when the class is first used, but the entries are only built in
	/// Awake. Each Awake replaces all ten entries with new CarHandling objects.
	/// </summary>
	public static CarHandling[] mCarHandling = new CarHandling[nCars];
	
	/// <summary>
	/// Sets pThis first, then builds cars 0 to 9 in order. Each car is constructed and then given
	/// five Lamps values through setLights. Stat pairs come from the tier helpers. Car 0 uses tier
	/// 0 everywhere: speed 50..76, fuel 450..840, damage 30..75. Car 9 uses speed tier 5, fuel tier
	/// 3 and damage tier 2: speed 89..115, fuel 710..1100, damage 75..120. Several cars share a
	/// tier, e.g. cars 1 and 2 both use speed and fuel tier 1.
	/// </summary>
	public void Awake ()
	{
		// Assigned before any car is built, so pThis is already set while the CarHandling objects
		// are being constructed.
		pThis = this;
		
		// Only car 1's brake-grip and sideways-grip arguments are scaled by this value. Its front
		// brake grip becomes 1.15 * 0.8 = 0.92, back brake grip 1.15 * 0.45 = 0.5175, and both
		// sideways multipliers 1.15.
		float off_track_reduction_mul = 1.15f;
			
		// v1.1
		// lvl0
		mCarHandling[0] = new	CarHandling (
		/*fSteeringDistanceSensorMin*/			20, 
		/*fSteeringDistanceSensorMax*/			30, 
		/*fOffsetLongF*/						3, 
		/*fOffsetWideF*/						-0.6f, 
		/*fOffsetLongR*/						4.5f, 
		/*fOffsetWideR*/						-0.6f, 
		/*fOffsetCenterOfMass*/					0.2f,
		/*fBrakeGripExtraFront*/				0.85f,
		/*fBrakeGripExtraBack*/					0.425f,
		/*fGripSidewaysMultiplierFront*/		1,
		/*fGripSidewaysMultiplierBack*/			1,
		/*fAccFrontFactor*/						1,
		
		/*fBrakeFrontFactor*/					0,
		/*fAccBackFactor*/						0,
		/*fBrakeBackFactor*/					1,

		/*fTopSpeedMin*/						getStatMinSpeed(0),
		/*fTopSpeedMax*/						getStatMaxSpeed(0),
		
		/*nBrakeSpeedMin*/						70, // in m_s
		/*nBrakeSpeedMax*/						112, // in m_s
		
		/*fGripSpeedMinPossible*/				0.071f,
		/*fGripSpeedMaxPossible*/				0.129f,
		
		/*fFuelMin*/							getStatMinFuel(0),
		/*fFuelMax*/							getStatMaxFuel(0), // just for display
		
		/*nAccMin*/								60.949997f,
		/*nAccMax*/								94.299995f,
		/*fDamageMin*/							getStatMinDamage(0),
		/*fDamageMax*/							getStatMaxDamage(0),
		/*fForcedDownforceAirborne*/			getForcedDownforceAirborne(0),
		/*fSteerAngleMax*/						60f,
		/*fForceTwist*/							0);	
		
		// mLightPatternX
		mCarHandling[0].setLights (Lamps.Red, Lamps.Red, Lamps.Red, Lamps.Red, Lamps.Red);
		
		// lvl1
		mCarHandling[1] = new	CarHandling (
		/*fSteeringDistanceSensorMin*/			17, 
		/*fSteeringDistanceSensorMax*/			24, 
		/*fOffsetLongF*/						1.5f, 
		/*fOffsetWideF*/						-0.75f, 
		/*fOffsetLongR*/						1.4f, 
		/*fOffsetWideR*/						-0.75f,
		/*fOffsetCenterOfMass*/					0.3f,
		/*fBrakeGripExtraFront*/				off_track_reduction_mul*0.8f,
		/*fBrakeGripExtraBack*/					off_track_reduction_mul*0.45f,
		/*fGripSidewaysMultiplierFront*/		off_track_reduction_mul*1f,
		/*fGripSidewaysMultiplierBack*/			off_track_reduction_mul*1f,
		/*fAccFrontFactor*/						0f,
		
		/*fBrakeFrontFactor*/					0,
		/*fAccBackFactor*/						1,
		/*fBrakeBackFactor*/					1,

		/*fTopSpeedMin*/						getStatMinSpeed(1),
		/*fTopSpeedMax*/						getStatMaxSpeed(1),
		
		/*nBrakeSpeedMin*/						210.599995f, // in m_s
		/*nBrakeSpeedMax*/						335.39999f, // in m_s
		
		/*fGripSpeedMinPossible*/				0.0810f,
		/*fGripSpeedMaxPossible*/				0.133f,
		
		/*fFuelMin*/							getStatMinFuel(1),
		/*fFuelMax*/							getStatMaxFuel(1), // just for display
		
		/*nAccMin*/								136f,
		/*nAccMax*/								350,
		
		/*fDamageMin*/							getStatMinDamage(0),
		/*fDamageMax*/							getStatMaxDamage(0),
		/*fForcedDownforceAirborne*/			getForcedDownforceAirborne(4),
		/*fSteerAngleMax*/						60f,
		/*fForceTwist*/							0);
		
		// mLightPatternX
		mCarHandling[1].setLights (Lamps.Red, Lamps.Green, Lamps.Yellow, Lamps.Red, Lamps.Green);
		
		// lvl2
		mCarHandling[2] = new	CarHandling (
		/*fSteeringDistanceSensorMin*/			26, 
		/*fSteeringDistanceSensorMax*/			36, 
		/*fOffsetLongF*/						2, 
		/*fOffsetWideF*/						-0.54f,
		/*fOffsetLongR*/						5.0f,
		/*fOffsetWideR*/						-0.54f,
		/*fOffsetCenterOfMass*/					3f,
		/*fBrakeGripExtraFront*/				2,
		/*fBrakeGripExtraBack*/					2,
		/*fGripSidewaysMultiplierFront*/		1,
		/*fGripSidewaysMultiplierBack*/			1,
		/*fAccFrontFactor*/						1,
		
		/*fBrakeFrontFactor*/					0,
		/*fAccBackFactor*/						0,
		/*fBrakeBackFactor*/					1,

		/*fTopSpeedMin*/						getStatMinSpeed(1),
		/*fTopSpeedMax*/						getStatMaxSpeed(1),
		
		/*nBrakeSpeedMin*/						44, // in m_s
		/*nBrakeSpeedMax*/						88, // in m_s
		
		/*fGripSpeedMinPossible*/				0.069f,
		/*fGripSpeedMaxPossible*/				0.1237f,
		
		/*fFuelMin*/							getStatMinFuel(1),
		/*fFuelMax*/							getStatMaxFuel(1), // just for display
		
		/*nAccMin*/								124f,
		/*nAccMax*/								315f,
		
		/*fDamageMin*/							getStatMinDamage(1),
		/*fDamageMax*/							getStatMaxDamage(1),
		/*fForcedDownforceAirborne*/			getForcedDownforceAirborne(2),
		/*fSteerAngleMax*/						60f,
		/*fForceTwist*/							0);
		
		// mLightPatternX
		mCarHandling[2].setLights (Lamps.Red, Lamps.Green, Lamps.Yellow, Lamps.Yellow, Lamps.Red);
		
		// lvl3
		mCarHandling[3] = new	CarHandling (
		/*fSteeringDistanceSensorMin*/			17,
		 
		/*fSteeringDistanceSensorMax*/			27,
		
		
		/*fOffsetLongF*/						1.7f,
		/*fOffsetWideF*/						-0.7f,
		/*fOffsetLongR*/						1.7f,
		/*fOffsetWideR*/						-0.7f,
		/*fOffsetCenterOfMass*/					0,

		/*fBrakeGripExtraFront*/				0.25f,
		/*fBrakeGripExtraBack*/					0.25f,
		
		/*fGripSidewaysMultiplierFront*/		1,
		/*fGripSidewaysMultiplierBack*/			1,
		/*fAccFrontFactor*/						1,
		
		/*fBrakeFrontFactor*/					0,
		/*fAccBackFactor*/						0,
		/*fBrakeBackFactor*/					1,

		/*fTopSpeedMin*/						getStatMinSpeed(2),
		/*fTopSpeedMax*/						getStatMaxSpeed(2),
		
		/*nBrakeSpeedMin*/						220, // in m_s
		/*nBrakeSpeedMax*/						360, // in m_s
		
		/*fGripSpeedMinPossible*/				0.0735f,
		/*fGripSpeedMaxPossible*/				0.1303f,
		
		/*fFuelMin*/							getStatMinFuel(2),
		/*fFuelMax*/							getStatMaxFuel(2), // just for display
		
		/*nAccMin*/								52.800003f,
		/*nAccMax*/								82.5f,
		
		/*fDamageMin*/							getStatMinDamage(1),
		/*fDamageMax*/							getStatMaxDamage(1),
		/*fForcedDownforceAirborne*/			getForcedDownforceAirborne(3),
		/*fSteerAngleMax*/						60f,
		/*fForceTwist*/							0);		
		
		// mLightPatternX
		mCarHandling[3].setLights (Lamps.Yellow, Lamps.Red, Lamps.Green, Lamps.Yellow, Lamps.Green);
		
		// lvl4
		mCarHandling[4] = new	CarHandling (
		/*fSteeringDistanceSensorMin*/			17, 
		/*fSteeringDistanceSensorMax*/			24, 		
		/*fOffsetLongF*/						1,
		/*fOffsetWideF*/						-0.6f,
		/*fOffsetLongR*/						6.21f,
		/*fOffsetWideR*/						-0.6f,
		/*fOffsetCenterOfMass*/					-2.54f,
		/*fBrakeGripExtraFront*/				1.1f,
		/*fBrakeGripExtraBack*/					1.1f,
		/*fGripSidewaysMultiplierFront*/		1,
		/*fGripSidewaysMultiplierBack*/			1,
		/*fAccFrontFactor*/						0,
		
		/*fBrakeFrontFactor*/					0,
		/*fAccBackFactor*/						1,
		/*fBrakeBackFactor*/					1,

		/*fTopSpeedMin*/						getStatMinSpeed(2),
		/*fTopSpeedMax*/						getStatMaxSpeed(2),
		
		/*nBrakeSpeedMin*/						26, // in m_s
		/*nBrakeSpeedMax*/						65, // in m_s
		
		/*fGripSpeedMinPossible*/				0.075f,
		/*fGripSpeedMaxPossible*/				0.133f,
		
		/*fFuelMin*/							getStatMinFuel(2),
		/*fFuelMax*/							getStatMaxFuel(2), // just for display
		
		/*nAccMin*/								135f,
		/*nAccMax*/								305,
		
		/*fDamageMin*/							getStatMinDamage(2),
		/*fDamageMax*/							getStatMaxDamage(2),
		/*fForcedDownforceAirborne*/			getForcedDownforceAirborne(4),
		/*fSteerAngleMax*/						60f,
		/*fForceTwist*/							0);		
		
		// mLightPatternX
		mCarHandling[4].setLights (Lamps.Yellow, Lamps.Green, Lamps.Green, Lamps.Green, Lamps.Red);
		
		// lvl5
		mCarHandling[5] = new	CarHandling (
		/*fSteeringDistanceSensorMin*/			26, 
		/*fSteeringDistanceSensorMax*/			36, 
		/*fOffsetLongF*/						1,
		/*fOffsetWideF*/						-0.64f,
		/*fOffsetLongR*/						5.0f,
		/*fOffsetWideR*/						-0.64f,
		/*fOffsetCenterOfMass*/					2.5f,
		/*fBrakeGripExtraFront*/				0.2f,
		/*fBrakeGripExtraBack*/					0.24f,
		/*fGripSidewaysMultiplierFront*/		1.1f,
		/*fGripSidewaysMultiplierBack*/			1.1f,
		/*fAccFrontFactor*/						1,
		
		/*fBrakeFrontFactor*/					0,
		/*fAccBackFactor*/						0,
		/*fBrakeBackFactor*/					1,

		/*fTopSpeedMin*/						getStatMinSpeed(3),
		/*fTopSpeedMax*/						getStatMaxSpeed(3),
		
		/*nBrakeSpeedMin*/						200, // in m_s
		/*nBrakeSpeedMax*/						430, // in m_s
		
		/*fGripSpeedMinPossible*/				0.0683f,
		/*fGripSpeedMaxPossible*/				0.119f,
		
		/*fFuelMin*/							getStatMinFuel(2),
		/*fFuelMax*/							getStatMaxFuel(2), // just for display
		
		/*nAccMin*/								64f,
		/*nAccMax*/								99,
		
		/*fDamageMin*/							getStatMinDamage(1),
		/*fDamageMax*/							getStatMaxDamage(1),
		/*fForcedDownforceAirborne*/			getForcedDownforceAirborne(5),
		/*fSteerAngleMax*/						60f,
		/*fForceTwist*/							0);
		
		// mLightPatternX
		mCarHandling[5].setLights (Lamps.Green, Lamps.Red, Lamps.Green, Lamps.Yellow, Lamps.Green);
				
		// lvl6
		mCarHandling[6] = new	CarHandling (
		/*fSteeringDistanceSensorMin*/			17, 
		/*fSteeringDistanceSensorMax*/			24, 
		/*fOffsetLongF*/						5.5f, 
		/*fOffsetWideF*/						-0.9f, 
		/*fOffsetLongR*/						5f,
		/*fOffsetWideR*/						-0.9f,
		/*fOffsetCenterOfMass*/					0.2f,
		/*fBrakeGripExtraFront*/				0.9f,
		/*fBrakeGripExtraBack*/					0.9f,
		/*fGripSidewaysMultiplierFront*/		1,
		/*fGripSidewaysMultiplierBack*/			1,
		/*fAccFrontFactor*/						1,
		
		/*fBrakeFrontFactor*/					0,
		/*fAccBackFactor*/						0,
		/*fBrakeBackFactor*/					1,

		/*fTopSpeedMin*/						getStatMinSpeed(3),
		/*fTopSpeedMax*/						getStatMaxSpeed(3),
		
		/*nBrakeSpeedMin*/						60, // in m_s
		/*nBrakeSpeedMax*/						150, // in m_s
		
		/*fGripSpeedMinPossible*/				0.068f,
		/*fGripSpeedMaxPossible*/				0.133f,
		
		/*fFuelMin*/							getStatMinFuel(2),
		/*fFuelMax*/							getStatMaxFuel(2), // just for display
		
		/*nAccMin*/								73f,
		/*nAccMax*/								114,
		
		/*fDamageMin*/							getStatMinDamage(2),
		/*fDamageMax*/							getStatMaxDamage(2),
		/*fForcedDownforceAirborne*/			getForcedDownforceAirborne(4),
		/*fSteerAngleMax*/						60f,
		/*fForceTwist*/							0);
		
		// mLightPatternX
		mCarHandling[6].setLights (Lamps.Green, Lamps.Red, Lamps.Green, Lamps.Green, Lamps.Red);
		
		// lvl7
		mCarHandling[7] = new	CarHandling (
		/*fSteeringDistanceSensorMin*/			26, 
		/*fSteeringDistanceSensorMax*/			36, 
		/*fOffsetLongF*/						1.3f, 
		/*fOffsetWideF*/						-0.58f, 
		/*fOffsetLongR*/						1.3f,
		/*fOffsetWideR*/						-0.58f,
		/*fOffsetCenterOfMass*/					0.1f,
		/*fBrakeGripExtraFront*/				0.3f,
		/*fBrakeGripExtraBack*/					0.3f,
		/*fGripSidewaysMultiplierFront*/		1.25f,
		/*fGripSidewaysMultiplierBack*/			1.25f,
		/*fAccFrontFactor*/						1,
		
		/*fBrakeFrontFactor*/					0,
		/*fAccBackFactor*/						0,
		/*fBrakeBackFactor*/					1,
			
		/*fTopSpeedMin*/						getStatMinSpeed(4),
		/*fTopSpeedMax*/						getStatMaxSpeed(4),
		
		/*nBrakeSpeedMin*/						595, // in m_s
		/*nBrakeSpeedMax*/						850, // in m_s
		
		/*fGripSpeedMinPossible*/				0.066f,
		/*fGripSpeedMaxPossible*/				0.117f,
		
		/*fFuelMin*/							getStatMinFuel(3),
		/*fFuelMax*/							getStatMaxFuel(3), // just for display
		
		/*nAccMin*/								224,
		/*nAccMax*/								500,
		
		/*fDamageMin*/							getStatMinDamage(0),
		/*fDamageMax*/							getStatMaxDamage(0),
		/*fForcedDownforceAirborne*/			getForcedDownforceAirborne(7),
		/*fSteerAngleMax*/						60f,
		/*fForceTwist*/							0);
		
		// mLightPatternX
		mCarHandling[7].setLights (Lamps.Cyan, Lamps.Green, Lamps.Cyan, Lamps.Red, Lamps.Green);

		// lvl8
		mCarHandling[8] = new	CarHandling (
		/*fSteeringDistanceSensorMin*/			17, 
		/*fSteeringDistanceSensorMax*/			24, 
		/*fOffsetLongF*/						2.0f, 
		/*fOffsetWideF*/						-0.74f, 
		/*fOffsetLongR*/						6.26f,
		/*fOffsetWideR*/						-0.74f,
		/*fOffsetCenterOfMass*/					-3,
		/*fBrakeGripExtraFront*/				0.95f,
		/*fBrakeGripExtraBack*/					0.95f,
		/*fGripSidewaysMultiplierFront*/		1,
		/*fGripSidewaysMultiplierBack*/			1,
		/*fAccFrontFactor*/						0,
		
		/*fBrakeFrontFactor*/					0,
		/*fAccBackFactor*/						1,
		/*fBrakeBackFactor*/					1,

		/*fTopSpeedMin*/						getStatMinSpeed(4),
		/*fTopSpeedMax*/						getStatMaxSpeed(4),
		
		/*nBrakeSpeedMin*/						260, // in m_s
		/*nBrakeSpeedMax*/						400, // in m_s
		
		/*fGripSpeedMinPossible*/				0.075f,
		/*fGripSpeedMaxPossible*/				0.133f,
		
		/*fFuelMin*/							getStatMinFuel(3),
		/*fFuelMax*/							getStatMaxFuel(3), // just for display
		
		/*nAccMin*/								67f,
		/*nAccMax*/								105,
		
		/*fDamageMin*/							getStatMinDamage(2),
		/*fDamageMax*/							getStatMaxDamage(2),
		/*fForcedDownforceAirborne*/			getForcedDownforceAirborne(8),
		/*fSteerAngleMax*/						60f,
		/*fForceTwist*/							0);
		
		// mLightPatternX
		mCarHandling[8].setLights (Lamps.Cyan, Lamps.Red, Lamps.Cyan, Lamps.Green, Lamps.Green);
		
		// lvl9
		mCarHandling[9] = new	CarHandling (
		/*fSteeringDistanceSensorMin*/			20, 
		/*fSteeringDistanceSensorMax*/			30, 
		/*fOffsetLongF*/						3, 
		/*fOffsetWideF*/						-0.7f, 
		/*fOffsetLongR*/						4.1f,
		/*fOffsetWideR*/						-0.7f,
		/*fOffsetCenterOfMass*/					0.3f,
		/*fBrakeGripExtraFront*/				1.5f,
		/*fBrakeGripExtraBack*/					1.5f,
		/*fGripSidewaysMultiplierFront*/		0.9f,
		/*fGripSidewaysMultiplierBack*/			0.9f,
		/*fAccFrontFactor*/						1,
		
		/*fBrakeFrontFactor*/					0,
		/*fAccBackFactor*/						0,
		/*fBrakeBackFactor*/					1,

		/*fTopSpeedMin*/						getStatMinSpeed(5),
		/*fTopSpeedMax*/						getStatMaxSpeed(5),
		 
		/*nBrakeSpeedMin*/						400, // in m_s
		/*nBrakeSpeedMax*/						800, // in m_s
		
		/*fGripSpeedMinPossible*/				0.075f,
		/*fGripSpeedMaxPossible*/				0.133f,
		
		/*fFuelMin*/							getStatMinFuel(3),
		/*fFuelMax*/							getStatMaxFuel(3), // just for display
		
		/*nAccMin*/								170f,
		/*nAccMax*/								420f,
		
		/*fDamageMin*/							getStatMinDamage(2),
		/*fDamageMax*/							getStatMaxDamage(2),
		/*fForcedDownforceAirborne*/			getForcedDownforceAirborne(9),
		/*fSteerAngleMax*/						60f,
		/*fForceTwist*/							0);
		
		// mLightPatternX
		mCarHandling[9].setLights (Lamps.White, Lamps.Green, Lamps.Cyan, Lamps.Green, Lamps.Green);
	}
	
}
