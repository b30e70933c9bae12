/*
 * Turns player input into pedal calls on a CarController and runs keyboard debug shortcuts. Awake
 * stores the instance in the static pThis. Update handles debug keys on key release and acts on
 * the loaded car. checkInput polls touch, mouse and keyboard in turn, so one frame may call
 * onPedalBrake and onPedalAccelerate several times. Nothing is polled while a confirm dialog is
 * showing.
 */
using UnityEngine;


public class UserInput : MonoBehaviour
{
	// ////////////////////////////////////////////////////////////////////////////
	// Variables. 
	// ////////////////////////////////////////////////////////////////////////////

	public static UserInput pThis;
	
	/// <summary>
	/// Suffix for successive screenshot file names. It starts at 1 and rises after each capture.
	/// </summary>
	private int nScreenShotIndex = 1;

	/// <summary>
	/// Start time of the current skip-to-distance phase. debug_accelerating and debug_braking say
	/// which phase, if any, is running.
	/// </summary>
	private float debug_fTime;
	private bool debug_accelerating = false;
	private bool debug_braking = false;
	private float debug_wdownstart = 0.0f;
	private float debug_sdownstart = 0.0f;
	
	// Called when created, at the moment of constructor.
	public void Awake()
	{
		pThis = this;
	}

	public void Update()
	{
		// R and Y hit the right and left side with both strengths at 1. T and U do the same with
		// 0.1.
		if (Input.GetKeyUp(KeyCode.R)) // Punch right
		{
			CarManager.pCarLoaded.applyDamage(true, new Vector3(0, 1, 0), 1, 1);
		}
		if (Input.GetKeyUp(KeyCode.T)) // Super slow punch right
		{
			CarManager.pCarLoaded.applyDamage(true, new Vector3(0, 1, 0), 0.1f, 0.1f);
		}
		if (Input.GetKeyUp(KeyCode.Y)) // Punch left
		{
			CarManager.pCarLoaded.applyDamage(false, new Vector3(0, 1, 0), 1, 1);
		}
		if (Input.GetKeyUp(KeyCode.U)) // Super slow punch left
		{
			CarManager.pCarLoaded.applyDamage(false, new Vector3(0, 1, 0), 0.1f, 0.1f);
		}
		if (Input.GetKeyUp(KeyCode.Space))
		{
			CarManager.pCarLoaded.debug_resetOnRoad();
		}
		if (Input.GetKeyUp(KeyCode.Alpha4))
		{
			WorldModulationElevation.debug_addIndex(CarManager.pCarLoaded.getClosestSegPointBodyIndex());
		}
		if (Input.GetKeyUp(KeyCode.P))
		{
			Application.CaptureScreenshot("D:\\level"+Profile.getLastLevelLoaded()+"-"+nScreenShotIndex+".png");
			nScreenShotIndex += 1;
		}
	}

	// ////////////////////////////////////////////////////////////////////////////
	// Functions.
	// ////////////////////////////////////////////////////////////////////////////

	private void checkInputTouch(CarController controller_)
	{
		int nCount;
		int i;

		nCount = Input.touchCount;
		if (nCount > 0)
		{
			// Limit touches
			if (nCount > 2)
			{
				nCount = 2;
			}
			
			// Apply all touches
			for (i=0; i<nCount; i++)
			{
				Touch pTouch = Input.GetTouch(i);
				Vector2 mPointer = pTouch.position;
				// Unity screen y starts at the bottom, so braking is the left half below 80% of
				// the height. On a 1920x1080 screen a touch at (500, 900) accelerates, because 900
				// is above 864.
				if (mPointer.x < Screen.width/2 && pTouch.position.y < Screen.height*0.8f)
				{
					// Brake action
					controller_.onPedalBrake();
				}
				else
				{
					// Accelerator action
					controller_.onPedalAccelerate();
				}
			}
		}
	}
	
	private void checkInputMouse(CarController controller_)
	{
		if (Input.GetMouseButton(0))
		{
			Vector3 mousePosition = Input.mousePosition;
			if (mousePosition.x < Screen.width/2 && Input.mousePosition.y < Screen.height*0.8f)
			{
				// Brake action
				controller_.onPedalBrake();
			}
			else
			{
				// Accelerator action
				controller_.onPedalAccelerate();
			}
		}
	}
	
	private void checkInputKeyboard(CarController controller_)
	{
		if (debug_accelerating)
		{
			controller_.onPedalAccelerate();
			// Once more than fSkipToDistanceDurationAccelerate seconds pass, the accelerate phase
			// ends. If a brake duration is set, a brake phase starts from now, optionally pausing
			// the editor with Debug.Break.
			if (Time.time - debug_fTime > DebugInfo.fSkipToDistanceDurationAccelerate)
			{
				debug_accelerating = false;
				if (DebugInfo.fSkipToDistanceDurationBrake > 0)
				{
					debug_braking = true;
					debug_fTime = Time.time;

					if (DebugInfo.bSkipToDistancePauseOnBeginBrake)
					{
						Debug.Break();
					}
				}
			}
		}
		else if (debug_braking)
		{
			controller_.onPedalBrake();
			if (Time.time - debug_fTime > DebugInfo.fSkipToDistanceDurationBrake)
			{
				debug_braking = false;
			}
		}
		if (DebugInfo.nSkipToDistanceOn)
		{
			if (Score.getDistance() < DebugInfo.nSkipToDistance)
			{
				// Accelerate always to walk to the distance test point in a more faster way
				// Note: Some random to simulate real accelerate property
				if (KitRand.randChance() < 80.0f)
				{
					controller_.onPedalAccelerate();
				}
			}
			else
			{
				// Past the target distance, grip is switched and, if an accelerate duration is
				// set, the accelerate phase is stamped with the current time.
				DebugInfo.setGripFastNormal();

				// Accelerate a period
				if (DebugInfo.fSkipToDistanceDurationAccelerate > 0)
				{
					debug_fTime = Time.time;
					debug_accelerating = true;
				}
			}
			// While skip-to-distance is on, W, S and the arrow keys are not read.
			return;
		}
		if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
		{
			// Records when the key was first held. Releasing it resets the value to 0.
			if (debug_wdownstart == 0.0f)
			{
				debug_wdownstart = Time.time;
			}
			controller_.onPedalAccelerate();
		}
		else if (debug_wdownstart > 0.0f)
		{
			debug_wdownstart = 0.0f;
		}
		if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
		{
			if (debug_sdownstart == 0.0f)
			{
				debug_sdownstart = Time.time;
			}
			controller_.onPedalBrake();
		}
		else if (debug_sdownstart > 0.0f)
		{
			debug_sdownstart = 0.0f;
		}
	}
	
	// Called only once per frame
	public void checkInput(CarController controller_)
	{
		if (UIManager.isConfirmShowing())
		{
			return;
		}
		
		// Touch
		checkInputTouch(controller_);
		
		// Mouse
		checkInputMouse(controller_);

		// Keyboard
		checkInputKeyboard(controller_);
	}
}
