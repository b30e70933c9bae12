/// <summary>
/// Holds one car's shop state: four CarUpgrade levels, indexed 0 speed, 1 fuel, 2 acceleration and
/// 3 damage, plus two custom colour ratios where -1 marks unset. initialize must run before load,
/// loadBestValues or save, because only it creates the upgrade array. initialize and load both end
/// by applying debug overrides. load, save and loadBestValues share one key scheme under the given
/// prefix: each upgrade sits under prefix + "e" + index, and the colours sit under prefix + "a" and
/// prefix + "b". loadBestValues merges stored data without lowering any upgrade level or replacing
/// a colour that is already set.
/// </summary>
public class CarItem : ShopItem
{
    public CarUpgrade[] mUpgrades;
    /// <summary>
    /// Two custom colour ratios. -1 is the unset marker that loadBestValues checks before adopting
    /// a stored value, and the static isColorRatio tests below classify a set ratio.
    /// </summary>
    public float[] fCustomColorRatio = new float[2]{-1.0f, -1.0f};
	
	/// <summary>
	/// The flags are tested in order and each one overwrites all four levels, so when several are
	/// set the last one wins. A positive nForceUserCarUpgrades overrides them all.
	/// CarUpgrade.debug_forceUpgrades clamps every value to 0..Defines.nMaxCarUpgrades.
	/// </summary>
	private void debug_force()
	{
	    if ( DebugInfo.nForceUserCarUpgrades_MinAcc_MinSpeed == true )
	    {
	        mUpgrades[0/*speed*/].debug_forceUpgrades(0);
	        mUpgrades[1/*fuel*/].debug_forceUpgrades(0);
	        mUpgrades[2/*acc*/].debug_forceUpgrades(0);
	        mUpgrades[3/*damage*/].debug_forceUpgrades(0);
	    }
	
	    if ( DebugInfo.nForceUserCarUpgrades_MinAcc_MaxSpeed == true )
	    {
	        mUpgrades[0/*speed*/].debug_forceUpgrades(Defines.nMaxCarUpgrades);
	        mUpgrades[1/*fuel*/].debug_forceUpgrades(0);
	        mUpgrades[2/*acc*/].debug_forceUpgrades(0);
	        mUpgrades[3/*damage*/].debug_forceUpgrades(0);
	    }
	
	    if ( DebugInfo.nForceUserCarUpgrades_MaxAcc_MinSpeed == true )
	    {
	        mUpgrades[0/*speed*/].debug_forceUpgrades(0);
	        mUpgrades[1/*fuel*/].debug_forceUpgrades(0);
	        mUpgrades[2/*acc*/].debug_forceUpgrades(Defines.nMaxCarUpgrades);
	        mUpgrades[3/*damage*/].debug_forceUpgrades(0);
	    }
	
	    if ( DebugInfo.nForceUserCarUpgrades_MaxAcc_MaxSpeed == true )
	    {
	        mUpgrades[0/*speed*/].debug_forceUpgrades(Defines.nMaxCarUpgrades);
	        mUpgrades[1/*fuel*/].debug_forceUpgrades(0);
	        mUpgrades[2/*acc*/].debug_forceUpgrades(Defines.nMaxCarUpgrades);
	        mUpgrades[3/*damage*/].debug_forceUpgrades(0);
	    }
		
	    if ( DebugInfo.nForceUserCarUpgradesFuelMaxRestMax == true )
	    {
	        mUpgrades[0/*speed*/].debug_forceUpgrades(Defines.nMaxCarUpgrades);
	        mUpgrades[1/*fuel*/].debug_forceUpgrades(Defines.nMaxCarUpgrades);
	        mUpgrades[2/*acc*/].debug_forceUpgrades(Defines.nMaxCarUpgrades);
	        mUpgrades[3/*damage*/].debug_forceUpgrades(Defines.nMaxCarUpgrades);
	    }

	    if ( DebugInfo.nForceUserCarUpgradesFuelMaxRestMin == true )
	    {
	        mUpgrades[0/*speed*/].debug_forceUpgrades(0);
	        mUpgrades[1/*fuel*/].debug_forceUpgrades(Defines.nMaxCarUpgrades);
	        mUpgrades[2/*acc*/].debug_forceUpgrades(0);
	        mUpgrades[3/*damage*/].debug_forceUpgrades(0);
	    }
		
	    if ( DebugInfo.nForceUserCarUpgradesFuelMinRestMax == true )
	    {
	        mUpgrades[0/*speed*/].debug_forceUpgrades(Defines.nMaxCarUpgrades);
	        mUpgrades[1/*fuel*/].debug_forceUpgrades(0);
	        mUpgrades[2/*acc*/].debug_forceUpgrades(Defines.nMaxCarUpgrades);
	        mUpgrades[3/*damage*/].debug_forceUpgrades(Defines.nMaxCarUpgrades);
	    }

	    if ( DebugInfo.nForceUserCarUpgradesFuelMinRestMin == true )
	    {
	        mUpgrades[0/*speed*/].debug_forceUpgrades(0);
	        mUpgrades[1/*fuel*/].debug_forceUpgrades(0);
	        mUpgrades[2/*acc*/].debug_forceUpgrades(0);
	        mUpgrades[3/*damage*/].debug_forceUpgrades(0);
	    }
		
	    if ( DebugInfo.nForceUserCarUpgrades > 0 )
	    {
	        mUpgrades[0].debug_forceUpgrades(DebugInfo.nForceUserCarUpgrades);
	        mUpgrades[1].debug_forceUpgrades(DebugInfo.nForceUserCarUpgrades);
	        mUpgrades[2].debug_forceUpgrades(DebugInfo.nForceUserCarUpgrades);
	        mUpgrades[3].debug_forceUpgrades(DebugInfo.nForceUserCarUpgrades);
	    }
	}

    public void initialize()
    {
		int thisIndex = 0;

		// Replaces any existing upgrades with four fresh ones at level 0. The count of four is
		// also hard-coded in load, save and loadBestValues.
		mUpgrades = new CarUpgrade[4];
        mUpgrades[thisIndex++] = new CarUpgrade();
        mUpgrades[thisIndex++] = new CarUpgrade();
        mUpgrades[thisIndex++] = new CarUpgrade();
        mUpgrades[thisIndex++] = new CarUpgrade();
		
	    fCustomColorRatio[0] = -1.0f;
	    fCustomColorRatio[1] = -1.0f;
		
		// Runs last so debug overrides replace the fresh zero levels.
		debug_force();
    }
	
    public void load(string prefix_)
    {
        base.load(prefix_);

		int thisIndex = 0;

        // Each upgrade reads its level from prefix + "e" + index, to which CarUpgrade appends "c".
        // With prefix "p", the speed level lives under "pe0c".
        for(thisIndex = 0; thisIndex < 4; ++thisIndex)
            mUpgrades[thisIndex].load(prefix_ + "e" + thisIndex);
		
	    // -1 is passed as the default value, matching the unset marker.
	    fCustomColorRatio[0] = StorageBase.loadFloat(prefix_ + "a", -1.0f);
	    fCustomColorRatio[1] = StorageBase.loadFloat(prefix_ + "b", -1.0f);
		
		// Applied after loading so debug overrides take precedence over stored levels.
		debug_force();
    }
	
	// Load Best values - a unlocked CarUpgrade is first made possible than unlocked
	// this function checks if because of this situation the user will lost progress.
    public bool loadBestValues(string prefix_)
    {
		int thisIndex;
		bool thisHasPositive = false;
		
		// Each call runs before its result is OR-ed into the flag, so every part still loads after
		// an earlier one has reported a change.
		bool thisReturn = base.loadBestValues(prefix_);
		thisHasPositive = thisHasPositive || thisReturn;
		
		
        for(thisIndex = 0; thisIndex < 4; ++thisIndex)
		{
            thisReturn = mUpgrades[thisIndex].loadBestValues(prefix_ + "e" + thisIndex);
			thisHasPositive = thisHasPositive || thisReturn;
		}
		
		// customizations
	    if ( fCustomColorRatio != null )
	    {
	        float thisValue = StorageBase.loadFloat(prefix_ + "a", -1.0f);
			
	        // A stored colour is adopted only when one exists and the current colour is still
	        // unset. A colour the player already has is never replaced.
	        if ( thisValue != -1.0f && fCustomColorRatio[0] == -1.0f )
	        {
	            fCustomColorRatio[0] = thisValue;
	            thisHasPositive = true;
	        }

	        thisValue = StorageBase.loadFloat(prefix_ + "b", -1.0f);
			
	        if ( thisValue != -1.0f && fCustomColorRatio[1] == -1.0f )
	        {
	            fCustomColorRatio[1] = thisValue;
	            thisHasPositive = true;
	        }
	    }
		
		// True when the base item, any upgrade or any colour took a stored value.
		return thisHasPositive;
    }

    public void save(string prefix_)
    {
	    base.save(prefix_);
		
		int thisIndex;
		
        // Writes under the same keys that load and loadBestValues read, so the three must change
        // together.
        for(thisIndex = 0; thisIndex < 4; ++thisIndex)
            mUpgrades[thisIndex].save(prefix_ + "e" + thisIndex);
	
	    // customizations
	    StorageBase.saveFloat(prefix_ + "a", fCustomColorRatio[0]);
	    StorageBase.saveFloat(prefix_ + "b", fCustomColorRatio[1]);		
    }
	
	// may change
    public int getUpgradesAvailableForUser()
    {
		// 4 * 7
        return 28;
    }
	
	// may change
    public int getUpgradesMadeByUser()
    {
		int thisIndex;
		int thisReturn = 0;

        // Sums the levels of all upgrades; levels 3, 0, 7 and 1 give 11.
        for (thisIndex = 0; thisIndex < mUpgrades.Length; thisIndex++)
		{
			thisReturn += mUpgrades[thisIndex].getUpgrade();
		}
		
        return thisReturn;
    }
	
    public static bool isColorRatioRed(float ratio_)
    {
        // Inclusive ranges. -1, the unset marker, matches none of the three tests.
        return ratio_ >= 0.763f && ratio_ <= 0.856f;
    }
	
    public static bool isColorRatioBlack(float ratio_)
    {
        return ratio_ >= 0.857f && ratio_ <= 0.927f;
    }
	
    public static bool isColorRatioWhite(float ratio_)
    {
        return ratio_ >= 0.929f && ratio_ <= 1.0f;
    }
}
