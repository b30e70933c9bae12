/*
 * Full screen background image whose alpha fades in to a target or out to zero over 1.3 seconds; a
 * finished fade out deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBackground : UIBaseModule
{
    public const float fAlpha1 = 0.6f;
    public const float fAlpha2 = 0.8f;

    private const float fDuration = 1.3f;

    private LTDescr pTween = null;
    private bool bGoingTo0 = false;
    /// <summary>
    /// fAlpha tracks the alpha on screen, so a new fade starts where the last one stopped.
    /// </summary>
    private float fAlpha = 0, fAlphaTarget = 0;
    public Image background;

    private void onTweenUpdate(float f_)
    {
        fAlpha = f_;
        background.color = new Color(background.color.r,
        background.color.g,
        background.color.b,
        f_);
    }

    private void onTweenComplete()
    {
        if (bGoingTo0)
        {
            gameObject.SetActive(false);
        }
        pTween = null;
    }

    private void stopTween()
    {
        if (pTween != null)
        {
            LeanTween.cancel(pTween.id, true);
        }
        pTween = null;
    }

    /// <summary>
    /// Drops to zero at once, so the next showTween fades in from zero.
    /// </summary>
    public void hide()
    {
        fAlpha = 0;
        stopTween();
        gameObject.SetActive(false);
    }
    
    public void showTween(bool show_, float alpha_target_)
    {
        // The old tween is cancelled with its completion before bGoingTo0 changes. Interrupting a
        // fade out therefore deactivates the object, and the show branch then reactivates it.
        stopTween();
        
        bGoingTo0 = !show_;
        if (show_)
        {
            fAlphaTarget = alpha_target_;
            gameObject.SetActive(true);
            pTween = LeanTween.value(gameObject, fAlpha, fAlphaTarget, fDuration);
            
        }
        else
        {
            pTween = LeanTween.value(gameObject, fAlpha, 0, fDuration);
        }

        pTween.setEase(LeanTweenType.easeOutExpo);
        pTween.setOnUpdate(onTweenUpdate);
        pTween.setOnComplete(onTweenComplete);
        pTween.setIgnoreTimeScale(true);
    }
}
