/*
 * Runs the loaded car's particle effects. onCarLoaded creates brake, skid and optional dust
 * systems on the wheel transforms, and start, backfire, engine, gear, accelerate, damage and
 * explosion systems on the car's hooks. destroyParticleSystems drops them all again. Event methods
 * such as onBrake, onAccelerate, onGearChange and onDamage switch an effect on and stamp the time.
 * FixedUpdate switches each effect off once its duration since that stamp has passed; it also
 * damps the start burst, fires random backfires and scales dust with speed. reset, the event
 * methods and FixedUpdate use the non-wheel systems without null checks, so onCarLoaded must run
 * first.
 */
using UnityEngine;

public class ParticleSystemsCar : MonoBehaviour
{
	private const float fExplosionDuration = 10.0f;
	
	private ParticleSystem pExplosion = null;
	
	private ParticleSystem pEngine = null;
	
	/// <summary>
	/// Dust is off below this fraction of top speed. FixedUpdate multiplies the speed ratio by
	/// fDustEmissionMax, so half of top speed gives 200.
	/// </summary>
	private const float fDustMinRatioOff = 0.2f; // ratio complement
	private const float fDustEmissionMax = 400.0f;
	
	private const int nDamageEmit = 50;
	private const float fDamageDurationMin = 1.0f;
	private const float fDamageDurationRange = 3.0f;
	private const int nDamageSpeedMin = 10;
	private const int nDamageSpeedMax = 50;
	/// <summary>
	/// Set by onDamage from impact speed. FixedUpdate stops damage emission once this much time has
	/// passed since fDamageTimeLast.
	/// </summary>
	private float fDamageDuration = 0.0f;
	private float fDamageTimeLast = 0.0f;
	private ParticleSystem pDamage = null;
	
	private const float fAccelerateDuration = 0.1f; // see fixed update
	private const int nAccelerateMinSpeed = 12;
	private float fAccelerationTimeLast = 0.0f;
	private ParticleSystem pAccelerate = null;

	private const int nGearChangeEmission = 100;
	private const float fGearChangeDuration = 0.1f; // see fixed update
	private float fGearChangeTimeLast = 0.0f;
	private ParticleSystem pGearChange = null;
	
	private const float fStartDuration = 2.0f;
	private const float fStartEmission = 700.0f;
	private const float fStartEmissionDamping = 0.97f;
	private float fStartTime = 0.0f;
	private ParticleSystem pStart = null;
	
	private const int nBackfireEmitCountMin = 5;
	private const int nBackfireEmitCountRange = 20;
	private const float fBackfireMinSpeed = 10;
	private const float fBackfireChanceParticles = 5.0f; // 1 in fBackfireChanceParticles every tick
	private ParticleSystem pBackfire = null;
	
	private const int nBrakeEmissionMin = 120;
	private const int nBrakeEmissionRange = 30;
	private const float fBrakeDuration = 0.1f; // see fixed update
	private const float fBrakeSpeedMinRatio = 0.1f;
	private const float fBrakeSpeedMaxRatio = 1.0f;	
	/// <summary>
	/// Static thresholds computed in onCarLoaded as 10% and 100% of the car's top speed. onBrake
	/// emits only between them.
	/// </summary>
	private static float fBrakeSpeedMin = 0.0f;
	private static float fBrakeSpeedMax = 0.0f;
	private float fBrakeTimeLast = 0.0f;
	/// <summary>
	/// Wheel order for pBrake and pSkid is left front, right front, right rear, left rear, as set
	/// in onCarLoaded.
	/// </summary>
	private ParticleSystem[] pBrake = new ParticleSystem[4];

	private const float fSkidsMinSpeed = 12.0f;
	private const float fSkidsMinSlipForward = 0.25f;
	private const float fSkidsMaxSlipForward = 20.0f;
	private const float fSkidsMinSlipSideways = 20.0f; // if wheels still sideways it produces skids
	private const float fSkidsMaxSlipSideways = 25.0f;
	
	private const float fSkidsEmissionMin = 300.0f;
	private const float fSkidsEmissionRange = 200.0f;
	
	private ParticleSystem[] pSkid = new ParticleSystem[4];
	
	/// <summary>
	/// Lowers each wheel system 0.25 units below its steer transform.
	/// </summary>
	private static Vector3 mOffsetParticleSystemWheel = new Vector3(0.0f, -0.25f, 0.0f);
	
	/// <summary>
	/// Both entries stay null when the level has no dust prefab, so every loop over them checks for
	/// null.
	/// </summary>
	private ParticleSystem[] pDust = new ParticleSystem[2 /*left, right */];
	
	public Car pCar = null;
	
	public static ParticleSystemsCar pThis = null;

	/// <summary>
	/// True from onStart until the start burst's duration ends; while it is true, backfires are
	/// suppressed.
	/// </summary>
	private bool bCheckStartDuration = false;
	
	
	/// <summary>
	/// Drives one wheel's skid emission. It is off below fSkidsMinSpeed or when the wheel is not
	/// grounded; otherwise the rate comes from the wheel's slip.
	/// </summary>
	void addSkidMark(ParticleSystem sys_, WheelCollider collider_)
	{
		if ( pCar.getCurrentSpeed() < fSkidsMinSpeed || collider_.isGrounded == false )
		{
			sys_.enableEmission = false;
			return;
		}
		
        WheelHit hit;
		int thisEmission = 0;
        if ( collider_.GetGroundHit(out hit) )
		{			
			float thisRatio = 0.0f;
			
			// Forward slip counts only while braking. A sideways slip above its threshold then
			// overrides that ratio.
			if ( Mathf.Abs(hit.forwardSlip) > fSkidsMinSlipForward && pCar.getCurrentBrakeRatio() > 0.0f)
			{
				thisRatio = KitUtil.get01Abs(fSkidsMinSlipForward, fSkidsMaxSlipForward, hit.forwardSlip);
			}
			
			if ( Mathf.Abs(hit.sidewaysSlip) > fSkidsMinSlipSideways)
			{
				thisRatio = KitUtil.get01Abs(fSkidsMinSlipSideways, fSkidsMaxSlipSideways, hit.sidewaysSlip);
			}
	
			if ( thisRatio > 0.0f )
			{				
				// A ratio of 0.5 gives 300 + 0.5 * 200 = 400. No qualifying slip leaves 0.
				thisEmission = (int)(fSkidsEmissionMin + thisRatio * fSkidsEmissionRange);
			}
		}
		
		// Scaled by the track's grip and offset by DebugInfo.bExtraRoadGrip. Emission stays
		// enabled here, so the rate alone decides how many particles appear.
		thisEmission = (int)(thisEmission * World.getTrackGrip() + DebugInfo.bExtraRoadGrip);

		sys_.enableEmission = true;
		sys_.emissionRate = thisEmission;
	}

	// Use this for initialization
	public void Awake()
	{
		// CarManager.loadCar reaches this instance through pThis.
		pThis = this;
	}
	
	/// <summary>
	/// References are nulled after destroying so later null checks and onCarLoaded start from an
	/// empty set. reset must not run until onCarLoaded rebuilds the systems.
	/// </summary>
	public void destroyParticleSystems()
	{
		for ( int w = 0; w < 4; ++w )
		{
			if ( pBrake[w] != null )
				Destroy(pBrake[w]);
			
			if ( pSkid[w] != null )
				Destroy(pSkid[w]);
			
			pBrake[w] = null;
			pSkid[w] = null;
		}
		
		for ( int d = 0; d < 2; ++d )
		{
			if ( pDust[d] != null )
				Destroy(pDust[d]);
			
			pDust[d] = null;
		}
					
		if ( pEngine != null )
			Destroy(pEngine);
		
		if ( pGearChange != null )
			Destroy(pGearChange);
		
		if ( pAccelerate != null )
			Destroy(pAccelerate);
		
		if ( pStart != null )
			Destroy(pStart);
		
		if ( pBackfire != null )
			Destroy(pBackfire);
		
		if ( pDamage != null )
			Destroy(pDamage);
		
		if ( pExplosion != null )
			Destroy(pExplosion);		

		pEngine = null;
		pGearChange = null;
		pAccelerate = null;
		pStart = null;
		pBackfire= null;
		pDamage = null;
		pExplosion = null;
	}
	
	public void reset(bool explosion_)
	{
		// Zeroed stamps make FixedUpdate treat every timed effect as expired.
		fDamageTimeLast  = 0.0f;
		fAccelerationTimeLast  = 0.0f;
		fGearChangeTimeLast  = 0.0f;
		fStartTime  = 0.0f;
		fBrakeTimeLast  = 0.0f;
		
		bCheckStartDuration = false;
		
		for ( int w = 0; w < 4; ++w )
		{
			if ( pBrake[w] != null )
			{
				pBrake[w].enableEmission = false;
				pBrake[w].Clear();
			}
			
			if ( pSkid[w] != null )
			{
				pSkid[w].enableEmission = false;
				pSkid[w].Clear();
			}
		}
		
		for ( int d = 0; d < 2; ++d )
		{
			if ( pDust[d] != null )
			{
				pDust[d].enableEmission = false;
				pDust[d].Clear();
			}
		}

		pEngine.enableEmission = false;
		pEngine.Clear();
		
		pGearChange.enableEmission = false;
		pGearChange.Clear();
		
		pAccelerate.enableEmission = false;
		pAccelerate.Clear();
		
		pStart.enableEmission = false;
		pStart.Clear();
		
		pBackfire.enableEmission = false;
		pBackfire.Clear();
		
		pDamage.enableEmission = false;
		pDamage.Clear();
		
		// The explosion is cleared only on request, so reset(false) leaves a running explosion
		// untouched.
		if ( explosion_ )
		{
			pExplosion.enableEmission = false;
			pExplosion.Clear();
		}
	}
	
	public void onCarLoaded(int car_index_)
	{		
		string thisAssetName;
		GameObject thisPrefab;
		Vector3 thisOffset;
		
		// The level chooses the brake and dust prefabs. The other prefabs come from Defines and do
		// not vary by level.
		int thisLevel = Profile.getLastLevelLoaded();
		
		pCar = CarManager.pCarLoaded;
		thisOffset = mOffsetParticleSystemWheel;
				
		// prefab brake
		thisAssetName = Defines.getParticleSystemPrefabNameCarBrake(thisLevel);
		thisPrefab = Util.loadPrefab(thisAssetName);
		
		pBrake[0] = Util.attachChildWithParticleSystem(pCar.getSteerLF(), thisPrefab, thisOffset);
		pBrake[1] = Util.attachChildWithParticleSystem(pCar.getSteerRF(), thisPrefab, thisOffset);
		pBrake[2] = Util.attachChildWithParticleSystem(pCar.getSteerRR(), thisPrefab, thisOffset);
		pBrake[3] = Util.attachChildWithParticleSystem(pCar.getSteerLR(), thisPrefab, thisOffset);
		
		// skid prefab
		thisPrefab = Defines.pThis.prefabParticleSystemSkid;

		pSkid[0] = Util.attachChildWithParticleSystem(pCar.getSteerLF(), thisPrefab, thisOffset);
		pSkid[1] = Util.attachChildWithParticleSystem(pCar.getSteerRF(), thisPrefab, thisOffset);
		pSkid[2] = Util.attachChildWithParticleSystem(pCar.getSteerRR(), thisPrefab, thisOffset);
		pSkid[3] = Util.attachChildWithParticleSystem(pCar.getSteerLR(), thisPrefab, thisOffset);
		
		// Dust is optional per level; without a prefab, both dust slots stay null.
		thisAssetName = Defines.getParticleSystemPrefabNameCarDust(thisLevel);
		thisPrefab = Util.loadPrefab(thisAssetName);
		
		if ( thisPrefab != null )
		{
			pDust[0] = Util.attachChildWithParticleSystem(pCar.getSteerLR(), thisPrefab, thisOffset);
			pDust[1] = Util.attachChildWithParticleSystem(pCar.getSteerRR(), thisPrefab, thisOffset);
		}
		else
		{
			pDust[0] = null;
			pDust[1] = null;
		}
		
		// hookup
		thisOffset = Vector3.zero;
		
		// accelerate particle
		// Each car index picks which accelerate prefab it uses and its start colour, so both
		// Defines arrays must hold an entry for every car index.
		int thisIndexAccelerate = Defines.pThis.indexPrefabParticleSystemAccelerate[car_index_];
		thisPrefab = Defines.pThis.prefabParticleSystemAccelerate[thisIndexAccelerate];
		
		pAccelerate = Util.attachChildWithParticleSystem(pCar.hookParticleSystemsBack.transform, thisPrefab, thisOffset);
		pAccelerate.startColor = Defines.pThis.mParticleSystemAccelerateStartColor[car_index_];
		
		// start prefab
		thisPrefab = Defines.pThis.prefabParticleSystemStart;
		pStart = Util.attachChildWithParticleSystem(pCar.hookParticleSystemsBack.transform, thisPrefab, thisOffset);
		
		// backfire prefab
		thisPrefab = Defines.pThis.prefabParticleSystemBackfire;
		pBackfire = Util.attachChildWithParticleSystem(pCar.hookParticleSystemsBack.transform, thisPrefab, thisOffset);
		
		// engine prefab
		thisPrefab = Defines.pThis.prefabParticleSystemEngine;
		pEngine = Util.attachChildWithParticleSystem(pCar.hookParticleSystemsBack.transform, thisPrefab, thisOffset);
		
		// gear change prefab
		thisPrefab = Defines.pThis.prefabParticleSystemGearChange;
		pGearChange = Util.attachChildWithParticleSystem(pCar.hookParticleSystemsBack.transform, thisPrefab, thisOffset);
		
		// damage prefab
		thisPrefab = Defines.pThis.prefabParticleSystemDamage;
		pDamage = Util.attachChildWithParticleSystem(pCar.hookParticleSystemsCenter.transform, thisPrefab, thisOffset);
		
		// explosion prefab
		thisPrefab = Defines.pThis.prefabParticleSystemExplosion;
		pExplosion = Util.attachChildWithParticleSystem(pCar.hookParticleSystemsCenter.transform, thisPrefab, thisOffset);
		
		// The thresholds use the top speed the car has now. A later change to top speed does not
		// move them until the next onCarLoaded.
		fBrakeSpeedMin = pCar.getTopSpeed() * fBrakeSpeedMinRatio;
		fBrakeSpeedMax = pCar.getTopSpeed() * fBrakeSpeedMaxRatio;
	}
		
	public void addSkidMarks()
	{
		// Wheels without a collider or a skid system are skipped.
		for (int i = 0; i < 4; i++)
			if(pCar.getWheelCollider(i) != null && pSkid[i] != null) {
				addSkidMark(pSkid[i], pCar.getWheelCollider(i));
			}
    }
	
	public void attachDebrisParticleSystem(GameObject obj_)
	{
		if ( obj_ == null )
			return;
		// The debris effect becomes a child at the object's origin, so it moves with that object.
		GameObject thisObject = Instantiate(Defines.pThis.prefabParticleSystemDebris) as GameObject;
		
		if ( thisObject == null )
			return;
		
		thisObject.transform.parent = obj_.transform;
		
		thisObject.transform.localPosition = Vector3.zero;
		
		thisObject.particleSystem.Play();
	}
	
	public void onStart()
	{
	    // Engine and dust emission switch on here. Dust starts at a rate of 0, and FixedUpdate
	    // sets its rate from speed on each step.
	    pEngine.enableEmission = true;

	    for (int d = 0; d < 2; ++d)
	    {
	        if ( pDust[d] == null )
				continue;
			
	        pDust[d].enableEmission = true;
	        pDust[d].emissionRate = 0.0f;
	    }

	    fStartTime = Time.time;
	    pStart.enableEmission = true;
	    pStart.emissionRate = fStartEmission;
	    // Hands the start burst to FixedUpdate, which damps it and later switches it off.
	    bCheckStartDuration = true;
	}
	public void onGearChange(int new_gear_, bool up_)
	{
		if ( new_gear_ == 1 ) // neutral
			return;
		
		if ( up_ == false ) // fixed update function will reset
			return;

		// Stays on until FixedUpdate finds that fGearChangeDuration has passed since this stamp.
		pGearChange.enableEmission = true;
		pGearChange.emissionRate = nGearChangeEmission;
		fGearChangeTimeLast = Time.time;
	}
	
	public void onAccelerate()
	{
		// Each call keeps the effect alive for fAccelerateDuration, so it must be repeated every
		// step while accelerating. Below the minimum speed, the effect switches off at once.
		if ( pCar.getCurrentSpeed() < nAccelerateMinSpeed )
		{
			pAccelerate.enableEmission = false;
			return;
		}

		pAccelerate.enableEmission = true;
		fAccelerationTimeLast = Time.time;
	}
	
	public void onDamage()
	{
		float thisSpeed = pCar.getCurrentSpeed();
		
		if ( thisSpeed < nDamageSpeedMin )
		{
			pDamage.enableEmission = false;
			return;
		}
		
		// range from fDamageDurationMin to fDamageDurationMin + fDamageDurationRange
		float thisRatio = (thisSpeed - nDamageSpeedMin) / (nDamageSpeedMax - nDamageSpeedMin);
		fDamageDuration = fDamageDurationMin + thisRatio * fDamageDurationRange;
		pDamage.emissionRate = nDamageEmit;
		pDamage.enableEmission = true;
		fDamageTimeLast = Time.time;
	}
	
	public void onExplosion()
	{
		// Nothing in FixedUpdate switches the explosion off; only reset(true) clears it.
		pExplosion.enableEmission = true;
		
		pThis.attachDebrisParticleSystem(pCar.gameObject);

		// stop brake particles
		for ( int w = 0; w < 4; ++w )
		{
			if ( pBrake[w] == null )
				continue;
			
			pBrake[w].enableEmission = false;
		}
		
		// stop skid particles
		for ( int w = 0; w < 4; ++w )
		{
			if ( pSkid[w] == null )
				continue;
			
			pSkid[w].enableEmission = false;
		}
	}
	
	public void onBrake()
	{
		float thisSpeed = pCar.getCurrentSpeed();
		
		// Outside the band from fBrakeSpeedMin to fBrakeSpeedMax, every brake system is switched
		// off.
		if ( thisSpeed < fBrakeSpeedMin || thisSpeed > fBrakeSpeedMax )
		{
			for ( int w = 0; w < 4; ++w )
			{
				if ( pBrake[w] == null )
					continue;
				
				pBrake[w].enableEmission = false;
			}
			
			return;
		}

		// calulate the scale between 
		float thisEmissionRatio = (thisSpeed - fBrakeSpeedMin) / (fBrakeSpeedMax - fBrakeSpeedMin);
		int thisEmission = (int) (nBrakeEmissionMin + thisEmissionRatio * nBrakeEmissionRange);
		
		for ( int w = 0; w < 4; ++w )
		{
			if ( pBrake[w] == null )
				continue;

			// Emission is on only while getWheelsCollide reports at least one wheel, but the rate
			// is set either way.
			pBrake[w].enableEmission = pCar.getWheelsCollide() > 0;
			
			pBrake[w].emissionRate = thisEmission;
		}
			
		fBrakeTimeLast = Time.time;
	}

    public void FixedUpdate()
    {
		// Each timed effect switches off once its duration has passed since its last event stamp.
		if ( (Time.time - fDamageTimeLast) > fDamageDuration )
        	pDamage.enableEmission = false;

		if ( (Time.time - fAccelerationTimeLast) > fAccelerateDuration )
			pAccelerate.enableEmission = false;

		if ( (Time.time - fGearChangeTimeLast) > fGearChangeDuration )
			pGearChange.enableEmission = false;

		if ( (Time.time - fBrakeTimeLast) > fBrakeDuration )
		{
			for ( int w = 0; w < 4; ++w )
			{
				if ( pBrake[w] == null )
					continue;
				
				pBrake[w].enableEmission = false;
			}
		}
		
		if ( bCheckStartDuration )
		{
			if ( (Time.time - fStartTime) > fStartDuration )
			{
				pStart.enableEmission = false;
				bCheckStartDuration = false;
			}
			else
			{
				// The rate is multiplied by 0.97 on every fixed step, so after ten steps 700 falls
				// to about 516.
				pStart.emissionRate *= fStartEmissionDamping;
			}
		}
		else
		{
			// Backfires can fire only after the start burst ends, with the engine running, above
			// fBackfireMinSpeed, and when the random roll passes.
			if ( pCar.isEngineRunning () && KitRand.randChance() < fBackfireChanceParticles && pCar.getCurrentSpeed() > fBackfireMinSpeed )
			{
				pBackfire.Emit ( KitRand.randInt (nBackfireEmitCountMin, nBackfireEmitCountRange ) );
				SoundManager.onCarBackfire();
			}
		}
		
		// dust
		float ratioDust = pCar.getRatioSpeedCurrentToTop();
		
		// Dust is zeroed below 20% of top speed, when fewer than four wheels are colliding, or
		// while braking.
		if ( ratioDust < fDustMinRatioOff || pCar.getWheelsCollide() < 4 || pCar.getCurrentBrakeRatio() > 0.0f )
			ratioDust = 0.0f;
		
		for ( int w = 0; w < 2; ++w )
		{
			if ( pDust[w] == null )
				continue;

			pDust[w].emissionRate = ratioDust * fDustEmissionMax;
		}
    }
}
