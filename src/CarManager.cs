/*
 * Loads, replaces and schedules the enabling of the single active car. loadCar first clears debris
 * and the previous car. It loads the prefab from Resources only when the index differs from the
 * last one loaded or no prefab is cached. It then instantiates the prefab into pCarLoaded, records
 * the index in Profile, applies colours and rebuilds the car's particle systems. setUpgradeValues
 * reads Profile's last loaded index and turns that car's stored upgrade levels into handling
 * values. enableCar only records a request, which FixedUpdate applies once its delay has passed.
 */
using System;
using UnityEngine;

public class CarManager : MonoBehaviour
{
    public static CarManager pThis;

    // prefab to instanciate
    private static Car pCarPrefab = null;
    /// <summary>
    /// The one live car instance. Each loadCar destroys and replaces it, and it stays null when
    /// loading fails after the old car is gone.
    /// </summary>
    public static Car pCarLoaded = null;

    public static int nCarPositionDiscIndexStep = 4;
	
    /// <summary>
    /// Destroys every object under Defines' debris container. It returns early when Defines or the
    /// container is missing.
    /// </summary>
    private static void deleteDebris()
    {
		if ( Defines.pThis == null || Defines.pThis.instancesDebris == null )
		return;
		
        if ( pCarLoaded != null )
            pCarLoaded.setDetachedWheelsNull();

        // Unity includes the container's own transform in this result, and nested debris appears
        // along with its parents.
        Transform[] thisDebris = Defines.pThis.instancesDebris.GetComponentsInChildren<Transform>();

        if ( thisDebris == null )
            return;

        foreach ( Transform e in thisDebris )
        {
            // Do not delete the instances container
            if ( e == Defines.pThis.instancesDebris.transform )
                continue;

            Destroy(e.gameObject);
        }
    }

    /// <summary>
    /// Logs one line that pairs each upgrade level with the value it produced on the car, followed
    /// by brake, grip, antiroll and airborne downforce.
    /// </summary>
    private static void debug_PrintInfo(Car car_, int index_)
    {	
		string thisString = String.Empty;
		thisString += Strings.getCarName(index_, false) + " upgrades=";
		thisString += "[speed=" + Profile.getCarUpgrade(
			index_, CarUpgrade.pIndexSpeed ).getUpgrade() + "=" + 
			car_.getTopSpeed();

		thisString += ", fuel=" + Profile.getCarUpgrade(
			index_, CarUpgrade.pIndexFuel ).getUpgrade() + "=" + 
			car_.getFuel();
		
		thisString += ", acceleration=" + Profile.getCarUpgrade(
			index_, CarUpgrade.pIndexAcceleration ).getUpgrade() + "=" + 
			car_.getAcceleration();
		
		thisString += ", damage=" + Profile.getCarUpgrade(
			index_, CarUpgrade.pIndexDamage ).getUpgrade() + "=" + 
			car_.getHealthMax();

		thisString += "], ";
		
		thisString += "brake=" + car_.getBrake() + ", grip=" + 
				car_.getSidewaysGrip() + ", antiroll=" + car_.getAntiroll();
		thisString += ", airborne=" + car_.getHandling().fForcedDownforceAirborne;
		KitDebugInfo.d(String.Empty + thisString);
    }

    /// <summary>
    /// Fixed handling values that ignore the profile's upgrades.
    /// </summary>
    public static void setUpgradeValuesDemo(Car car_)
    {
        car_.setTopSpeed(30);
        car_.setSidewaysGrip(0.2f);
        car_.setBrake(500f);
        car_.setAntiroll(2000f * 1000.0f);
        car_.setFuel(100);
        car_.setHealthMax(100);
        car_.setAcceleration(200);
    }

    public static void setUpgradeValues(Car car_)
    {
        float fTopSpeed;
        float fFuel;
        float fDamage;
        float fAcceleration;

        // The index comes from Profile, not from car_, so car_ should be the car last loaded by
        // loadCar.
        int nIndexCar = Profile.getLastCarLoaded();

        CarHandling vHandling = car_.getHandling();

        // Indices 0..3 match CarUpgrade's pIndexSpeed, pIndexFuel, pIndexAcceleration and
        // pIndexDamage. Each ratio is level / Defines.nMaxCarUpgrades, clamped to 0..1.
        fTopSpeed = Profile.getCarUpgrade(nIndexCar, 0).getUpgradeRatio();
        fAcceleration = Profile.getCarUpgrade(nIndexCar, 2).getUpgradeRatio();
        fFuel = Profile.getCarUpgrade(nIndexCar, 1).getUpgradeRatio();
        fDamage = Profile.getCarUpgrade(nIndexCar, 3).getUpgradeRatio();

        // Per-car values from Defines used in every upgrade-driven interpolation, so these arrays
        // need an entry for each car index.
        float fMinIAmp1 = Defines.mInterpolateAmp1[nIndexCar];
        float fMinIAmp2 = Defines.mInterpolateAmp2[nIndexCar];

        car_.setTopSpeed(KitUtil.interpolate(
        vHandling.fTopSpeedMin, vHandling.fTopSpeedMax,
        0.0f, 1.0f,
        fTopSpeed,
        fMinIAmp1, fMinIAmp2));

        // Grip and antiroll are derived from the top speed just set rather than from an upgrade,
        // so setTopSpeed must stay before them.
        car_.setSidewaysGrip(KitUtil.interpolate(
        vHandling.fGripSpeedMinPossible, vHandling.fGripSpeedMaxPossible,
        Defines.fTopSpeedMinPossible, Defines.fTopSpeedMaxPossible,
        car_.getTopSpeed()));

        // Brake strength follows the speed upgrade ratio; there is no separate brake upgrade.
        car_.setBrake(KitUtil.interpolate(
        vHandling.nBrakeSpeedMin, vHandling.nBrakeSpeedMax,
        0.0f, 1.0f,
        fTopSpeed,
        fMinIAmp1, fMinIAmp2));

        car_.setAntiroll(KitUtil.interpolate(
        Defines.fAntirollTopSpeedMinPossible, Defines.fAntirollTopSpeedMaxPossible,
        Defines.fTopSpeedMinPossible, Defines.fTopSpeedMaxPossible,
        car_.getTopSpeed()));

        car_.setFuel(KitUtil.interpolate(
        vHandling.fFuelMin, vHandling.fFuelMax,
        0, 1,
        fFuel,
        fMinIAmp1, fMinIAmp2));

        car_.setHealthMax(KitUtil.interpolate(
        vHandling.fDamageMin, vHandling.fDamageMax,
        0, 1,
        fDamage,
        fMinIAmp1, fMinIAmp2));

        car_.setAcceleration(KitUtil.interpolate(
        vHandling.nAccMin, vHandling.nAccMax,
        0.0f, 1.0f,
        fAcceleration,
        fMinIAmp1, fMinIAmp2));

        debug_PrintInfo(car_, nIndexCar);
    }

    public static void loadCar(int index_car_, int disc_index_position_, bool clean_up_memory_)
    {
        // The debug override replaces the index before the bounds check, so a forced index is
        // still validated against 0..Defines.nCars - 1.
        if ( DebugInfo.nForceLoadCar != -1 )
        {
            index_car_ = DebugInfo.nForceLoadCar;
        }
        if ( index_car_ < 0 || index_car_ >= Defines.nCars )
        {
            KitDebugInfo.e("Bad index: " + index_car_);
            return;
        }

        // delete any previous debris car instances ( between the 2 previous calls and this call  //
        deleteDebris();

        // load the car, we check first for same prefab
        if ( pCarLoaded != null )
        {
            // The old car is destroyed even when the same prefab will be reused. If loading then
            // fails, no car remains.
            Destroy(pCarLoaded.gameObject);
            pCarLoaded = null;
        }
		
		int thisLoaded = Profile.getLastCarLoaded();

        // The cached prefab is reused only for the same index as the last loaded car. Profile's
        // index changes only after a successful instantiate, so a failed attempt leads to a fresh
        // Resources.Load on the next call.
        if ( thisLoaded != index_car_ || pCarPrefab == null )
        {
            pCarPrefab = null;

            // The path is Defines.sCarPrefabsPath followed by the index; index 3 appends "3".
            string thisPrefab = Defines.sCarPrefabsPath + index_car_;

			pCarPrefab = (Car)Resources.Load(thisPrefab, typeof(Car));

			if ( pCarPrefab == null )
			{
	            KitDebugInfo.e("loadCar: Prefab not found: " + thisPrefab);
	            return;
			}
        }

        pCarLoaded = (Car)Instantiate(pCarPrefab);

        if ( pCarLoaded == null )
        {
            KitDebugInfo.e("loadCar: Cannot instantiate prefab");
            return;
        }

        Profile.setLastCarLoaded(index_car_);

        // initiaize car specific field
        pCarLoaded.reset(disc_index_position_, true);
        CarCustomize.applyColorsFromUserProfile(pCarLoaded, index_car_);

        // delete any previous particle system instance and gameObject
        ParticleSystemsCar.pThis.destroyParticleSystems();
        // initialize the needed particle system
        ParticleSystemsCar.pThis.onCarLoaded(index_car_);
        // onCarLoaded reads pCarLoaded, so it must follow the assignment above. reset uses the
        // engine, start and other systems without null checks, so it can only follow onCarLoaded,
        // which creates them.
        ParticleSystemsCar.pThis.reset(true);

        if ( clean_up_memory_ == true )
            KitUtil.cleanUpMemory();
    }
	
    /// <summary>
    /// A negative time means no enable request is pending.
    /// </summary>
    private float fEnableCarTime = -1.0f;
    private float fEnableCarDelay = 0.0f;
    private bool bEnableCar = true;

	/// <summary>
	/// A later call replaces any pending request. Calls made with no loaded car are ignored.
	/// </summary>
	public void enableCar(bool enable_, float delay_)
    {
        if ( pCarLoaded == null )
            return;

        fEnableCarTime = Time.time;
        fEnableCarDelay = delay_;
        bEnableCar = enable_;
    }

	// Use this for initialization
	public void Awake()
    {
        // Static fields outlive scene loads in Unity, so they are cleared here for the new
        // instance.
        pThis = this;
        pCarLoaded = null;
        pCarPrefab = null;
        fEnableCarTime = -1.0f;
        fEnableCarDelay = 0.0f;
        bEnableCar = true;
    }

	public void FixedUpdate()
    {
        // A negative time means nothing is pending (a request at time zero still counts); it is
        // cleared after applying so the change happens only once. The delay counts from the call to enableCar.
        if ( fEnableCarTime >= 0.0f && (Time.time - fEnableCarTime) > fEnableCarDelay )
        {
            fEnableCarTime = -1.0f;

            // SetActive is called only when the state would actually change.
            if ( pCarLoaded.gameObject.activeSelf != bEnableCar )
                pCarLoaded.gameObject.SetActive(bEnableCar);
        }
    }
}
