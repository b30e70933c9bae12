/// <summary>
/// Holds one upgrade level as a count from 0 to Defines.nMaxCarUpgrades. upgrade steps it by one
/// until the maximum, and getUpgradeRatio turns it into a 0..1 ratio. The price of the next step is
/// looked up by car and current level. load and save use the key prefix + "c", and loadBestValues
/// keeps the higher of the current and stored levels.
/// </summary>
public class CarUpgrade
{
    public const int pIndexSpeed = 0;
    public const int pIndexFuel = 1;
    public const int pIndexAcceleration = 2;
    public const int pIndexDamage = 3;

    private int nUpgrades;
	
    public CarUpgrade()
    {
        nUpgrades = 0;
    }

	public void debug_forceUpgrades(int n_)
    {
        if ( n_ < 0 )
            n_ = 0;

        if ( n_ > Defines.nMaxCarUpgrades )
            n_ = Defines.nMaxCarUpgrades;

        nUpgrades = n_;
    }

    public int getUpgrade()
    {
        return nUpgrades;
    }

    public float getUpgradeRatio()
    {
        // Level 3 with a maximum of 6 gives 0.5. load does not clamp, so an out-of-range stored
        // level is logged and clamped here.
        float fRatio = (float)nUpgrades / Defines.nMaxCarUpgrades;

        // bad value
        if (fRatio < 0.0f || fRatio > 1.0f)
            KitDebugInfo.e("Bad ratio: " + fRatio);

        if ( fRatio < 0.0f )
            fRatio = 0.0f;

        if ( fRatio > 1.0f )
            fRatio = 1.0f;

        return fRatio;
    }

    public bool isMaxUpgraded()
    {
        return nUpgrades == Defines.nMaxCarUpgrades;
    }

    public int getPriceForNextUpgrade(int car_index_)
    {
        if ( isMaxUpgraded() )
            return 0;

        // Row is the car and column is the current level. The maximum check above keeps the column
        // below nMaxCarUpgrades.
        return Prices.mCarUpgrades[car_index_, nUpgrades];
    }

    public void upgrade()
    {
        if ( isMaxUpgraded() == false )
            ++nUpgrades;
    }

    public void load(string prefix_)
    {
        nUpgrades = StorageBase.loadInt(prefix_ + "c", 0);
    }

    public bool loadBestValues(string prefix_)
    {
		bool thisPositiveResult = false;
        int nUpgradesStored = StorageBase.loadInt(prefix_ + "c", 0);

        if ( nUpgrades < nUpgradesStored )
		{
            nUpgrades = nUpgradesStored;
			thisPositiveResult = true;
		}
		
		return thisPositiveResult;
    }

    public void save(string prefix_)
    {
        StorageBase.saveInt(prefix_ + "c", nUpgrades);
    }
}
