/*
 * Drives the boot splash through a timed state machine run from FixedUpdate. Awake fixes the
 * screen resolution, publishes the instance in pThis and loads splash delay clips according to CPU
 * core count. Start places the LED objects and starts the clock. Then the splash fades out over
 * half a second, level 1 is loaded additively, three more seconds pass, and
 * GameManager.onBooterFinished is called once. destroyAll later tears the booter down through the
 * static reference.
 */
using UnityEngine;


public class Booter : MonoBehaviour {
    
    #region data
    
    private const float fWaitBeforeLoadingLevelMax = 0.5f;
    private const float fDisplaySplashMax = 3.0f;
    
    /// <summary>
    /// Set in Awake and cleared in destroyAll; destroyAll returns early while it is null.
    /// </summary>
    public static Booter pThis = null;
    
    /// <summary>
    /// Advances None, WaitBeforeLoadingLevel, DisplaySplash, WaitFinish, then back to None, where
    /// it stays.
    /// </summary>
    private enum State {
        None,
        WaitBeforeLoadingLevel,
        DisplaySplash,
        WaitFinish
    }
    
    public GameObject splash = null;
    public GameObject ledOn = null;
    public GameObject ledOff = null;
    public Camera booterCamera = null;
    public Renderer splashRenderer = null;
    
    private AudioClip delayDefault = null;
    private AudioClip delay1 = null;
    private AudioClip delay2 = null;
    
    private State mState;
    private float fTimeReference;
    
    #endregion
    
    
    #region static
    
    /// <summary>
    /// More than four cores gives 2, three or four gives 1, two or fewer gives 0; for example 4
    /// cores loads one extra clip.
    /// </summary>
    private static int getDelayFilesToLoad() {
        int iCores = SystemInfo.processorCount;
        if(iCores>4)
            return 2;
        else
        if(iCores>2)
            return 1;
        else
            return 0;
    }
    
    #endregion
    
    
    #region methods
    
    /// <summary>
    /// The default clip is loaded whatever the count; files_ adds clip 1, or clips 1 and 2.
    /// </summary>
    private void delaySplash(int files_) {
        delayDefault = (AudioClip)Resources.Load("Sounds/delay splash default", typeof(AudioClip));
        
        if(files_==2) {
            delay1 = (AudioClip)Resources.Load("Sounds/delay splash 1", typeof(AudioClip));
            delay2 = (AudioClip)Resources.Load("Sounds/delay splash 2", typeof(AudioClip));
        } else
        if(files_==1) {
            delay1 = (AudioClip)Resources.Load("Sounds/delay splash 1", typeof(AudioClip));
        }
        
    }
    
    #endregion
    
    
    #region unity
    public void Awake(){
        KitDebugInfo.d("Booter.Awake");
        
        int iW=0,iH=0;
        Device.getResolution(ref iW, ref iH);
        Device.forceResolution(iW,iH, true, ref iW, ref iH, "Booter.Awake");
        
        pThis = this;
        
        delaySplash( getDelayFilesToLoad() );
        
        fTimeReference = 0.0f;
        mState = State.None;
    }
    
    public void Start(){
        KitDebugInfo.d("Booter.Start");
        
        if( ledOn != null && ledOff != null ) {
            // Both LEDs share one point at the viewport's bottom-left corner, 130 units in front
            // of the booter camera.
            Vector3 ledPosition = booterCamera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, 130.0f));
            ledOn.transform.position = ledPosition;
            ledOff.transform.position = ledPosition;
        }
        
        // Elapsed time in every timed state is measured from fTimeReference, so it must be set
        // before the state changes.
        fTimeReference = Time.time;
        mState = State.WaitBeforeLoadingLevel;
    }
    
    public static void destroyAll() {
        if(pThis==null)
            return;
        
        // The camera is disabled before the object is destroyed; pThis is cleared afterwards so
        // later calls do nothing.
        pThis.booterCamera.enabled = false;
        
        pThis.delayDefault = null;
        pThis.delay1 = null;
        pThis.delay2 = null;
        
        pThis.splashRenderer = null;
        Destroy(pThis.gameObject);
        
        pThis = null;
    }
    
    private void flashLed() {
        if(ledOn!=null && ledOff!=null) {
            // Shows the on LED when randChance returns below 60, otherwise the off LED, flickering
            // every fixed step.
            bool bState = KitRand.randChance() < 60.0f;
            ledOn.SetActive(bState);
            ledOff.SetActive(!bState);
        }
    }
    
    public void FixedUpdate() {
        if(mState==State.WaitBeforeLoadingLevel) {
            if(splashRenderer!=null && splashRenderer.material) {
                // Alpha falls linearly from 1 to 0; at 0.25 s elapsed it is 1 - 0.25/0.5 = 0.5,
                // and the checks below clamp it.
                float alpha = 1.0f - ((Time.time-fTimeReference) / fWaitBeforeLoadingLevelMax);
                if(alpha<0.0f)
                    alpha = 0.0f;
                if(alpha>1.0f)
                    alpha = 1.0f;
                splashRenderer.material.color = new Color(1, 1, 1, alpha);
            }
            
            if( Time.time-fTimeReference > fWaitBeforeLoadingLevelMax ) {
                KitDebugInfo.d("Booter.FixedUpdate: set State=DisplaySplash");
                // The clock is reset so the three-second display is counted from the start of
                // loading.
                fTimeReference = Time.time;
                mState = State.DisplaySplash;
                Application.LoadLevelAdditiveAsync(1);
            }
        } else
        if(mState==State.DisplaySplash) {
            if( Time.time-fTimeReference > fDisplaySplashMax ) {
                KitDebugInfo.d("Booter.FixedUpdate: set State=WaitFinish");
                mState = State.WaitFinish;
            }
        } else
        if(mState==State.WaitFinish) {
            KitDebugInfo.d("Booter.FixedUpdate: set State=None");
            mState = State.None;
            GameManager.onBooterFinished();
        }
        
        
        
        // Runs on every fixed step, in every state, None included.
        flashLed();
    }
    #endregion
}
