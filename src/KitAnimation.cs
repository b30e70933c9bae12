/*
 * Helpers that build eased LeanTween scale tweens and give a UI element a random jitter around a
 * fixed position. Each scale helper returns the tween so the caller can chain further settings.
 */
using UnityEngine;

public class KitAnimation
{
    public static LTDescr animateScale(GameObject obj_, float to_, float duration_)
    {
        LTDescr tween = LeanTween.scale(obj_, new Vector3(to_, to_, 1.0f), duration_);
        tween.setEase(LeanTweenType.easeInOutQuart);

        return tween;
    }

    public static LTDescr animateScale(GameObject obj_, Vector3 to_, float duration_)
    {
        LTDescr tween = LeanTween.scale(obj_, to_, duration_);
        tween.setEase(LeanTweenType.easeInOutQuart);

        return tween;
    }

    /// <summary>
    /// Each call draws a new offset per axis between -1.3 and 2.6 and scales it by factor_ and by
    /// Time.timeScale. When the time scale is 0 the element sits exactly at original_pos_.
    /// </summary>
    public static void jiggle(RectTransform t_, Vector2 original_pos_, float factor_)
    {
        float x = KitRand.randFloat(-1.3f, 2.6f);
        float y = KitRand.randFloat(-1.3f, 2.6f);

        t_.localPosition = original_pos_ + new Vector2(x, y) * factor_ * Time.timeScale;
    }
}
