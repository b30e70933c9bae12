/*
 * Runs one player or demo car along a discretised track centre line. Each FixedUpdate measures the
 * car's facing and speed, finds the nearest track segments for the body and for a steering sensor
 * placed ahead of it, and steers the front wheel colliders back toward that line. Pedal ratios set
 * by accelerate and brake go through an automatic gearbox into motor and brake torque, while grip,
 * drag, downforce and a stability torque shape the handling. Collisions and triggers feed
 * applyDamage, which dents the body, drains health and can explode the car; falling below the
 * track or staying flipped ends the run too. reset must run before physics steps, since it fills
 * the handling, wheel arrays and transforms that every step reads.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
	/// <summary>
	/// Number of consecutive fixed steps the car must stay upside down before checkFellOrFlipped
	/// treats it as flipped; the check compares for equality, so it fires once when the count
	/// reaches 90.
	/// </summary>
	const int		nExplodeFramesFlippedMax						= 90;
	/// <summary>
	/// How far the car centre must sit below its closest track point, together with a horizontal
	/// distance rule, for isBelowTrackExplode to report a fall.
	/// </summary>
	const float		fDistanceBelowTrack								= 3.5f;

	/// <summary>
	/// Needle thresholds for shifting: below 0.8 of the gear's top speed a downshift may follow,
	/// above 0.9 an upshift; the gap between them keeps the box from hunting between two gears.
	/// </summary>
	const float		fNeedleRatioGearDown							= 0.8f;
	const float		fNeedleRatioGearUp								= 0.9f;


	const float		fSpeedDeltaChange								= 0.001f; // >0: positive acceleration; <0: negative acceleration; is used to help decide when gear ratio change is needed

	/// <summary>
	/// Seconds the needle must stay beyond a threshold before a shift, and seconds after a shift
	/// during which updateGears does nothing and bGearChangeOn stays true.
	/// </summary>
	const float		fChageGearMinIntervalStay						= 0.15f;
	const float		fGearChangeDuration								= 0.1f;

	/// <summary>
	/// Used by setOffsets in play: the body is raised by fBodyOffsetInGameV and each wheel mesh
	/// moves sideways by fWheelOffsetInGameH, mirrored between left and right; both become zero in
	/// the garage.
	/// </summary>
	public float	fBodyOffsetInGameV								= 0.300f;
	public float	fWheelOffsetInGameH								= -0.100f;


	/// <summary>
	/// Scale the computed pitch and roll in updateCarModel before they are clamped.
	/// </summary>
	public float	fTiltFactorForward								= 1.0f;
	public float	fTiltFactorSideToSide							= 1.0f;
	/// <summary>
	/// Pitch and roll limits in degrees for the body tilt.
	/// </summary>
	const float		fBodyTiltMaxX									= 11.5f;
	const float		fBodyTiltMaxZ									= 13.0f;
	/// <summary>
	/// Each tilt factor runs from its Min value for a car at its slowest upgraded top speed to its
	/// Max value at the fastest, so faster cars tilt less per unit of speed change; the damping
	/// values multiply the tilt each step so it settles back toward zero.
	/// </summary>
	const float		fBodyTiltAccelerateDamping						= 0.85f;
	const float		fBodyTiltAccelerateFactorMin					= 2.8f;
	const float		fBodyTiltAccelerateFactorMax					= 0.7f;
	const float		fBodyTiltSteerFactorMin							= 0.16f;
	const float		fBodyTiltSteerFactorMax							= 0.09f;
	const float		fBodyTiltSteerDamping							= 0.95f;
	/// <summary>
	/// Fraction of the gap between the collider steer angle and the shown wheel angle that is
	/// closed each step.
	/// </summary>
	const float		fWheelModelSteerK								= 0.1f;
	const float		fCarInitialHeight								= 0.26f;

	public const float		fExplodeReduceWheelDebrisVelocity 				= 0.6f;

	
	/// <summary>
	/// Per-step velocity multipliers: one while health is zero, one after stopEngine, and the
	/// starting value plus per-step decay of the drag applied after onDeath.
	/// </summary>
	const float		fDeadReduceVelocityFactor						= 0.98f;
	/// <summary>
	/// Fixed steps after startEngine during which pedal input is blocked and fuel use stays at
	/// zero.
	/// </summary>
	const int		nFramesCarIgnitionDuration						= 40;
	const int		nShakeCarFramesModulo							= 2;
	const float		fShakeCar										= 0.03f;
	const float		fShakeCar2										= 0.06f;
	const float		fDragCarNoCollides								= 0.99f;
	const float		fDragEngineStopped								= 0.99f;
	const float		fDragDeathInitial								= 1.0f;
	const float		fDragDeathDamping								= 0.999f;
	/// <summary>
	/// Velocity added each step to the body and to each detached wheel while the car is falling,
	/// pushing them sideways away from the track point.
	/// </summary>
	const float		fNudgeImpBody									= 1.0f;
	const float		fNudgeImpWheel									= 0.190f;



	/// <summary>
	/// Shrinks the body box collider's width and length in reset.
	/// </summary>
	const float		fBodyColliderScale								= 0.7f;
	/// <summary>
	/// Sideways slip per wheel that still counts as normal grip; only slip beyond it adds to
	/// fDrift.
	/// </summary>
	const float		fDriftLimit										= 17.00f;
	/// <summary>
	/// Dent radius, and dent depth at a full speed ratio, passed to Util.distort.
	/// </summary>
	const float		fImpactDentRadius								= 0.45f;
	const float		fImpactDentMax									= 0.595f;
	/// <summary>
	/// Health can drop at most once in this many seconds; impacts inside the window still slow the
	/// car but cost no health.
	/// </summary>
	const float		fImpactTimeLastHealthLossMax					= 0.5f;
	/// <summary>
	/// Seconds that fuel use is suspended after a hard impact.
	/// </summary>
	const float		fImpactDisableFuelConsumptionDuration			= 0.25f;
	/// <summary>
	/// Shockwaves on the world props, and soft impact sounds, are limited to one per 0.05 seconds;
	/// shockwave force and radius grow with the speed ratio between the Min and Max radius.
	/// </summary>
	const float		fImpactShockwaveTimeMax							= 0.05f;
	const float		fImpactShockwaveFactor							= 60.0f;
	const float		fImpactShockwaveRadiusMin						= 6.00f;
	const float		fImpactShockwaveRadiusMax						= 13.0f;

	/// <summary>
	/// Last factor from keepOnBezierPath that turns the squared offset from the track line into a
	/// steer angle.
	/// </summary>
	float						fAutoSteeringCorrectionfactor;

	/// <summary>
	/// End points, start index on World.mMiddleDiscrete and normalized direction of the closest
	/// segment, found each step for the steering sensor and for the car body; each index also seeds
	/// the next search.
	/// </summary>
	Vector3						mClosestSegPointSteer1;
	Vector3						mClosestSegPointSteer2;
	Vector3						mClosestSegPointBody1;
	Vector3						mClosestSegPointBody2;
	int							nClosestSegPointSteerIndex1;
	int							nClosestSegPointBodyIndex1;
	Vector3						mClosestSegDirNormSteer;
	Vector3						mClosestSegDirNormBody;


	/// <summary>
	/// Signed forward speed along the facing and its value from the previous step; their difference
	/// drives the gear choice and the forward tilt.
	/// </summary>
	float						fCurrentSpeed;
	float						fCurrentSpeedOld;

	/// <summary>
	/// Pedal ratios in 0..1 set by accelerate and brake, zero while input is blocked.
	/// </summary>
	float						fCurrentAccelerateRatio;
	float						fCurrentBrakeRatio;

	float						fSteeringAngle;

	/// <summary>
	/// Gear index into the ratio tables, 0 meaning none and 1..nGears the driving gears, with the
	/// torque, gear top speed and drag derived from it.
	/// </summary>
	int							nCurrentGear;
	float						fCurrentTorque;
	float						fCurrentGearTopSpeed;
	float						fCurrentMaxTorque;
	float						fCurrentDrag;

	/// <summary>
	/// Whether the controller reported pedal input this step; applyCarDrag acts only without it.
	/// </summary>
	bool						bInputOn;

	/// <summary>
	/// Current speed divided by the current gear's top speed; drives shifting and the engine sound.
	/// </summary>
	float						fNeedleRatio;
	/// <summary>
	/// Last time the needle was above the downshift threshold and last time it was below the
	/// upshift threshold, so the time since each tells how long the needle has stayed beyond it.
	/// </summary>
	float						fGearChangeTimeInDown;
	float						fGearChangeTimeInUp;
	bool						bGearChangeOn;
	/// <summary>
	/// Holds the time of the last gear change.
	/// </summary>
	float						fTimeSinceLastGearChange;
	bool						bEngineRunning;
	bool						bStartedAtLeastOnce;
	/// <summary>
	/// Accumulated pitch and roll before scaling and clamping, and the smoothed steer angle shown
	/// on the front wheel models.
	/// </summary>
	float						fBodyTiltAccelerate;
	float						fBodyTiltSteer;
	float						fWheelModelSteerAngle;
	/// <summary>
	/// Speed across the facing in the horizontal plane; feeds the roll of the body.
	/// </summary>
	float						fCurrentSpeedTangential;
	float						fHealth;

	/// <summary>
	/// Fixed steps since the engine started; input is blocked while this is below
	/// nFramesCarIgnitionDuration.
	/// </summary>
	int							nFramesCarIgnition;
	bool						bEnableDragEngineStopped;
	bool						bEnableDragDeath;

	Vector3						mCarDirNorm;

	/// <summary>
	/// Time of the last shockwave; reset puts it far enough in the past that the first impact is
	/// not suppressed.
	/// </summary>
	float						fImpactShockwaveTime;

	/// <summary>
	/// Upgradable properties, written through the setters while applyUpgradableProperties runs.
	/// </summary>
	float						fTopSpeed;
	float						fAcceleration;
	float						fBrake;
	int							nExplodeFramesFlipped;
	float						fFuel;
	float						fSidewaysGrip;
	float						fAntiroll;

	/// <summary>
	/// Grounded wheel colliders, counted at the start of each FixedUpdate.
	/// </summary>
	int							nWheelsCollide;

	/// <summary>
	/// Acceleration is scaled down for a while after this time.
	/// </summary>
	float						fTimeSinceLastSlowdown;
	/// <summary>
	/// Scales fuel use: 0 during ignition and after damage, 1 once restored.
	/// </summary>
	float						fFuelConsumptionFactor;
	float						fFuelConsumption;


	bool					bNoSteering;
	bool					bDemo;
	float					fDragDeath;
	/// <summary>
	/// Start time and length of a temporary fuel stop; a start time of 0 means none is active.
	/// </summary>
	float					fTimeDisableFuelConsumption;
	float					fTimeDisableFuelConsumptionDuration;
	Vector3					fBodyToOffsetYOriginal;

	/// <summary>
	/// Steps since the last random engine rev sound.
	/// </summary>
	int						nMinFramesNextRevCounter;

	/// <summary>
	/// Latched once the car is found below the track; cleared only by reset or debug_resetOnRoad.
	/// </summary>
	bool					bFell;

	CarHandling				mHandling;

	float					fTimeLastHealthLoss;
	float					fHealthMax;

	/// <summary>
	/// Sideways slip beyond fDriftLimit, summed over all wheels this step; stays 0 while
	/// accelerating.
	/// </summary>
	public float			fDrift;


	/// <summary>
	/// Wheel hierarchy found in reset: each mesh's parent spins with the wheel, and that parent's
	/// parent turns for steering.
	/// </summary>
	private Transform		wheelMeshParentLF;
	private Transform		wheelMeshParentRF;
	private Transform		wheelMeshParentRR;
	private Transform		wheelMeshParentLR;
	private Transform		steerLF;
	private Transform		steerRF;
	private Transform		steerRR;
	private Transform		steerLR;

	public int				nHandlingIndex;
	
	public Transform		pBodyToOffset;
	public Transform		pBodyToDeform;
	public Transform		pBodyToDeform2;
	public Transform		pBodyToDeform3;

	public WheelCollider	colliderLF;
	public WheelCollider	colliderRF;
	public WheelCollider	colliderRR;
	public WheelCollider	colliderLR;

	public Transform		wheelMeshLF;
	public Transform		wheelMeshRF;
	public Transform		wheelMeshRR;
	public Transform		wheelMeshLR;

	public Transform				bodyCollider;
	public Transform				centerOfMass;
	public Transform				steerSensor;
	public GameObject				menuProjectors;
	public GameObject				hookParticleSystemsBack;
	public GameObject				hookParticleSystemsCenter;
	public CarController			mController;
	/// <summary>
	/// Colliders in the order LF, RF, RR, LR, filled in reset, and the wheel objects returned by
	/// Util.detachWheel, which are nudged while the car falls.
	/// </summary>
	private	WheelCollider[]			mWheelColliders = new WheelCollider[4];
	private	CarAI					mAI				= new CarAI();
	private GameObject[]			mDetachedWheels = new GameObject[4];

	[HideInInspector]
	public Color[]					mCustomColorsDefault;
	[HideInInspector]
	public Material[]				mCustomMaterial;
	[HideInInspector]
	public string[]					mCustomShaderPropertyName;
	[HideInInspector]
	public int[]					nCustomColorIndex;

	public GameObject				backLight1;
	public GameObject				backLight2;

	/// <summary>
	/// Steering tuning shared by every car; with these values the correction factor grows from 1 at
	/// standstill to 2 at top speed, and the sensor distance is cut to 0.7 of its value when the
	/// car is 15 or more units from its track point.
	/// </summary>
	public static float		fSteeringCorrectionFactorMin						= 1.00f;
	public static float		fSteeringCorrectionFactorMax						= 2.00f;
	public static float		fSteeringCorrectionFactorSpeedMinRatio				= 0.00f;
	public static float		fSteeringCorrectionFactorSpeedMaxRatio				= 1.00f; // from this speed
	public static float		fSteeringTrackFactorMin								= 1.00f; // near track width
	public static float		fSteeringTrackFactorMax								= 0.70f; // far from track width

	public static float		fSteeringDistanceTrackMin							= 2.00f; // track distance mapped
	public static float		fSteeringDistanceTrackMax							= 15.0f; // track distance mapped

	/// <summary>
	/// Axis of the stability torque, and the downward shift of the centre of mass below the wheel
	/// average.
	/// </summary>
	public static Vector3	mStabilityTorqueDirection							= new Vector3(0,1,0);
	public static float		fOffsetCenterOfMassY								= -0.18f;
	/// <summary>
	/// Suspension settings written to each wheel collider by setWheelProperties.
	/// </summary>
	public static float		fCarWheelColliderSuspensionDistance					= 2;
	public static float		fCarWheelColliderSuspensionTarget					= 0.42f;
	public static float		fCarWheelColliderSuspensionSpring					= 20000;
	public static float		fCarWheelColliderSuspensionDamper					= 0;
	/// <summary>
	/// Forward friction stiffness that setGrip applies to every wheel.
	/// </summary>
	static float			fGripForwards										= 4;
	/// <summary>
	/// Random ranges for wheel detachment and for the explosion torque; the explosion force points
	/// straight up.
	/// </summary>
	public static Vector3	mWheelDetatchForceMin								= new Vector3(-100.0f,300.0f,-100.0f);
	public static Vector3	mWheelDetatchForceRange								= new Vector3( 200.0f,300.0f, 200.0f);
	public static Vector3	mWheelDetatchTorqueRange							= new Vector3( 300.0f,300.0f, 300.0f);
	static Vector3			mCarExplodeForce									= new Vector3(0, 7000000, 0);
	static Vector3			mCarExplodeTorqueMin								= new Vector3(400000, 400000, 400000);
	static Vector3			mCarExplodeTorqueRange								= new Vector3(800000, 800000, 800000);
	/// <summary>
	/// Gear tables indexed by nCurrentGear: gear n reaches n/4 of fTopSpeed, so with fTopSpeed 40
	/// gear 2 tops out at 20; torque and drag are the same in every gear, and gear 0 has a top
	/// speed of 0.
	/// </summary>
	static int				nGears			= 4;
	static float[]			fRatiosTopSpeed = {0,		0.25f,		0.5f,		0.75f,	1	};
	static float[]			fRatiosTorque	= {1,		1,			1,			1,		1	};
	static float[]			fCarDrag		= {0.9995f, 0.9995f, 0.9995f,	0.9995f, 0.9995f};
	
	/// <summary>
	/// Searches World.mMiddleDiscrete from index_disc_search_ minus offset_start_ to plus
	/// offset_end_ for the segment nearest pos_, returning its start index and end points through
	/// the refs and its direction from closest1_ to closest2_, normalized.
	/// </summary>
	private void getClosestSegment(ref int index_disc_closest1_, ref Vector3 closest1_, ref Vector3 closest2_, ref Vector3 closest_dir_norm_, int index_disc_search_, Vector3 pos_, int offset_start_, int offset_end_)
	{
		int		index_disc_start		= index_disc_search_ - offset_start_;
		int		index_disc_end			= index_disc_search_ + offset_end_;
		index_disc_closest1_	= World.mMiddleDiscrete.getClosestSegment(ref closest1_, ref closest2_, pos_, index_disc_start, index_disc_end);
		closest_dir_norm_		= closest2_ - closest1_; closest_dir_norm_.Normalize();
	}

	void updateDirectionsAndSpeed()
	{
		// Velocity is flattened so that climbing or falling does not count as speed.
		Vector3				velocity_flat = rigidbody.velocity; velocity_flat.y = 0;
		
		// The facing is the direction from the car to the steering sensor, using the sensor
		// position left from the previous step, since updateSteeringSensor moves it only
		// afterwards.
		mCarDirNorm				= steerSensor.position - transform.position; mCarDirNorm.Normalize();
		fCurrentSpeedOld	= fCurrentSpeed;
		// Compute speed as dot product of velocity with respect to the u vector.
		fCurrentSpeed			= Vector3.Dot(mCarDirNorm, velocity_flat);

		// The sensor is moved before the segment searches so the steer search uses its new
		// position; it still reads the body segment point found in the previous step.
		updateSteeringSensor();

		// The steer search looks only forward from its last index, while the body search looks
		// both ways.
		getClosestSegment(ref nClosestSegPointSteerIndex1,	ref mClosestSegPointSteer1, ref mClosestSegPointSteer2, ref mClosestSegDirNormSteer, nClosestSegPointSteerIndex1,	steerSensor.position,	0, Defines.nGetClosestPointOffset	);
		getClosestSegment(ref nClosestSegPointBodyIndex1,	ref mClosestSegPointBody1,	ref mClosestSegPointBody2,	ref mClosestSegDirNormBody,	nClosestSegPointBodyIndex1,		transform.position,		Defines.nGetClosestPointOffset, Defines.nGetClosestPointOffset	);

		// vecD1 is the facing turned 90 degrees in the horizontal plane: for a facing of (0,0,1)
		// it is (-1,0,0), so moving toward negative x gives a positive tangential speed.
		Vector3		vecD1;
		vecD1.x =  -mCarDirNorm.z;
		vecD1.z =   mCarDirNorm.x;
		vecD1.y =   mCarDirNorm.y;
		fCurrentSpeedTangential = Vector3.Dot(vecD1, velocity_flat);
	}

	void updateSteeringSensor()
	{
		float		a, b, c, d;
		Vector3		p1, p2;


		p1 = rigidbody.position;
		p1.y = 0;
		p2 = mClosestSegPointBody1;
		p2.y = 0;

		// a is the horizontal distance from the car to its closest track point, mapped to a factor
		// d between fSteeringTrackFactorMin and Max; with the defaults a distance of 8.5 gives b =
		// 0.5 and d = 0.85.
		a = (p1 - p2).magnitude;

		if (a < fSteeringDistanceTrackMin)
		{
			d = fSteeringTrackFactorMin;
		}
		else if (a > fSteeringDistanceTrackMax)
		{
			d = fSteeringTrackFactorMax;
		}
		else
		{
			b = (a - fSteeringDistanceTrackMin)/(fSteeringDistanceTrackMax - fSteeringDistanceTrackMin);

			d = fSteeringTrackFactorMin + b * (fSteeringTrackFactorMax - fSteeringTrackFactorMin);
		}


		// b is reused here for the speed ratio between the two sensor speeds: 0 below the first, 1
		// above the second.
		float	fSensorSpeedMin = fTopSpeed * fSteeringCorrectionFactorSpeedMinRatio;
		float	fSensorSpeedMax = fTopSpeed * fSteeringCorrectionFactorSpeedMaxRatio;

		if (fCurrentSpeed < fSensorSpeedMin)
		{
			b = 0;
		}
		else if (fCurrentSpeed > fSensorSpeedMax)
		{
			b = 1;
		}
		else
		{
			b = (fCurrentSpeed - fSensorSpeedMin)/(fSensorSpeedMax - fSensorSpeedMin);
		}

		// c is the sensor distance ahead of the car, from the handling's minimum at low speed to
		// its maximum at high speed, then shortened by d when the car is far from the line.
		c = mHandling.fSteeringDistanceSensorMin + b * (mHandling.fSteeringDistanceSensorMax - mHandling.fSteeringDistanceSensorMin);

		c *= d;

		steerSensor.position = rigidbody.position + c * mCarDirNorm;
	}
	
	// Method to keep the car on the track, similar to auto-steering in racing games.
	void keepOnBezierPath()
	{
		Vector3		clos_pt, dir_point, p1, p2;
		float		fMagnFromClosestPointToTangent;
		int			nSign;

		// All points are flattened so the steering works in the horizontal plane only.
		clos_pt		= steerSensor.position;
		clos_pt.y	= 0;
		p1			= mClosestSegPointSteer1;
		p1.y		= 0;
		p2			= mClosestSegPointSteer2;
		p2.y		= 0;

		// dir_point is Util.project of the sensor against the line through p1 along the body
		// segment direction; the distance from the sensor to it is the offset the steering
		// corrects.
		dir_point = Util.project(p1, mClosestSegDirNormBody, clos_pt, false);

		Vector3	dir_to_clsd_pt			= clos_pt - dir_point;
		dir_to_clsd_pt.y		= 0;
		fMagnFromClosestPointToTangent	= dir_to_clsd_pt.magnitude;


		fAutoSteeringCorrectionfactor	= KitUtil.interpolate(	fSteeringCorrectionFactorMin,
																fSteeringCorrectionFactorMax,
																fTopSpeed * fSteeringCorrectionFactorSpeedMinRatio,
																fTopSpeed * fSteeringCorrectionFactorSpeedMaxRatio,
																fCurrentSpeed);

		// The angle grows with the square of the offset: an offset of 2 with a factor of 1.5 gives
		// 6, signed by the side value from Util.getSide on the steer segment.
		nSign			= Util.getSide(p1.x, p1.z, p2.x, p2.z, clos_pt.x, clos_pt.z);
		fSteeringAngle	= fMagnFromClosestPointToTangent * fMagnFromClosestPointToTangent * nSign * fAutoSteeringCorrectionfactor;

		// The sign is inverted when moving backward, then the angle is limited to the handling's
		// range; bNoSteering and the debug switch override it to straight ahead.
		if (fCurrentSpeed < 0) fSteeringAngle *= -1;

		if (fSteeringAngle < -mHandling.fSteerAngleMax) fSteeringAngle = -mHandling.fSteerAngleMax;
		if (fSteeringAngle >  mHandling.fSteerAngleMax) fSteeringAngle =  mHandling.fSteerAngleMax;

		if (bNoSteering || DebugInfo.bNoSteering)
		{
			fSteeringAngle	= 0;
		}
		
		// Only the front colliders steer; the rear ones are held at zero.
		if (colliderLF != null) colliderLF.steerAngle = fSteeringAngle;
		if (colliderRF != null) colliderRF.steerAngle = fSteeringAngle;
		if (colliderRR != null) colliderRR.steerAngle = 0;
		if (colliderLR != null) colliderLR.steerAngle = 0;
	}

	private void updateGears()
	{
		// No shifting while the engine is off, nor during the changeover after a shift, when
		// bGearChangeOn stays true and blocks drag.
		if (!bEngineRunning) return;

		if (Time.time - fTimeSinceLastGearChange < fGearChangeDuration) return;

		bGearChangeOn = false;

		// These timestamps are refreshed while the needle is on the near side of each threshold,
		// so Time.time minus each is how long it has stayed beyond it.
		if (fNeedleRatio > fNeedleRatioGearDown)
		{
			fGearChangeTimeInDown = Time.time;
		}

		if (fNeedleRatio < fNeedleRatioGearUp)
		{
			fGearChangeTimeInUp = Time.time;
		}


		// Decisions use the needle from the previous call, since it is recomputed at the end. An
		// upshift needs 0.15 s above 0.9, a higher gear available, speed rising by more than
		// fSpeedDeltaChange since the last step, and forward motion.
		if (fNeedleRatio > fNeedleRatioGearUp)
		{
			bool	bMinimumTimeCheck	= Time.time - fGearChangeTimeInUp > fChageGearMinIntervalStay;
			bool	bCanBeIncreased		= nCurrentGear < nGears;
			bool	bDeltaBehavior		= fCurrentSpeed - fCurrentSpeedOld > fSpeedDeltaChange;
			bool	bIsGoingForward		= fCurrentSpeed > 0;

			if (bMinimumTimeCheck && bCanBeIncreased && bDeltaBehavior && bIsGoingForward) changeGear(nCurrentGear + 1, true);
		}
		else if (fNeedleRatio < fNeedleRatioGearDown)
		{
			// A downshift needs 0.15 s below 0.8, a gear above 1 and speed falling by more than
			// fSpeedDeltaChange; gear 1 is the lowest the box selects.
			bool	bMinimumTimeCheck	= Time.time - fGearChangeTimeInDown > fChageGearMinIntervalStay;
			bool	bDeltaBehavior		= fCurrentSpeed - fCurrentSpeedOld < -fSpeedDeltaChange;

			if (bMinimumTimeCheck && (nCurrentGear > 1) && bDeltaBehavior) changeGear(nCurrentGear - 1, false);
		}

		// Example: fTopSpeed 40 in gear 2 gives a gear top speed of 20, so a speed of 19 gives a
		// needle of 0.95 and a pending upshift. Gear 0 has a top speed of 0, and the guard keeps
		// the needle at 0 there instead of dividing by it.
		fCurrentGearTopSpeed	= fRatiosTopSpeed[nCurrentGear] * fTopSpeed;
		fCurrentMaxTorque		= fRatiosTorque[nCurrentGear] * fAcceleration;
		fCurrentTorque			= fCurrentMaxTorque * fCurrentAccelerateRatio;

		fNeedleRatio			= 0;
		if (fCurrentGearTopSpeed > 0.01f)
		{
			fNeedleRatio = fCurrentSpeed/fCurrentGearTopSpeed;
		}
	}

	private void changeGear(int nGear, bool bUp)
	{
		// Both threshold timers restart, so the next shift needs its full dwell time after the
		// changeover.
		nCurrentGear				= nGear;
		fGearChangeTimeInDown		= Time.time;
		fGearChangeTimeInUp			= Time.time;
		fTimeSinceLastGearChange	= Time.time;
		bGearChangeOn				= true;

		ParticleSystemsCar.pThis.onGearChange(nGear, bUp);
		SoundManager.onCarGearChange(nGear);
	}

	private void updateUI()
	{
		// The ratio is not clamped, so it is negative in reverse and can exceed 1.
		float fSpeedRatioToTopSpeed	= fCurrentSpeed / fTopSpeed;
		CarSpeedometer.update(fSpeedRatioToTopSpeed, fSpeedRatioToTopSpeed, bGearChangeOn);
	}

	private void applyCarDrag()
	{
		// Coasting drag applies only with no pedal input and outside a gear change; 0.9995 per
		// step removes about 2.5 percent of the speed over 50 steps.
		if (bInputOn) return;

		if (bGearChangeOn) return;

		fCurrentDrag		= fCarDrag[nCurrentGear];

		rigidbody.velocity			*= fCurrentDrag;
		rigidbody.angularVelocity	*= fCurrentDrag;
	}

	private void applyTorquesToWheels(WheelCollider c, float acc_factor_, float brake_factor_)
	{
		if (c == null) return;

		float fAcc, fBrake;

		// Brake torque uses the brake pedal ratio only when this axle's brake factor is positive.
		if (brake_factor_ > 0)
		{
			fBrake = brake_factor_ * fCurrentBrakeRatio;
		}
		else
		{
			fBrake = 0;
		}


		// Motor torque needs throttle and a speed below fTopSpeed, so drive is cut at top speed.
		if (acc_factor_ > 0 && fCurrentAccelerateRatio != 0 && fCurrentSpeed < fTopSpeed)
		{
			fAcc = acc_factor_ * fCurrentTorque;
		}
		else
		{
			fAcc = 0;
		}

		// Braking wins: any brake torque cancels the drive on this wheel. The brake is then scaled
		// by the upgraded brake strength, so a factor of 0.5 at full pedal with fBrake 300 gives
		// 150.
		if (fBrake > 0) fAcc = 0;

		fBrake *= this.fBrake;

		c.motorTorque	= fAcc;
		c.brakeTorque	= fBrake;
	}

	private void applyTorquesToWheels()
	{
		// The braking curve is evaluated at the speed ratio clamped to 0..1, so brake strength
		// depends on how fast the car goes; the value held is the curve output.
		float	fSpeedRatioToTopSpeed	= Defines.pThis.mBrakingCurve.Evaluate(getRatioSpeedCurrentToTop());

		applyTorquesToWheels(colliderLF, mHandling.fAccFrontFactor, mHandling.fBrakeFrontFactor * fSpeedRatioToTopSpeed);
		applyTorquesToWheels(colliderRF, mHandling.fAccFrontFactor, mHandling.fBrakeFrontFactor * fSpeedRatioToTopSpeed);
		applyTorquesToWheels(colliderRR, mHandling.fAccBackFactor , mHandling.fBrakeBackFactor  * fSpeedRatioToTopSpeed);
		applyTorquesToWheels(colliderLR, mHandling.fAccBackFactor , mHandling.fBrakeBackFactor  * fSpeedRatioToTopSpeed);

		// fCurrentTorque serves one step only; updateGears computes it again on the next.
		fCurrentTorque	= 0;
		// Braking adds grip: the extra front and back grip scale with the brake pedal.
		setGrip(fCurrentBrakeRatio * mHandling.fBrakeGripExtraFront, fCurrentBrakeRatio * mHandling.fBrakeGripExtraBack);
	}

	public float getTiltSteer()
	{
		return fBodyTiltSteer;
	}

	private void updateCarModel()
	{
		// wheel models
		float fSpeedRatioToMaxSpeed	= getRatioSpeedTopToMaxTop();

		// rpm times 6 is degrees per second, so 100 rpm turns the mesh 12 degrees in a 0.02 s
		// step.
		if (wheelMeshParentRF != null) wheelMeshParentRF.Rotate(-colliderRF.rpm * 6 * Time.deltaTime, 0, 0);
		if (wheelMeshParentRR != null) wheelMeshParentRR.Rotate(-colliderRR.rpm * 6 * Time.deltaTime, 0, 0);
		if (wheelMeshParentLR != null) wheelMeshParentLR.Rotate(-colliderLR.rpm * 6 * Time.deltaTime, 0, 0);
		if (wheelMeshParentLF != null) wheelMeshParentLF.Rotate(-colliderLF.rpm * 6 * Time.deltaTime, 0, 0);

		if (colliderLF)
		{
			// The shown steer angle follows the collider by 10 percent of the gap per step,
			// smoothing sudden steering.
			fWheelModelSteerAngle += (colliderLF.steerAngle - fWheelModelSteerAngle) * fWheelModelSteerK;
		}

		if (steerLF) steerLF.localEulerAngles = new Vector3(steerLF.localEulerAngles.x, fWheelModelSteerAngle, steerLF.localEulerAngles.z);
		if (steerRF) steerRF.localEulerAngles = new Vector3(steerRF.localEulerAngles.x, fWheelModelSteerAngle, steerRF.localEulerAngles.z);

		if (steerRR) steerRR.localEulerAngles = new Vector3(steerRR.localEulerAngles.x, 0, steerRR.localEulerAngles.z);
		if (steerLR) steerLR.localEulerAngles = new Vector3(steerLR.localEulerAngles.x, 0, steerLR.localEulerAngles.z);

		
		// body model
		
		float	fAcceleratePRatio	= fBodyTiltAccelerateFactorMin		+ fSpeedRatioToMaxSpeed * (fBodyTiltAccelerateFactorMax - fBodyTiltAccelerateFactorMin);
		// Pitch follows this step's speed change: with a change of 0.5 and the slowest upgrade the
		// factor is 2.8, adding 1.4, which damping reduces to 1.19 before scaling.
		fBodyTiltAccelerate		+= (fCurrentSpeed - fCurrentSpeedOld) * fAcceleratePRatio;
		fBodyTiltAccelerate		*= fBodyTiltAccelerateDamping;
		float	fBodyTiltXDegrees		= fBodyTiltAccelerate * fTiltFactorForward;

		
		float	fSteerFactor	= fBodyTiltSteerFactorMin			+ fSpeedRatioToMaxSpeed * (fBodyTiltSteerFactorMax - fBodyTiltSteerFactorMin);
		// Roll builds against the sideways speed and decays by 0.95 per step.
		fBodyTiltSteer			-= fCurrentSpeedTangential * fSteerFactor;
		fBodyTiltSteer			*= fBodyTiltSteerDamping;
		float	fBodyTiltZDegrees		= fBodyTiltSteer * fTiltFactorSideToSide;

		// Both angles are clamped to their limits in degrees before the body transform is set.
		if (fBodyTiltXDegrees > fBodyTiltMaxX)	fBodyTiltXDegrees = fBodyTiltMaxX;
		if (fBodyTiltXDegrees < -fBodyTiltMaxX)	fBodyTiltXDegrees = -fBodyTiltMaxX;

		if (fBodyTiltZDegrees > fBodyTiltMaxZ)	fBodyTiltZDegrees = fBodyTiltMaxZ;
		if (fBodyTiltZDegrees < -fBodyTiltMaxZ)	fBodyTiltZDegrees = -fBodyTiltMaxZ;

		pBodyToOffset.localEulerAngles = new Vector3(fBodyTiltXDegrees, 0, fBodyTiltZDegrees);
	}

	void detachWheels()
	{
		// Each Util.detachWheel call gets the wheel's spinning transform and collider by
		// reference; the returned objects are kept so FixedUpdate can nudge them while the car
		// falls.
		setDetachedWheelsNull();
		mDetachedWheels[0] = Util.detachWheel( this, ref wheelMeshParentLF, ref colliderLF );
		mDetachedWheels[1] = Util.detachWheel( this, ref wheelMeshParentLR, ref colliderLR );
		mDetachedWheels[2] = Util.detachWheel( this, ref wheelMeshParentRR, ref colliderRR );
		mDetachedWheels[3] = Util.detachWheel( this, ref wheelMeshParentRF, ref colliderRF );
	}

	// Debug params are used only when positive.
	public void applyDamage(bool hard_, Vector3 impact_point_, float debug_force_speed_ratio_to_top_, float debug_force_speed_ratio_to_max_top_)
	{
		// Dead cars take no more damage. Both ratios are clamped to 0..1, and the debug arguments
		// replace them when positive.
		if (fHealth <= 0) return;

		float	fSpeedRatioToTopSpeed	= getRatioSpeedCurrentToTop();
		float	fSpeedRatioToMaxSpeed	= getRatioSpeedCurrentToMaxTop();

		if (debug_force_speed_ratio_to_top_ > 0)
		{
			fSpeedRatioToTopSpeed	= debug_force_speed_ratio_to_top_;
		}

		if (debug_force_speed_ratio_to_max_top_ > 0)
		{
			fSpeedRatioToMaxSpeed	= debug_force_speed_ratio_to_max_top_;
		}



		float	fDentForceMax, fImpactHealthMax, fSpeedFactor, fShake, fCarSpeed;
		bool	bDisableFuelConsumption;

		// Hard hits dent and cost health in proportion to the speed ratio, never below 0.1 of the
		// maximum, so a ratio of 0.05 still dents by 0.0595; they also pause fuel use and shake
		// the camera by the speed ratio.
		if (hard_)
		{
			fDentForceMax			= Mathf.Clamp(fSpeedRatioToTopSpeed, 0.1f, 1.0f) * fImpactDentMax;
			fImpactHealthMax		= Mathf.Clamp(fSpeedRatioToTopSpeed, 0.1f, 1.0f) * DefinesRemote.fCarImpactHealthMax;
			bDisableFuelConsumption	= true;
			fSpeedFactor			= Defines.fSpeedReductionFactorAtSpeedMinHard; // 1->no speed reduction;
			// The speed factor moves from its Min value at standstill to its Max value at the
			// handling's highest top speed.
			fSpeedFactor			+= fSpeedRatioToMaxSpeed * (Defines.fSpeedReductionFactorAtSpeedMaxHard - Defines.fSpeedReductionFactorAtSpeedMinHard);
			fShake					= fSpeedRatioToTopSpeed;
			fCarSpeed				= fSpeedRatioToTopSpeed;
		}
		else
		{
			// Soft hits scale dent and health loss by fImpactHealthReductionFactorSoftDamage and
			// do not shake the camera.
			fDentForceMax			= Mathf.Clamp(fSpeedRatioToTopSpeed, 0.1f, 1.0f) * fImpactDentMax * Defines.fImpactHealthReductionFactorSoftDamage;
			fImpactHealthMax		= Mathf.Clamp(fSpeedRatioToTopSpeed, 0.1f, 1.0f) * DefinesRemote.fCarImpactHealthMax * Defines.fImpactHealthReductionFactorSoftDamage;
			bDisableFuelConsumption	= false;
			fSpeedFactor			= Defines.fSpeedReductionFactorAtSpeedMinSoft;
			fSpeedFactor			+= fSpeedRatioToMaxSpeed * (Defines.fSpeedReductionFactorAtSpeedMaxSoft - Defines.fSpeedReductionFactorAtSpeedMinSoft);
			fShake					= 0;
			// Soft hits use a speed ratio of at least 0.8 for the shockwave, so even slow soft hits
			// push props hard.
			fCarSpeed				= Mathf.Clamp(fSpeedRatioToTopSpeed, 0.8f, 1.0f);
		}

		// The slowdown applies even in demo mode and inside the health cooldown.
		rigidbody.velocity			*= fSpeedFactor;
		rigidbody.angularVelocity	*= fSpeedFactor;


		// Demo mode and the debug switch keep the speed loss but remove dents and health loss.
		if (bDemo || DebugInfo.bNoDamage)
		{
			fDentForceMax		= 0;
			fImpactHealthMax	= 0;
		}

		// Any call outside the cooldown restarts it, even one that costs no health, as in demo
		// mode.
		if (Time.time - fTimeLastHealthLoss < fImpactTimeLastHealthLossMax)
		{
			fImpactHealthMax	= 0;
		}
		else
		{
			fTimeLastHealthLoss	= Time.time;
		}


		// All three deformable parts are dented, and only when health is actually lost.
		if (fImpactHealthMax > 0)
		{
			Util.distort(this, impact_point_, fImpactDentRadius, fDentForceMax, pBodyToDeform );
			Util.distort(this, impact_point_, fImpactDentRadius, fDentForceMax, pBodyToDeform2);
			Util.distort(this, impact_point_, fImpactDentRadius, fDentForceMax, pBodyToDeform3);
		}

		// At zero health the car explodes unless the debug switch refills it; either way the
		// camera and UI get a full-strength hit.
		fHealth -= fImpactHealthMax; if (fHealth <= 0)
		{
			if (DebugInfo.bResetCarDamage)
			{
				fHealth = fHealthMax;
			}
			else
			{
				fHealth = 0;
				onExplosion(Score.DeathMode.Explosion);
			}
				


			GameCamera.pThis.shake(1.0f);
			UIManager.pThis.onHit(1.0f, hard_);
		}
		else if (!bDemo && fImpactHealthMax > 0)
		{
			GameCamera.pThis.shake(fShake);
			UIManager.pThis.onHit(fSpeedRatioToTopSpeed, hard_);
		}

		if (bDisableFuelConsumption) disableFuelConsumptionTemporary(fImpactDisableFuelConsumptionDuration);
		ParticleSystemsCar.pThis.onDamage();

		// Hard hits that cost no health play the soft impact sound with 1.0; soft hit sounds share
		// the shockwave's 0.05 s limit, checked before that time is updated.
		if (hard_)
		{
			if (fImpactHealthMax > 0)
			{
				SoundManager.onCarImpactHard(fSpeedRatioToTopSpeed);
			}
			else
			{
				SoundManager.onCarImpactSoft(1.0f);
			}
		}
		else
		{
			if (Time.time - fImpactShockwaveTime > fImpactShockwaveTimeMax) SoundManager.onCarImpactSoft(fSpeedRatioToTopSpeed);
		}

		if (Time.time - fImpactShockwaveTime > fImpactShockwaveTimeMax)
		{
			// Example for a hit at half the top speed: force 30 and radius 6 + 0.5 * 7 = 9.5.
			float	fShockForceScalar	= fImpactShockwaveFactor * fCarSpeed;
			float	fShockwaveRadius	= fImpactShockwaveRadiusMin + fCarSpeed * (fImpactShockwaveRadiusMax - fImpactShockwaveRadiusMin);
			WorldProps.shockwave(fShockForceScalar, fShockForceScalar, transform.position, fShockwaveRadius);

			fImpactShockwaveTime = Time.time;
		}

		
	}

	void onExplosion(Score.DeathMode mode_)
	{
		// Demo cars never explode. Health is forced to 0 so isDead and fullyDamaged agree.
		if (bDemo) return;

		fHealth = 0;

		Util.distort(this, Vector2.zero, 0, 0, pBodyToDeform);
		Util.distort(this, Vector2.zero, 0, 0, pBodyToDeform2);
		Util.distort(this, Vector2.zero, 0, 0, pBodyToDeform3);

		detachWheels();

		ParticleSystemsCar.pThis.onExplosion();

		// The explosion torque is random per axis within its range, with each sign randomised by
		// Util.mulRandSign, while the force points straight up.
		Vector3	vrand = KitRand.randVector(mCarExplodeTorqueMin, mCarExplodeTorqueRange);
		Util.mulRandSign(ref vrand);
		rigidbody.AddTorque(vrand);
		rigidbody.AddForce(mCarExplodeForce);

		Util.setMaterialRecursively(pBodyToDeform, Defines.pThis.materialBurningCar);
		Util.setMaterialRecursively(pBodyToDeform2, Defines.pThis.materialBurningCar);
		Util.setMaterialRecursively(pBodyToDeform3, Defines.pThis.materialBurningCar);

		// The explosion shockwave uses the full factor and the largest radius whatever the speed.
		WorldProps.shockwave(fImpactShockwaveFactor, fImpactShockwaveFactor, transform.position, fImpactShockwaveRadiusMax);

		// The engine is switched off directly rather than through stopEngine, so the
		// stopped-engine drag and the particle reset do not happen here.
		fCurrentAccelerateRatio	= 0;
		fCurrentBrakeRatio		= 0;
		bEngineRunning			= false;

		Score.onDeath(mode_);
	}

	void nudge(Rigidbody body_, float impulse_)
	{
		if (body_ == null) return;

		// The push points horizontally from the closest body track point toward the centre of
		// mass, moving parts away from that point; it is added to velocity directly, so mass does
		// not change it.
		Vector3	offset	= centerOfMass.position - mClosestSegPointBody1;
		offset.y		= 0;
		offset.Normalize();
		Vector3	impulse = offset * impulse_;

		body_.velocity	+= impulse;
	}

	void checkFellOrFlipped()
	{
		// No checks in the first 2 seconds of play or while the engine is off, which includes
		// every step after an explosion.
		if (Time.time - Score.fTimePlayStart < 2) return;
		if (!bEngineRunning) return;
		// Once true, bFell stays set until reset or debug_resetOnRoad.
		if (!bFell) bFell = isBelowTrackExplode();

		bool	bFlippedOver = false;
		// Roll between 90 and 270 degrees counts as upside down; any step outside resets the
		// count, so 90 consecutive steps are needed.
		float	z = transform.localRotation.eulerAngles.z;

		if (z > 90 && z < 270)
		{
			nExplodeFramesFlipped++;
			if (nExplodeFramesFlipped == nExplodeFramesFlippedMax) bFlippedOver = true;
		}
		else
		{
			nExplodeFramesFlipped = 0;
		}

		// With the debug switch the car is put back on the road instead of exploding.
		if (bFell || bFlippedOver)
		{
			if (DebugInfo.bResetCarOnFall)
			{
				debug_resetOnRoad();
			}
			else
			{
				onExplosion(Score.DeathMode.Fall);
			}
		}
	}

	private bool blockInput()
	{
		// True for the first 40 steps after startEngine, and also from reset until the engine
		// starts, since the counter only grows while it runs.
		return (nFramesCarIgnition < nFramesCarIgnitionDuration);
	}

	private void disableFuelConsumptionTemporary(float duration_)
	{
		// The fuel factor drops to 0 now, and FixedUpdate sets it back to 1 once duration_ seconds
		// have passed.
		if (DebugInfo.bNoFuelDisableOnDamage) return;

		fTimeDisableFuelConsumption			= Time.time;
		fTimeDisableFuelConsumptionDuration	= duration_;
		setFuelConsumptionFactor(0);
	}

	void setGripToWheel(WheelCollider col_, float forward_, float sideways_)
	{
		if (col_ == null) return;

		// WheelFrictionCurve is a struct, so each curve is copied, changed and assigned back for
		// the change to reach the collider.
		WheelFrictionCurve	fric = col_.sidewaysFriction;
		fric.stiffness = sideways_;
		col_.sidewaysFriction = fric;
		
		fric = col_.forwardFriction;
		fric.stiffness = forward_;
		col_.forwardFriction = fric;
	}

	void setGrip(float extra_brake_grip_f_, float extra_brake_grip_b_)
	{
		float	fGripSidewaysLocalF;
		float	fGripSidewaysLocalB;
		
		// Sideways stiffness is the upgraded grip times the track grip plus the debug extra,
		// scaled by the remote amplify factor, or 0.01 with the low-grip switch.
		float	fGripSidewaysLocal = fSidewaysGrip * (World.getTrackGrip() + DebugInfo.bExtraRoadGrip);
		if (DebugInfo.bLowGrip) fGripSidewaysLocal = 0.01f;

		fGripSidewaysLocal *= DefinesRemote.fCarAmplifyGrip;

		// Braking raises grip by (1 + extra) and the result is capped at 1 before the axle
		// multiplier: 0.6 with an extra of 0.5 gives 0.9, with an extra of 1 it gives 1.
		fGripSidewaysLocalF = fGripSidewaysLocal * (1 + extra_brake_grip_f_);
		if (fGripSidewaysLocalF > 1) fGripSidewaysLocalF = 1;

		fGripSidewaysLocalB = fGripSidewaysLocal * (1 + extra_brake_grip_b_);
		if (fGripSidewaysLocalB > 1) fGripSidewaysLocalB = 1;

		setGripToWheel(colliderLF, fGripForwards, fGripSidewaysLocalF * mHandling.fGripSidewaysMultiplierFront	);
		setGripToWheel(colliderRF, fGripForwards, fGripSidewaysLocalF * mHandling.fGripSidewaysMultiplierFront	);
		setGripToWheel(colliderRR, fGripForwards, fGripSidewaysLocalB * mHandling.fGripSidewaysMultiplierBack	);
		setGripToWheel(colliderLR, fGripForwards, fGripSidewaysLocalB * mHandling.fGripSidewaysMultiplierBack	);
	}
	
	private void applyUpgradableProperties(bool demo_)
	{
		// CarManager writes the upgrade values through the setters, using demo values in the menu;
		// grip is then set with an extra of 1 on both axles.
		if (demo_)
		{
			CarManager.setUpgradeValuesDemo(this);
		}
		else
		{
			CarManager.setUpgradeValues(this);
		}

		setGrip(1, 1);
	}
	

	private void		setWheelCollidersPositions(WheelCollider wheel_collider_, Transform wheel_mesh_, float offset_long_, float offset_wide_)
	{
		// The wide axis is the facing turned 90 degrees about y, so for a facing of (0,0,1) it is
		// (1,0,0) and negative offsets move left. The collider keeps the mesh height.
		Vector3		local_dir_norm		= mCarDirNorm;
		Vector3		local_dir_norm_rot	= Quaternion.Euler(0, 90, 0) * mCarDirNorm;

		wheel_collider_.transform.position		= wheel_mesh_.position;
		wheel_collider_.transform.position		+= local_dir_norm		* offset_long_;
		wheel_collider_.transform.position		+= local_dir_norm_rot	* offset_wide_;
		wheel_collider_.transform.position		= new Vector3(wheel_collider_.transform.position.x, wheel_mesh_.position.y, wheel_collider_.transform.position.z);
	}

	private void addDynamicGravity()
	{
		bool	bAddDownforce;

		// Demo cars always get the extra vertical force; otherwise it is added whenever fewer than
		// four wheels are grounded.
		if (bDemo)
		{
			bAddDownforce = true;
		}
		else
		{
			bAddDownforce = nWheelsCollide < 4;
		}

		if (bAddDownforce) rigidbody.AddForce(new Vector3(0, mHandling.fForcedDownforceAirborne, 0));
	}

	private void computeDrift()
	{
		fDrift = 0;

		// Drift is only measured without throttle: slips of 20, 18, 5 and 0 give 3 + 1 = 4.
		if (fCurrentAccelerateRatio == 0)
		{
			fDrift += getSidewaysSlip(colliderLF, fDriftLimit);
			fDrift += getSidewaysSlip(colliderRF, fDriftLimit);
			fDrift += getSidewaysSlip(colliderLR, fDriftLimit);
			fDrift += getSidewaysSlip(colliderRR, fDriftLimit);
		}
	}

	private float getSidewaysSlip(WheelCollider collider_, float limit_)
	{
		if (collider_ == null) return 0;

		WheelHit	hit;
		float		slip = 0;

		// A wheel off the ground counts as no slip.
		if (collider_.GetGroundHit(out hit)) slip = Mathf.Abs(hit.sidewaysSlip);

		slip -= limit_;
		if (slip < 0) slip = 0;

		return slip;
	}

	private void applyStabilityAndTwist()
	{
		// For horizontal unit vectors the y part of the cross product is the sine of the angle
		// between the car's facing and the body segment direction, its sign telling which way the
		// car is turned.
		Vector3	cross		= Vector3.Cross(mCarDirNorm, mClosestSegDirNormBody);
		// The torque size comes from KitUtil.interpolate over the absolute misalignment; only the
		// sign decides the turn direction about the stability axis.
		float	fStability	= KitUtil.interpolate(Defines.fStabilityMulMin, Defines.fStabilityMulMax, Defines.fStabilityCrossMin, Defines.fStabilityCrossMax, Mathf.Abs(cross.y));
		float	fSign		= KitUtil.getSign(cross.y);
		Vector3	torque		= mStabilityTorqueDirection * fStability * fSign;

		rigidbody.AddTorque(torque);
	}

	public	void	reset(int position_disc_index_, bool health_)
	{
		Vector3	closest1, closest2, closest_dir_norm;
		closest1	= Vector3.zero;
		closest2	= Vector3.zero;
		closest_dir_norm	= Vector3.zero;
		int		index_local			= 0;

		// Nothing is set up while the discrete track is empty.
		if (World.isEmptyDiscrete()) return;

		bodyCollider.GetComponent<BoxCollider>().size		= new Vector3(	bodyCollider.GetComponent<BoxCollider>().size.x * fBodyColliderScale,
																			bodyCollider.GetComponent<BoxCollider>().size.x,
																			bodyCollider.GetComponent<BoxCollider>().size.z * fBodyColliderScale);

		// Handling must be chosen first, since wheel positions, grip and sensor distances read it.
		mHandling						= Defines.mCarHandling[nHandlingIndex];

		setDetachedWheelsNull();

		mWheelColliders[0]				= colliderLF;
		mWheelColliders[1]				= colliderRF;
		mWheelColliders[2]				= colliderRR;
		mWheelColliders[3]				= colliderLR;
		
		// Each mesh's parent rotates with the wheel and that parent's parent turns for steering,
		// which is how updateCarModel uses them.
		wheelMeshParentLF				= wheelMeshLF.parent;
		wheelMeshParentRF				= wheelMeshRF.parent;
		wheelMeshParentRR				= wheelMeshRR.parent;
		wheelMeshParentLR				= wheelMeshLR.parent;

		steerLF							= wheelMeshParentLF.parent;
		steerRF							= wheelMeshParentRF.parent;
		steerRR							= wheelMeshParentRR.parent;
		steerLR							= wheelMeshParentLR.parent;

		
		Vector3		pos;

		// An index of -1 keeps the car at its current steer index; any other index also restarts
		// both segment searches there.
		if (position_disc_index_ != -1)
		{
			pos								= World.mMiddleDiscrete.get(position_disc_index_);
			nClosestSegPointSteerIndex1		= position_disc_index_;
			nClosestSegPointBodyIndex1		= position_disc_index_;
		}
		else
		{
			pos								= World.mMiddleDiscrete.get(nClosestSegPointSteerIndex1);
		}

		transform.position				= pos + new Vector3(0, fCarInitialHeight, 0);

		rigidbody.mass					= Defines.fCarMass;

		setWheelProperties();

		CarSpeedometer.reset();

		// Upgradables start.
		fTopSpeed						= 0;
		fAcceleration					= 0;
		fBrake							= 0;
		fFuel							= 0;
		fSidewaysGrip					= 0;
		fAntiroll						= 0;
		fHealthMax						= 0;
		// The upgradable values are cleared before CarManager writes new ones. Health is then
		// refilled only when health_ is set; otherwise earlier damage carries over.
		applyUpgradableProperties(false);
		// Upgradables end.
		if (health_)	fHealth			= fHealthMax;
		nFramesCarIgnition				= 0;

		fCurrentSpeed					= 0;
		fCurrentSpeedOld				= 0;

		fCurrentAccelerateRatio			= 0;
		fCurrentBrakeRatio				= 0;

		// Gear 0 stays until onStart shifts into gear 1.
		nCurrentGear					= 0;
		fCurrentTorque					= 0;
		fCurrentGearTopSpeed			= 0;
		fCurrentMaxTorque				= 0;
		fCurrentDrag					= 0;

		bInputOn						= false;

		fNeedleRatio					= 0;
		fGearChangeTimeInDown			= 0;
		fGearChangeTimeInUp				= 0;
		bGearChangeOn					= false;
		fTimeSinceLastGearChange		= 0;
		bEngineRunning					= false;
		fBodyTiltAccelerate				= 0;
		fBodyTiltSteer					= 0;
		fWheelModelSteerAngle			= 0;
		fCurrentSpeedTangential			= 0;


		// This timer and fTimeLastHealthLoss are set back by their windows so the first impact
		// after reset is not treated as too soon.
		fImpactShockwaveTime			= Time.time - fImpactShockwaveTimeMax;

		bEnableDragEngineStopped		= false;
		bEnableDragDeath				= false;

		nExplodeFramesFlipped			= 0;

		bStartedAtLeastOnce				= false;

		nWheelsCollide					= 0;

		fTimeSinceLastSlowdown			= 0;
		fFuelConsumptionFactor			= 0;

		fAutoSteeringCorrectionfactor	= 0;
		fSteeringAngle					= 0;

		fBodyToOffsetYOriginal			= Vector3.zero;
		bNoSteering						= false;
		bDemo							= false;
		fDragDeath						= 0;

		fTimeDisableFuelConsumption			= 0;
		fTimeDisableFuelConsumptionDuration	= 0;

		nMinFramesNextRevCounter		= 0;

		bFell							= false;
		fTimeLastHealthLoss				= Time.time - fImpactTimeLastHealthLossMax;
		
		fDrift							= 0;

		// The facing must be known before the wheel colliders are placed, since their offsets
		// follow mCarDirNorm.
		updateDirectionsAndSpeed();
		setWheelCollidersPositions();

		// The facing is searched around the body index, which is near the car wherever it was placed.
		getClosestSegment(ref index_local, ref closest1, ref closest2, ref closest_dir_norm, nClosestSegPointBodyIndex1, transform.position, Defines.nGetClosestPointOffset, Defines.nGetClosestPointOffset);
		
		// The car turns to face against the segment direction, and all motion and wheel torques
		// are cleared.
		transform.rotation				= Quaternion.LookRotation(-closest_dir_norm);
		rigidbody.velocity				= Vector3.zero;
		rigidbody.angularVelocity		= Vector3.zero;

		clearMotorAndBrakeTorques(true, true, true);

		// A missing last-loaded car logs an error and falls back to car 0 for fuel use.
		int	car_index = Profile.getLastCarLoaded();
		if (car_index == -1)
		{
			KitDebugInfo.e("Profile.getLastCarLoaded = -1");
			car_index = 0;
		}

		fFuelConsumption = Defines.fFuelStatConsume[car_index];

		DebugInfo.fMeasureAccelerationTimeStart = 0;
		DebugInfo.bMeasuredAcceleration			= false;
		DebugInfo.fMeasureBrakingTimeStart		= 0;
		DebugInfo.bMeasuredBraking				= false;
		
		mController.reset();
	}

	// Must be in a known frame for calculations, set here.
	public void setWheelCollidersPositions()
	{
		// Averages the four collider positions after they are placed.
		Vector3		avg_pos = Vector3.zero;

		setWheelCollidersPositions(colliderLF, steerLF, mHandling.fOffsetLongF, -mHandling.fOffsetWideF);
		setWheelCollidersPositions(colliderRF, steerRF, mHandling.fOffsetLongF,  mHandling.fOffsetWideF);
		setWheelCollidersPositions(colliderRR, steerRR, -mHandling.fOffsetLongR,  mHandling.fOffsetWideR);
		setWheelCollidersPositions(colliderLR, steerLR, -mHandling.fOffsetLongR, -mHandling.fOffsetWideR);

		avg_pos						+= colliderLF.transform.position;
		avg_pos						+= colliderRF.transform.position;
		avg_pos						+= colliderRR.transform.position;
		avg_pos						+= colliderLR.transform.position;
		avg_pos						/= 4;


		// The centre of mass sits at the wheel average, shifted along the facing by the handling
		// offset and 0.18 down; the rigidbody reads the given local position in the car's local
		// space.
		centerOfMass.transform.position		= avg_pos + mCarDirNorm * mHandling.fOffsetCenterOfMass + new Vector3(0, fOffsetCenterOfMassY, 0);
		rigidbody.centerOfMass				= centerOfMass.localPosition;
	}

	public bool isBelowTrackExplode()
	{
		Vector3				carCenter;
		float				h, d, fDistSensitivity;
		Vector3				v;

		carCenter		= transform.position;
		// h is how far the car is below its closest track point, d its horizontal distance from
		// it.
		v				= mClosestSegPointBody1 - carCenter;
		v.y				= 0;
		h				= mClosestSegPointBody1.y - carCenter.y;
		d				= v.magnitude;

		fDistSensitivity = WorldModulationTrack.getModulatedWidth(nClosestSegPointBodyIndex1);

		// Both must hold: with a modulated width of 6 the car must be over 3.5 below the track
		// point and over 12 away from it.
		return h > fDistanceBelowTrack && (d > fDistSensitivity * 2);
	}

	public void setWheelProperties()
	{
		int				i;
		WheelCollider	c;
		
		// Runs over mWheelColliders, so the array must be filled first, as reset does; null
		// entries are skipped.
		for (i = 0; i < 4; i++)
		{
			c = mWheelColliders[i];

			if (c == null) continue;
			
			c.suspensionDistance			= fCarWheelColliderSuspensionDistance;

			// JointSpring is a struct, so it is copied, edited and written back.
			JointSpring	j				= c.suspensionSpring;
			j.damper						= fCarWheelColliderSuspensionDamper;
			j.spring						= fCarWheelColliderSuspensionSpring;
			j.targetPosition				= fCarWheelColliderSuspensionTarget;
			c.suspensionSpring				= j;
		}
	}

	public void stopEngine()
	{
		// Does nothing if already stopped; otherwise turns on the stopped-engine drag that
		// FixedUpdate applies each step.
		if (!bEngineRunning) return;

		bEngineRunning			= false;
		bEnableDragEngineStopped= true;
		ParticleSystemsCar.pThis.reset(false);
	}

	public void startEngine()
	{
		// Starting again resets the ignition count, so input is blocked and fuel unused for
		// another 40 steps.
		if (bEngineRunning) return;

		bEngineRunning			= true;
		nFramesCarIgnition		= 0;
		bEnableDragEngineStopped= false;
		ParticleSystemsCar.pThis.onStart();
		SoundManager.onCarIgnitionBegin();
	}

	public void onOutOfFuel()
	{
		SoundManager.onOutOfFuel();
		stopEngine();
	}

	public void onStart()
	{
		bStartedAtLeastOnce = true;
		// Shifts into gear 1 before the engine runs; updateGears does nothing while it is off, and
		// in gear 0 the needle stays 0, so no upshift could happen.
		changeGear(1, true);
		startEngine();
		if (!bDemo) Score.onCarEngineStart();
	}

	public void onDeath()
	{
		// Death drag starts at 1 and decays by 0.999 per step, so after 1000 steps each step keeps
		// about 37 percent of the speed.
		mController.enableInput(false, false);
		stopEngine();
		bEnableDragDeath	= true;
		fDragDeath			= fDragDeathInitial;
	}

	public bool fullyDamaged()
	{
		// Tests exact zero, which applyDamage and onExplosion set on death; isDead tests for at
		// most zero.
		return fHealth == 0;
	}

	private int countWheelsCollide()
	{
		int	result = 0;

		for (int i = 0; i < 4; i++)
		{
			if (mWheelColliders[i] != null && mWheelColliders[i].isGrounded) result++;
		}

		return result;
	}


	public void OnCollisionEnter(Collision col_)
	{
		// High impacts arrive as solid collisions and use the first contact point; low impacts are
		// expected only as triggers, and the opposite case just logs an error.
		if (col_.gameObject.tag == Defines.sTagImpactCarHigh)
		{
			if (col_.contacts.Length > 0)
			{
				applyDamage(true, col_.contacts[0].point, -1, -1);
			}
		}
		else if (col_.gameObject.tag == Defines.sTagImpactCarLow)
		{
			KitDebugInfo.e("Low impact must be trigger");
		}
	}

	public void OnTriggerEnter(Collider col_)
	{
		if (col_.gameObject.tag == Defines.sTagImpactCarLow)
		{
			// A low impact trigger passes its own position as the dent point.
			applyDamage(false, col_.transform.position, -1, -1);
		}
		else if (col_.gameObject.tag == Defines.sTagImpactCarHigh)
		{
			KitDebugInfo.e("High impact must be collision");
		}
		else if (col_.gameObject.tag == Defines.sTagCheckpoint)
		{
			WorldSpecials.onCheckpoint(col_.gameObject);
		}
		else if (col_.gameObject.tag == Defines.sTagBest)
		{
			WorldSpecials.onNewBest(col_.gameObject);
		}
	}

	public void OnTriggerStay(Collider col_)
	{
		if (col_.gameObject.tag == Defines.sTagImpactCarLow)
		{
		}
	}

	public void accelerate(float pedal_press_) // In range 0...1
	{
		// Throttle is zeroed while input is blocked or the engine is off; for a while after an
		// off-track slowdown it is scaled by the block factor.
		if (blockInput() || !bEngineRunning)
		{
			fCurrentAccelerateRatio	= 0;
			return;
		}

		fCurrentAccelerateRatio = pedal_press_;

		if (Time.time - fTimeSinceLastSlowdown < Defines.fOfftrackSlowdownBlockAccelerationTime)
		{
			fCurrentAccelerateRatio *= Defines.fOfftrackSlowdownBlockAccelerationFactor;
		}
	}

	public void brake(float pedal_press_)
	{
		// Unlike the throttle, braking works with the engine off once the ignition window has
		// passed.
		if (blockInput())
		{
			fCurrentBrakeRatio = 0;
			return;
		}

		fCurrentBrakeRatio = pedal_press_;
	}

	public float getCurrentSpeed()
	{
		return fCurrentSpeed;
	}

	public int getCurrentSpeedToDisplay()
	{
		// The shown speed ignores direction and is truncated after scaling.
		return (int)(Mathf.Abs(fCurrentSpeed) * Defines.fFakeSpeedFactor);
	}

	public string getCurrentGearToDisplay()
	{
		// Reverse is shown only for backward speed beyond 0.01; otherwise gear 0 shows the neutral
		// text.
		if (fCurrentSpeed < 0)
		{
			if (Mathf.Abs(fCurrentSpeed) > 0.01f) return Defines.sGearReverse;
		}

		if (nCurrentGear == 0) return Defines.sGearNone;

		return nCurrentGear.ToString();
	}

	public void debug_getGearsInfo(ref float fTopSpeedCurrent_, ref float fMaxTorqueCurrent_, ref float fTorqueThisFrame_, ref float fCurrentDrag_, ref bool bGearChangeOn_)
	{
		fTopSpeedCurrent_	= fCurrentGearTopSpeed;
		fMaxTorqueCurrent_	= fCurrentMaxTorque;
		fTorqueThisFrame_	= fCurrentTorque;
		fCurrentDrag_		= fCurrentDrag;
		bGearChangeOn_		= bGearChangeOn;
	}
	
	public float getRatioSpeedTopToMaxTop()
	{
		// Where the upgraded top speed lies in the handling range: min 30, max 50 and top 40 give
		// 0.5.
		float	fRatioSpeedToMaxSpeed	= (fTopSpeed - mHandling.fTopSpeedMin) / (mHandling.fTopSpeedMax - mHandling.fTopSpeedMin);
		if (fRatioSpeedToMaxSpeed < 0) fRatioSpeedToMaxSpeed = 0;
		if (fRatioSpeedToMaxSpeed > 1) fRatioSpeedToMaxSpeed = 1;

		return fRatioSpeedToMaxSpeed;
	}

	public float getRatioSpeedCurrentToMaxTop()
	{
		// Current speed over the handling's highest top speed, clamped to 0..1, so reversing gives
		// 0.
		float	fRatioSpeedToMaxSpeed = fCurrentSpeed / mHandling.fTopSpeedMax;
		if (fRatioSpeedToMaxSpeed < 0) fRatioSpeedToMaxSpeed = 0;
		if (fRatioSpeedToMaxSpeed > 1) fRatioSpeedToMaxSpeed = 1;

		return fRatioSpeedToMaxSpeed;
	}

	public float getRatioSpeedCurrentToTop()
	{
		float	fRatioSpeedToTopSpeed	= fCurrentSpeed / fTopSpeed;
		if (fRatioSpeedToTopSpeed < 0) fRatioSpeedToTopSpeed = 0;
		if (fRatioSpeedToTopSpeed > 1) fRatioSpeedToTopSpeed = 1;

		return fRatioSpeedToTopSpeed;
	}

	public int getHealth()
	{
		// Any positive health below 1 reads as 1, so a living car never shows 0.
		int	result = (int)fHealth;
		if (fHealth > 0 && result == 0) result = 1;
		return result;
	}

	public int getHealthMax()
	{
		return (int)fHealthMax;
	}

	public void setFuel(float f_)
	{
		fFuel = f_;
	}

	public void setHealthMax(float f_)
	{
		fHealthMax = f_;
	}

	public void setFuelConsumptionFactor(float factor_)
	{
		fFuelConsumptionFactor = factor_;
	}

	public float getFuelConsumptionPerFrame()
	{
		// No fuel is used with the engine off or in demo mode.
		if (!bEngineRunning || bDemo)
		{
			return 0;
		}

		float	fGameSpeednessFactor;
		
		// The debug mode spends fForceFuelConsumption per second of fixed steps; otherwise the
		// car's rate is scaled by the debug factor and by fFuelConsumptionFactor, which is 0
		// during ignition and after damage.
		if (DebugInfo.bFuelIsTime)
		{
			fGameSpeednessFactor = DebugInfo.fForceFuelConsumption * 1.0f / Defines.nFixedFPS;
		}
		else
		{
			fGameSpeednessFactor = fFuelConsumption;
			fGameSpeednessFactor *= DebugInfo.fForceFuelConsumption;
			fGameSpeednessFactor *= fFuelConsumptionFactor;
		}

		return fGameSpeednessFactor;
	}

	public void setOffsets(bool menu_)
	{
		// Wheel offsets apply only when all four meshes are set, mirrored between left and right;
		// in the garage wheel and body offsets are both zero.
		if (wheelMeshLF != null && wheelMeshRF != null && wheelMeshRR != null && wheelMeshLR != null)
		{
			float	l_fWheelOffsetInGameH = fWheelOffsetInGameH;
			
			if (menu_) l_fWheelOffsetInGameH = 0;

			wheelMeshLF.localPosition		= new Vector3(-l_fWheelOffsetInGameH, 0, 0);
			wheelMeshRF.localPosition		= new Vector3( l_fWheelOffsetInGameH, 0, 0);
			wheelMeshRR.localPosition		= new Vector3( l_fWheelOffsetInGameH, 0, 0);
			wheelMeshLR.localPosition		= new Vector3(-l_fWheelOffsetInGameH, 0, 0);
		}

		if (pBodyToOffset != null)
		{
			float	l_fBodyOffsetInGameV	= fBodyOffsetInGameV;

			if (menu_) l_fBodyOffsetInGameV = 0;
			
			float	body_rotation_z = 0;
			if (menu_) body_rotation_z = 0;

			fBodyToOffsetYOriginal = new Vector3(0, l_fBodyOffsetInGameV, body_rotation_z);
			pBodyToOffset.localPosition	= fBodyToOffsetYOriginal;
		}
	}

	public void onEnterMain()
	{
		// The car becomes a demo with demo upgrade values, which turns off damage, explosions and
		// fuel use.
		bDemo = true;
		mController.enableInput(false, true);
		applyUpgradableProperties(true);
	}

	public void onExitMain()
	{
		bDemo = false;
		mController.enableInput(true, false);
	}

	public void onEnterGarage()
	{
		// In the garage steering is forced straight and the menu projectors are shown with zero
		// offsets.
		menuProjectors.SetActive(true);
		setOffsets(true);
		bNoSteering = true;
		mController.enableInput(false, false);
	}

	public void onExitGarage()
	{
		menuProjectors.SetActive(false);
		setOffsets(false);
		bNoSteering = false;
		mController.enableInput(true, false);
	}

	public void clearMotorAndBrakeTorques(bool angle_, bool motor_, bool brake_)
	{
		// Each flag clears one property on every wheel still in the array.
		for (int i = 0; i < 4; i++)
		{
			var wheel = mWheelColliders[i];
			if (wheel == null) continue;
			if (angle_)		wheel.steerAngle	= 0;
			if (motor_)		wheel.motorTorque	= 0;
			if (brake_)		wheel.brakeTorque	= 0;
		}
	}

	public	void			setDetachedWheelsNull()
	{
		for (int i = 0; i < 4; i++)
		{
			mDetachedWheels[i] = null;
		}
	}

	/// <summary>
	/// Accessors; getWheelCollider indexes LF, RF, RR, LR as filled in reset.
	/// </summary>
	public	Vector3		getClosestSegPointBody()					{	return mClosestSegPointBody1;			}
	public	int			getClosestSegPointBodyIndex()				{	return nClosestSegPointBodyIndex1;		}
	public	int			getClosestSegPointSteerIndex()				{	return nClosestSegPointSteerIndex1;		}
	public	Vector3		getClosestSegPointSteer()					{	return mClosestSegPointSteer1;			}
	public	Vector3		getClosestSegDirNormBody()					{	return mClosestSegDirNormBody;			}
	public	float		getCurrentBrakeRatio()						{	return fCurrentBrakeRatio;				}
	public	float		getSteeringAngle()							{	return fSteeringAngle;					}
	public	bool		isEngineRunning()							{	return bEngineRunning;					}
	public	bool		hasStartedAtLeastOnce()						{	return bStartedAtLeastOnce;				}
	public	Vector3		getCarDirNorm()								{	return mCarDirNorm;						}
	public	bool		isDead()									{	return fHealth <= 0;					}
	public	void		setTopSpeed(float f_)						{	fTopSpeed = f_;									}
	public	float		getTopSpeed()								{	return fTopSpeed;						}
	public	void		setAcceleration(float f_)					{	fAcceleration = f_;								}
	public	float		getAcceleration()							{	return fAcceleration;					}
	public	void		setBrake(float f_)							{	fBrake = f_;									}
	public	float		getBrake()									{	return fBrake;							}
	public	float		getFuel()									{	return fFuel;							}
	public	void		setSidewaysGrip(float f_)					{	fSidewaysGrip = f_;								}
	public	float		getSidewaysGrip()							{	return fSidewaysGrip;					}
	public	void		setAntiroll(float f_)						{	fAntiroll = f_;									}
	public	float		getAntiroll()								{	return fAntiroll;						}
	public	bool		isDemo()									{	return bDemo;							}
	public	CarAI		getAI()										{	return mAI;								}
	public	int			getWheelsCollide()							{	return nWheelsCollide;					}
	public	WheelCollider	getWheelCollider(int i_)				{	return mWheelColliders[i_];				}
	public	Transform	getSteerLF()								{	return steerLF;							}
	public	Transform	getSteerRF()								{	return steerRF;							}
	public	Transform	getSteerRR()								{	return steerRR;							}
	public	Transform	getSteerLR()								{	return steerLR;							}
	public	CarHandling	getHandling()								{	return mHandling;						}
	public	void		setHandling(CarHandling h_)					{	mHandling		= h_;					}
	public	Vector3		getBodyCenter()								{	return bodyCollider.position;			}

	public	bool		isJumping()
	{
		float	h = (centerOfMass.position - mClosestSegPointBody1).y;
		// Jumping once the centre of mass is more than 0.95 above the closest track point.
		return	h > 0.95f;
	}

	public void debug_resetOnRoad()
	{
		Vector3 closest1, closest2, closest_dir_norm;
		closest1			= Vector3.zero;
		closest2			= Vector3.zero;
		closest_dir_norm	= Vector3.zero;
		int		index_local	= 0;

		// Puts the car back above the body track point, facing against the segment, with motion,
		// torques and fall flags cleared and fuel paused for 1 second.
		transform.position	= World.mMiddleDiscrete.get(nClosestSegPointBodyIndex1) + new Vector3(0, fCarInitialHeight, 0);
		getClosestSegment(ref index_local, ref closest1, ref closest2, ref closest_dir_norm, nClosestSegPointBodyIndex1, transform.position, Defines.nGetClosestPointOffset, Defines.nGetClosestPointOffset);
		transform.rotation			= Quaternion.LookRotation(-closest_dir_norm);
		rigidbody.velocity			= Vector3.zero;
		rigidbody.angularVelocity	= Vector3.zero;

		clearMotorAndBrakeTorques(true, true, true);
		disableFuelConsumptionTemporary(1.0f);

		bFell					= false;
		nExplodeFramesFlipped	= 0;
	}


    public void FixedUpdate() 
	{
		// Order matters: facing and speed are measured before keepOnBezierPath, updateGears and
		// the tilt read them, and updateGears runs before applyTorquesToWheels, which uses and
		// then zeroes fCurrentTorque.
		addDynamicGravity();

		nWheelsCollide		= countWheelsCollide();
		// Death is sampled before this step's checks, so a car that explodes now starts the dead
		// slowdown on the next step.
		bool	bDead		= fullyDamaged();

		bInputOn			= mController.isPedalInputThisFrame();

		computeDrift();

		updateDirectionsAndSpeed();
		keepOnBezierPath();
		updateGears();
		updateUI();
		applyCarDrag();
		applyTorquesToWheels();
		updateCarModel();

		if (bEngineRunning)
		{
			nFramesCarIgnition++;

			// When ignition ends after 40 steps, fuel use starts and the ignition-finish events
			// fire once.
			if (nFramesCarIgnition == nFramesCarIgnitionDuration)
			{
				setFuelConsumptionFactor(1);
				SoundManager.onCarIgnitionFinish();
				WorldModulationSkybox.onCarIgnitionFinish();
			}

			SoundManager.onCarEngine(fNeedleRatio);

			nMinFramesNextRevCounter++;
			// A random rev sound needs more than 100 steps since the last one, a finished
			// ignition, speed above 10 and a KitRand.randChance value below 5.
			if (nMinFramesNextRevCounter > 100 && nFramesCarIgnition > nFramesCarIgnitionDuration && KitRand.randChance() < 5 && fCurrentSpeed > 10)
			{
				nMinFramesNextRevCounter = 0;
				SoundManager.onCarEngineRev(fNeedleRatio);
			}

			// The stability torque acts only while the engine runs.
			applyStabilityAndTwist();
		}

		// These drags stack with each other and with the dead slowdown.
		if (bEnableDragEngineStopped)
		{
			rigidbody.velocity			*= fDragEngineStopped;
			rigidbody.angularVelocity	*= fDragEngineStopped;
		}

		if (bEnableDragDeath)
		{
			rigidbody.velocity			*= fDragDeath;
			rigidbody.angularVelocity	*= fDragDeath;
			fDragDeath					*= fDragDeathDamping;
		}

		if (bDead)
		{
			rigidbody.velocity			*= fDeadReduceVelocityFactor;
		}
		else
		{
			checkFellOrFlipped();
		}

		// Until the first start the car is held still every step.
		if (!bStartedAtLeastOnce)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}

		// Ends a temporary fuel stop once its duration has passed.
		if (fTimeDisableFuelConsumption > 0 && Time.time - fTimeDisableFuelConsumption > fTimeDisableFuelConsumptionDuration)
		{
			fTimeDisableFuelConsumption = 0;
			setFuelConsumptionFactor(1);
		}

		// While falling, the body and any detached wheels are pushed away from the track point
		// each step; skid marks are added only otherwise.
		if (bFell)
		{
			nudge(rigidbody, fNudgeImpBody);
			for (int z = 0; z < 4; z++) if (mDetachedWheels[z] != null) nudge(mDetachedWheels[z].rigidbody, fNudgeImpWheel);
		}
		else
		{
			ParticleSystemsCar.pThis.addSkidMarks();
		}

		// Debug timing: acceleration is timed up to fTopSpeed and braking down to a speed of 10,
		// each logged once per measurement.
		if (DebugInfo.bMeasureAccelerationAndBraking)
		{
			// Check acceleration
			if (DebugInfo.fMeasureAccelerationTimeStart > 0 && !DebugInfo.bMeasuredAcceleration && fCurrentSpeed >= fTopSpeed)
			{
				DebugInfo.bMeasuredAcceleration			= true;
				KitDebugInfo.d("Car " + Profile.getLastCarLoaded() + " acceleration: " + (Time.time - DebugInfo.fMeasureAccelerationTimeStart));
			}

			// Check braking
			if (DebugInfo.fMeasureBrakingTimeStart > 0 && !DebugInfo.bMeasuredBraking && fCurrentSpeed <= 10)
			{
				DebugInfo.bMeasuredBraking				= true;
				KitDebugInfo.d("Car " + Profile.getLastCarLoaded() + " braking: " + (Time.time - DebugInfo.fMeasureBrakingTimeStart));
			}
		}
    }
}
