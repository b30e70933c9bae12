/*
 * Runs the car colour customisation screen, with two sliders that each pick a colour for the
 * loaded car and a cost for every colour that differs from the saved one. reset() must run first
 * to load the car, its index and the saved slider ratios. After that, each slider change updates
 * the preview and calls updateStatus, which prices the changes and shows or hides the cancel
 * button. onApply charges the price and saves both ratios to the profile. onCancel restores the
 * saved colours and returns to the garage.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICustomizeOpen : UIBaseModule
{
    /// <summary>
    /// Sliders run from 0 to 999, but the profile stores a ratio from 0 to 1, so the exact range
    /// only matters inside getSliderRatio and setSliderRatio.
    /// </summary>
    public const int nSliderValueMin = 0;
    public const int nSliderValueMax = 999;

    public Slider sliderColor1;
    public Slider sliderColor2;
    public Text cancelText;
    public Text infoText;
    public Image handle1;
    public Image handle2;
    public RectTransform colorContainer1;
    public RectTransform colorContainer2;
    public RectTransform colorsContainer;
    public RectTransform colorsAnchor1;
    public RectTransform colorsAnchor2;
    public GameObject buttonCancel;
    /// <summary>
    /// The coin cost of the pending change, recomputed by updateStatus and set back to 0 by reset.
    /// </summary>
    private int nPrice = 0;
    /// <summary>
    /// Starts at 0 until reset() reads the last loaded car. Methods that index per-car tables
    /// return early on -1.
    /// </summary>
    private int nCarIndex = 0;
    private Car pCar;

    private float[] fRatioChangedReference = new float[2];
    /// <summary>
    /// The two preview colours, kept as a pair so that changing one slider reapplies the other
    /// colour unchanged.
    /// </summary>
    private Color[] mColorsTemporary = new Color[] { Color.white, Color.white };

    public override void initialize()
    {
        KitUtil.enhance(cancelText.gameObject, false, false, false, UIManager.pThis.mColorText4, true, 1);
        KitUtil.enhance(infoText.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1);

        sliderColor1.minValue = nSliderValueMin;
        sliderColor1.maxValue = nSliderValueMax;

        sliderColor2.minValue = nSliderValueMin;
        sliderColor2.maxValue = nSliderValueMax;

        // The colour strip width depends on the device aspect ratio, and the first matching check
        // wins.
        float fWidthRequired = 0;
        if (Device.isRatio1_iPhone5())
        {
            fWidthRequired = 1050;
        }
        else if (Device.isRatio4_iPad())
        {
            fWidthRequired = 770;
        }
        else
        {
            fWidthRequired = 860;
        }

        // Only the width is replaced; each container keeps its current height.
        colorContainer1.sizeDelta = new Vector2(fWidthRequired, colorContainer1.rect.height);
        colorContainer2.sizeDelta = new Vector2(fWidthRequired, colorContainer2.rect.height);

        if (Device.isRatio4_iPad())
        {
            colorsContainer.position = colorsAnchor1.position;
        }
        else
        {
            colorsContainer.position = colorsAnchor2.position;
        }
    }

    private float getSliderRatio(Slider slider_)
    {
        return KitUtil.get01(slider_.minValue, slider_.maxValue, slider_.value);
    }

    private void setSliderRatio(Slider slider_, float ratio_)
    {
        // Maps a 0..1 ratio linearly onto the slider range, so with 0..999 a ratio of 0.5 gives
        // 499.5.
        slider_.value = slider_.minValue + (ratio_ * (slider_.maxValue - slider_.minValue));
    }

    private bool sliderValueChanged(Slider slider_, int color_index_)
    {
        // Compares against the ratio saved in the profile, so a slider moved away and back to its
        // saved value costs nothing.
        float ratio_reference = Profile.getCarCustomColorSliderRatio(nCarIndex, color_index_);
        float difference = Mathf.Abs(ratio_reference - getSliderRatio(slider_));
        // The tolerance absorbs float round-trip error. One unit on the 0..999 slider moves the
        // ratio by about 0.001, well above it.
        return difference > 0.0001f;
    }

    private void updateInfo()
    {
        // The "tap to choose" hint shows only while neither colour has been picked, meaning both
        // handles are hidden.
        infoText.enabled = ((handle1.enabled == false) && (handle2.enabled == false));
    }

    private void updateStatus()
    {
        if (nCarIndex == -1)
        {
            return;
        }

        nPrice = 0;
        // Each changed colour costs the same per-car price, so if that price is 100, changing both
        // colours gives 200.
        int nPriceColor = Prices.mCarCustomizeChangeColor[nCarIndex];
        // A hidden handle means that colour was never picked here, so it is not charged even if
        // its slider value differs.
        if (handle1.enabled && sliderValueChanged(sliderColor1, 0))
        {
            nPrice += nPriceColor;
        }

        if (handle2.enabled && sliderValueChanged(sliderColor2, 1))
        {
            nPrice += nPriceColor;
        }

        // Passes the current total to the play module, where 0 clears the apply mode.
        UIManager.pThis.modulePlay.setModeApplyCarCustomize(nPrice);
        updateInfo();

        // Cancel is offered only when there is something to pay for.
        buttonCancel.SetActive(nPrice > 0);
    }

    public void onReset()
    {
    }

    public void onCancel()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        SoundManager.onButton1();

        // Reapplies the colours stored in the profile, which discards the preview without saving
        // anything.
        CarCustomize.applyColorsFromUserProfile(pCar, nCarIndex);
        PluginFlurry.logCustomizeClosed(false);
        UIManager.pThis.modulePlay.setModeApplyCarCustomize(0);
        UIManager.pThis.showScreenGarage();
    }

    public override void updateUI()
    {
        base.updateUI();

        cancelText.text = Strings.sCancel;
        infoText.text = Strings.sTapToChoose;
    }

    public void onApply()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        if (nCarIndex == -1)
        {
            return;
        }

        if (nPrice > 0)
        {
            // The return value is the coin shortfall, and 0 is taken as a completed purchase.
            int nCoinsMissing = ShopManager.buyCarCustomize(nPrice);
            if (nCoinsMissing == 0)
            {
                // Both ratios are saved even if only one slider changed, since the unchanged one
                // equals its saved value. A colour never picked (its handle hidden) stays -1, the
                // car's default colour.
                float fRatio1 = handle1.enabled ? getSliderRatio(sliderColor1) : -1;
                float fRatio2 = handle2.enabled ? getSliderRatio(sliderColor2) : -1;
                Profile.setCarCustomColorRatio(nCarIndex, 0, fRatio1);
                Profile.setCarCustomColorRatio(nCarIndex, 1, fRatio2);
                AchievementsManager.onChangeCarColor(nCarIndex, fRatio1, fRatio2);
                Storage.saveProfile();
                UIManager.pThis.modulePlay.setModeApplyCarCustomize(0);
                UIManager.pThis.showScreenGarage();
                UIParticles.onBuy(true);
                PluginFlurry.logCustomizeClosed(true);

                KitDebugInfo.d("ratio1=" + fRatio1 + ", ratio2=" + fRatio2);
            }
            else
            {
                // Not enough coins: the currency screen opens with the missing amount, and this
                // screen keeps its pending change.
                UIManager.pThis.showScreenCurrencyOpen(nCoinsMissing, UICurrencyOpen.NeedReason.CarCustomize, true);
            }
        }
        else
        {
            // Nothing is charged, so the screen closes without touching the profile.
            PluginFlurry.logCustomizeClosed(false);
            UIManager.pThis.modulePlay.setModeApplyCarCustomize(0);
            UIManager.pThis.showScreenGarage();
        }
    }

    public void onChangedColor1()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        if (pCar == null)
        {
            return;
        }

        if (nCarIndex == -1)
        {
            return;
        }

        // Showing the handle makes this colour count toward the price in updateStatus.
        handle1.enabled = true;

        // The colour comes from the slider ratio, blended from the car's default colour and
        // limited by the per-car minimum white level.
        mColorsTemporary[0] = CarCustomize.getColorFromSpectrum(getSliderRatio(sliderColor1), pCar.mCustomColorsDefault[0], Defines.fMinimumWhiteLevel[nCarIndex]);
        CarCustomize.applyColors(pCar, mColorsTemporary);

        updateStatus();

        PluginFlurry.Info.onCustomizeChanged();
    }

    public void onChangedColor2()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        if (pCar == null)
        {
            return;
        }

        if (nCarIndex == -1)
        {
            return;
        }

        handle2.enabled = true;

        mColorsTemporary[1] = CarCustomize.getColorFromSpectrum(getSliderRatio(sliderColor2), pCar.mCustomColorsDefault[1], Defines.fMinimumWhiteLevel[nCarIndex]);
        CarCustomize.applyColors(pCar, mColorsTemporary);

        updateStatus();

        PluginFlurry.Info.onCustomizeChanged();
    }

    public void reset()
    {
        // Reads the car and its index first, because every later step indexes per-car data with
        // them.
        pCar = CarManager.pCarLoaded;
        nCarIndex = Profile.getLastCarLoaded();
        float fRatio1 = Profile.getCarCustomColorSliderRatio(nCarIndex, 0);
        float fRatio2 = Profile.getCarCustomColorSliderRatio(nCarIndex, 1);
        // A -1 in both slots means no saved custom colours, so both colours fall back to the car
        // defaults. A -1 in one slot keeps that colour's default and its handle hidden.
        if ((fRatio1 == -1) && (fRatio2 == -1))
        {
            fRatioChangedReference[0] = -1;
            fRatioChangedReference[1] = -1;

            mColorsTemporary[0] = pCar.mCustomColorsDefault[0];
            mColorsTemporary[1] = pCar.mCustomColorsDefault[1];

            handle1.enabled = false;
            handle2.enabled = false;
        }
        else
        {
            fRatioChangedReference[0] = fRatio1;
            fRatioChangedReference[1] = fRatio2;

            // Unity's Slider clamps its value to the range, so a -1 ratio leaves the slider at its
            // minimum with its handle hidden.
            setSliderRatio(sliderColor1, fRatio1);
            setSliderRatio(sliderColor2, fRatio2);

            // The preview starts from the saved colours, as the car shows them.
            mColorsTemporary[0] = CarCustomize.getColorFromSpectrum(fRatio1, pCar.mCustomColorsDefault[0], Defines.fMinimumWhiteLevel[nCarIndex]);
            mColorsTemporary[1] = CarCustomize.getColorFromSpectrum(fRatio2, pCar.mCustomColorsDefault[1], Defines.fMinimumWhiteLevel[nCarIndex]);

            handle1.enabled = fRatio1 != -1;
            handle2.enabled = fRatio2 != -1;
        }

        // A fresh screen has no pending price, so the cancel button and the apply mode both start
        // cleared.
        buttonCancel.SetActive(false);
        nPrice = 0;
        UIManager.pThis.modulePlay.setModeApplyCarCustomize(0);
        updateInfo();
    }
}
