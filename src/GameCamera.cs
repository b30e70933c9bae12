/*
 * Drives one Unity camera that follows the loaded car, with a race-follow view, an orbiting garage
 * view turned by touch or mouse drags, and a demo view; the enum also lists Death, which runs the
 * follow path. setMode applies a mode at once or after a frame count that Update counts down, and
 * FixedUpdate does all positioning once deblockCamera has unblocked it. In the follow path the
 * camera goal is the car body centre plus the offset mCamPos times a distance factor. mCamPos
 * eases toward mCamPosTarget, which passes for side elevation, ground clearance, fixed radius and
 * height, side placement and screen edges nudge every step. Most state lives in static fields, and
 * initialize must run before setMode(Game) because that mode copies the per-device distances it
 * sets.
 */
using UnityEngine;

//---------------------------------------------------------------------------------------------------------------------

public class GameCamera : MonoBehaviour
{
    //update blocked / deblock
    public static bool bUpdateBlocked = true;
    /// <summary>
    /// Counts unblocked FixedUpdate steps; deblockCamera and initialize set it back to 0.
    /// </summary>
    public static int nFrames = 0;

    //----------------------
    
    private const float fFixHighElevationCheckNotMoreOftenThan = 0.05f;

    /// <summary>
    /// Each elevation check adds 1% of the gap to 1 to fFixElevationDeltaSmoothing, so it climbs 0,
    /// 0.01, 0.0199 and reaches about 0.63 after 100 checks.
    /// </summary>
    private const float fFixElevationDeltaSmoothingIncreaseK    = 0.01f;
    /// <summary>
    /// While no high side is found the smoothing is multiplied by 0.97 per check, so it halves in
    /// about 23 checks.
    /// </summary>
    private const float fFixElevationDeltaSmoothingDecreaseDamping = 0.97f;

    //----------------------
    public enum Mode
    {
        /// <summary>
        /// With None, FixedUpdate returns before touching the camera.
        /// </summary>
        None,
        Game,
        Garage,
        Demo,
        /// <summary>
        /// FixedUpdate gives Death no branch of its own, so it runs the same follow path as Game
        /// and Demo.
        /// </summary>
        Death
    };
    /// <summary>
    /// Mode in force; setMode changes it either at once or when the Update countdown reaches 0.
    /// </summary>
    private static GameCamera.Mode mCameraMode = GameCamera.Mode.None;

    //----------------------

    public static Mode mChangeCameraModeMode = Mode.None;
    /// <summary>
    /// Frames left before the pending mode in mChangeCameraModeMode is applied; 0 means nothing is
    /// pending.
    /// </summary>
    public static int nChangeCameraModeAfterFrames = 0;
    /// <summary>
    /// Kept with the pending mode so the delayed setMode call repeats the caller's choice about the
    /// same-mode test.
    /// </summary>
    public static bool bChangeCameraModeBypass = false;
    /// <summary>
    /// Set in Awake; the static getSide reaches the camera transform through it.
    /// </summary>
    public static GameCamera pThis = null;

    //----------------------

    public static Vector3[] mCamPosTargetInitial = new Vector3[]
    {
        new Vector3(24.1f, 0, -10.75f),
        new Vector3(-24.1f, 0, -4.75f),
    };

    /// <summary>
    /// Multiplies the look-ahead distance while the car is dead, so 22 becomes 13.2.
    /// </summary>
    private const float fRatioFarDeath = 0.6f;

    public AmplifyColorEffect vintagePostProcessingEffect;
    /// <summary>
    /// Scratch transform for the garage orbit: its rotation and position are rebuilt each step and
    /// the camera is eased toward its position.
    /// </summary>
    public GameObject gameCameraHelper;
    public Transform gameCameraTransform;
    /// <summary>
    /// Disabled in Awake and enabled in deblockCamera.
    /// </summary>
    public Camera pCamera;
    private static Vector3 pCurrentLook;

    //-----------------------
    //initialized in code

    private int nFixHighElevationSideIndexCurrent; //-1 none, 0 left, 1 right
    /// <summary>
    /// When true and the camera side is not high, the elevation fix falls back to the
    /// nFixCameraHigh value of the track piece under the car.
    /// </summary>
    private bool bModulateTrackFixCameraHighChance;

    private static float fFixElevationDeltaSmoothing; // 0 .. 1 , by time, increase slowly - reuse - change delay effectively...

    //--------------------------------
    private static float fFixHighElevationCheckLastTime;

    //--------------------------------
    //move camera so car is always inside the view
    private static Vector3 fFixCarOutsideOffset;
    /// <summary>
    /// Eased each step in fixCarOutsideScreen; the offset itself is built from
    /// fFixCarOutsideFactorTarget.
    /// </summary>
    private static float fFixCarOutsideFactor;

    /// <summary>
    /// Grows by 0.3 for each step the car is past a screen margin and decays by 0.98 otherwise; it
    /// scales fFixCarOutsideOffset directly.
    /// </summary>
    private static float fFixCarOutsideFactorTarget;
    private const float fFixCarOutsideFactorK = 0.08f;
    private const float fFixCarOutsideFactorDamping = 0.98f;
    private const float fFixCarOutsideFactorTargetStep = 0.3f;

    /// <summary>
    /// No screen-edge correction until Score.getDistance reaches 100.
    /// </summary>
    private const float fFixCarOutsideMinDistance = 100.0f;
    /// <summary>
    /// Margin as a fraction of viewport width and height: the car must stay between 0.13 and 0.87
    /// on both axes.
    /// </summary>
    private const float fFixCarOutsideMargin01 = 0.13f;

    //--------------------------------
    private static float fSmoothFactorXZMin;
    /// <summary>
    /// Smoothing range for x and z; updateCameraPosAndLook blends from min to max by the car's
    /// speed ratio, and setMode sets these for Demo and Game.
    /// </summary>
    private static float fSmoothFactorXZMax;

    private static float fSmoothFactorYMin;
    /// <summary>
    /// Same range for height.
    /// </summary>
    private static float fSmoothFactorYMax;
    
    /// <summary>
    /// Garage easing moves the camera 17% of the way to its goal each step, so a 10-unit gap
    /// shrinks to 8.3.
    /// </summary>
    private const float fSmoothFactorGarage = 0.17f;
    private const float fSmoothFactorDemo = 0.2f;
    /// <summary>
    /// The below-track view eases at 5% per step, so it trails the falling car slowly.
    /// </summary>
    private const float fSmoothFactorBelowTrack = 0.05f;

    /// <summary>
    /// Game smoothing grows from 0.17 at rest to 0.4 at top speed; at a speed ratio of 0.5 it is
    /// 0.285.
    /// </summary>
    private const float fSmoothFactorGameXZMin = 0.17f;
    private const float fSmoothFactorGameXZMax = 0.4f;

    private const float fSmoothFactorGameYMin = 0.17f;
    private const float fSmoothFactorGameYMax = 0.4f;

    /// <summary>
    /// mCamPos moves 3% of the way to mCamPosTarget per step, so a 10-unit target change still
    /// leaves about 4 units after 30 steps.
    /// </summary>
    private const float fSmoothFactorPose = 0.03f;

    //--------------------------------
    public static float fDistCarCamFactorGame; // initialized in method
    /// <summary>
    /// fDistCarCamFactorGame plus 0.05; used in place of the game factor until the car has started
    /// once, which places the camera further out along its offset.
    /// </summary>
    public static float fDistCarCamFactorGameInitial;
    /// <summary>
    /// Scale applied to mCamPos once the car has started; setMode copies the demo or game value in.
    /// </summary>
    private static float fDistCarCamFactor;
    private static float fDistCarCamFactorInitial;

    /// <summary>
    /// Demo scale, used both before and after the demo car starts.
    /// </summary>
    private const float fDistCarCamFactorDemo = 0.4f;

    private const float fOffsetLookYDemo = 5f; // 5 because of piping and bad look when demo car stuck between pipes
    
    //---------------------------
    public const float fGarageAroundYLook = -0.2f;
    /// <summary>
    /// Pitch used by updateCameraGarage when no drag is active.
    /// </summary>
    public const float fGarageAroundAngleY = 20.0f;
    
    /// <summary>
    /// Degrees added per step to the orbit yaw, times direction sign and rotate factor: 0.084 with
    /// the normal factor, 0.024 with the slow one.
    /// </summary>
    private const float fGarageAroundAngleStep = 0.12f;
    /// <summary>
    /// Demo look-ahead distance; setMode uses it as both minimum and maximum.
    /// </summary>
    public const float fCamLookFarDemo = 8.0f;

    /// <summary>
    /// Extra look height per car while dragging, indexed by Profile.getLastCarLoaded; the garage
    /// tables hold 10 entries, so the index must stay from 0 to 9.
    /// </summary>
    public static float[] mGarageOffsetPerCarZoomed = new float[]
    {
        0.1f,
        0.52f,
        0.68f,
        0.98f,
        0.37f,
        0.78f,
        0.04f,
        0.65f,
        0.59f,
        0.28f
    };

    /// <summary>
    /// Look height per car for the idle garage orbit when the car is unlocked.
    /// </summary>
    public static float[] mGarageOffsetPerCarUnlocked = new float[]
    {
        -0.2f,
        -0.05f,
        0.06f,
        0.63f,
        -0.2f,
        0.28f,
        -0.26f,
        0.08f,
        0.14f,
        -0.28f
    };
    
    public static float[] mGarageOffsetPerCarLocked = new float[] // same as unlocked
    {
        -0.2f,
        -0.05f,
        0.06f,
        0.63f,
        -0.2f,
        0.28f,
        -0.26f,
        0.08f,
        0.14f,
        -0.28f
    };

    //--------------------------
    private const float fShakeAmountMin = 0.25f;
    /// <summary>
    /// shake maps its ratio into 0.25..0.45 for the initial per-axis jolt.
    /// </summary>
    private const float fShakeAmountMax = 0.45f;
    /// <summary>
    /// Set by shake and cleared by updateShake once the duration has passed.
    /// </summary>
    private static bool bShake;
    private static float fShakeTime;
    private static float fShakeDuration;
    /// <summary>
    /// Current per-axis offset; fades linearly from fShakeAmountInitial to 0 over the duration.
    /// </summary>
    private static float fShakeAmount;
    private static float fShakeAmountInitial;

    //-------------------------
    public static float fMaintainCameraDistanceEvery = 0.01f;
    /// <summary>
    /// Horizontal length that updateMaintainCameraDistance drives mCamPosTarget toward.
    /// </summary>
    private static float fDistCarCamWantedXZ = 30;
    /// <summary>
    /// Fraction of the radius error corrected per check.
    /// </summary>
    private static float fDistCarCamXZ_K = 0.2f;
    private static float fDistCarCamY_K = 0.2f;
    /// <summary>
    /// Wanted height of mCamPosTarget, set per device in initialize.
    /// </summary>
    private static float fDistCarCamWantedY;
    /// <summary>
    /// Time of the last distance check; reset sets it to 0.
    /// </summary>
    private static float fDistCarCamTimeFixLast;

    //-----------------------
    private static float fFixCamBelowGroundMinDistance = 10;
    /// <summary>
    /// Half of the clearance shortfall is added to the target height per check.
    /// </summary>
    private static float fFixCamBelowGroundFactor = 0.5f;
    /// <summary>
    /// The ground check is skipped below this speed.
    /// </summary>
    private static float fFixCamBelowGroundMinSpeed = 6;
    private static int nFixCamBelowGroundIndexOffset = 10;

    // keep camX & camZ right orientation when track bends right
    private static float fKeepCamOnTheSidesDotLimit = 0.5f;
    /// <summary>
    /// Sideways push strength, times how far |dot| lies past 0.5.
    /// </summary>
    private static float fKeepCamOnTheSidesK = 1.7f;
    /// <summary>
    /// While the dot of target direction and car heading is above -0.4, the target is pulled 3
    /// units back along the heading each step.
    /// </summary>
    private static float fKeepCamOnTheSidesPushBackDotLimit = -0.4f;
    private static float fKeepCamOnTheSidesPushBackK = 3f;

    //----------------------

    public static bool bGarageDragDown;
    /// <summary>
    /// Screen position of the previous mouse sample; mouse drag deltas are measured from it.
    /// </summary>
    public static Vector2 mGarageDragMousePosOld;
    /// <summary>
    /// Touch count from the previous step, used to detect the step when the last finger lifts.
    /// </summary>
    public static int nGarageDragTouchCountOld;
    /// <summary>
    /// Orbit pitch while dragging, clamped to 7..89 degrees.
    /// </summary>
    public static float fGarageDragMenuAngleY;
    /// <summary>
    /// Set by onGarageDragDown from UIManager.getLocation; onGarageDragUp shows the garage screen
    /// when it is Garage and the customize screen otherwise.
    /// </summary>
    private UILocation locationOnGarageDragDown = UILocation.Garage;
    /// <summary>
    /// Orbit radius per car for the idle garage view.
    /// </summary>
    public static float[] fGarageAroundRadiusPerCar = new float[]
    {
        6.5f,
        6.5f,
        6.5f,
        6.6f,
        6.5f,
        6.5f,
        6.5f,
        6.5f,
        6.5f,
        6.5f
    };

    /// <summary>
    /// Scale from drag delta to degrees; all four are 1, so clamped deltas pass through unchanged.
    /// </summary>
    public const float fGarageDragMouseXfactor = 1;
    public const float fGarageDragMouseYfactor = 1;

    public const float fGarageDragTouchXfactor = 1;
    public const float fGarageDragTouchYfactor = 1;
    
    public const float fGarageDragMenuAngleYMin = 7;
    public const float fGarageDragMenuAngleYMax = 89;

    //car specific
    public static float[] fGarageMenuRadiusDragPerCar = new float[]
    {
        4.9f,
        4.88f,
        4.82f,
        5.38f,
        4.87f,
        5.2f,
        5.3f,
        3.52f,
        4.95f,
        4.69f
    };

    /// <summary>
    /// Orbit yaw in degrees, changed by drags and by auto-rotation; setMode(Garage) resets it to 0.
    /// </summary>
    private static float fGarageAroundAngle;
    /// <summary>
    /// Direction of auto-rotation, set to the sign of the last horizontal drag; reset sets it to 1.
    /// </summary>
    private static float fGarageAroundAngleSign;
    /// <summary>
    /// Stays 0, so the idle orbit does not turn, until setGarageRotateFactorNormal or
    /// setGarageRotateFactorSlow runs.
    /// </summary>
    private static float fGarageAroundRotateFactor;
    
    //--------------------------------

    private const float fCamWobbleFactor = 0;

    /// <summary>
    /// Look-ahead range blended by speed ratio; setMode copies demo or game values in.
    /// </summary>
    public static float fCamLookFarMin;
    public static float fCamLookFarMax;
    /// <summary>
    /// Set per device in initialize with min equal to max, so in Game the look-ahead does not
    /// change with speed.
    /// </summary>
    public static float fCamLookFarGameMin;
    public static float fCamLookFarGameMax;

    /// <summary>
    /// Smoothed camera offset from the car body centre before scaling; eased toward mCamPosTarget
    /// at 0.03 per step.
    /// </summary>
    public static Vector3 mCamPos;
    /// <summary>
    /// Goal offset that the elevation, ground, distance and side passes modify.
    /// </summary>
    public static Vector3 mCamPosTarget;

    //--------------------------------

    private const float fEffectZoomMinAcc = 0;
    /// <summary>
    /// Full acceleration scales the offset by 0.07 less, drawing the camera toward the car; full
    /// braking adds 0.05.
    /// </summary>
    private const float fEffectZoomMaxAcc = -0.07f;

    private const float fEffectZoomMinBrake = 0;
    private const float fEffectZoomMaxBrake = 0.05f;

    /// <summary>
    /// Acceleration only builds zoom above this speed; braking has no speed gate.
    /// </summary>
    private const float fEffectZoomMinSpeed = 10; // min speed to work

    private const int nEffectZoomAccFramesPressedMax = 15;
    private const int nEffectZoomBrakeFramesPressedMax = 15;
    /// <summary>
    /// Acceleration builds at 0.6 per step and reaches the cap of 15 after 25 steps, while braking
    /// reaches it after 15.
    /// </summary>
    private const float fEffectZoomAccFramesIncStep = 0.6f;
    private const float fEffectZoomBrakeFramesIncStep = 1f;
    private static float fEffectZoomAccFramesPressed; // <0 .. 15>
    private static float fEffectZoomBrakeFramesPressed; // <0 .. 15>
    /// <summary>
    /// Both decay by 1 per step when released, taking at most 15 steps to reach 0.
    /// </summary>
    private const float fEffectZoomAccFramesDecStep = 1f;
    private const float fEffectZoomBrakeFramesDecStep = 1f;
    /// <summary>
    /// Added to the distance factor in updateCameraPosAndLook; ranges from -0.07 to 0.05.
    /// </summary>
    private static float fEffectZoom;

    //--------------------------------

    private static float[] fEffectRollCamBySteerTilt = new float[]
    {
        -0.08f, //lonely
        -0.13f,
        -0.13f,
        -0.12f,
        -0.32f, // smaller camera, consistent with less tilt
        -0.09f,
        -0.25f,
        -0.16f, // 1st ft
        -0.13f,
        -0.09f, // trash lover
    };

    /// <summary>
    /// Eased toward the target at 0.15 per step in updateCameraSmoothly, then scaled by speed ratio
    /// to give the roll in degrees.
    /// </summary>
    private float fEffectRollCamBySpeedAngle;
    private float fEffectRollCamBySpeedAngleTarget;

    private int nEffectRollCamBySpeedCounter;
    /// <summary>
    /// A new random roll target is picked every 6 steps.
    /// </summary>
    private const int nEffectRollCamBySpeedCounterMax = 6;
    private const float fEffectRollCamBySpeedRange = 1.4f;
    private const float fEffectRollCamBySpeedK = 0.15f; // how fast it goes to fEffectRollCamBySpeedAngleTarget

    /// <summary>
    /// Camera and look offsets for the pedal tutorial; reset picks the set by screen ratio.
    /// </summary>
    private static Vector3 mTutorialPedalsOffset1;
    private static Vector3 mTutorialPedalsOffset2;
    /// <summary>
    /// Weight of the tutorial offsets: 1 after reset, multiplied by 0.992 per step once pedals stop
    /// showing, and skipped below 0.01, about 570 steps later.
    /// </summary>
    private static float fTutorialPedalsOffsetScale;

    private const float fTutorialPedalsScaleMin = 0.01f;
    private const float fTutorialPedalsScaleDamping = 0.992f;

    private static Vector3 mTutorialPedalsOffset1Big = new Vector3(0, -6.2f, 0); // iPhone 5
    private static Vector3 mTutorialPedalsOffset2Big = new Vector3(0, -6.2f, 0); // iPhone 5

    private static Vector3 mTutorialPedalsOffset1Medium = new Vector3(0, -5f, 0); // ELSE
    private static Vector3 mTutorialPedalsOffset2Medium = new Vector3(0, -5f, 0); // ELSE

    private static Vector3 mTutorialPedalsOffset1Small = new Vector3(0, -3f, 0); // iPad
    private static Vector3 mTutorialPedalsOffset2Small = new Vector3(0, -3f, 0); // iPad

    //--------------------------------

    private void updateCameraSmoothly(Vector3 pos_, Vector3 look_, float smooth_factor_pos_xz_, float smooth_factor_pos_y_, float smooth_factor_look_xz_, float smooth_factor_look_y_)
    {
        // Each call moves the camera and the stored look point a fraction of the way to their
        // goals per axis; a factor of 1 snaps. Roll is applied after LookAt, which rebuilds the
        // rotation with the world up.
        Car car = CarManager.pCarLoaded;

        // change at NEW change
        Vector3 dp = (pos_ - gameCameraTransform.position);
        // x and z share one factor and y has its own, so height can settle at a different rate
        // than ground position.
        dp.x *= smooth_factor_pos_xz_;
        dp.y *= smooth_factor_pos_y_;
        dp.z *= smooth_factor_pos_xz_;
        gameCameraTransform.position += dp;

        // pCurrentLook is static, so the eased look point carries over between modes and the next
        // mode starts from it.
        Vector3 dl = (look_ - pCurrentLook);
        dl.x *= smooth_factor_look_xz_;
        dl.y *= smooth_factor_look_y_;
        dl.z *= smooth_factor_look_xz_;
        pCurrentLook += dl;
        gameCameraTransform.LookAt(pCurrentLook);

        //rolling

        fEffectRollCamBySpeedAngle += (fEffectRollCamBySpeedAngleTarget - fEffectRollCamBySpeedAngle) * fEffectRollCamBySpeedK;
        // Random roll scaled by speed: at half top speed a 1.4-degree target gives 0.7 degrees.
        float fRoll = 
            car.getRatioSpeedCurrentToMaxTop() 
                * fEffectRollCamBySpeedAngle;

        // Tilt factor per level; Profile.getLastLevelLoaded must be 0..9 for the 10 entries.
        float fSteerTilt = 
            car.getTiltSteer() 
            * fEffectRollCamBySteerTilt[Profile.getLastLevelLoaded()];

        // Rotates about the camera's own forward axis after LookAt, adding roll on top of the aim.
        gameCameraTransform.Rotate(0, 0, fRoll + fSteerTilt);
    }

    //--------------------------------

    private static void updateZoom()
    {
        float fAcc, fBrake;

        // The counters act as step timers; holding the accelerator at speed 10 or below leaves the
        // acceleration counter where it is.
        Car car = CarManager.pCarLoaded;
        if (car.mController.isAccelerationInputThisFrame())
        {
            if (car.getCurrentSpeed() > fEffectZoomMinSpeed)
            {
                fEffectZoomAccFramesPressed += fEffectZoomAccFramesIncStep;
                if (fEffectZoomAccFramesPressed >= nEffectZoomAccFramesPressedMax)
                {
                    fEffectZoomAccFramesPressed = nEffectZoomAccFramesPressedMax;
                }
            }
        }
        else
        {
            fEffectZoomAccFramesPressed -= fEffectZoomAccFramesDecStep;
            if (fEffectZoomAccFramesPressed < 0)
            {
                fEffectZoomAccFramesPressed = 0;
            }
        }

        if (car.mController.isBrakeInputThisFrame())
        {
            fEffectZoomBrakeFramesPressed += fEffectZoomBrakeFramesIncStep;
            if (fEffectZoomBrakeFramesPressed >= nEffectZoomBrakeFramesPressedMax)
            {
                fEffectZoomBrakeFramesPressed = nEffectZoomBrakeFramesPressedMax;
            }
        }
        else
        {
            fEffectZoomBrakeFramesPressed -= fEffectZoomBrakeFramesDecStep;
            if (fEffectZoomBrakeFramesPressed < 0)
            {
                fEffectZoomBrakeFramesPressed = 0;
            }
        }

        // Normalized to 0..1; 9 steps of throttle give 5.4 / 15 = 0.36 and a zoom of -0.0252.
        fAcc = fEffectZoomAccFramesPressed / nEffectZoomAccFramesPressedMax;
        fBrake = fEffectZoomBrakeFramesPressed / nEffectZoomBrakeFramesPressedMax;

        // Both can be non-zero at once: full throttle and full brake give -0.07 + 0.05 = -0.02.
        fEffectZoom = fEffectZoomMinAcc + fAcc * fEffectZoomMaxAcc + fBrake * fEffectZoomMaxBrake;
    }

    //--------------------------------------------------------------------

    private void fixCarOutsideScreen()
    {
        // Before distance 100 nothing here changes the offset.
        if (Score.getDistance() < fFixCarOutsideMinDistance)
        {
            return;
        }

        Vector3 carPos = CarManager.pCarLoaded.getBodyCenter();
        Vector3 viewport_pos = pCamera.WorldToViewportPoint(carPos);
        float fMargin01 = fFixCarOutsideMargin01;
        // dx0..dy1 are the distances to the four margin lines, negative when the car is past one;
        // at x 0.9, dx1 = 1 - 0.13 - 0.9 = -0.03.
        float dx0 = viewport_pos.x - fMargin01;
        float dx1 = 1f - fMargin01 - viewport_pos.x;
        float dy0 = viewport_pos.y - fMargin01;
        float dy1 = 1f - fMargin01 - viewport_pos.y;

        float min_dist01 = 0;

        //car front
        Vector3 dir_car = CarManager.pCarLoaded.getCarDirNorm();
        // mCamPosTarget minus the body centre, normalized, then shifted against the car heading by
        // 1.5; the offset pushes along this direction.
        Vector3 dir_cam = mCamPosTarget - carPos;
        dir_cam.Normalize();
        dir_cam -= dir_car * 1.5f;

        // min_dist01 ends as the smallest margin, so one crossed edge is enough to grow the
        // target.
        min_dist01 = dx0;
        if (dx1 < min_dist01) min_dist01 = dx1;
        if (dy0 < min_dist01) min_dist01 = dy0;
        if (dy1 < min_dist01) min_dist01 = dy1;
        if (min_dist01 < 0)
        {
            // 0.3 per step while outside: after 5 steps the offset is 1.5 times dir_cam.
            fFixCarOutsideFactorTarget += fFixCarOutsideFactorTargetStep;
        }
        else
        {
            fFixCarOutsideFactorTarget *= fFixCarOutsideFactorDamping;
        }
        fFixCarOutsideFactor += (fFixCarOutsideFactor - fFixCarOutsideFactorTarget) * fFixCarOutsideFactorK;
        // updateCameraPosAndLook adds this offset to the camera goal in the next step.
        fFixCarOutsideOffset = fFixCarOutsideFactorTarget * dir_cam;
    }

    //--------------------------------------------------------------------

    private void updateFixHighElevation()
    {
        // Runs at most once per 0.05 s of game time.
        if (Time.time - fFixHighElevationCheckLastTime < fFixHighElevationCheckNotMoreOftenThan)
        {
            return;
        }
        fFixHighElevationCheckLastTime = Time.time;

        // Side index from the camera's current position; -1 when that side is not high or data is
        // missing.
        nFixHighElevationSideIndexCurrent = getElevationHighSideIndex(gameCameraTransform.position);

        if (bModulateTrackFixCameraHighChance
            && (nFixHighElevationSideIndexCurrent == -1)
            )
        {
            // A missing piece logs and returns, leaving mCamPosTarget unchanged for this check.
            WorldPiece wp = World.getPiece(CarManager.pCarLoaded.getClosestSegPointBodyIndex());
            if (wp == null)
            {
                KitDebugInfo.e("Cannot get piece car is on");
                return;
            }
            nFixHighElevationSideIndexCurrent = wp.nFixCameraHigh;
        }

        if (nFixHighElevationSideIndexCurrent != -1)
        {
            // The track direction is flattened; index 0 turns it -90 degrees about y toward the
            // track's left, and index 1 turns it +90 toward its right.
            Vector3 track_dir = CarManager.pCarLoaded.getClosestSegDirNormBody();
            track_dir.y = 0;
            Vector3 rotated;
            if (nFixHighElevationSideIndexCurrent == 0)
            {
                rotated = Quaternion.Euler(0, -90f, 0) * track_dir;
            }
            else
            {
                rotated = Quaternion.Euler(0, 90f, 0) * track_dir;
            }
            rotated.Normalize();
            {
                //------------

                Vector3 v = new Vector3(mCamPosTargetInitial[WorldProperties.nPoseInitialIndex].x, 0, mCamPosTargetInitial[WorldProperties.nPoseInitialIndex].z);
                // Horizontal length of the initial pose, scaled by the smoothing value from before
                // it grows: pose 0 has length about 26.39, giving 0 on the first check and about
                // 0.26 on the second.
                float length = v.magnitude;
                length *= fFixElevationDeltaSmoothing;
                fFixElevationDeltaSmoothing += (1 - fFixElevationDeltaSmoothing) * fFixElevationDeltaSmoothingIncreaseK;

                // Replaces the target's x and z outright and takes y from the current smoothed
                // offset.
                mCamPosTarget =
                    new Vector3
                    (
                        rotated.x * length,
                        mCamPos.y,
                        rotated.z * length
                    );
                //------------
            }
        }
        else
        {
            // With no high side the smoothing decays, so a later fix starts short again.
            fFixElevationDeltaSmoothing *= fFixElevationDeltaSmoothingDecreaseDamping;
        }
    }

    //--------------------------------------

    private void updateShake()
    {
        if (!bShake)
        {
            return;
        }

        Vector3 axis;

        // Each axis gets the amount times KitRand.randSign.
        axis =
        new Vector3(
            fShakeAmount * KitRand.randSign(),
            fShakeAmount * KitRand.randSign(),
            fShakeAmount * KitRand.randSign());

        // Applied to the transform before this step's easing, so updateCameraSmoothly pulls part
        // of it back in the same step.
        gameCameraTransform.position += axis;

        if ((Time.time - fShakeTime) > fShakeDuration)
        {
            bShake = false;
        }
        else
        {
            // Linear fade: halfway through a 0.5 s shake the amount is half its start.
            float fRatioReady = 1 - ((Time.time - fShakeTime) / fShakeDuration);
            fShakeAmount = fShakeAmountInitial * fRatioReady;
        }
    }

    //--------------------------------------

    private void onGarageDragUp()
    {
        // Clearing the flag first returns the next garage step to the idle orbit and its
        // auto-rotation.
        bGarageDragDown = false;

        if (locationOnGarageDragDown == UILocation.Garage)
        {
            UIManager.pThis.showScreenGarage();
        }
        else
        {
            UIManager.pThis.showScreenCustomize();
        }
    }

    //--------------------------------------

    public void onGarageDragDown()
    {
        // When a tutorial blocks dragging, no drag state is recorded.
        if (UIManager.pThis.moduleTutorials.blockGarageDrag())
        {
            return;
        }

        // Seeds the mouse baseline so the first mouse delta is measured from the press point.
        mGarageDragMousePosOld = Input.mousePosition;
        bGarageDragDown = true;

        UIManager.pThis.showScreenGarageZoomed();
        // Read after switching to the zoomed screen; onGarageDragUp uses it to choose the screen
        // to return to.
        locationOnGarageDragDown = UIManager.pThis.getLocation();
    }

    //--------------------------------------

    private void onGarageDrag(float dx_, float dy_)
    {
        // Horizontal movement turns the orbit yaw; upward movement lowers the pitch toward its
        // 7-degree floor.
        fGarageAroundAngle += dx_;
        fGarageDragMenuAngleY -= dy_;
        if (fGarageDragMenuAngleY < fGarageDragMenuAngleYMin)
        {
            fGarageDragMenuAngleY = fGarageDragMenuAngleYMin;
        };
        if (fGarageDragMenuAngleY > fGarageDragMenuAngleYMax)
        {
            fGarageDragMenuAngleY = fGarageDragMenuAngleYMax;
        };

        // Only a non-zero horizontal move sets the auto-rotation direction, so it keeps turning
        // the way the user last dragged.
        if (Mathf.Abs(dx_) > 0)
        {
            fGarageAroundAngleSign = KitUtil.getSign(dx_);
        }
    }

    //--------------------------------------
    
    private void processGarageDragView()
    {
        // Release by touch is detected as the count dropping to 0 from the previous step, since no
        // touch remains to read then.
        if ((Input.touchCount == 0)
            &&
            (nGarageDragTouchCountOld > 0)
            &&
            bGarageDragDown
            )
        {
            onGarageDragUp();
        }

        if (
            (Input.touchCount > 0)
            &&
            bGarageDragDown
            )
        {
            Touch touch = Input.GetTouch(0);

            // Touch deltas are clamped to ±0.8 per step, so a 5-pixel flick turns the orbit only
            // 0.8 degrees.
            const float fMax = 0.8f; // max touch delta per frame

            float dx = touch.deltaPosition.x;
            if (dx < -fMax)
            {
                dx = -fMax;
            }
            if (dx > fMax)
            {
                dx = fMax;
            }

            float dy = touch.deltaPosition.y;
            if (dy < -fMax)
            {
                dy = -fMax;
            }
            if (dy > fMax)
            {
                dy = fMax;
            }

            onGarageDrag(dx * fGarageDragTouchXfactor, dy * fGarageDragTouchYfactor);
        }

        // Stored after touch handling so the next step compares against this one.
        nGarageDragTouchCountOld = Input.touchCount;

        if (Input.GetMouseButtonUp(0)
            && bGarageDragDown
            )
        {
            onGarageDragUp();
        }

        if (Input.GetMouseButton(0)
            && bGarageDragDown
            )
        {
            // Mouse deltas are clamped to ±10, and the baseline moves to the current position
            // anyway, so the clamped excess is dropped, not carried over.
            const float fMax = 10f;

            float dx = Input.mousePosition.x - mGarageDragMousePosOld.x;
            if (dx < -fMax)
            {
                dx = -fMax;
            }
            if (dx > fMax)
            {
                dx = fMax;
            }

            float dy = Input.mousePosition.y - mGarageDragMousePosOld.y;
            if (dy < -fMax)
            {
                dy = -fMax;
            }
            if (dy > fMax)
            {
                dy = fMax;
            }

            mGarageDragMousePosOld = Input.mousePosition;

            onGarageDrag(dx * fGarageDragMouseXfactor, dy * fGarageDragMouseYfactor);
        }
    }

    //--------------------------------------

    private int getElevationHighSideIndex(Vector3 pos_)
    {
        // Returns 0 or 1 only when the piece's elevation on pos_'s side exceeds its track
        // elevation by more than Defines.fFixElevationDeltaTest; otherwise -1.
        if (CarManager.pCarLoaded == null)
        {
            return -1;
        }

        WorldPiece wp = World.getPiece(CarManager.pCarLoaded.getClosestSegPointBodyIndex());

        if (wp == null)
        {
            return -1;
        }

        Vector3 toCamFlat =
            pos_
            -
            CarManager.pCarLoaded.getClosestSegPointBody();

        toCamFlat.y = 0;

        Vector3 carForward = CarManager.pCarLoaded.getCarDirNorm();
        carForward.y = 0;

        // With both vectors flat, cross.y = toCam.z * fwd.x - toCam.x * fwd.z; for heading (0,0,1)
        // and a camera at +x, the car's right, it is -1, so the right gives 0 and the left gives
        // 1.
        Vector3 cross = Vector3.Cross(toCamFlat, carForward);
        int nSide;
        if (cross.y < 0)
        {
            nSide = 0;
        }
        else
        {
            nSide = 1;
        }

        if ((wp.fMaxSideElevation[nSide] - wp.fMaxTrackElevation) > Defines.fFixElevationDeltaTest)
        {
            return nSide;
        }
        else
        {
            return -1;
        }
    }

    //--------------------------------------

    private void updateCameraBelowTrack()
    {
        // Used when isBelowTrackExplode is true, in place of the follow passes.
        Vector3 bodyPos = CarManager.pCarLoaded.getBodyCenter();
        Vector3 cur = gameCameraTransform.position;

        // Keeps the camera's own height and follows only the car's x and z.
        Vector3 look = new Vector3(
            bodyPos.x,
            cur.y,
            bodyPos.z);

        Vector3 pos = look + new Vector3(1f, -10f, 1f);

        // The first argument is the camera goal, so the camera eases toward the point over the
        // body at its current height and aims 10 below it, offset by 1 on x and z, all at 5% per
        // step.
        updateCameraSmoothly(look, pos, fSmoothFactorBelowTrack, fSmoothFactorBelowTrack, fSmoothFactorBelowTrack, fSmoothFactorBelowTrack);
    }

    //--------------------------------------

    private Vector3 getLookPointProjectionOnTrack(Vector3 p)
    {
        Vector3 seg0 = Vector3.zero;
        Vector3 seg1 = Vector3.zero;

        // Searches the middle line only from the car's closest index to 20 points ahead.
        int nBodyIndex = CarManager.pCarLoaded.getClosestSegPointBodyIndex();

        World.mMiddleDiscrete.getClosestSegment(ref seg0, ref seg1, p, nBodyIndex, nBodyIndex + 20);

        Vector3 segDir = seg1 - seg0;
        segDir.Normalize();
        // Projects onto the line through the segment without clamping to its ends; a zero-length
        // segment normalizes to zero and seg0 is returned.
        return seg0 + segDir * Vector3.Dot(p - seg0, segDir);
    }

    //--------------------------------------

    private void updateCameraPosAndLook(float smooth_factor_xz_min_, float smooth_factor_xz_max_, float smooth_factor_y_min_, float smooth_factor_y_max_)
    {
        float fSmooth_xz, fSmooth_y;

        Car car = CarManager.pCarLoaded;

        // Before the first start the larger initial factor is used.
        float fDistCarCamFactorActive = fDistCarCamFactor;
        if (!car.hasStartedAtLeastOnce())
        {
            // up cam
            fDistCarCamFactorActive = fDistCarCamFactorInitial;
        }

        float fSpeed01 = car.getRatioSpeedCurrentToMaxTop();

        Vector3 camPos;

        // mCamPos trails mCamPosTarget by 3% per step; all target passes act through this lag.
        Vector3 posSum = (mCamPosTarget - mCamPos) * fSmoothFactorPose;
        mCamPos += posSum;

        Vector3 carPos = car.getBodyCenter();

        // The offset is scaled, not added to: with factor 0.6 and zoom -0.07 it shrinks to 53% of
        // mCamPos.
        camPos =
            carPos
            +
            mCamPos
            * ((fDistCarCamFactorActive + fEffectZoom));

        // In Game and Demo min equals max, so speed has no effect and only death changes the
        // distance.
        float fCamLookFarCurrent =
            fCamLookFarMin
            + fSpeed01
            * (fCamLookFarMax - fCamLookFarMin);

        if (car.isDead())
        {
            fCamLookFarCurrent *= fRatioFarDeath;
        }

        Vector3 lookFarPos =
            carPos
            +
            car.getCarDirNorm()
            * fCamLookFarCurrent;

        Vector3 p_raw, p0;

        p_raw = lookFarPos;
        // The look-ahead point is projected onto the track's middle line.
        p0 = getLookPointProjectionOnTrack(p_raw);

        Vector3 lookPos;
        
        // fCamWobbleFactor is 0, so lookPos equals the projected point p0.
        lookPos =
            p0
            +
            (p_raw - p0)
            * fCamWobbleFactor;

        if (mCameraMode == Mode.Demo)
        {
            lookPos += new Vector3(0, fOffsetLookYDemo, 0);
        }

        // The tutorial offsets fade only once the pedal tutorial stops showing; below 0.01 they
        // are skipped.
        if (fTutorialPedalsOffsetScale > fTutorialPedalsScaleMin)
        {
            camPos += mTutorialPedalsOffset1 * fTutorialPedalsOffsetScale;
            lookPos += mTutorialPedalsOffset2 * fTutorialPedalsOffsetScale;

            if (!UIManager.pThis.moduleTutorials.bShowingPedals)
            {
                fTutorialPedalsOffsetScale *= fTutorialPedalsScaleDamping;
            }
        }

        // Screen-edge push from fixCarOutsideScreen, computed in the previous step.
        camPos += fFixCarOutsideOffset;

        // The min factors apply at rest and the max at top speed, 0.17 to 0.4 in Game.
        fSmooth_xz =
            smooth_factor_xz_min_
            +
            fSpeed01 * (smooth_factor_xz_max_ - smooth_factor_xz_min_);

        fSmooth_y =
            smooth_factor_y_min_
            +
            fSpeed01 * (smooth_factor_y_max_ - smooth_factor_y_min_);

        updateCameraSmoothly(camPos, lookPos, fSmooth_xz, fSmooth_y, fSmooth_xz, fSmooth_y);
    }

    //--------------------------------------

    private void updateCameraGarage(float radius_, float y_look_, float angle_y_)
    {
        float fDist;
        Vector3 lookPos, carPos;
        Transform garageCameraHelperTransform = gameCameraHelper.transform;

        carPos = CarManager.pCarLoaded.rigidbody.transform.position;
        // The car index selects per-car look offsets and radii from the 10-entry tables.
        int i = Profile.getLastCarLoaded();

        float garageOffset;

        if (bGarageDragDown)
        {
            garageOffset = mGarageOffsetPerCarZoomed[i];
        }
        else
        {
            bool bLocked = Profile.mItemCar[i].isLocked();
            if (bLocked)
            {
                garageOffset = mGarageOffsetPerCarLocked[i];
            }
            else
            {
                garageOffset = mGarageOffsetPerCarUnlocked[i];
            }
        }

        // Rotation is rebuilt from identity each step: yaw first, then pitch about the helper's
        // own x axis, negative so that forward tilts upward.
        garageCameraHelperTransform.rotation = Quaternion.identity;

        if (bGarageDragDown)
        {
            lookPos =
                carPos
                +
                new Vector3(0, y_look_ + garageOffset, 0);

            garageCameraHelperTransform.Rotate(0, fGarageAroundAngle, 0);
            garageCameraHelperTransform.Rotate(-fGarageDragMenuAngleY, 0, 0);

            fDist = fGarageMenuRadiusDragPerCar[i];
        }
        else
        {
            lookPos =
                carPos
                +
                new Vector3(0, y_look_ + garageOffset, 0);

            garageCameraHelperTransform.Rotate(0, fGarageAroundAngle, 0);
            garageCameraHelperTransform.Rotate(-angle_y_, 0, 0);

            fDist = radius_;

            // Auto-rotation runs only without a drag.
            fGarageAroundAngle += fGarageAroundAngleStep * fGarageAroundAngleSign * fGarageAroundRotateFactor;
        }

        // The camera goal lies on the helper's forward axis at fDist from the car, above and
        // around it.
        garageCameraHelperTransform.position =
            carPos
            +
            garageCameraHelperTransform.forward
            * fDist;

        updateCameraSmoothly(
            garageCameraHelperTransform.position,
            lookPos,
            fSmoothFactorGarage, fSmoothFactorGarage, fSmoothFactorGarage, fSmoothFactorGarage);
    }

    //--------------------------------

    private void updateMaintainCameraDistance()
    {
        // Runs when more than 0.01 s of game time has passed since the last check.
        if ((Time.time - fDistCarCamTimeFixLast) > fMaintainCameraDistanceEvery)
        {
            fDistCarCamTimeFixLast = Time.time;

            //XZ

            Vector3 norm = mCamPosTarget;
            norm.y = 0;
            // Radius error before normalizing: a horizontal length of 25 gives 30 - 25 = 5, and
            // the target moves 1 unit outward.
            float error = fDistCarCamWantedXZ - norm.magnitude;

            //Y
            float errorY = fDistCarCamWantedY - mCamPosTarget.y;

            // A zero horizontal target stays zero after Normalize, so no radial correction happens
            // then.
            norm.Normalize();
            
            mCamPosTarget += error * fDistCarCamXZ_K * norm;
            // Height closes 20% of its gap per check: from 22 toward 32 it rises by 2.
            mCamPosTarget.y += errorY * fDistCarCamY_K;
        }
    }

    //--------------------------------

    private Vector3 getCamPosInitial()
    {
        Vector3 north = new Vector3(0, 0, 1);
        // Vector3.Angle is unsigned, 0 to 180 degrees, and the initial pose is turned by it about
        // y.
        float fAngleCarToNorth = Vector3.Angle(CarManager.pCarLoaded.getCarDirNorm(), north);
        Vector3 camPos = Quaternion.Euler(0, fAngleCarToNorth, 0) * mCamPosTargetInitial[WorldProperties.nPoseInitialIndex];

        float fExtra = 0;

        // Height added over the rotated pose: 25 for level 5, 20 for the other levels 0 to 9, and
        // 0 for any other value.
        switch (Profile.getLastLevelLoaded())
        {
            case 0:
                {
                    fExtra = 20;
                    break;
                }
            case 1:
                {
                    fExtra = 20;
                    break;
                }
            case 2:
                {
                    fExtra = 20;
                    break;
                }
            case 3:
                {
                    fExtra = 20;
                    break;
                }
            case 4:
                {
                    fExtra = 20;
                    break;
                }
            case 5:
                {
                    fExtra = 25;
                    break;
                }
            case 6:
                {
                    fExtra = 20;
                    break;
                }
            case 7:
                {
                    fExtra = 20;
                    break;
                }
            case 8:
                {
                    fExtra = 20;
                    break;
                }
            case 9:
                {
                    fExtra = 20;
                    break;
                }
            default:
                {
                    break;
                }
        }

        camPos.y += fExtra;
        return camPos;
    }

    //------------------------------------

    private static float getSide()
    {
        // Positive when the camera lies to the car's right, negative to its left, scaled by the
        // flat distance.
        Car car = CarManager.pCarLoaded;

        Vector3 carToRightDir = Quaternion.Euler(0, 90, 0) * car.getCarDirNorm(); // like cross (partial)
        carToRightDir.y = 0;

        Vector3 carToCam = pThis.gameCameraTransform.position - car.getBodyCenter();
        carToCam.y = 0;

        return Vector3.Dot(carToCam, carToRightDir);
    }

    //------------------------------------

    private void updateKeepCameraOnTheSides()
    {
        Car car = CarManager.pCarLoaded;

        Vector3 camPosDir = mCamPosTarget;
        camPosDir.y = 0;

        camPosDir.Normalize();

        Vector3 carDir = car.getCarDirNorm();
        carDir.y = 0;
        carDir.Normalize();

        // Near 1 when the offset points ahead of the car, near -1 behind it, near 0 to one side.
        float dot = Vector3.Dot(camPosDir, carDir);
        float fPushToSide = Mathf.Abs(dot) - fKeepCamOnTheSidesDotLimit;
        // Past |dot| 0.5 the target is pushed toward the car's left when ahead and toward its
        // right when behind: at dot 0.8 by 0.3 × 1.7 = 0.51 units.
        if (fPushToSide > 0)
        {
            Vector3 toSide =
                Quaternion.Euler(0, 90, 0) * carDir;

            mCamPosTarget -=
                toSide
                * fPushToSide
                * KitUtil.getSign(dot)
                * fKeepCamOnTheSidesK;
        }

        // Outside demo, an offset not far enough behind is pulled 3 units back per step, while
        // updateMaintainCameraDistance keeps restoring the radius.
        if (!car.isDemo()
            && (dot > fKeepCamOnTheSidesPushBackDotLimit)
            )
        {
            mCamPosTarget -=
                (carDir * fKeepCamOnTheSidesPushBackK);
        }
    }

    //------------------------------------

    public void updateFixCameraBelowGround(int index_offset_)
    {
        // Skipped below speed 6.
        if (CarManager.pCarLoaded.getCurrentSpeed() < fFixCamBelowGroundMinSpeed)
        {
            return;
        }

        Vector3 v;
        int k;

        // Samples the middle line index_offset_ points from the car's closest index; FixedUpdate
        // checks +10 and -10.
        k = CarManager.pCarLoaded.getClosestSegPointBodyIndex() + index_offset_;
        v = World.mMiddleDiscrete.get(k);

        // check if current is lower, then dif is negative
        Vector3 posNow = gameCameraTransform.position;

        // Clearance shortfall: a camera at y 5 over track at y 0 gives 5 - 10 - 0 = -5, and the
        // target rises by 2.5.
        float dif = posNow.y - fFixCamBelowGroundMinDistance - v.y;

        if (dif < 0)
        {
            mCamPosTarget +=
                new Vector3(
                    0,
                    -dif * fFixCamBelowGroundFactor, // travel dif * k to up dir
                    0
                    );
        }
    }

    //------------------------------------

    public void Awake()
    {
        // Static handle read by getSide.
        pThis = this;
        pCamera.enabled = false; // hide it to avoid motion blur artifacts
    }

    //------------------------------------

    public void deblockCamera()
    {
        pCamera.enabled = true; // show it
        // bUpdateBlocked starts true, so until this runs every FixedUpdate returns at once.
        bUpdateBlocked = false;
        nFrames = 0; // for super effect stop
    }

    //------------------------------------

    public void initialize()
    {
        // Per-device values; must run before setMode(Game), which copies the factors and
        // look-ahead.
        if (Device.isRatio4_iPad())
        {
            // 1024 x 768
            KitDebugInfo.d("GameCamera.initialize: isRatio4_iPad");

            fCamLookFarGameMin = 19;
            fCamLookFarGameMax = 19;

            fDistCarCamWantedY = 26;

            fDistCarCamFactorGame = 0.6f * Defines.fDistCarCamFactorGame_iPad;
        }
        else if (Device.isRatio1_iPhone5())
        {
            //320 x 568
            KitDebugInfo.d("GameCamera.initialize: isRatio1_iPhone5");

            fCamLookFarGameMin = 25;
            fCamLookFarGameMax = 25;

            fDistCarCamWantedY = 30;

            fDistCarCamFactorGame = 0.62f * Defines.fDistCarCamFactorGame_iPhone5;
        }
        else
        {
            KitDebugInfo.d("GameCamera.initialize: else");

            fCamLookFarGameMin = 22;
            fCamLookFarGameMax = 22;

            fDistCarCamWantedY = 32;

            fDistCarCamFactorGame = 0.6f * Defines.fDistCarCamFactorGame_Else;
        }

        // 0.05 larger; used until the car first starts.
        fDistCarCamFactorGameInitial = fDistCarCamFactorGame + 0.05f;
        nFrames = 0;
    }

    //----------------------
    
    public void reset()
    {
        // Clears per-run effect state; the mode, smoothing ranges, orbit yaw, rotate factor and
        // mCamPos are left as they were.
        fEffectRollCamBySpeedAngle = 0f;
        fEffectRollCamBySpeedAngleTarget = 0f;

        nEffectRollCamBySpeedCounter = 0;

        fDistCarCamTimeFixLast = 0;

        bGarageDragDown = false;
        nGarageDragTouchCountOld = 0;
        fGarageDragMenuAngleY = 0;
        // The idle orbit turns in the positive direction until a drag sets the sign.
        fGarageAroundAngleSign = 1;

        bShake = false;

        fEffectZoomAccFramesPressed = 0;
        fEffectZoomBrakeFramesPressed = 0;
        fEffectZoom = 0;

        fFixElevationDeltaSmoothing = 0;
        // -1 means no high side.
        nFixHighElevationSideIndexCurrent = -1;

        fFixCarOutsideOffset = Vector3.zero;
        fFixCarOutsideFactor = 0;
        fFixCarOutsideFactorTarget = 0;

        fFixHighElevationCheckLastTime = -fFixHighElevationCheckNotMoreOftenThan; // make it LOWER to FORCE immediate call
        bModulateTrackFixCameraHighChance = false;

        
        // isRatio4_iPad screens get the small offsets, isRatio1_iPhone5 the big ones, others
        // medium.
        if (Device.isRatio4_iPad())
        {
            mTutorialPedalsOffset1 = mTutorialPedalsOffset1Small;
            mTutorialPedalsOffset2 = mTutorialPedalsOffset2Small;
        }
        else
        if (Device.isRatio1_iPhone5())
        {
            mTutorialPedalsOffset1 = mTutorialPedalsOffset1Big;
            mTutorialPedalsOffset2 = mTutorialPedalsOffset2Big;
        }
        else
        {
            mTutorialPedalsOffset1 = mTutorialPedalsOffset1Medium;
            mTutorialPedalsOffset2 = mTutorialPedalsOffset2Medium;
        }

        // Full weight; the offsets fade once pedals stop showing.
        fTutorialPedalsOffsetScale = 1;
    }

    //--------------------------------

    public void setModulateTrackFixCameraHighChance(bool on_)
    {
        bModulateTrackFixCameraHighChance = on_;
    }

    //-------------------------------------

    public void shake(float ratio_)
    {
        // duration from 0.3 to 0.7
        fShakeDuration = 0.3f + ratio_ * (0.7f - 0.3f);

        // ratio_ 0 gives 0.3 s at 0.25 per axis, 1 gives 0.7 s at 0.45, 0.5 gives 0.5 s at 0.35;
        // it is not clamped, and a new call restarts the fade.
        fShakeAmountInitial = fShakeAmountMin + ratio_ * (fShakeAmountMax - fShakeAmountMin);

        bShake = true;

        fShakeTime = Time.time;
    }

    //--------------------------------

    public void setGarageRotateFactorNormal()
    {
        // With step 0.12 this turns the idle orbit 0.084 degrees per step.
        fGarageAroundRotateFactor = 0.7f;
    }

    public void setGarageRotateFactorSlow()
    {
        // 0.024 degrees per step.
        fGarageAroundRotateFactor = 0.2f;
    }

    //----------------------
    
    public void setMode(GameCamera.Mode mode_, bool bypass_same_mode_test_, int after_frames_)
    {
        // Same-mode requests are dropped unless bypassed; a delayed request is tested again when
        // it arrives unless bypass was set.
        if (!bypass_same_mode_test_ && (mCameraMode == mode_))
        {
            return;
        }

        mChangeCameraModeMode = mode_;
        bChangeCameraModeBypass = bypass_same_mode_test_;
        nChangeCameraModeAfterFrames = after_frames_;

        // Delayed requests only record the mode; Update counts down and calls back with 0 frames,
        // and a later request overwrites a pending one.
        if (nChangeCameraModeAfterFrames > 0)
        {
            return;
        }

        mCameraMode = mode_;

        if (mode_ == Mode.Garage)
        {
            Vector3 bodyPos = CarManager.pCarLoaded.getBodyCenter();
            float fSmoothFactorSnap = 1f;
            Vector3 carDirNorm = CarManager.pCarLoaded.getCarDirNorm();

            // Snaps with factor 1 to 2 up and 6 behind the car, looking 2 below the body, so the
            // garage orbit eases in from there.
            Vector3 pos = bodyPos + new Vector3(0, 2, 0) - carDirNorm * 6f;
            Vector3 lookPos = bodyPos + new Vector3(0, -2, 0);

            updateCameraSmoothly(pos, lookPos, fSmoothFactorSnap, fSmoothFactorSnap, fSmoothFactorSnap, fSmoothFactorSnap);

            mCamPosTarget = CarManager.pCarLoaded.getBodyCenter();
            fGarageAroundAngle = 0f;
        }
        else
        if (mode_ == Mode.Demo)
        {
            // Demo uses fixed values for distance, smoothing and look-ahead.
            fDistCarCamFactor = fDistCarCamFactorDemo;
            fDistCarCamFactorInitial = fDistCarCamFactorDemo;

            fSmoothFactorXZMin = fSmoothFactorXZMax = fSmoothFactorDemo;
            fSmoothFactorYMin = fSmoothFactorYMax = fSmoothFactorDemo;

            fCamLookFarMin = fCamLookFarDemo;
            fCamLookFarMax = fCamLookFarDemo;

            // mCamPos is not reset here, so the demo view eases from its previous offset toward
            // the initial pose.
            mCamPosTarget = getCamPosInitial();

            Vector3 bodyPos = CarManager.pCarLoaded.getBodyCenter();
            float fSmoothFactorSnap = 1f;
            Vector3 carDirNorm = CarManager.pCarLoaded.getCarDirNorm();
            // Snaps to 14 up and 12 ahead of the car, looking at the body.
            Vector3 pos = bodyPos + new Vector3(0, 14, 0) + carDirNorm * 12;
            updateCameraSmoothly(pos, bodyPos, fSmoothFactorSnap, fSmoothFactorSnap, fSmoothFactorSnap, fSmoothFactorSnap);
        }
        else
        if (mode_ == Mode.Game)
        {
            // Copies the per-device values from initialize.
            fDistCarCamFactor = fDistCarCamFactorGame;
            fDistCarCamFactorInitial = fDistCarCamFactorGameInitial;

            //let smooth factor be high

            fSmoothFactorXZMin = fSmoothFactorGameXZMin;
            fSmoothFactorXZMax = fSmoothFactorGameXZMax;

            fSmoothFactorYMin = fSmoothFactorGameYMin;
            fSmoothFactorYMax = fSmoothFactorGameYMax;

            fCamLookFarMin = fCamLookFarGameMin;
            fCamLookFarMax = fCamLookFarGameMax;

            mCamPosTarget = getCamPosInitial();

            // After the pedal tutorial has been shown, mCamPos starts at a quarter of the target
            // and eases out; otherwise it starts at the target.
            if (Profile.nTutorialShownPedals > 0)
            {
                mCamPos = Vector3.Lerp(Vector3.zero, mCamPosTarget, 0.25f); // small camera - otherwise too heavy
            }
            else
            {
                mCamPos = mCamPosTarget; // high camera
            }

            // Factors of 1 snap camera and look point to their goals at once.
            updateCameraPosAndLook(1f, 1f, 1f, 1f); // high smooth, update now
        }
    }

    //-----------------------------------

    public GameCamera.Mode getCameraMode()
    {
        return mCameraMode;
    }

    //------------------------------------

    public void Update()
    {
        // The countdown runs in Update, once per rendered frame, so the delay counts frames rather
        // than physics steps.
        if (nChangeCameraModeAfterFrames > 0)
        {
            nChangeCameraModeAfterFrames--;
            if (nChangeCameraModeAfterFrames == 0)
            {
                setMode(mChangeCameraModeMode, bChangeCameraModeBypass, 0);
            }
        }
    }

    //------------------------------------

    public void FixedUpdate()
    {
        // Each guard returns before any state changes.
        if (bUpdateBlocked)
        {
            return;
        }

        if (CarManager.pCarLoaded == null)
        {
            return;
        }

        if (World.isEmptyDiscrete())
        {
            return;
        }

        if (mCameraMode == Mode.None)
        {
            return;
        }

        nFrames++;

        // Shake offsets the transform first, so this step's easing acts on the shaken position.
        updateShake();

        if (mCameraMode == Mode.Game)
        {
            updateZoom();
        }

        // Garage handles input and orbit, then returns; none of the follow passes run.
        if (mCameraMode == Mode.Garage)
        {
            processGarageDragView();
            updateCameraGarage(fGarageAroundRadiusPerCar[Profile.getLastCarLoaded()], fGarageAroundYLook, fGarageAroundAngleY);
            return;
        }

        if (CarManager.pCarLoaded.isBelowTrackExplode())
        {
            updateCameraBelowTrack();
        }
        else
        {
            // The elevation fix rewrites the target before this step's placement; the ground,
            // distance, side and screen passes after it change mCamPosTarget and the offset for
            // the next step.
            updateFixHighElevation();

            updateCameraPosAndLook(fSmoothFactorXZMin, fSmoothFactorXZMax, fSmoothFactorYMin, fSmoothFactorYMax);

            // Both checks can raise the target in the same step.
            updateFixCameraBelowGround(nFixCamBelowGroundIndexOffset);
            updateFixCameraBelowGround(-nFixCamBelowGroundIndexOffset);

            updateMaintainCameraDistance();

            updateKeepCameraOnTheSides();

            fixCarOutsideScreen();

            //--------

            nEffectRollCamBySpeedCounter++;
            // Every 6th physics step picks a new random roll target from -1.4 up to 1.4 (randFloat
            // takes a minimum and a range); updateCameraSmoothly eases toward it at 0.15 per step
            // and scales it by speed ratio.
            if (nEffectRollCamBySpeedCounter % nEffectRollCamBySpeedCounterMax == 0)
            {
                fEffectRollCamBySpeedAngleTarget = KitRand.randFloat(-fEffectRollCamBySpeedRange, fEffectRollCamBySpeedRange * 2f);
            }
        }
    }

}
