/*
 * Presses a car's pedals for the computer driver. Demo runs use a fixed speed band, and normal
 * play uses a target speed taken from how much the road ahead turns. Tuning values and debug
 * output are static, so every instance shares them, and the marker cubes exist only if initialize
 * ran with both debug flags set.
 */
using UnityEngine;

public class CarAI
{
	public static GameObject debug_mCubeSumStart = null;
	public static GameObject debug_mCubeSumEnd = null;
	public static string debug_info = string.Empty;

	public static float fRoadAnglesSumMin = 8.0f;
	public static float fRoadAnglesSumMax = 80.0f;
	public static float fTargetSpeedFactorForSumMin = 1.0f;
	public static float fTargetSpeedFactorForSumMax = 0.32f;
	public static int nIndexOffsetSumStart = 2;
	public static int nIndexOffsetSumEnd = 14;
	public static float fTargetSpeedFactorAcc = 0.99f;
	public static float fTargetSpeedFactorBrake = 1.05f;

	private static void debug_makeCubes()
	{
		float s = 5.0f;

		debug_mCubeSumStart = GameObject.CreatePrimitive(PrimitiveType.Cube);
		debug_mCubeSumStart.transform.localScale = new Vector3(s, s, s);

		debug_mCubeSumEnd = GameObject.CreatePrimitive(PrimitiveType.Cube);
		debug_mCubeSumEnd.transform.localScale = new Vector3(s, s, s);
	}

	/// <summary>
	/// Either cube may be null, so each is checked; without initialize's debug flags this does
	/// nothing.
	/// </summary>
	private static void debug_updateCubes(Vector3 pos1_, Vector3 pos2_)
	{
		if (debug_mCubeSumStart != null) debug_mCubeSumStart.transform.position = pos1_;
		if (debug_mCubeSumEnd != null) debug_mCubeSumEnd.transform.position = pos2_;
	}

	/// <summary>
	/// Both ends are inclusive, so the default offsets 2 and 14 add up 13 points.
	/// </summary>
	private float getRoadAnglesSum(int index_start_, int index_end_)
	{
		float sum = 0;

		for (int i = index_start_; i <= index_end_; ++i)
		{
			sum += World.getDirectionsAtPointAngle(i);
		}

		return sum;
	}

	public static void initialize()
	{
		if (DebugInfo.bForceAI && DebugInfo.bForceAICubes)
		{
			debug_makeCubes();
		}
	}

	public void checkInputDemo(CarController controller_)
	{
		float speed;

		float target_speed_min = 30.0f;
		float target_speed_max = 40.0f;

		speed = controller_.pCar.getCurrentSpeed();

		if (speed < target_speed_min)
		{
			float acc_chance_min = 10.0f;
			float acc_chance_max = 100.0f;
			float steering_relax_min = 0.0f;
			float steering_relax_max = 60.0f;

			// Scales the steering angle so 0 degrees gives 0 and 60 gives 1. At 30 degrees relax
			// is 0.5 and acc_chance is 10 + 0.5 * 90 = 55, and angles past 60 push the chance
			// below 10.
			float steering_relax = (Mathf.Abs(controller_.pCar.getSteeringAngle()) - steering_relax_min) / (steering_relax_max - steering_relax_min);
			float acc_chance = acc_chance_min + (1.0f - steering_relax) * (acc_chance_max - acc_chance_min);

			if (KitRand.randChance() < acc_chance)
			{
				controller_.onPedalAccelerate();
			}
		}
		else if (speed > target_speed_max)
		{
			controller_.onPedalBrake();
		}
	}

	public void checkInput(CarController controller_)
	{
		debug_info = string.Empty;

		float speed, speed_target, roads_sum, ratio;
		int index_center;

		Car c = controller_.pCar;
		speed = c.getCurrentSpeed();
		index_center = c.getClosestSegPointBodyIndex();
		// The window starts nIndexOffsetSumStart points past the closest body point, so the car
		// reacts to road it has not yet reached.
		roads_sum = getRoadAnglesSum((index_center + nIndexOffsetSumStart), (index_center + nIndexOffsetSumEnd));
		// Maps the sum from the range 8..80 onto a factor running from 1.0 down to 0.32, so a
		// larger sum gives a lower target; a sum of 44, midway, gives 0.66.
		ratio = KitUtil.interpolate(fTargetSpeedFactorForSumMin, fTargetSpeedFactorForSumMax,
											  fRoadAnglesSumMin, fRoadAnglesSumMax,
											  roads_sum);

		speed_target = ratio * c.getTopSpeed();

		debug_info += "speed = " + speed.ToString("F1") + "/" + c.getTopSpeed().ToString("F2") + "\n";
		debug_info += "sum = " + roads_sum.ToString("F1") + "\n\n";
		debug_info += "target speed factor sum = " + ratio.ToString("F2") + "\n";
		debug_info += "target speed = " + speed_target.ToString("F1") + "\n\n";

		// Between 0.99 and 1.05 of the target neither pedal is pressed, so the car does not switch
		// pedals every step. With top speed 100 and factor 0.66 it accelerates below 65.34 and
		// brakes above 69.3.
		if (speed < speed_target * fTargetSpeedFactorAcc)
		{
			controller_.onPedalAccelerate();
			debug_info += "pedal = acc ";
		}
		else if (speed > speed_target * fTargetSpeedFactorBrake)
		{
			controller_.onPedalBrake();
			debug_info += "pedal = brake ";
		}
		else
		{
			debug_info += "pedal = ";
		}

		debug_updateCubes(World.mMiddleDiscrete.get(index_center + nIndexOffsetSumStart), World.mMiddleDiscrete.get(index_center + nIndexOffsetSumEnd));
	}
}
