/*
 * Holds UI timing, easing and layout values, some fixed and some set per device aspect ratio by
 * initialize(). initialize() must run before anything reads the scale and offset fields, because
 * those have no initializer and stay 0 until then. Helpers derive the fuel bar widths for the
 * current device and the tutorial display times, which shrink to 0.1 s when short tutorials are on
 * for debugging.
 */
using UnityEngine;

public class UIDefines
{
    public const float fCameraShakeDurationMin = 0.3f;
    public const float fCameraShakeDurationMax = 0.7f;
    public const float fDelayDisableCarLevels = 0.6f;

    /// <summary>
    /// Set only by initialize(); each reads 0 before that runs.
    /// </summary>
    public static float fScaleCurrencyButton;
    public static float fScaleTitleNormal = 1f;
    public static float fScaleTitleSmaller = 0.8f;
    public static float fScaleResultPlayButton;
    public static float fScaleResultInfoArea;
    public static float fScaleGameTitle1;
    public static float fScaleGameTitle2;
    public static float fScaleProgress;
    public static float fDeltaYResultInfoArea;
    public static float fDeltaYProgressResult;
    public static float fDeltaYProgressRest;
    public static float fDeltaYGameTitleResult;
    public static float fDeltaYGameTitleRest;

    public static float fDurationPopupAchievement = 3;
    public static float fDurationPopupAdReward = 4;

    public static float fFakeFuelMinPossible = 100;
    public static float fFakeFuelMaxPossible = 240;

    public static float fHUDDurationFuelUp = 1.5f;
    public static float fHUDDurationCoinsMin = 0.8f;
    public static float fHUDDurationCoinsMax = 1.5f;
    public static float fHUDDurationFuelFlash = 0.175f;
    public static Vector3 mHUDScalePedalOn = new Vector3(0.9f, 0.9f, 1.0f);
    public static Vector3 mHUDScalePedalOff = new Vector3(1.0f, 1.0f, 1.0f);
    public static float fHUDPedalPushFactor = 0.2f;

    private static float fTutorialDurationPedalsFirstTime = 7; // Too long = confusing. Too short = user doesn't see it.
    private static float fTutorialDurationPedals = 1.8f; // Only display when DebugInfo.bShortTutorials = false
    private static float fTutorialDurationCup = 4; // Too long = confusing. Too short = user doesn't see it.

    public static float fResultIncrementDuration = 2f;

    public static LeanTweenType mCoinIncrementEase = LeanTweenType.linear;

    public static float fCurrencyDurationIncrementGeneric = 2f;

    public static float fDamageFlashDurationHealthHardMin = +1.5f;
    public static float fDamageFlashDurationHealthHardMax = +3f;
    public static float fDamageFlashDurationHealthSoftMin = +0.4f;
    public static float fDamageFlashDurationHealthSoftMax = +0.8f;
    public static LeanTweenType mDamageFlashEaseTypeHealth = LeanTweenType.easeInOutQuad;

    public static float fHUDDurationCup = 4f;
    public static float fHUDDurationNewBest = 2.5f;

    /// <summary>
    /// Five delay values in seconds, one per array entry.
    /// </summary>
    public static float[] mDeathModeDelayDurations = new float[] { 0.01f, 0.5f, 3.6f, 2.8f, 0.01f };

    public static Vector3 mMinimapOffset = new Vector3(0f, 12f, 0f);
    public static float fMinimapThicken = 1f;
    public static bool bMinimapThicken = true;

    public static void initialize()
    {
        // Neutral defaults first, so a device matching no ratio check keeps a scale of 1 and no
        // offset.
        fScaleCurrencyButton = 1;
        fScaleResultPlayButton = 1;
        fScaleResultInfoArea = 1f;
        fScaleGameTitle1 = 1;
        fScaleGameTitle2 = 1;
        fScaleProgress = 1f;

        fDeltaYGameTitleResult = 0f;
        fDeltaYGameTitleRest = 0f;

        fDeltaYProgressResult = 0f;
        fDeltaYProgressRest = 0f;

        fDeltaYResultInfoArea = 0;

        // Only the first matching ratio check applies. The iPhone 5 branch changes scales only, so
        // its offsets stay 0.
        if (Device.isRatio1_iPhone5())
        {
            fScaleCurrencyButton = 1f;
            fScaleResultPlayButton = 0.93f;
            fScaleResultInfoArea = 1.0f;
            fScaleGameTitle1 = 1.05f; // large
            fScaleGameTitle2 = 1.09f; // large
            fScaleProgress = 1;
        }
        else if (Device.isRatio2_GS2())
        {
            fScaleCurrencyButton = 1.0f;
            fScaleResultPlayButton = 0.8919494f;
            fScaleResultInfoArea = 0.9327766f;
            fScaleGameTitle1 = 0.9558579f; // large
            fScaleGameTitle2 = 0.9558579f; // large
            fScaleProgress = 1.06f;

            fDeltaYGameTitleResult = 0f;
            fDeltaYGameTitleRest = 4f;

            fDeltaYProgressResult = 0f;
            fDeltaYProgressRest = 4f;
        }
        else if (Device.isRatio3_iPhone4())
        {
            fScaleCurrencyButton = 0.9f;
            fScaleResultPlayButton = 0.79f;
            fScaleResultInfoArea = 0.87f;
            fScaleGameTitle1 = 0.86f; // large
            fScaleGameTitle2 = 0.86f; // large
            fScaleProgress = 1;

            fDeltaYGameTitleResult = 12;
            fDeltaYGameTitleRest = 10.1f;

            fDeltaYProgressResult = 25;
            fDeltaYProgressRest = 22.9f;

            fDeltaYResultInfoArea = 36;
        }
        else if (Device.isRatio4_iPad())
        {
            fScaleCurrencyButton = 0.89f;
            fScaleResultPlayButton = 0.7802944f;
            fScaleResultInfoArea = 0.79f;
            fScaleGameTitle1 = 0.72f; // whole
            fScaleGameTitle2 = 0.7518017f;  // current && menu
            fScaleProgress = 0.9017158f;

            fDeltaYGameTitleResult = -12;
            fDeltaYGameTitleRest = 17.8f;

            fDeltaYProgressResult = 15.8f;
            fDeltaYProgressRest = 45.6f;

            fDeltaYResultInfoArea = 40;
        }
    }

    public static float getFuelBarWidthMin()
    {
        // Scales the device's maximum width by the fuel min/max ratio, plus 25%. For example, if
        // the fuel maximum is twice the minimum, the iPad gives 1.25 × 600 / 2 = 375.
        return 1.25f * getFuelBarWidthMax() / (Defines.fFuelMaxPossible / Defines.fFuelMinPossible);
    }

    public static float getFuelBarWidthMax()
    {
        // Devices matching neither check use 700.
        if (Device.isRatio1_iPhone5())
        {
            return 900;
        }
        else if (Device.isRatio4_iPad())
        {
            return 600;
        }
        else
        {
            return 700;
        }
    }

    public static float getDurationShowCup()
    {
        if (DebugInfo.bShortTutorials)
        {
            return 0.1f;
        }

        return fTutorialDurationCup;

    }

    public static float getDurationShowPedals(int times_shown_)
    {
        if (DebugInfo.bShortTutorials)
        {
            return 0.1f;
        }

        // The first showing lasts 7 s and later ones last 1.8 s.
        if (times_shown_ == 0)
        {
            return fTutorialDurationPedalsFirstTime;
        }

        return fTutorialDurationPedals;
    }
}
