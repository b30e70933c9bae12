/*
 * Holds one car's handling tuning: wheel pivot offsets, grip and pedal factors, and the ranges for
 * its speed, acceleration, braking, fuel and damage stats, plus Lamps values for the stats UI. The
 * constructor copies its arguments in a fixed order. It then reports through KitDebugInfo.e any
 * fuel, damage or top speed bound that lies outside the limits in Defines. setLights is called
 * separately to attach the lamps.
 */
using UnityEngine;

public class CarHandling
{
	//stats UI
	public Lamps nStatsSpeed, nStatsAcc, nStatsFuel, nStatsDamage, nStatsBrake;

	//raycast/pivot point of front wheels
	public float fOffsetLongF;
	public float fOffsetWideF;

	//raycast/pivot point of rear wheels
	public float fOffsetLongR;
	public float fOffsetWideR;

	public float fOffsetCenterOfMass;

	//grip stuff
	public float fBrakeGripExtraFront;
	public float fBrakeGripExtraBack;

	public float fGripSidewaysMultiplierFront;
	public float fGripSidewaysMultiplierBack;

	public float fAccFrontFactor;
	public float fBrakeFrontFactor;
	public float fAccBackFactor;
	public float fBrakeBackFactor;

	public float fTopSpeedMin;
	public float fTopSpeedMax;

	public int nBrakeSpeedMin;
	public int nBrakeSpeedMax;

	public float fGripSpeedMinPossible;
	public float fGripSpeedMaxPossible;

	public float fFuelMin;
	public float fFuelMax;

	public int nAccMin;
	public int nAccMax;

	public float fDamageMin;
	public float fDamageMax;

	public float fSteerAngleMax;

	//*** sensors affecting handling
	public float fSteeringDistanceSensorMin;
	public float fSteeringDistanceSensorMax;

	//*** special stuff
	public float fForcedDownforceAirborne;
	public float fForceTwist;

	//*** constructor
	public CarHandling(	float sdmin_, float sdmax_,
							float olf_, float owf_, 
							float ofr_, float owr_, 
							float ocm_,

							float bgef_, float bgeb_, 
							float gmf_, float gmb_, 

							float af_, float bf_, float ab_, float bb_,
							float tsmin_, float tsmax_, float bsmin_, float bsmax_, float gsmin_, float gsmax_,
							float fmin_, float fmax_, float amin_, float amax_, float dmin_, float dmax_, float fda_, float steer_angle_max_,
							float ft_)
	{
		fSteeringDistanceSensorMin = sdmin_;
		fSteeringDistanceSensorMax = sdmax_;

		fOffsetLongF = olf_;
		fOffsetWideF = owf_;
		fOffsetLongR = ofr_;
		fOffsetWideR = owr_;
		fOffsetCenterOfMass = ocm_;

		fBrakeGripExtraFront = bgef_;
		fBrakeGripExtraBack = bgeb_;
		fGripSidewaysMultiplierFront = gmf_;
		fGripSidewaysMultiplierBack = gmb_;

		fAccFrontFactor = af_;
		fBrakeFrontFactor = bf_;
		fAccBackFactor = ab_;
		fBrakeBackFactor = bb_;

		fTopSpeedMin = tsmin_;
		fTopSpeedMax = tsmax_;

		// Brake-speed and acceleration bounds arrive as floats and are truncated toward zero, so
		// 3.9 becomes 3.
		nBrakeSpeedMin = (int)bsmin_;
		nBrakeSpeedMax = (int)bsmax_;

		fGripSpeedMinPossible = gsmin_;
		fGripSpeedMaxPossible = gsmax_;

		fFuelMin = fmin_;
		fFuelMax = fmax_;

		nAccMin = (int)amin_;
		nAccMax = (int)amax_;

		fDamageMin = dmin_;
		fDamageMax = dmax_;

		fForcedDownforceAirborne = fda_;

		fSteerAngleMax = steer_angle_max_;

		fForceTwist = ft_;

		//*** check
		if (fFuelMin < Defines.fFuelMinPossible) KitDebugInfo.e("nFuelMin");
		if (fFuelMax > Defines.fFuelMaxPossible) KitDebugInfo.e("nFuelMax");

		if (fDamageMin < Defines.fDamageMinPossible) KitDebugInfo.e("nDamageMin");
		if (fDamageMax > Defines.fDamageMaxPossible) KitDebugInfo.e("nDamageMax");

		if (fTopSpeedMin < Defines.fTopSpeedMinPossible) KitDebugInfo.e("nTopSpeedMin");
		if (fTopSpeedMax > Defines.fTopSpeedMaxPossible) KitDebugInfo.e("nTopSpeedMax");
	}

	/// <summary>
	/// Stores the lamp references only; nothing here writes stat values into them.
	/// </summary>
	public void setLights(Lamps speed_, Lamps acc_, Lamps fuel_, Lamps damage_, Lamps brake_)
	{
		nStatsSpeed = speed_;
		nStatsAcc = acc_;
		nStatsFuel = fuel_;
		nStatsDamage = damage_;
		nStatsBrake = brake_;
	}
}
