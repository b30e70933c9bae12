using UnityEngine;

/// <summary>
/// Picks a detail preset from the device class, then steps the prop chance factors between High,
/// Mid and Low based on the measured frame rate.
/// </summary>
public class GraphicsSettings
{
    //FPS monitor
    private const float fTimeEvaluateMax = 4.0f;
    private const int nFPSLimit1 = 30; //Device must have this FPS minimum to have props
    /// <summary>
    /// Between 30 and 35 fps nothing changes. The gap keeps the level from flipping back and forth
    /// on every check.
    /// </summary>
    private const int nFPSLimit2 = 35; //Device must have at least this FPS to raise props to high mode

    public static int nWorldPieces            = 0;
    public static int nLengthCar1FrontGame    = 0;
    public static int nWorldEnablePieceMinDistance = 0;
    public static int nWorldPieceLength       = 0;
    public static float fChancePropsHighFactor   = 0;
    public static float fChancePropsNormalFactor = 0;
    public static float fChancePropsLowFactor    = 0;
    public static float fChancePropsZeroFactor   = 0;
    public static float fChancePropsMax          = 0;

    private static float fTimeEvaluate = 0;
    public static Device.Performance mPropsChance = Device.Performance.High;

    private static void enableAntialising(bool enabled_)
    {
        if (enabled_)
        {
            QualitySettings.antiAliasing = 2;
        }
        else
        {
            QualitySettings.antiAliasing = 0;
        }
    }

    public static void initialize()
    {
        KitDebugInfo.d("GraphicsSettings.initialize");

        //>Start Settings based on device
        Device.PostProcessing post_processing = Device.PostProcessing.Yes;
        Device.Performance device_performance = Device.Performance.High;
        Device.getDeviceType(out device_performance, out post_processing);
        bool use_post_processing = (post_processing == Device.PostProcessing.Yes);

        if (device_performance == Device.Performance.High)
        {
            setGameSettingsHigh(use_post_processing);
        }
        else if (device_performance == Device.Performance.Mid)
        {
            setGameSettingsMid(use_post_processing);
        }
        else
        {
            setGameSettingsLow(use_post_processing);
        }
        // Starts at the device preset, whose prop factors were just set, so the checks step from there.
        mPropsChance = device_performance;
    }

    public static void setGameSettingsHigh(bool post_processing_)
    {
        KitDebugInfo.d("GraphicsSettings.setGameSettingsHigh: bool post_processing_=" + post_processing_);

        nWorldPieces                  = 4;
        nLengthCar1FrontGame          = 85; //No changes here (75 track pieces, 10 over track edge)
        nWorldEnablePieceMinDistance  = 80;
        nWorldPieceLength             = 35;
        fChancePropsHighFactor        = 90.0f;
        fChancePropsNormalFactor      = 1.0f;
        fChancePropsLowFactor         = 0.15f;
        fChancePropsZeroFactor        = 0.00f;
        fChancePropsMax               = 90.0f;

        GameCamera.pThis.pCamera.farClipPlane = 600; //110; //200 (this reduces shaking)
        
        PluginAmplifyColor.enableEffect(post_processing_);

        enableAntialising(false);
    }

    public static void setGameSettingsMid(bool post_processing_)
    {
        KitDebugInfo.d("GraphicsSettings.setGameSettingsMid: post_processing_=" + post_processing_);

        nWorldPieces                  = 3; //4; //3; //2  //129m sure, ok but we get white zone and not a lot of anti-aliasing
        nLengthCar1FrontGame          = 44; //64; //>=64 is for pieces 2* (pieces of 63m - 3 pieces will all have to be 2* length) //Average Car1 front zone visible. Also used by 2*nWorldPieces as min distance so that car isn't or isn't never outside the world
        nWorldEnablePieceMinDistance  = 39;
        nWorldPieceLength             = 27; //Safe zone between end of road and near clip is 100 - 52 + 20 = 68m
        fChancePropsHighFactor        = 66.0f;
        fChancePropsNormalFactor      = 0.5f;
        fChancePropsLowFactor         = 0.1125f;
        fChancePropsZeroFactor        = 0.00f;
        fChancePropsMax               = 66.0f;

        GameCamera.pThis.pCamera.farClipPlane = 220; //120; //200 (this reduces shaking)
        
        PluginAmplifyColor.enableEffect(post_processing_);

        enableAntialising(false);
    }

    public static void setGameSettingsLow(bool post_processing_)
    {
        KitDebugInfo.d("GraphicsSettings.setGameSettingsLow: post_processing_=" + post_processing_);

        nWorldPieces                  = 3; //4; //3; //2  //129m sure, ok but we get white zone and not a lot of anti-aliasing
        nLengthCar1FrontGame          = 44; //64; //>=64 is for pieces 2* (pieces of 63m - 3 pieces will all have to be 2* length) //Average Car1 front zone visible. Also used by 2*nWorldPieces as min distance so that car isn't or isn't never outside the world
        nWorldEnablePieceMinDistance  = 39;
        nWorldPieceLength             = 25; //Safe zone between end of road and near clip is 100 - 52 + 20 = 68m
        fChancePropsHighFactor        = 50.0f;
        fChancePropsNormalFactor      = 0.33f;
        fChancePropsLowFactor         = 0.075f;
        fChancePropsZeroFactor        = 0.00f;
        fChancePropsMax               = 50.0f;

        GameCamera.pThis.pCamera.farClipPlane = 200; //120; //200 (this reduces shaking)
        
        PluginAmplifyColor.enableEffect(post_processing_);
        
        enableAntialising(false);
    }

    /// <summary>
    /// The changeProps* methods change only the prop factors. Piece counts and clip planes stay at
    /// the device preset.
    /// </summary>
    public static void changePropsHigh()
    {
        fChancePropsHighFactor        = 90.0f;
        fChancePropsNormalFactor      = 1.0f;
        fChancePropsLowFactor         = 0.15f;
        fChancePropsZeroFactor        = 0.00f;
        fChancePropsMax               = 90.0f;
    }

    public static void changePropsMid()
    {
        fChancePropsHighFactor        = 66.0f;
        fChancePropsNormalFactor      = 0.5f;
        fChancePropsLowFactor         = 0.1125f;
        fChancePropsZeroFactor        = 0.00f;
        fChancePropsMax               = 66.0f;
    }

    public static void changePropsLow()
    {
        fChancePropsHighFactor        = 50.0f;
        fChancePropsNormalFactor      = 0.33f;
        fChancePropsLowFactor         = 0.075f;
        fChancePropsZeroFactor        = 0.00f;
        fChancePropsMax               = 50.0f;
    }

    public static void reset()
    {
        fTimeEvaluate = Time.time;
    }

    public static void update()
    {
        // Time.time only advances while time scale is above 0, so a paused game is never
        // evaluated.
        if ((Time.time - fTimeEvaluate) > fTimeEvaluateMax)
        {
            fTimeEvaluate = Time.time;
            int fps = DebugFPS.getFPS();

            // Each check moves at most one step. From High it takes two checks below 30 fps, about
            // 8 seconds, to reach Low.
            if (fps < nFPSLimit1)
            {
                if (mPropsChance == Device.Performance.High)
                {
                    mPropsChance = Device.Performance.Mid;
                    changePropsMid();
                }
                else if (mPropsChance == Device.Performance.Mid)
                {
                    mPropsChance = Device.Performance.Low;
                    changePropsLow();
                }
            }
            else if (fps > nFPSLimit2)
            {
                if (mPropsChance == Device.Performance.Low)
                {
                    mPropsChance = Device.Performance.Mid;
                    changePropsMid();
                }
                else if (mPropsChance == Device.Performance.Mid)
                {
                    mPropsChance = Device.Performance.High;
                    changePropsHigh();
                }
            }
        }
    }
}
