using UnityEngine;

/// <summary>
/// Per-track progress. Fields are stored under prefix_ plus a one-letter suffix, and runs per car
/// use "i" plus the car index.
/// </summary>
public class LevelItem : ShopItem
{
	// Attributes of the level item.
	private int nBest;
	private int nBestOld;
	private int nBestDiscIndex;
	/// <summary>
	/// Fixed at 10 cars; indices 10 and above throw in incRunsPerCarUntilGotCup and
	/// getRunsPerCarUntilGotCup.
	/// </summary>
	private int[] mRunsPerCarUntilGotCup;
	/// <summary>
	/// Bit mask of cups, with bit n set meaning car n has the cup for this track.
	/// </summary>
	private int nCupPerCar;
	private int nRunsPlayed;
	private int nIndexChallengeActive;

	public LevelItem() : base()
	{
		// Init vars.
		mRunsPerCarUntilGotCup = new int[DefineConst.NUM_CARS];

		nCupPerCar = 0;

		nBest = 0;
		nBestOld = 0;
		nBestDiscIndex = -1;
		nRunsPlayed = 0;
		nIndexChallengeActive = 0;

		for (int i = 0; i < DefineConst.NUM_CARS; ++i)
		{
			mRunsPerCarUntilGotCup[i] = 0;
		}
	}

	// Load attributes of the level item.
	public void load(string prefix_)
	{
		base.load(prefix_);

		nBest = StorageBase.loadInt(prefix_ + Profile.sID_LevelItem_mBest, 0);
		nBestOld = StorageBase.loadInt(prefix_ + Profile.sID_LevelItem_mBestOld, 0);
		nBestDiscIndex = StorageBase.loadInt(prefix_ + Profile.sID_LevelItem_mBestDiscIndex, -1);
		nIndexChallengeActive = StorageBase.loadInt(prefix_ + Profile.sID_LevelItem_nIndexChallengeActive, 0);

		{
			nCupPerCar = StorageBase.loadInt(prefix_ + Profile.sID_LevelItem_nCupPerCar, 0);

			for (int i = 0; i < DefineConst.NUM_CARS; ++i)
			{
				mRunsPerCarUntilGotCup[i] = StorageBase.loadInt(prefix_ + Profile.sID_LevelItem_mRunsPerCarUntilGotCup + i, 0);
			}

			nRunsPlayed = StorageBase.loadInt(prefix_ + Profile.sID_LevelItem_nRunsPlayed, 0);
		}
	}

	// Load best attributes of the level item.
	public bool loadBestValues(string prefix_)
	{
		bool ret = false;

		// Update best values and parent.
		bool b = base.loadBestValues(prefix_);
		ret |= b;

		int i;

		int val = StorageBase.loadInt(prefix_ + Profile.sID_LevelItem_mBest, 0);

		// Update custom best attributes.
		if (nBest < val)
		{
			nBest = val;
			nBestOld = StorageBase.loadInt(prefix_ + Profile.sID_LevelItem_mBestOld, 0);
			nBestDiscIndex = StorageBase.loadInt(prefix_ + Profile.sID_LevelItem_mBestDiscIndex, -1);

			ret = true;
		}

		val = StorageBase.loadInt(prefix_ + Profile.sID_LevelItem_nIndexChallengeActive, 0);
		if (nIndexChallengeActive < val)
		{
			nIndexChallengeActive = val;
			ret = true;
		}

		int old_nCupPerCar = nCupPerCar;

		val = StorageBase.loadInt(prefix_ + Profile.sID_LevelItem_nCupPerCar, 0);
		nCupPerCar |= val;

		if (old_nCupPerCar != nCupPerCar)
		{
			ret = true;
		}

		for (i = 0; i < DefineConst.NUM_CARS; ++i)
		{
			val = StorageBase.loadInt(prefix_ + Profile.sID_LevelItem_mRunsPerCarUntilGotCup + i, 0);

			if (mRunsPerCarUntilGotCup[i] < val)
			{
				mRunsPerCarUntilGotCup[i] = val;
				ret = true;
			}
		}

		val = StorageBase.loadInt(prefix_ + Profile.sID_LevelItem_nRunsPlayed, 0);
		
		if (nRunsPlayed < val)
		{
			nRunsPlayed = val;
			ret = true;
		}

		return ret;
	}

	// Save attributes of the level item.
	public void save(string prefix_)
	{
		base.save(prefix_);

		StorageBase.saveInt(prefix_ + Profile.sID_LevelItem_mBest, nBest);
		StorageBase.saveInt(prefix_ + Profile.sID_LevelItem_mBestOld, nBestOld);
		StorageBase.saveInt(prefix_ + Profile.sID_LevelItem_mBestDiscIndex, nBestDiscIndex);
		StorageBase.saveInt(prefix_ + Profile.sID_LevelItem_nIndexChallengeActive, nIndexChallengeActive);

		StorageBase.saveInt(prefix_ + Profile.sID_LevelItem_nCupPerCar, nCupPerCar);

		for (int i = 0; i < DefineConst.NUM_CARS; ++i)
		{
			StorageBase.saveInt(prefix_ + Profile.sID_LevelItem_mRunsPerCarUntilGotCup + i, mRunsPerCarUntilGotCup[i]);
		}
		StorageBase.saveInt(prefix_ + Profile.sID_LevelItem_nRunsPlayed, nRunsPlayed);
	}

	/***
	 * Assortment.
	 */

	// Set index challenge active.
	public void setIndexChallengeActive(int index_)
	{
		nIndexChallengeActive = index_;
	}

	// Get index challenge active.
	public int getIndexChallengeActive()
	{
		return nIndexChallengeActive;
	}

	// Reset best score and time.
	public void debug_resetBest()
	{
		nBest = 0;
		nBestOld = 0;
		nBestDiscIndex = -1;
		// No need for runs played.
	}

	// Set best.
	public void setBest(int best_)
	{
		// The previous best is kept as the old best, whether or not best_ is higher.
		nBestOld = nBest;
		nBest = best_;
	}
	
	// Set best disc index.
	public void setBestDiscIndex(int index_)
	{
		nBestDiscIndex = index_;
	}
	
	// Get best.
	public int getBest()
	{
		return nBest;
	}
	
	// Get best old.
	public int getBestOld()
	{
		return nBestOld;
	}

	// Get best disc index.
	public int getBestDiscIndex()
	{
		return nBestDiscIndex;
	}
	
	/***
	 * Runs played.
	 */

	// Clear a level cup for a specific car by index.
	public void clearCup(int car_index_)
	{
		// For example car_index_ 2 gives the mask ~4, which clears only bit 2.
		int mask = 1 << car_index_;
		mask = ~mask;
		nCupPerCar &= mask;
	}

	// Consider a level cup for a specific car by index.
	public void setCup(int car_index_)
	{
		int mask = 1 << car_index_;
		nCupPerCar |= mask;
	}

	// Check if level has a cup for a specific car by index.
	public bool hasCup(int car_index_)
	{
		int mask = 1 << car_index_;
		return ((nCupPerCar & mask) != 0);
	}

	// Increase runs played.
	public void incRunsPlayed()
	{
		++nRunsPlayed;
	}
	
	// Get runs played.
	public int getRunsPlayed()
	{
		return nRunsPlayed;
	}

	// Increase runs per car until got cup.
	public void incRunsPerCarUntilGotCup(int car_index_)
	{
		// A negative index is ignored, and a negative get returns 0.
		if (car_index_ < 0) return;
		++mRunsPerCarUntilGotCup[car_index_];
	}

	// Get runs per car until got cup.
	public int getRunsPerCarUntilGotCup(int car_index_)
	{
		if (car_index_ < 0) return 0;
		return mRunsPerCarUntilGotCup[car_index_];
	}
}
