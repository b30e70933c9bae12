/*
 * Shakes one RectTransform around its resting position for half a second. A LeanTween value runs
 * from 1 to 0 and scales a random offset each frame, so the shake fades out, and completion puts
 * the transform back.
 */
using UnityEngine;

public class UIAnimationJiggle
{
    private const float fJiggleRadius = 9;
    public const float fJiggleDuration = 0.5f;

    static LeanTweenType mEaseJiggle = LeanTweenType.easeInOutExpo;
    private RectTransform pToJiggle = null;
    private Vector3 mOriPosToJiggle = new Vector3(0, 0, 0);
    private LTDescr pTweenJiggle = null;

    private void onUpdateJiggle(float f_)
    {
        if (pToJiggle == null)
        {
            return;
        }

        float x = KitRand.randFloat(-fJiggleRadius, fJiggleRadius * 2) * f_;
        float y = KitRand.randFloat(-fJiggleRadius, fJiggleRadius * 2) * f_;

        pToJiggle.localPosition = mOriPosToJiggle + new Vector3(x, y, 0);
    }

    private void onCompleteJiggle()
    {
        if (pToJiggle != null)
        {
            pToJiggle.localPosition = mOriPosToJiggle;
        }
        pToJiggle = null;
    }

    /// <summary>
    /// True only for the transform currently being jiggled; it turns false once the jiggle
    /// completes.
    /// </summary>
    public bool isJiggling(RectTransform t_)
    {
        return pToJiggle != null && t_ == pToJiggle;
    }

    public void startJiggle(RectTransform t_)
    {
        if (t_ == null)
        {
            return;
        }
        
        if (pTweenJiggle != null)
        {
            // Cancelling with the completion callback restores the previous target before the new
            // resting position is read. Because of this, jiggling the same transform twice never
            // saves a displaced position.
            LeanTween.cancel(pTweenJiggle.id, true);
        }
        pToJiggle = t_;
        mOriPosToJiggle = pToJiggle.localPosition;
        pTweenJiggle = LeanTween.value(UIManager.pThis.gameObject, 1.0f, 0f, fJiggleDuration);
        pTweenJiggle.setOnUpdate(onUpdateJiggle);
        pTweenJiggle.setOnComplete(onCompleteJiggle);
        pTweenJiggle.setIgnoreTimeScale(true);
        pTweenJiggle.setEase(mEaseJiggle);
    }
}
