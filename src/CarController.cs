/*
 * Collects pedal presses from the user and the AI once per physics step and turns them into motor
 * and brake torque on the car. FixedUpdate clears the per-step flags, lets each enabled input
 * source call onPedalAccelerate or onPedalBrake, and then calls processInput. Pedal pressures
 * build up while pressed and are scaled down by a damping factor when not renewed.
 */
using UnityEngine;

public class CarController : MonoBehaviour
{
	private bool bThisFrameAccelerate = false, bThisFrameBrake = false;
	private float fPedalPressAccelerate = 0.0f, fPedalPressBrake = 0.0f;
	private bool bEnabledInputUser, bEnabledInputAI;

	public Car pCar;

	private void processInput()
	{
		float speed = Util.makeZero(pCar.getCurrentSpeed());

		// Adding the pedal difference to the speed picks the direction: at speed 0.2 with brake
		// pressure 0.5 the result is -0.3, so the reverse branch runs.
		speed += (fPedalPressAccelerate - fPedalPressBrake);

		if (speed > 0)
		{
			pCar.accelerate(fPedalPressAccelerate);
			pCar.brake(fPedalPressBrake);
		}
		else
		{
			// When stopped or reversing, the brake pedal drives backwards until fReverseMaxSpeed
			// is reached, and the accelerate pedal acts as the brake.
			if (speed > -Defines.fReverseMaxSpeed && bThisFrameAccelerate == false)
			{
				pCar.accelerate(-fPedalPressBrake * Defines.fReverseAccFactor);
			}
			else
			{
				pCar.clearMotorAndBrakeTorques(false, true, false);
			}

			pCar.brake(fPedalPressAccelerate);
		}

		if (bThisFrameAccelerate == false)
		{
			// Pressure not renewed this step is scaled by the damping factor and snaps to zero
			// below 0.01.
			fPedalPressAccelerate *= Defines.fPedalPressAccelerateDamping;
			if (fPedalPressAccelerate < 0.01f) fPedalPressAccelerate = 0;
		}

		if (bThisFrameBrake == false)
		{
			fPedalPressBrake *= Defines.fPedalPressBrakeDamping;
			if (fPedalPressBrake < 0.01f) fPedalPressBrake = 0;
		}
	}

	public void Awake()
	{
		bEnabledInputUser = false;
		bEnabledInputAI = false;
	}

	public void reset()
	{

	}

	public void enableInput(bool user_input_, bool ai_input_)
	{
		bEnabledInputUser = user_input_;
		bEnabledInputAI = ai_input_;
	}

	public bool isPedalInputThisFrame()
	{
		return (bThisFrameAccelerate || bThisFrameBrake);
	}

	public bool isAccelerationInputThisFrame()
	{
		return bThisFrameAccelerate;
	}

	public bool isBrakeInputThisFrame()
	{
		return bThisFrameBrake;
	}

	public void onPedalAccelerate()
	{
		// Only one step of pressure is added per physics step, however many sources press.
		if (bThisFrameAccelerate) return;

		//do this here, otherwise StateRunning might never get entered if a controll started demo and then changed to game
		if (pCar.hasStartedAtLeastOnce() == false)
		{
			pCar.onStart();
		}

		fPedalPressAccelerate += Defines.fPedalPressAccelerateStep;
		fPedalPressAccelerate = Mathf.Clamp(fPedalPressAccelerate, 0, 1);
		bThisFrameAccelerate = true;

		ParticleSystemsCar.pThis.onAccelerate();

		// The timer starts once, while it is still zero and the car already moves faster than 1.
		if (DebugInfo.bMeasureAccelerationAndBraking && DebugInfo.fMeasureAccelerationTimeStart == 0 && pCar.getCurrentSpeed() > 1.0f)
		{
			DebugInfo.fMeasureAccelerationTimeStart = Time.time;
		}
	}

	public void onPedalBrake()
	{
		if (bThisFrameBrake) return;

		fPedalPressBrake += Defines.fPedalPressBrakeStep;
		fPedalPressBrake = Mathf.Clamp(fPedalPressBrake, 0, 1);
		bThisFrameBrake = true;

		ParticleSystemsCar.pThis.onBrake();

		if (DebugInfo.bMeasureAccelerationAndBraking && DebugInfo.fMeasureBrakingTimeStart == 0)
		{
			DebugInfo.fMeasureBrakingTimeStart = Time.time;
		}
	}

	public bool isInputAI()
	{
		return bEnabledInputAI;
	}

	public void FixedUpdate()
	{
		if (pCar == null) return;
		if (World.isEmptyDiscrete()) return;

		bThisFrameAccelerate = false;
		bThisFrameBrake = false;

		if (bEnabledInputUser == true)
		{
			UserInput.pThis.checkInput(this);
		}

		if (bEnabledInputAI == true)
		{
			if (pCar.isDemo())
			{
				pCar.getAI().checkInputDemo(this);
			}
			else
			{
				pCar.getAI().checkInput(this);
			}
		}

		// Braking in the same step wipes any built-up accelerate pressure.
		if (bThisFrameBrake == true) fPedalPressAccelerate = 0;

		processInput();
	}
}
