using UnityEngine;

/// <summary>
/// Needle that springs toward the speed ratio and jitters more as the car gets faster.
/// </summary>
public class CarSpeedometer
{
	const float fAngleMin = 134.0f;
	const float fAngleMax = -134.0f; //angle in degrees on speedometer at top speed

	private static float fRatio;
	private static float fAngle; //angle in degrees added to the angle of the gameobjects on the speedometer

	const float fSpringK = 0.4f;
	const float fVariation = 6.0f;

	public static void reset()
	{
		fRatio = 0.0f;
		fAngle = 0.0f;
	}

	public static void update(float ratio_, float speed_ratio_to_top_speed_, bool gear_change_on_)
	{
		ratio_ = Mathf.Abs(ratio_);

		if (ratio_ > 1.0f) ratio_ = 1.0f;
		if (ratio_ < 0.0f) ratio_ = 0.0f;

		// Each call moves the needle 40% of the way to the target.
		fRatio += (ratio_ - fRatio) * fSpringK;
		fAngle = fAngleMin + fRatio * (fAngleMax-fAngleMin);

		//*** variation
		float v = fVariation * speed_ratio_to_top_speed_;
		if (gear_change_on_) v *= 0.5f;

		// randFloat takes a minimum and a range, so the jitter runs from -v to v: -6 to 6 degrees at
		// top speed, half that during a gear change.
		fAngle += KitRand.randFloat(-v, 2*v);
	}

	public static float getNeedleAngle()
	{
		return fAngle;
	}
}
