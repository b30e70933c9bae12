/*
 * Animates the coin counter shown by both currency modules, using one shared static LeanTween
 * value tween. animate tweens upward from the old total to the new one, or sets the new value at
 * once when it is not higher. Each update pushes the whole number to both modules.
 */
using UnityEngine;

public class UIAnimationCoins
{
    /// <summary>
    /// The running tween, null when none; fLastValueUpdated holds the last value shown.
    /// </summary>
    private static LTDescr pTweenIncrement = null;
    private static float fLastValueUpdated = 0;

    private static void onUpdate(float f_)
    {
        fLastValueUpdated = f_;
        if (UIManager.pThis == null)
        {
            return;
        }
        if (UIManager.pThis.moduleCurrency != null)
        {
            UIManager.pThis.moduleCurrency.onUpdateCoins((int)f_);
        }
        if (UIManager.pThis.moduleCurrencyOpen != null)
        {
            UIManager.pThis.moduleCurrencyOpen.onUpdateCoins((int)f_);
        }
    }

    /// <summary>
    /// Ends on Profile.getCoins so the counter settles on the stored total even if the tween target
    /// differed.
    /// </summary>
    private static void onComplete()
    {
        pTweenIncrement = null;
        onUpdate(Profile.getCoins());
    }

    public static void initialize()
    {
        pTweenIncrement = null;
        fLastValueUpdated = 0;
    }

    public static void animate(int coins_old_, int coins_current_, float duration_)
    {
        if (UIManager.pThis == null)
        {
            return;
        }

        // A tween in flight restarts from the value on screen, so a second gain keeps counting
        // upward instead of jumping back to the caller's old value. Example: if 150 is shown while
        // tweening to 200, animate(100, 300) tweens from 150 to 300.
        if (pTweenIncrement != null)
        {
            coins_old_ = (int)fLastValueUpdated;
        }

        if (coins_old_ < coins_current_)
        {
            // The running tween is replaced, so only the new one updates the counter.
            if (pTweenIncrement != null)
            {
                LeanTween.cancel(pTweenIncrement.id, false);
            }
            pTweenIncrement = LeanTween.value(UIManager.pThis.gameObject, coins_old_, coins_current_, duration_);
            pTweenIncrement.setOnUpdate(onUpdate);
            pTweenIncrement.setOnComplete(onComplete);
            pTweenIncrement.setIgnoreTimeScale(true);
            pTweenIncrement.setEase(UIDefines.mCoinIncrementEase);
        }
        else
        {
            onUpdate(coins_current_);
        }
    }

    /// <summary>
    /// Cancelling with true runs onComplete, which clears the tween and snaps the counter to the
    /// stored total.
    /// </summary>
    public static void stopTween()
    {
        if (pTweenIncrement != null)
        {
            LeanTween.cancel(pTweenIncrement.id, true);
        }
    }
}
