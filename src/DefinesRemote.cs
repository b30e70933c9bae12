/// <summary>
/// Holds the game's tunable settings in static fields: ad timing, offer bubbles, packs, sales,
/// rating prompts, coin rewards, checkpoint coins, car handling, level prices, cup unlock
/// thresholds and cup distances. assureInitializedFromFuse fetches a string dictionary from
/// PluginFuse once and hands it to initializeFromFuse. That method first loads the built-in
/// defaults, then copies each present key over its field, rebuilds the numeric cup distance table,
/// pushes level prices into Prices and Profile, sets the done flag and notifies GameManager. Other
/// code reads the results through public fields and getters that convert minutes to seconds and
/// scale distances.
/// </summary>
public class DefinesRemote
{
	// ------------------------------------------------------------
	// INCLUDED IN ALL BUILDS
	public static string[] sKeyLevelPrices = { "levelPrice02", "levelPrice03", "levelPrice04", "levelPrice05", "levelPrice06", "levelPrice07", "levelPrice08", "levelPrice09", "levelPrice10" };
	/// <summary>
	/// Nine keys matched by position to nCupsRequiredUnlockCar, so key i overrides element i.
	/// </summary>
	public static string[] sKeyCupsRequiredUnlockCar = { "cupsRequiredUnlockCar02", "cupsRequiredUnlockCar03", "cupsRequiredUnlockCar04", "cupsRequiredUnlockCar05", "cupsRequiredUnlockCar06", "cupsRequiredUnlockCar07", "cupsRequiredUnlockCar08", "cupsRequiredUnlockCar09", "cupsRequiredUnlockCar10" };
	/// <summary>
	/// Nine keys matched by position to nCupsRequiredUnlockLevel, read by the same nine-step loop
	/// as the car keys.
	/// </summary>
	public static string[] sKeyCupsRequiredUnlockLevel = { "cupsRequiredUnlockLevel02", "cupsRequiredUnlockLevel03", "cupsRequiredUnlockLevel04", "cupsRequiredUnlockLevel05", "cupsRequiredUnlockLevel06", "cupsRequiredUnlockLevel07", "cupsRequiredUnlockLevel08", "cupsRequiredUnlockLevel09", "cupsRequiredUnlockLevel10" };
	/// <summary>
	/// Ten keys, one per row of the distance table; each remote value is a comma-separated row
	/// string that replaces the matching entry of sCupDistances.
	/// </summary>
	public static string[] sKeyCupDistances = { "cupDistancesLevel01", "cupDistancesLevel02", "cupDistancesLevel03", "cupDistancesLevel04", "cupDistancesLevel05", "cupDistancesLevel06", "cupDistancesLevel07", "cupDistancesLevel08", "cupDistancesLevel09", "cupDistancesLevel10" };

	/// <summary>
	/// Each sKey constant is the dictionary key that initializeFromFuse reads into the n or f field
	/// with the same suffix, so renaming one changes which remote entry is read.
	/// </summary>
	public const string sKeyAdsExplainedCupsBeforeFirstScreen = "adsExplainedCupsBeforeFirstScreen";
	public const string sKeyAdsExplainedMinutesBetweenScreen = "adsExplainedMinutesBetweenScreen";
	public const string sKeyAdsExplainedMinutesWithoutAds = "adsExplainedMinutesWithoutAds";
	public const string sKeyAdsExplainedSecsBetweenAds = "adsExplainedSecsBetweenAds";
	public const string sKeyAdsExplainedSecsBeforeAdsExplained = "adsExplainedSecsBeforeAdsExplained";

	public const string sKeyPopTheOfferDeathsBeforeFirstBubble = "popTheOfferDeathsBeforeFirstBubble";
	public const string sKeyPopTheOfferDeathsBeforeFutureBubbles = "popTheOfferDeathsBeforeFutureBubbles";
	public const string sKeyPopTheOfferMaster = "popTheOfferMaster";
	public const string sKeyPopTheOfferDisabledByAd = "popTheOfferDisabledByAd";
	public const string sKeyPopTheOfferDisabledByIAP = "popTheOfferDisabledByIAP";

	public const string sKeyPackCupsBeforeFirstShow = "packCupsBeforeFirstShow";
	public const string sKeyPackRunsBetweenShowings = "packRunsBetweenShowings";
	public const string sKeyPackDurationMinutesOn = "packDurationMinutesOn";
	public const string sKeyPackDurationMinutesOff = "packDurationMinutesOff";

	public const string sKeySaleCounter = "saleCounter";
	public const string sKeySalePackIndex = "salePackIndex";
	public const string sKeySalePercentExtra = "salePercentExtra";
	public const string sKeySaleDurationMinutes = "saleDurationMinutes";

	public const string sKeyRateCupsBeforeFirstShow = "rateCupsBeforeFirstShow";
	public const string sKeyRateCupsBetweenShowings = "rateCupsBetweenShowings";

	public const string sKeyCoinBoostBase = "coinBoostBase";
	public const string sKeyCoinBoostPercent = "coinBoostPercent";
	public const string sKeyCoinRewardInterstitialPercent = "coinRewardInterstitialPercent";

	public const string sKeyCheckpointCoinsBase = "checkpointCoinsBase";
	public const string sKeyCheckpointCoinsPerCheckpoint = "checkpointCoinsPerCheckpoint";
	public const string sKeyCheckpointMultiplierMax = "checkpointMultiplierMax";

	public const string sKeyCarImpactHealthMax = "carImpactHealthMax";
	public const string sKeyCarAmplifyGrip = "carAmplifyGrip";

	/// <summary>
	/// Every numeric setting starts at zero and keeps it until initializeFromDefaults runs, so
	/// reading any of them before initialization yields zeros.
	/// </summary>
	public static int nAdsExplainedCupsBeforeFirstScreen = 0;

	/// <summary>
	/// These private minute and second values are reached only through the getDuration getters at
	/// the end of the class.
	/// </summary>
	private static int nAdsExplainedMinutesBetweenScreen = 0;
	private static int nAdsExplainedMinutesWithoutAds = 0;
	private static int nAdsExplainedSecsBetweenAds = 0;
	private static int nAdsExplainedSecsBeforeAdsExplained = 0;

	public static int nPopTheOfferDeathsBeforeFirstBubble = 0;
	public static int nPopTheOfferDeathsBeforeFutureBubbles = 0;
	public static int nPopTheOfferMaster = 0;
	public static int nPopTheOfferDisabledByAd = 0;
	public static int nPopTheOfferDisabledByIAP = 0;

	public static int nPackCupsBeforeFirstShow = 0;
	public static int nPackRunsBetweenShowings = 0;
	private static int nPackDurationMinutesOn = 0;
	private static int nPackDurationMinutesOff = 0;

	public static int nSaleCounter = 0;
	public static int nSalePackIndex = 0;
	public static int nSalePercentExtra = 0;
	private static int nSaleDurationMinutes = 0;

	public static int nRateCupsBeforeFirstShow = 0;
	public static int nRateCupsBetweenShowings = 0;

	public static int nCoinBoostBase = 0;
	public static int nCoinBoostPercent = 0;
	public static int nCoinRewardInterstitialPercent = 0;

	public static int nCheckpointCoinsBase = 0;
	public static int nCheckpointCoinsPerCheckpoint = 0;
	public static int nCheckpointMultiplierMax = 0;

	public static float fCarImpactHealthMax = 0;
	public static float fCarAmplifyGrip = 0;

	/// <summary>
	/// Set only at the end of a completed initializeFromFuse; while it is false, each
	/// assureInitializedFromFuse call asks PluginFuse again.
	/// </summary>
	private static bool bInitializedFromFuse = false;
	// ------------------------------------------------------------

	// ------------------------------------------------------------
	// SPECIFIC TO A CERTAIN NETWORK
	private static int[] nLevelPrices = null;
	private static int[] nCupsRequiredUnlockCar = null;
	private static int[] nCupsRequiredUnlockLevel = null;
	/// <summary>
	/// Raw row strings, defaults or remote overrides, parsed into nCupDistances. Its null state
	/// also serves as the marker that defaults have not been loaded yet.
	/// </summary>
	private static string[] sCupDistances = null;
	/// <summary>
	/// A 10 by 10 table; getDistanceRequiredForCup reads it with level_index_ as the first index
	/// and car_index_ as the second.
	/// </summary>
	public static float[,] nCupDistances = null;

	// Valid Arrays
	private static bool areValidCupValues(float[] values_)
	{
		// Valid referece
		if (values_ == null)
		{
			return false;
		}

		// 10 elements
		if (values_.Length != 10)
		{
			return false;
		}

		// positive values
		for (int i = 0; i < values_.Length; ++i)
		{
			if (values_[i] <= 0)
			{
				return false;
			}
		}

		return true;
	}

	// Number
	private static void initialize(System.Collections.Generic.Dictionary<string,string> dict_, string key_, ref int value_)
	{
		if (dict_.ContainsKey(key_))
		{
			KitUtil.getValueFromString(dict_[key_], ref value_);
		}
	}

	/// <summary>
	/// Float counterpart of the int overload, used for the two car settings.
	/// </summary>
	private static void initialize(System.Collections.Generic.Dictionary<string, string> dict_, string key_, ref float value_)
	{
	    if (dict_.ContainsKey(key_))
	    {
			KitUtil.getValueFromString(dict_[key_], ref value_);
	    }
	}

	// String
	private static void initialize(System.Collections.Generic.Dictionary<string,string> dict_, string key_, ref string value_)
	{
		if (dict_.ContainsKey(key_))
		{
			value_ = dict_[key_];
		}
	}

	/// <summary>
	/// A row that fails to parse, or that areValidCupValues rejects (not exactly ten values, or a
	/// value that is zero or negative), is skipped and keeps its previous numbers.
	/// </summary>
	private static void retrieveNumericCupDistancesFromStrings(float[,] distances_, string[] rows_)
	{
		// rows_ must hold at least ten strings and distances_ must be at least 10 by 10. Example:
		// default row 0, "03, 06, 07, ...", split on ',' becomes 3, 6, 7, ... in distances_[0,
		// 0..9].
		for (int i = 0; i < 10; ++i)
		{
			float[] values;

			// A ref argument must be definitely assigned, so values starts as null before KitUtil
			// fills it.
			values = null;

			// Row i is overwritten only when both parsing and validation succeed; otherwise it
			// keeps what it held before, such as the default parsed earlier.
			if (KitUtil.getFloatValuesFromString(ref values, rows_[i], ',') && areValidCupValues(values))
			{
				for (int j = 0; j < 10; ++j)
				{
					distances_[i, j] = values[j];
				}
			}
		}
	}

	/// <summary>
	/// Copies the nine level prices into Prices.mLevels starting at index 1, leaving
	/// Prices.mLevels[0] unchanged. It then sets the prices of the first ten Profile.mItemLevel
	/// entries from Prices.mLevels.
	/// </summary>
	private static void updateLevelPrices()
	{
		// If Prices or the local prices are missing, the whole update is skipped, the Profile step
		// included.
		if (Prices.mLevels == null) return;
		if (Prices.mLevels.Length == 0) return;

		if (nLevelPrices == null) return;
		if (nLevelPrices.Length == 0) return;

		// Requires Prices.mLevels to have at least ten slots. With the defaults, nLevelPrices[0] =
		// 450 lands in Prices.mLevels[1] and nLevelPrices[8] = 144500 in Prices.mLevels[9].
		for (int i = 0; i < 9; ++i)
		{
			Prices.mLevels[i + 1] = nLevelPrices[i];
		}

		// If Profile is not set up yet, only Prices is updated here; the Profile prices are set on
		// a later call, such as the one in initializeFromFuse.
		if (Profile.mItemLevel == null) return;
		if (Profile.mItemLevel.Length == 0) return;

		// Index 0 is read too, so item 0 gets whatever Prices.mLevels[0] already held.
		for (int i = 0; i < 10; ++i)
		{
			Profile.mItemLevel[i].setPriceNumeric(Prices.mLevels[i]);
		}
	}

	/// <summary>
	/// Logs every setting, but only when the debug console is on; it reads the arrays directly, so
	/// they must already be initialized.
	/// </summary>
	private static void debug_showFinalConfiguration()
	{
		if (!KitDebugInfo.bConsole)
		{
			return;
		}

		KitDebugInfo.d("DefinesRemote.debug_showFinalConfiguration: START");

		KitDebugInfo.d("DefinesRemote:    " + "nAdsExplainedCupsBeforeFirstScreen: " + nAdsExplainedCupsBeforeFirstScreen);
		KitDebugInfo.d("DefinesRemote:    " + "nAdsExplainedMinutesBetweenScreen: " + nAdsExplainedMinutesBetweenScreen);
		KitDebugInfo.d("DefinesRemote:    " + "nAdsExplainedMinutesWithoutAds: " + nAdsExplainedMinutesWithoutAds);
		KitDebugInfo.d("DefinesRemote:    " + "nAdsExplainedSecsBetweenAds: " + nAdsExplainedSecsBetweenAds);
		KitDebugInfo.d("DefinesRemote:    " + "nAdsExplainedSecsBeforeAdsExplained: " + nAdsExplainedSecsBeforeAdsExplained);

		KitDebugInfo.d("DefinesRemote:    " + "nPopTheOfferDeathsBeforeFirstBubble: " + nPopTheOfferDeathsBeforeFirstBubble);
		KitDebugInfo.d("DefinesRemote:    " + "nPopTheOfferDeathsBeforeFutureBubbles: " + nPopTheOfferDeathsBeforeFutureBubbles);
		KitDebugInfo.d("DefinesRemote:    " + "nPopTheOfferMaster: " + nPopTheOfferMaster);
		KitDebugInfo.d("DefinesRemote:    " + "nPopTheOfferDisabledByAd: " + nPopTheOfferDisabledByAd);
		KitDebugInfo.d("DefinesRemote:    " + "nPopTheOfferDisabledByIAP: " + nPopTheOfferDisabledByIAP);

		string line = "   nLevelprices = {";
		for (int i = 0; i < 9; ++i)
		{
			// The ternary drops the separator after the ninth element, producing "{a, b, ..., i}".
			line = line + nLevelPrices[i] + (i < 8 ? ", " : "");
		}
		line = line + "}";
		KitDebugInfo.d("DefinesRemote: " + line);

		line = "   nCupsRequiredUnlockCar = {";
		for (int i = 0; i < 9; ++i)
		{
			line = line + nCupsRequiredUnlockCar[i] + (i < 8 ? ", " : "");
		}
		line = line + "}";
		KitDebugInfo.d("DefinesRemote: " + line);

		line = "   nCupsRequiredUnlockLevel = {";
		for (int i = 0; i < 9; ++i)
		{
			line = line + nCupsRequiredUnlockLevel[i] + (i < 8 ? ", " : "");
		}
		line = line + "}";
		KitDebugInfo.d("DefinesRemote: " + line);

		// Writes one log line per row of the 10 by 10 distance table.
		for (int i = 0; i < 10; ++i)
		{
			line = "   nCupDistances[" + i + "] = {";
			for (int j = 0; j < 10; ++j)
			{
				line = line + nCupDistances[i,j] + (j < 9 ? ", " : "");
			}
			line = line + "}";
			KitDebugInfo.d("DefinesRemote: " + line);
		}
		KitDebugInfo.d("DefinesRemote:   " + "nPackCupsBeforeFirstShow: " + nPackCupsBeforeFirstShow);
		KitDebugInfo.d("DefinesRemote:   " + "nPackRunsBetweenShowings: " + nPackRunsBetweenShowings);
		KitDebugInfo.d("DefinesRemote:   " + "nPackDurationMinutesOn: " + nPackDurationMinutesOn);
		KitDebugInfo.d("DefinesRemote:   " + "nPackDurationMinutesOff: " + nPackDurationMinutesOff);
		KitDebugInfo.d("DefinesRemote:   " + "nSaleCounter: " + nSaleCounter);
		KitDebugInfo.d("DefinesRemote:   " + "nSalePackIndex: " + nSalePackIndex);
		KitDebugInfo.d("DefinesRemote:   " + "nSalePercentExtra: " + nSalePercentExtra);
		KitDebugInfo.d("DefinesRemote:   " + "nSaleDurationMinutes: " + nSaleDurationMinutes);
		KitDebugInfo.d("DefinesRemote:   " + "nRateCupsBeforeFirstShow: " + nRateCupsBeforeFirstShow);
		KitDebugInfo.d("DefinesRemote:   " + "nRateCupsBetweenShowings: " + nRateCupsBetweenShowings);
		KitDebugInfo.d("DefinesRemote:   " + "nCoinBoostBase: " + nCoinBoostBase);
		KitDebugInfo.d("DefinesRemote:   " + "nCoinBoostPercent: " + nCoinBoostPercent);
		KitDebugInfo.d("DefinesRemote:   " + "nCoinRewardInterstitialPercent: " + nCoinRewardInterstitialPercent);
		KitDebugInfo.d("DefinesRemote:   " + "nCheckpointCoinsBase: " + nCheckpointCoinsBase);
		KitDebugInfo.d("DefinesRemote:   " + "nCheckpointCoinsPerCheckpoint: " + nCheckpointCoinsPerCheckpoint);
		KitDebugInfo.d("DefinesRemote:   " + "nCheckpointMultiplierMax: " + nCheckpointMultiplierMax);
		KitDebugInfo.d("DefinesRemote:   " + "fCarImpactHealthMax: " + fCarImpactHealthMax);
		KitDebugInfo.d("DefinesRemote:   " + "fCarAmplifyGrip: " + fCarAmplifyGrip);

		KitDebugInfo.d("DefinesRemote.debug_showFinalConfiguration: END");
	}

	// ------------------------------------------------------------
	// INCLUDED IN ALL BUILDS
	// Init with fixed maximum values
	private static void initializeFromDefaults()
	{
		KitDebugInfo.d("DefinesRemote.initializeFromDefaults");

		// Constants shared across ALL networks
		nAdsExplainedCupsBeforeFirstScreen = 2;
		nAdsExplainedMinutesBetweenScreen = 5;
		nAdsExplainedMinutesWithoutAds = 10;
		nAdsExplainedSecsBeforeAdsExplained = 30;
		nAdsExplainedSecsBetweenAds = 20;
		fCarAmplifyGrip = 0.97f;
		fCarImpactHealthMax = 15.8f;
		nCheckpointCoinsBase = 0;
		nCheckpointCoinsPerCheckpoint = 5;
		nCheckpointMultiplierMax = 10;
		nCoinBoostBase = 50;
		nCoinBoostPercent = 20;
		nCoinRewardInterstitialPercent = 66;
		nPopTheOfferDeathsBeforeFirstBubble = 2;
		nPopTheOfferDeathsBeforeFutureBubbles = 2;
		nPopTheOfferDisabledByAd = 1;
		nPopTheOfferDisabledByIAP = 1;
		nPopTheOfferMaster = 1;
		nRateCupsBeforeFirstShow = 4;
		nRateCupsBetweenShowings = 2;
		nSaleCounter = 0;
		nSaleDurationMinutes = 60;
		nSalePackIndex = 3;
		nSalePercentExtra = 25;

		// Allocated before parsing because retrieveNumericCupDistancesFromStrings writes into it;
		// the cells of any default row that failed validation would stay 0.
		nCupDistances = new float[10, 10];
		// Default cup distances
		sCupDistances = new string[10] { "03, 06, 07, 06, 12, 08, 08, 14, 12, 19",
															"03, 08, 08, 08, 12, 10, 10, 17, 13, 19",
															"05, 09, 09, 09, 15, 11, 10, 17, 13, 20",
															"06, 11, 13, 10, 16, 11, 10, 16, 13, 23",
															"08, 11, 16, 10, 17, 11, 10, 17, 13, 25",
															"08, 12, 13, 11, 17, 12, 10, 18, 13, 21",
															"11, 16, 16, 15, 18, 14, 15, 21, 20, 28",
															"09, 13, 14, 10, 16, 11, 12, 18, 11, 20",
															"09, 17, 14, 11, 19, 11, 11, 20, 12, 26",
															"08, 16, 17, 12, 21, 14, 17, 22, 19, 23" };
		// Parsing here makes the numeric table usable even if no remote configuration ever
		// arrives.
		retrieveNumericCupDistancesFromStrings(nCupDistances, sCupDistances);

		// Level prices
		nLevelPrices = new int[] { 450, 1900, 4800, 12500, 28500, 49500, 74500, 110500, 144500 };
		// Prices may not exist yet, in which case updateLevelPrices returns early and the call in
		// initializeFromFuse applies the prices later.
		updateLevelPrices();

		// Required cups to unlock cars and levels
		nCupsRequiredUnlockCar = new int[] { 1, 2, 3, 5, 10, 15, 20, 25, 30 };
		nCupsRequiredUnlockLevel = new int[] { 1, 2, 3, 5, 10, 15, 20, 25, 30 };

		// Package Offers
		nPackCupsBeforeFirstShow = 3;
		nPackDurationMinutesOff = 5;
		nPackDurationMinutesOn = 40;
		nPackRunsBetweenShowings = 4;
	}

	/// <summary>
	/// A null or empty dictionary returns before anything changes, even before defaults are loaded,
	/// and leaves bInitializedFromFuse false.
	/// </summary>
	private static void initializeFromFuse(System.Collections.Generic.Dictionary<string, string> dict_)
	{
		// Exit on invalid reference
		if (dict_ == null)
		{
			KitDebugInfo.d("DefinesRemote.initializeFromFuse: NULL");
			return;
		}

		// Exit on invalid size
		if (dict_.Count == 0)
		{
			KitDebugInfo.d("DefinesRemote.initializeFromFuse: 0 entries");
			return;
		}

		// Enable debug logs after checks
		if (KitDebugInfo.bConsole)
		{
			KitDebugInfo.d("DefinesRemote.initializeFromFuse: " + dict_.Count + " entries BEGIN");
			KitUtil.debug_printDictionary(dict_);
			KitDebugInfo.d("DefinesRemote.initializeFromFuse: END");
		}

		// ------------------------------------------------------------
		// INCLUDED IN ALL BUILDS

		// 1: Default/fixed values for all networks (the maximum configuration)
		assureInitializedFromDefaults();

		// 2: Constants shared across ALL networks
		initialize(dict_, sKeyAdsExplainedCupsBeforeFirstScreen, ref nAdsExplainedCupsBeforeFirstScreen);
		// Each initialize call overwrites its field only when the key is present, so these calls
		// lay remote values over the defaults loaded just above.
		initialize(dict_, sKeyAdsExplainedMinutesBetweenScreen, ref nAdsExplainedMinutesBetweenScreen);
		initialize(dict_, sKeyAdsExplainedMinutesWithoutAds, ref nAdsExplainedMinutesWithoutAds);
		initialize(dict_, sKeyAdsExplainedSecsBetweenAds, ref nAdsExplainedSecsBetweenAds);
		initialize(dict_, sKeyAdsExplainedSecsBeforeAdsExplained, ref nAdsExplainedSecsBeforeAdsExplained);
		initialize(dict_, sKeyPopTheOfferDeathsBeforeFirstBubble, ref nPopTheOfferDeathsBeforeFirstBubble);
		initialize(dict_, sKeyPopTheOfferDeathsBeforeFutureBubbles, ref nPopTheOfferDeathsBeforeFutureBubbles);
		initialize(dict_, sKeyPopTheOfferMaster, ref nPopTheOfferMaster);
		initialize(dict_, sKeyPopTheOfferDisabledByAd, ref nPopTheOfferDisabledByAd);
		initialize(dict_, sKeyPopTheOfferDisabledByIAP, ref nPopTheOfferDisabledByIAP);

		// 3: Specific to a certain app version (the minimum configuration)
		for (int i = 0; i < 9; ++i)
		{
			// Passing an element by ref works only because the defaults have already allocated
			// nLevelPrices; key i maps to element i.
			initialize(dict_, sKeyLevelPrices[i], ref nLevelPrices[i]);
		}

		for (int i = 0; i < 9; ++i)
		{
			initialize(dict_, sKeyCupsRequiredUnlockCar[i], ref nCupsRequiredUnlockCar[i]);
		}

		for (int i = 0; i < 9; ++i)
		{
			initialize(dict_, sKeyCupsRequiredUnlockLevel[i], ref nCupsRequiredUnlockLevel[i]);
		}

		for (int i = 0; i < 10; ++i)
		{
			// Only the strings are replaced here; the numeric table is rebuilt from them after all
			// keys have been read.
			initialize(dict_, sKeyCupDistances[i], ref sCupDistances[i]);
		}

		initialize(dict_, sKeyPackCupsBeforeFirstShow, ref nPackCupsBeforeFirstShow);
		initialize(dict_, sKeyPackRunsBetweenShowings, ref nPackRunsBetweenShowings);
		initialize(dict_, sKeyPackDurationMinutesOn, ref nPackDurationMinutesOn);
		initialize(dict_, sKeyPackDurationMinutesOff, ref nPackDurationMinutesOff);

		initialize(dict_, sKeySaleCounter, ref nSaleCounter);
		initialize(dict_, sKeySalePackIndex, ref nSalePackIndex);
		initialize(dict_, sKeySalePercentExtra, ref nSalePercentExtra);
		initialize(dict_, sKeySaleDurationMinutes, ref nSaleDurationMinutes);

		initialize(dict_, sKeyRateCupsBeforeFirstShow, ref nRateCupsBeforeFirstShow);
		initialize(dict_, sKeyRateCupsBetweenShowings, ref nRateCupsBetweenShowings);

		initialize(dict_, sKeyCoinBoostBase, ref nCoinBoostBase);
		initialize(dict_, sKeyCoinBoostPercent, ref nCoinBoostPercent);
		initialize(dict_, sKeyCoinRewardInterstitialPercent, ref nCoinRewardInterstitialPercent);

		initialize(dict_, sKeyCheckpointCoinsBase, ref nCheckpointCoinsBase);
		initialize(dict_, sKeyCheckpointCoinsPerCheckpoint, ref nCheckpointCoinsPerCheckpoint);
		initialize(dict_, sKeyCheckpointMultiplierMax, ref nCheckpointMultiplierMax);

		initialize(dict_, sKeyCarImpactHealthMax, ref fCarImpactHealthMax);
		initialize(dict_, sKeyCarAmplifyGrip, ref fCarAmplifyGrip);

		// Update network-specific
		retrieveNumericCupDistancesFromStrings(nCupDistances, sCupDistances);
		// Pushes the possibly overridden prices out. The flag is set and GameManager notified only
		// after this, so both see the final values.
		updateLevelPrices();

		// Flag
		bInitializedFromFuse = true;

		// Notify App
		GameManager.onGameConfigurationSetFromFuse();
	}

	/// <summary>
	/// Asks PluginFuse for configuration until one call completes, then returns at once; debug_
	/// only labels the log lines.
	/// </summary>
	public static void assureInitializedFromFuse(string debug_)
	{
		// Check cache
		if (bInitializedFromFuse)
		{
			KitDebugInfo.d("DefinesRemote.assureInitializedFromFuse(debug=" + debug_ + "): already initialized");
			return;
		}
		else
		{
			KitDebugInfo.d("DefinesRemote.assureInitializedFromFuse(debug=" + debug_ + "): initializing...");
		}

		System.Collections.Generic.Dictionary<string, string> dict_ = PluginFuse.getConfiguration();

		// Exit on invalid reference
		if (dict_ == null)
		{
			// A null configuration returns without setting the flag, so the next call tries again.
			return;
		}

		initializeFromFuse(dict_);
	}

	/// <summary>
	/// Runs initializeFromDefaults only while sCupDistances is null, so repeated calls keep any
	/// values already overridden remotely.
	/// </summary>
	public static void assureInitializedFromDefaults()
	{
		KitDebugInfo.d("DefinesRemote.assureInitializedFromDefaults");

		if (sCupDistances == null)
		{
			initializeFromDefaults();
		}
	}

	// ------------------------------------------------------
	// INCLUDED IN ALL BUILDS
	public static int getRequiredCupsCar(int index_)
	{
		// Debug switch that reports zero required cups for every car.
		if (DebugInfo.bNoCupLocking)
		{
			return 0;
		}

		// -1 means no requirement. Any other index_ is 1-based: index 1 reads element 0, and with
		// the defaults index 4 reads element 3, giving 5 cups.
		if (index_ == -1)
		{
			return 0;
		}

		--index_;

		return nCupsRequiredUnlockCar[index_];
	}

	/// <summary>
	/// Uses the same index mapping as getRequiredCupsCar, but on the level table.
	/// </summary>
	public static int getRequiredCupsLevel(int index_)
	{
		if (DebugInfo.bNoCupLocking)
		{
			return 0;
		}

		if (index_ == -1)
		{
			return 0;
		}

		--index_;

		return nCupsRequiredUnlockLevel[index_];
	}

	/// <summary>
	/// Scales the table value by 1000: default row 0, column 0 is 3, giving 3000. The short-cups
	/// debug switch returns 10 whatever the indices.
	/// </summary>
	public static float getDistanceRequiredForCup(int level_index_, int car_index_)
	{
		// Debug
		if (DebugInfo.bShortCups)
		{
			return 10.0f;
		}

		return 1000.0f * nCupDistances[level_index_, car_index_];
	}

	// ------------------------------------------------------------
	// INCLUDED IN ALL BUILDS - Durations expressed in seconds
	public static float getDuration_AdsExplainedBetweenScreen() { return 60 * nAdsExplainedMinutesBetweenScreen; }
	/// <summary>
	/// Minute settings are multiplied by 60; the default of 10 minutes gives 600 seconds.
	/// </summary>
	public static float getDuration_AdsExplainedWithoutAds() { return 60 * nAdsExplainedMinutesWithoutAds; }
	/// <summary>
	/// Unlike the getter above, returns the raw minute count, 10 by default.
	/// </summary>
	public static float getAdsExplainedWithoutAds() { return nAdsExplainedMinutesWithoutAds; }
	/// <summary>
	/// This value is already in seconds, so it is returned unconverted; the default is 20.
	/// </summary>
	public static float getDuration_sKeyAdsExplainedBetweenAds() { return nAdsExplainedSecsBetweenAds; }
	public static float getDuration_sKeyAdsExplainedBeforeAdsExplained() { return nAdsExplainedSecsBeforeAdsExplained; }
	/// <summary>
	/// The default of 40 minutes becomes 2400 seconds.
	/// </summary>
	public static float getDuration_PackDurationOn() { return 60 * nPackDurationMinutesOn; }
	public static float getDuration_PackDurationOff() { return 60 * nPackDurationMinutesOff; }
	/// <summary>
	/// The default of 60 minutes becomes 3600 seconds.
	/// </summary>
	public static float getDuration_SaleDuration() { return 60 * nSaleDurationMinutes; }
}
