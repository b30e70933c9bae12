/*
 * Static economy tables and reward formulas. The car, level and colour price arrays hold ten
 * entries each, indexed by car or level number. mCarUpgrades has one row per car and seven upgrade
 * steps per row. The reward methods build a float or int from tunable multipliers or remote
 * percentages, then snap the result to a step of 5 with KitUtil.roundModulo.
 */
using UnityEngine;

public class Prices {

	/// <summary>
	/// Each of these two arrays has six entries, one per pack index.
	/// </summary>
	public static int[]				mPackAmountsSaleRound = { 500, 500, 1000, 5000, 5000, 5000 };
	public static int[]				mPackAmounts = { 5000, 15000, 50000, 120000, 250000, 600000 };
	
		// shop car unlocking channels
	public static ShopItem.CurrencyType[]	mCarCurrency = new ShopItem.CurrencyType[10];
	/// <summary>
	/// Ten slots, each holding the enum's default value until it is set.
	/// </summary>
	public static ShopItem.CurrencyType[]	mLevelCurrency = new ShopItem.CurrencyType[10];

	// ---------------------------------------------------------------------------------
	//
	// car upgrades: level, power*100 = cost

	public static int[,]			mCarUpgrades = new int [,]{	{ 30, 50, 90, 130, 220, 450, 800 },
																{ 75, 100, 150, 200, 400, 700, 1200 },
																{ 150, 225, 350, 600, 950, 1500, 2500 },
																{ 300, 450, 700, 1100, 1700, 2700, 4300 },
																{ 750, 1000, 1400, 1900, 2600, 3600, 5000 },
																{ 950, 1200, 1600, 2200, 3000, 4000, 5400 },
																{ 1200, 1500, 2000, 2600, 3300, 4300, 5600 },
																{ 1400, 1700, 2200, 2800, 3600, 4500, 5800 },
																{ 1600, 1900, 2400, 3000, 3800, 4700, 5900 },
																{ 1900, 2300, 2800, 3400, 4100, 5000, 6100 }
															};

	// car prices
	public static int[]				mCars =	{	0, 450, 1900, 4800, 12500, 28500,  49500,  74500,  110500,  144500		};
	public static int[]				mLevels =	{	0, 99999,   99999,  99999,  99999,   99999,    99999,    99999,  99999,  99999};
	public static int[]				mCarCustomizeChangeColor = { 150, 310, 510, 1200, 1900, 2800, 3300, 3800, 4200, 4400 };

	// rewards
	public static float				fRewardCupEarnedMultiplier = 2.0f;																					// championship reward for run completion = earned * mult 
	
	/// <summary>
	/// The challenge reward is base + (level+1) * levelMult * (index+1) * indexMult. With level 0
	/// and index 0 that is -100 + 1*100*1*2 = 100; with level 9 and index 3 it is -100 + 10*100*4*2
	/// = 7900.
	/// </summary>
	public static float				fRewardChallengeBase = -100.0f;
	public static float				fRewardChallengeMultiplierLevel = 100.0f;
	public static float				fRewardChallengeMultiplierIndex = 2.0f;

	// ---------------------------------------------------------------------------------
	//
	public static void debug_displayChallengeRewards()
	{
		int		level, index, reward;
		int		total = 0;
		string	msg = "Prices.debug_displayChallengeRewards:\n";
		
		// Walks 10 levels with 4 challenges each, logging every reward and the sum.
		for (level = 0; level < 10; level ++)
		{
			msg += "\nLevel " + (level+1).ToString("00") + ": ";
			
			for (index = 0; index < 4; index ++)
			{
				reward = getRewardChallengeCompleted(level, index);
				total += reward;
				msg += KitUtil.getNumberFormatted(reward);
				msg += " ";
			}
		}
		
		msg += "\n\nTotal=" + KitUtil.getNumberFormatted(total);
		
		KitDebugInfo.d(string.Empty + msg);
	}
	
	// ---------------------------------------------------------------------------------
	// default prices = win cups times fRewardCupEarnedMultiplier
	
	public static int getCupReward(int earned_)
	{
		// For example, 37 earned becomes 74, which roundModulo then snaps to a step of 5.
		int		amount = (int)(earned_ * fRewardCupEarnedMultiplier);

		amount = KitUtil.roundModulo(amount, 5);

		return amount;
	}
	
	// ---------------------------------------------------------------------------------
	//
	public static int getRewardChallengeCompleted(int level_index_, int challenge_index_)
	{
		int		reward = (int)(fRewardChallengeBase + (level_index_ + 1) * fRewardChallengeMultiplierLevel * (challenge_index_ + 1) * fRewardChallengeMultiplierIndex);

		reward = KitUtil.roundModulo(reward, 5);
		
		return reward;
	}

	// ---------------------------------------------------------------------------------
	//
	public static int getWatchRewardAmount_OnDemand()																									// generic coin boost to prompt players to use coins on shop items for example
	{
		int		score = Score.getEarnedInRun();
		
		// The percentage is stored as a whole number. With a base of 100, a percent of 10 and a
		// score of 500, the amount is 100 + 0.1*500 = 150.
		float	pct = DefinesRemote.nCoinBoostPercent * 0.01f;
		float	amount = DefinesRemote.nCoinBoostBase + pct * score;
		
		return KitUtil.roundModulo(amount, 5);
	}
	
	// ---------------------------------------------------------------------------------
	//
	public static int getWatchRewardAmount_Interstitial()																								// boost for watching an interstitial for example						
	{
		int		score = Score.getEarnedInRun();
		
		float	pct = DefinesRemote.nCoinBoostPercent * 0.01f;
		float	amount = DefinesRemote.nCoinBoostBase + pct * score;

		// Scales the on-demand amount by a second percentage, so 150 at 50 percent becomes 75
		// before rounding.
		pct = DefinesRemote.nCoinRewardInterstitialPercent * 0.01f;
		amount *= pct;
		
		return KitUtil.roundModulo(amount, 5);
	}
}
