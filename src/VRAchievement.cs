/*
 * Tracks one achievement's progress toward a required amount, a blocked flag and a localized
 * description. Progress arrives through updateTotal (an absolute value) or updateDelta (an
 * increment). Both do nothing while updates are globally disabled, the achievement is blocked or
 * it is already complete, and they call complete() once progress comes within tolerance of the
 * target. save and load persist the flag and the progress under keys ending in a caller-supplied
 * index, and loadBestValues merges stored values without ever lowering progress. sDescription
 * stays null until onLanguageUpdate sets it.
 */
using UnityEngine;

public class VRAchievement
{
	private string sID;

	/// <summary>
	/// Target amount; isCompleted compares against it exactly, so completion paths set progress to
	/// this exact value.
	/// </summary>
	private float fAmountRequired;
	private Type mType;

	private string sDescription;
	/// <summary>
	/// Used as a car or level index in the Strings lookups, depending on mType.
	/// </summary>
	private int nMetaInfo;

	/// <summary>
	/// While true, both update methods ignore progress.
	/// </summary>
	private bool bBlocked;

	private float fAmountCompleted;

	public enum Type 
	{
		None, Drift, Jump, UnlockCar, UnlockLevel, Cups, Upgrade, Misc_ChangeColor, Misc_RedCar, Misc_WhiteCar, Misc_BlackCar
	}

	public VRAchievement(string id_, float required_, int meta_info_, Type type_, bool locked_ = false)
	{
		sID = id_;
		fAmountRequired = required_;
		mType = type_;
		nMetaInfo = meta_info_;
		bBlocked = locked_;
		fAmountCompleted = 0;
	}

	/// <summary>
	/// Snaps progress to the exact target so isCompleted holds even when progress stopped within
	/// tolerance below it, e.g. 9.995 of 10 becomes 10.
	/// </summary>
	private void complete()
	{
		KitDebugInfo.d("VRAchievement.complete: sDescription=" + getDescription());
		fAmountCompleted = fAmountRequired;
		UIManager.pThis.onAchievementCompleted(this);
	}

	/// <summary>
	/// Fills the "&lt;1&gt;" placeholder with a car name, a level name or the required amount
	/// truncated to int (2.5 gives "2"); Drift and Jump also fill "&lt;2&gt;" with a level name.
	/// For None, sDescription is left unchanged.
	/// </summary>
	public void onLanguageUpdate() {
		if (mType == Type.UnlockCar) {
			sDescription = Strings.sAchievementDescriptionUnlock.Replace("<1>", Strings.getCarName(nMetaInfo, false));
		} else if (mType == Type.UnlockLevel) {
			sDescription = Strings.sAchievementDescriptionUnlock.Replace("<1>", Strings.getLevelName(nMetaInfo, true, true, true, false));
		} else if (mType == Type.Upgrade) {
			sDescription = Strings.sAchievementDescriptionUpgrade.Replace("<1>", Strings.getCarName(nMetaInfo, false));
		} else if (mType == Type.Cups) {
			sDescription = Strings.sAchievementDescriptionCups.Replace("<1>", ((int)fAmountRequired).ToString());
		} else if (mType == Type.Drift) {
			sDescription = Strings.sAchievementDescriptionDrift.Replace("<1>", ((int)fAmountRequired).ToString());
			sDescription = sDescription.Replace("<2>", Strings.getLevelName(nMetaInfo, true, true, true, false));
			KitDebugInfo.d2("XXXXXXXXXXX: Strings.sAchievementDescriptionDrift=" + Strings.sAchievementDescriptionDrift);
		} else if (mType == Type.Jump) {
			sDescription = Strings.sAchievementDescriptionJump.Replace("<1>", ((int)fAmountRequired).ToString());
			sDescription = sDescription.Replace("<2>", Strings.getLevelName(nMetaInfo, true, true, true, false));
		} else if (mType == Type.Misc_ChangeColor) {
			sDescription = Strings.sAchievementDescriptionChangeCarColor;
		} else if (mType == Type.Misc_RedCar) {
			sDescription = Strings.sAchievementDescriptionRedCar;
		} else if (mType == Type.Misc_WhiteCar) {
			sDescription = Strings.sAchievementDescriptionWhiteCar;
		} else if (mType == Type.Misc_BlackCar) {
			sDescription = Strings.sAchievementDescriptionBlackCar;
		}
	}

	public void save(int index_)
	{
		// The key is the profile ID string with the index appended, so save and load must use the
		// same index.
		StorageBase.saveBool(Profile.sID_Achievement_bBlocked + index_, bBlocked);
		StorageBase.saveFloat(Profile.sID_Achievement_fAmountCompleted + index_, fAmountCompleted);
		if (AchievementsManager.debug_printInfo == sID)
		{
			KitDebugInfo.d("VRAchievement.save: fAmountCompleted=" + fAmountCompleted + ", bLocked=" + bBlocked);
		}
	}

	public void load(int index_)
	{
		bBlocked = StorageBase.loadBool(Profile.sID_Achievement_bBlocked + index_, false);
		fAmountCompleted = StorageBase.loadFloat(Profile.sID_Achievement_fAmountCompleted + index_, 0);
		if (AchievementsManager.debug_printInfo == sID)
		{
			KitDebugInfo.d("VRAchievement.load: fAmountCompleted=" + fAmountCompleted + ", bLocked=" + bBlocked);
		}
	}

	public bool loadBestValues(int index_)
	{
		bool has_changed = false;
		bool blocked_old = bBlocked;
		if (bBlocked) {//Once unlocked, an achievement can never be re-blocked.
			bBlocked = StorageBase.loadBool(Profile.sID_Achievement_bBlocked + index_, false);
		}
		if (blocked_old != bBlocked) {
			has_changed = true;
		}

		// Progress merges by maximum: current 3 with stored 5 becomes 5 and reports a change,
		// while stored 2 leaves 3.
		float stored_amount = StorageBase.loadFloat(Profile.sID_Achievement_fAmountCompleted + index_, 0);
		if (fAmountCompleted < stored_amount) {
			fAmountCompleted = stored_amount;
			has_changed = true;
		}
			
		if (AchievementsManager.debug_printInfo == sID)
		{
			KitDebugInfo.d("VRAchievement.load: fAmountCompleted=" + fAmountCompleted + ", bLocked=" + bBlocked);
		}

		return has_changed;
	}

	public void debug_forceReset()
	{
		fAmountCompleted = 0;
	}

	public int getMetaInfo()
	{
		return nMetaInfo;
	}

	public float getCompleteRatio()
	{
		// A zero target gives NaN or infinity from the float division.
		return fAmountCompleted / fAmountRequired;
	}
	public bool isCompleted()
	{
		// Exact float equality, reached only when progress is set to the exact target.
		return fAmountCompleted == fAmountRequired;
	}

	public bool isBlocked()
	{
		return bBlocked;
	}

	public void unblock()
	{
		bBlocked = false;
	}

	/// <summary>
	/// Unlike complete(), this sends no UIManager notification.
	/// </summary>
	public void forceSetCompletedAndUnblocked()
	{
		bBlocked = false;
		fAmountCompleted = fAmountRequired;
	}

	public Type getType()
	{
		return mType;
	}

	public float getAmountRequired()
	{
		return fAmountRequired;
	}

	public float getAmountCompleted()
	{
		return fAmountCompleted;
	}

	public string getDescription()
	{
		return sDescription;
	}

	public string getID()
	{
		return sID;
	}

	public bool isChallenge()
	{
		return mType == Type.Drift || mType == Type.Jump;
	}

	public bool updateTotal(float completed_amount_ = 1f, float tolerance_ = 0.01f)
	{
		if (DebugInfo.bNeverUpdateAchievements) {
			return false;
		}

		if (bBlocked)
		{
			return false;
		}
		// Stops complete() and its UI notification from firing a second time.
		if (isCompleted())
		{
			return false;
		}

		KitDebugInfo.d("VRAchievement.updateTotal: completed_amount_=" + completed_amount_);

		// Overwrites progress; if the value exceeds the target, the difference is negative and the
		// achievement still completes.
		fAmountCompleted = completed_amount_;
		
		// With a target of 100 and a tolerance of 0.01, a value of 99.995 leaves 0.005, so the
		// achievement completes and the method returns true.
		if (fAmountRequired - fAmountCompleted <= tolerance_)
		{
			complete();
			return true;
		}

		return false;
	}

	public bool updateDelta(float completed_delta_ = 1f, float tolerance_ = 0.01f)
	{
		if (DebugInfo.bNeverUpdateAchievements) {
			return false;
		}
		
		if (bBlocked)
		{
			return false;
		}
		if (isCompleted())
		{
			return false;				
		}
							
		// With a target of 3 and the default delta, the third call reaches 3, and a difference of
		// 0 completes the achievement.
		fAmountCompleted += completed_delta_;
						
		if (fAmountRequired - fAmountCompleted <= tolerance_)
		{
			complete();
			return true;
		}
		
		return false;
	}
}
