/*
 * Builds and holds a static catalogue of achievements. initialize creates every VRAchievement in
 * five category arrays plus a per-level challenge grid, then threads the same objects into two
 * flat lists, mAll and mAllNoChallenges. Game events such as winning a cup, unlocking a car or
 * level, upgrading or recolouring a car are routed to the matching achievement by lookups over
 * those arrays. Saving, loading, language refresh and best-value loading walk mAll and pass each
 * element's position as its slot. So initialize must run before any of them, and the order of mAll
 * is part of the saved layout.
 */
using System;

public class AchievementsManager {

	/// <summary>
	/// The second dimension of mChallenges, which its loops and getChallenge also use.
	/// </summary>
	public const int nChallengesPerLevel = 4;
	/// <summary>
	/// Every achievement in a fixed order whose positions also serve as save slots.
	/// </summary>
	public static VRAchievement[] mAll;
	/// <summary>
	/// The same achievements minus the challenges, in an order of its own.
	/// </summary>
	public static VRAchievement[] mAllNoChallenges;

	public static VRAchievement[] mUnlockCar;
	public static VRAchievement[] mUnlockLevel;
	public static VRAchievement[] mUpgrade;
	public static VRAchievement[] mCups;
	public static VRAchievement[] mMisc;
	/// <summary>
	/// Indexed as [level, column], and initialize fills rows 0 to 9.
	/// </summary>
	public static VRAchievement[,] mChallenges;

	// debugging
	public static string debug_printInfo = string.Empty;

	/// <summary>
	/// Linear scan that returns the first achievement whose getMetaInfo equals meta_info_, or null
	/// when none matches. With duplicate meta values, only the first is ever found. Every element
	/// is dereferenced, so the array must hold no null entries.
	/// </summary>
	public static VRAchievement getAchievement(VRAchievement[] achievements_, int meta_info_) {
		VRAchievement a;
		for(int i = 0, N = achievements_.Length; i < N; i ++) {
			a = achievements_[i];
			if(a.getMetaInfo() == meta_info_) {
				return a;
			}
		}

		return null;
	}

	/// <summary>
	/// Same first-match scan as the meta-info overload. C# string == compares contents, so an equal
	/// string from elsewhere still matches. It returns null when nothing matches.
	/// </summary>
	public static VRAchievement getAchievement(VRAchievement[] achievements_, string id_) {
		VRAchievement a;
		for(int i = 0, N = achievements_.Length; i < N; i ++) {
			a = achievements_[i];
			if(a.getID() == id_) {
				return a;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Rebuilds every array from scratch. Calling it again replaces all achievement objects, so any
	/// state held by the old ones is lost unless it was saved first.
	/// </summary>
	public static void initialize() {
		int nUnlockCar = 9;
		int nUnlockLevel = 9;
		int nUpgrade = 10;
		int nCups = 12;
		int nMisc = 4;
		int index, nTotal, nTotalNoChallenges;
		int nChallenges = 40;
		// 40 + 9 + 9 + 10 + 12 + 4 gives 84 in total, and 44 once the challenges are removed.
		nTotal = nChallenges + nUnlockCar + nUnlockLevel + nUpgrade + nCups + nMisc;
		nTotalNoChallenges = nTotal - nChallenges;

		int k;
		string n0 = "YOUR_ACHIEVEMENT_ID_00";
		string n1 = "YOUR_ACHIEVEMENT_ID_01";
		string n2 = "YOUR_ACHIEVEMENT_ID_02";
		string n3 = "YOUR_ACHIEVEMENT_ID_03";
		string n4 = "YOUR_ACHIEVEMENT_ID_04";
		string n5 = "YOUR_ACHIEVEMENT_ID_05";
		string n6 = "YOUR_ACHIEVEMENT_ID_06";
		string n7 = "YOUR_ACHIEVEMENT_ID_07";
		string n8 = "YOUR_ACHIEVEMENT_ID_08";

		// unlock level
		string n9 = "YOUR_ACHIEVEMENT_ID_09";
		string n10 = "YOUR_ACHIEVEMENT_ID_10";
		string n11 = "YOUR_ACHIEVEMENT_ID_11";
		string n12 = "YOUR_ACHIEVEMENT_ID_12";
		string n13 = "YOUR_ACHIEVEMENT_ID_13";
		string n14 = "YOUR_ACHIEVEMENT_ID_14";
		string n15 = "YOUR_ACHIEVEMENT_ID_15";
		string n16 = "YOUR_ACHIEVEMENT_ID_16";
		string n17 = "YOUR_ACHIEVEMENT_ID_17";

		// upgrades
		string n18 = "YOUR_ACHIEVEMENT_ID_18";
		string n19 = "YOUR_ACHIEVEMENT_ID_19";
		string n20 = "YOUR_ACHIEVEMENT_ID_20";
		string n21 = "YOUR_ACHIEVEMENT_ID_21";
		string n22 = "YOUR_ACHIEVEMENT_ID_22";
		string n23 = "YOUR_ACHIEVEMENT_ID_23";
		string n24 = "YOUR_ACHIEVEMENT_ID_24";
		string n25 = "YOUR_ACHIEVEMENT_ID_25";
		string n26 = "YOUR_ACHIEVEMENT_ID_26";
		string n27 = "YOUR_ACHIEVEMENT_ID_27";

		// cups
		string n28 = "YOUR_ACHIEVEMENT_ID_28";
		string n29 = "YOUR_ACHIEVEMENT_ID_29";
		string n30 = "YOUR_ACHIEVEMENT_ID_30";
		string n31 = "YOUR_ACHIEVEMENT_ID_31";
		string n32 = "YOUR_ACHIEVEMENT_ID_32";
		string n33 = "YOUR_ACHIEVEMENT_ID_33";
		string n34 = "YOUR_ACHIEVEMENT_ID_34";
		string n35 = "YOUR_ACHIEVEMENT_ID_35";
		string n36 = "YOUR_ACHIEVEMENT_ID_36";
		string n37 = "YOUR_ACHIEVEMENT_ID_37";
		string n38 = "YOUR_ACHIEVEMENT_ID_38";
		string n39 = "YOUR_ACHIEVEMENT_ID_39";

		// misc
		string n40 = "YOUR_ACHIEVEMENT_ID_40";
		string n41 = "YOUR_ACHIEVEMENT_ID_41";
		string n42 = "YOUR_ACHIEVEMENT_ID_42";
		string n43 = "YOUR_ACHIEVEMENT_ID_43";
		
		// challenges
		string cha0_0 = string.Empty; 
		string cha0_1 = string.Empty;
		string cha0_2 = string.Empty;
		string cha0_3 = string.Empty;
		string cha1_0 = string.Empty;
		string cha1_1 = string.Empty;
		string cha1_2 = string.Empty;
		string cha1_3 = string.Empty;
		string cha2_0 = string.Empty;
		string cha2_1 = string.Empty;
		string cha2_2 = string.Empty;
		string cha2_3 = string.Empty;
		string cha3_0 = string.Empty;
		string cha3_1 = string.Empty;
		string cha3_2 = string.Empty;
		string cha3_3 = string.Empty;
		string cha4_0 = string.Empty;
		string cha4_1 = string.Empty;
		string cha4_2 = string.Empty;
		string cha4_3 = string.Empty;
		string cha5_0 = string.Empty;
		string cha5_1 = string.Empty;
		string cha5_2 = string.Empty;
		string cha5_3 = string.Empty;
		string cha6_0 = string.Empty;
		string cha6_1 = string.Empty;
		string cha6_2 = string.Empty;
		string cha6_3 = string.Empty;
		string cha7_0 = string.Empty;
		string cha7_1 = string.Empty;
		string cha7_2 = string.Empty;
		string cha7_3 = string.Empty;
		string cha8_0 = string.Empty;
		string cha8_1 = string.Empty;
		string cha8_2 = string.Empty;
		string cha8_3 = string.Empty;
		string cha9_0 = string.Empty;
		string cha9_1 = string.Empty;
		string cha9_2 = string.Empty;
		string cha9_3 = string.Empty;
		
		// Each array is sized from the counts above, so every fill below must write exactly that
		// many entries. One more goes out of range; one fewer leaves a null slot that later loops
		// will dereference.
		mAll = new VRAchievement[nTotal];
		mAllNoChallenges = new VRAchievement[nTotalNoChallenges];
		
		mUnlockCar = new VRAchievement[nUnlockCar];
		mUnlockLevel = new VRAchievement[nUnlockLevel];
		mUpgrade = new VRAchievement[nUpgrade];
		mCups = new VRAchievement[nCups];
		mMisc = new VRAchievement[nMisc];
		// The fill below writes rows 0 through 9 by hand. The copy into mAll reads NUM_LEVELS rows
		// into the 40 slots left after 44 other entries. So the sizes only agree when
		// DefineConst.NUM_LEVELS is 10.
		mChallenges = new VRAchievement[DefineConst.NUM_LEVELS, nChallengesPerLevel];

		// unlock cars
		index = 0;
		// Each car entry gets 1 as its second argument and a third argument running 1 to 9.
		// onCarUnlocked finds these by comparing getMetaInfo with the car index.
		mUnlockCar[index ++] = new VRAchievement(n0, 1, 1, VRAchievement.Type.UnlockCar, false);
		mUnlockCar[index ++] = new VRAchievement(n1, 1, 2, VRAchievement.Type.UnlockCar, false);
		mUnlockCar[index ++] = new VRAchievement(n2, 1, 3, VRAchievement.Type.UnlockCar, false);
		mUnlockCar[index ++] = new VRAchievement(n3, 1, 4, VRAchievement.Type.UnlockCar, false);
		mUnlockCar[index ++] = new VRAchievement(n4, 1, 5, VRAchievement.Type.UnlockCar, false);
		mUnlockCar[index ++] = new VRAchievement(n5, 1, 6, VRAchievement.Type.UnlockCar, false);
		mUnlockCar[index ++] = new VRAchievement(n6, 1, 7, VRAchievement.Type.UnlockCar, false);
		mUnlockCar[index ++] = new VRAchievement(n7, 1, 8, VRAchievement.Type.UnlockCar, false);
		mUnlockCar[index ++] = new VRAchievement(n8, 1, 9, VRAchievement.Type.UnlockCar, false);

		index = 0;
		mUnlockLevel[index ++] = new VRAchievement(n9, 1, 1, VRAchievement.Type.UnlockLevel, false);
		mUnlockLevel[index ++] = new VRAchievement(n10, 1, 2, VRAchievement.Type.UnlockLevel, false);
		mUnlockLevel[index ++] = new VRAchievement(n11, 1, 3, VRAchievement.Type.UnlockLevel, false);
		mUnlockLevel[index ++] = new VRAchievement(n12, 1, 4, VRAchievement.Type.UnlockLevel, false);
		mUnlockLevel[index ++] = new VRAchievement(n13, 1, 5, VRAchievement.Type.UnlockLevel, false);
		mUnlockLevel[index ++] = new VRAchievement(n14, 1, 6, VRAchievement.Type.UnlockLevel, false);
		mUnlockLevel[index ++] = new VRAchievement(n15, 1, 7, VRAchievement.Type.UnlockLevel, false);
		mUnlockLevel[index ++] = new VRAchievement(n16, 1, 8, VRAchievement.Type.UnlockLevel, false);
		mUnlockLevel[index ++] = new VRAchievement(n17, 1, 9, VRAchievement.Type.UnlockLevel, false);
		
		// upgrades
		int max_upgrades;
		// All ten upgrade entries share 28 as their second argument, while the third runs 0 to 9.
		// onCarUpgrade calls updateDelta on these instead of updateTotal.
		max_upgrades = 28;
		index = 0;
		mUpgrade[index ++] = new VRAchievement(n18, max_upgrades, 0, VRAchievement.Type.Upgrade, false);
		mUpgrade[index ++] = new VRAchievement(n19, max_upgrades, 1, VRAchievement.Type.Upgrade, false);
		mUpgrade[index ++] = new VRAchievement(n20, max_upgrades, 2, VRAchievement.Type.Upgrade, false);
		mUpgrade[index ++] = new VRAchievement(n21, max_upgrades, 3, VRAchievement.Type.Upgrade, false);
		mUpgrade[index ++] = new VRAchievement(n22, max_upgrades, 4, VRAchievement.Type.Upgrade, false);
		mUpgrade[index ++] = new VRAchievement(n23, max_upgrades, 5, VRAchievement.Type.Upgrade, false);
		mUpgrade[index ++] = new VRAchievement(n24, max_upgrades, 6, VRAchievement.Type.Upgrade, false);
		mUpgrade[index ++] = new VRAchievement(n25, max_upgrades, 7, VRAchievement.Type.Upgrade, false);
		mUpgrade[index ++] = new VRAchievement(n26, max_upgrades, 8, VRAchievement.Type.Upgrade, false);
		mUpgrade[index ++] = new VRAchievement(n27, max_upgrades, 9, VRAchievement.Type.Upgrade, false);

		index = 0;
		// The second argument climbs 2, 5, 10, then by tens up to 100. onCupWon hands the same
		// running total of cups won to all twelve entries.
		mCups[index ++] = new VRAchievement(n28, 2, 0, VRAchievement.Type.Cups, false);
		mCups[index ++] = new VRAchievement(n29, 5, 0, VRAchievement.Type.Cups, false);
		mCups[index ++] = new VRAchievement(n30, 10, 0, VRAchievement.Type.Cups, false);
		mCups[index ++] = new VRAchievement(n31, 20, 0, VRAchievement.Type.Cups, false);
		mCups[index ++] = new VRAchievement(n32, 30, 0, VRAchievement.Type.Cups, false);
		mCups[index ++] = new VRAchievement(n33, 40, 0, VRAchievement.Type.Cups, false);
		mCups[index ++] = new VRAchievement(n34, 50, 0, VRAchievement.Type.Cups, false);
		mCups[index ++] = new VRAchievement(n35, 60, 0, VRAchievement.Type.Cups, false);
		mCups[index ++] = new VRAchievement(n36, 70, 0, VRAchievement.Type.Cups, false);
		mCups[index ++] = new VRAchievement(n37, 80, 0, VRAchievement.Type.Cups, false);
		mCups[index ++] = new VRAchievement(n38, 90, 0, VRAchievement.Type.Cups, false);
		mCups[index ++] = new VRAchievement(n39, 100, 0, VRAchievement.Type.Cups, false);

		// misc
		index = 0;
		// The order here fixes the mMisc indices that onChangeCarColor reads: 0 is the colour
		// change, 1 red, 2 white and 3 black.
		mMisc[index ++] = new VRAchievement(n40, 1, 0, VRAchievement.Type.Misc_ChangeColor, false);
		mMisc[index ++] = new VRAchievement(n42, 1, 0, VRAchievement.Type.Misc_RedCar, false);
		mMisc[index ++] = new VRAchievement(n41, 1, 0, VRAchievement.Type.Misc_WhiteCar, false);
		mMisc[index ++] = new VRAchievement(n43, 1, 0, VRAchievement.Type.Misc_BlackCar, false);

		// Targets shared by every level, used in the same column order, so column 0 is always 10
		// and column 3 always 60.
		int nTarget0 = 10;
		int nTarget1 = 20;
		int nTarget2 = 40;
		int nTarget3 = 60;
		
		// challenges
		index = 0; k = 0;
		// In each row the types alternate between Drift and Jump; even rows start with Drift and
		// odd rows with Jump. The third argument equals the row k. Only column 0 is built without
		// the trailing true argument.
		mChallenges[k, index ++] = new VRAchievement(cha0_0, nTarget0, 0, VRAchievement.Type.Drift);
		mChallenges[k, index ++] = new VRAchievement(cha0_1, nTarget1, 0, VRAchievement.Type.Jump, true);
		mChallenges[k, index ++] = new VRAchievement(cha0_2, nTarget2, 0, VRAchievement.Type.Drift, true);
		mChallenges[k, index ++] = new VRAchievement(cha0_3, nTarget3, 0, VRAchievement.Type.Jump, true);

		index = 0; k = 1;
		mChallenges[k, index ++] = new VRAchievement(cha1_0, nTarget0, 1, VRAchievement.Type.Jump);
		mChallenges[k, index ++] = new VRAchievement(cha1_1, nTarget1, 1, VRAchievement.Type.Drift, true);
		mChallenges[k, index ++] = new VRAchievement(cha1_2, nTarget2, 1, VRAchievement.Type.Jump, true);
		mChallenges[k, index ++] = new VRAchievement(cha1_3, nTarget3, 1, VRAchievement.Type.Drift, true);

		index = 0; k = 2;
		mChallenges[k, index ++] = new VRAchievement(cha2_0, nTarget0, 2, VRAchievement.Type.Drift);
		mChallenges[k, index ++] = new VRAchievement(cha2_1, nTarget1, 2, VRAchievement.Type.Jump, true);
		mChallenges[k, index ++] = new VRAchievement(cha2_2, nTarget2, 2, VRAchievement.Type.Drift, true);
		mChallenges[k, index ++] = new VRAchievement(cha2_3, nTarget3, 2, VRAchievement.Type.Jump, true);

		index = 0; k = 3;
		mChallenges[k, index ++] = new VRAchievement(cha3_0, nTarget0, 3, VRAchievement.Type.Jump);
		mChallenges[k, index ++] = new VRAchievement(cha3_1, nTarget1, 3, VRAchievement.Type.Drift, true);
		mChallenges[k, index ++] = new VRAchievement(cha3_2, nTarget2, 3, VRAchievement.Type.Jump, true);
		mChallenges[k, index ++] = new VRAchievement(cha3_3, nTarget3, 3, VRAchievement.Type.Drift, true);

		index = 0; k = 4;
		mChallenges[k, index ++] = new VRAchievement(cha4_0, nTarget0, 4, VRAchievement.Type.Drift);
		mChallenges[k, index ++] = new VRAchievement(cha4_1, nTarget1, 4, VRAchievement.Type.Jump, true);
		mChallenges[k, index ++] = new VRAchievement(cha4_2, nTarget2, 4, VRAchievement.Type.Drift, true);
		mChallenges[k, index ++] = new VRAchievement(cha4_3, nTarget3, 4, VRAchievement.Type.Jump, true);

		index = 0; k = 5;
		mChallenges[k, index ++] = new VRAchievement(cha5_0, nTarget0, 5, VRAchievement.Type.Jump);
		mChallenges[k, index ++] = new VRAchievement(cha5_1, nTarget1, 5, VRAchievement.Type.Drift, true);
		mChallenges[k, index ++] = new VRAchievement(cha5_2, nTarget2, 5, VRAchievement.Type.Jump, true);
		mChallenges[k, index ++] = new VRAchievement(cha5_3, nTarget3, 5, VRAchievement.Type.Drift, true);

		index = 0; k = 6;
		mChallenges[k, index ++] = new VRAchievement(cha6_0, nTarget0, 6, VRAchievement.Type.Drift);
		mChallenges[k, index ++] = new VRAchievement(cha6_1, nTarget1, 6, VRAchievement.Type.Jump, true);
		mChallenges[k, index ++] = new VRAchievement(cha6_2, nTarget2, 6, VRAchievement.Type.Drift, true);
		mChallenges[k, index ++] = new VRAchievement(cha6_3, nTarget3, 6, VRAchievement.Type.Jump, true);

		index = 0; k = 7;
		mChallenges[k, index ++] = new VRAchievement(cha7_0, nTarget0, 7, VRAchievement.Type.Jump);
		mChallenges[k, index ++] = new VRAchievement(cha7_1, nTarget1, 7, VRAchievement.Type.Drift, true);
		mChallenges[k, index ++] = new VRAchievement(cha7_2, nTarget2, 7, VRAchievement.Type.Jump, true);
		mChallenges[k, index ++] = new VRAchievement(cha7_3, nTarget3, 7, VRAchievement.Type.Drift, true);

		index = 0; k = 8;
		mChallenges[k, index ++] = new VRAchievement(cha8_0, nTarget0, 8, VRAchievement.Type.Drift);
		mChallenges[k, index ++] = new VRAchievement(cha8_1, nTarget1, 8, VRAchievement.Type.Jump, true);
		mChallenges[k, index ++] = new VRAchievement(cha8_2, nTarget2, 8, VRAchievement.Type.Drift, true);
		mChallenges[k, index ++] = new VRAchievement(cha8_3, nTarget3, 8, VRAchievement.Type.Jump, true);

		index = 0; k = 9;
		mChallenges[k, index ++] = new VRAchievement(cha9_0, nTarget0, 9, VRAchievement.Type.Jump);
		mChallenges[k, index ++] = new VRAchievement(cha9_1, nTarget1, 9, VRAchievement.Type.Drift, true);
		mChallenges[k, index ++] = new VRAchievement(cha9_2, nTarget2, 9, VRAchievement.Type.Jump, true);
		mChallenges[k, index ++] = new VRAchievement(cha9_3, nTarget3, 9, VRAchievement.Type.Drift, true);

		// 40 challeneges + 9 unlock cars + 9 unlock levels + 10 upgrades + 12 cups + 4 misc
		index = 0;

		// mAll holds cars, levels, upgrades, cups and misc, then the challenges row by row. save,
		// load and loadBestValues use these positions as slots, so reordering or inserting entries
		// shifts the stored data.
		for(int i = 0; i < mUnlockCar.Length; i ++) {
			mAll[index ++] = mUnlockCar[i];
		}

		for(int i = 0; i < mUnlockLevel.Length; i ++) {
			mAll[index ++] = mUnlockLevel[i];
		}

		for(int i = 0; i < mUpgrade.Length; i ++) {
			mAll[index ++] = mUpgrade[i];
		}

		for(int i = 0; i < mCups.Length; i ++) {
			mAll[index ++] = mCups[i];
		}

		for(int i = 0; i < mMisc.Length; i ++) {
			mAll[index ++] = mMisc[i];
		}
		
		// Challenge [i, j] lands at index 44 + i * 4 + j. For example, [2, 3] goes to 55 and [9,
		// 3] to 83, the last slot.
		for(int i = 0; i < DefineConst.NUM_LEVELS; i ++) {
			for(int j = 0; j < nChallengesPerLevel; j ++) {
				mAll[index ++] = mChallenges[i, j];
			}
		}
		
		index = 0;

		// This list starts with the colour-change entry and places the other three misc entries
		// last, which differs from their order in mAll.
		mAllNoChallenges[index ++] = mMisc[0];

		for(int i = 0; i < mUnlockCar.Length; i ++) {
			mAllNoChallenges[index ++] = mUnlockCar[i];
		}
		
		for(int i = 0; i < mUnlockLevel.Length; i ++) {
			mAllNoChallenges[index ++] = mUnlockLevel[i];
		}
		
		for(int i = 0; i < mUpgrade.Length; i ++) {
			mAllNoChallenges[index ++] = mUpgrade[i];
		}
		
		for(int i = 0; i < mCups.Length; i ++) {
			mAllNoChallenges[index ++] = mCups[i];
		}

		// These fill slots 41 to 43, bringing the count to 1 + 9 + 9 + 10 + 12 + 3 = 44.
		mAllNoChallenges[index ++] = mMisc[1];
		mAllNoChallenges[index ++] = mMisc[2];
		mAllNoChallenges[index ++] = mMisc[3];


		// Called only once mAll is complete, because onLanguageUpdate walks every entry of it.
		onLanguageUpdate();
	}

	/// <summary>
	/// Refreshes the language-dependent state of every achievement. If called before initialize, it
	/// logs an error and returns instead of throwing.
	/// </summary>
	public static void onLanguageUpdate() {
		if(mAll == null) {
			KitDebugInfo.e("AchievementsManager.onLanguageUpdate: mAll is null");
			return;
		}

		for(int i = 0, N = mAll.Length; i < N; ++ i) {
			mAll[i].onLanguageUpdate();
		}
	}
	
	/// <summary>
	/// Each achievement saves under its position in mAll. Before initialize, mAll is null and
	/// reading its Length throws.
	/// </summary>
	public static void save() {
		for(int i = 0, N = mAll.Length; i < N; ++ i) {
			mAll[i].save(i);
		}
	}

	/// <summary>
	/// Slot i is read back into whatever achievement now sits at position i. So mAll must have the
	/// same order it had when the data was saved.
	/// </summary>
	public static void load() {
		for(int i = 0, N = mAll.Length; i < N; ++ i) {
			mAll[i].load(i);
		}
	}

	/// <summary>
	/// Returns true if any achievement returned true from its own loadBestValues.
	/// </summary>
	public static bool loadBestValues() {
		bool ret = false;

		for(int i = 0, N = mAll.Length; i < N; ++ i) {
			bool b = mAll[i].loadBestValues(i);
			// Once ret is true it stays true. The element's call still runs before this combine,
			// so every achievement loads its best values even after a true result.
			ret = ret ? true : b;
		}

		return ret;
	}
	
	/// <summary>
	/// Counts the entries whose isCompleted is true. It works on any category array or flat list
	/// and returns 0 for an empty array.
	/// </summary>
	public static int getNumAchievementsCompleted(VRAchievement[] list_) {
		int ret = 0;
		for(int i = 0, N = list_.Length; i < N; ++ i) {
			if(list_[i].isCompleted()) {
				++ ret;
			}
		}

		return ret;
	}

	/// <summary>
	/// Returns only the column (0 to 3) of a challenge, not its level. It returns -1 when a_ is not
	/// in the grid, such as a cup achievement.
	/// </summary>
	public static int getChallengePerLevelIndex(VRAchievement a_) {
		for(int i = 0; i < DefineConst.NUM_LEVELS; ++ i) {
			for(int j = 0; j < nChallengesPerLevel; ++ j) {
				// The object casts force a reference comparison, so any == operator defined on
				// VRAchievement plays no part and only the same instance matches.
				if((object)mChallenges[i, j] == (object)a_) {
					return j;
				}
			}
		}

		return -1;
	}

	/// <summary>
	/// An out-of-range level or column yields null instead of an index exception. For example,
	/// getChallenge(0, 4) and getChallenge(-1, 0) both return null.
	/// </summary>
	public static VRAchievement getChallenge(int level_, int index_) {
		if(level_ < 0 || level_ >= DefineConst.NUM_LEVELS) {
			return null;
		}
		
		if(index_ < 0 || index_ >= nChallengesPerLevel) {
			return null;
		}

		return mChallenges[level_, index_];
	}

	/// <summary>
	/// Reads the cup count from Profile, so it has to run after Profile has counted the new win or
	/// every entry gets the old total. All twelve cup achievements receive the same value.
	/// </summary>
	public static void onCupWon() {
		int v = Profile.getCupsWon();
		for(int i = 0, N = mCups.Length; i < N; ++ i) {
			mCups[i].updateTotal(v);
		}
	}

	/// <summary>
	/// A level index that matches no entry's meta info is ignored. The unlock-level entries were
	/// given 1 to 9 as their third argument.
	/// </summary>
	public static void onLevelUnlocked(int level_index_) {
		VRAchievement a = getAchievement(mUnlockLevel, level_index_);
		if(a != null) a.updateTotal(); // value is 1 by default anyway
	}

	/// <summary>
	/// Looks up by meta info like onLevelUnlocked, and an index with no matching entry does
	/// nothing.
	/// </summary>
	public static void onCarUnlocked(int car_index_) {
		VRAchievement a = getAchievement(mUnlockCar, car_index_);
		if(a != null) a.updateTotal();
	}

	/// <summary>
	/// Calls updateDelta, unlike the other handlers, each time that car is upgraded. An index with
	/// no matching entry is ignored.
	/// </summary>
	public static void onCarUpgrade(int car_index_) {
		VRAchievement a = getAchievement(mUpgrade, car_index_);
		if(a != null) a.updateDelta();
	}

	/// <summary>
	/// mMisc[0] advances on every colour change, whatever car or colours. Each of the other three
	/// also needs a specific car index and colour ratios checked through CarItem.
	/// </summary>
	public static void onChangeCarColor(int car_index_, float ratio1_, float ratio2_) {
		VRAchievement a = mMisc[0];
		if(a != null) {
			a.updateTotal();
		}

		a = mMisc[1];
		// Needs car 6 with a red first ratio; the second ratio is not checked.
		if(a != null && CarItem.isColorRatioRed(ratio1_) && car_index_ == 6) {
			a.updateTotal();
		}

		a = mMisc[2];
		// Needs car 4 with both ratios testing white.
		if(a != null && CarItem.isColorRatioWhite(ratio1_) && CarItem.isColorRatioWhite(ratio2_) && car_index_ == 4) {
			a.updateTotal();
		}

		a = mMisc[3];
		// Needs car 9 with both ratios testing black.
		if(a != null && CarItem.isColorRatioBlack(ratio1_) && CarItem.isColorRatioBlack(ratio2_) && car_index_ == 9) {
			a.updateTotal();
		}
	}

	public static void onVisitCredits() {
	}
}
