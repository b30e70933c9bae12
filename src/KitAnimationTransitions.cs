/*
 * Shows and hides UI objects by tweening the local scale of their direct children between 0 and 1,
 * rather than the object's own scale. mObjectStates holds the last requested shown state per
 * object, mObjectTweens holds the tween still running for it, and nAnimating counts started
 * transitions not yet completed or cancelled, which isAnimating reports. initialize creates these
 * collections, so it must run before any other call. Objects passed to setIgnore only toggle their
 * active flag. update clears a counter that has gone a second without changing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Diagnostics;


public class KitAnimationTransitions
{    
    /// <summary>
    /// Default duration in seconds used by the two-argument animate.
    /// </summary>
    public const float fAnimDuration = 0.42f;
    public const LeanTweenType mEase = LeanTweenType.easeInOutQuart;

    //Using vectors instead of instantiating each time affects resources generation = FPS on Galaxy Gio
    private static Vector3 mScale0 = new Vector3(0f, 0f, 1f);
    private static Vector3 mScale1 = new Vector3(1f, 1f, 1f);

    //Debug
    private static List<string> debug_mObjectsAnimating;
    //

    public static void debug_printAnimatingObjects()
    {
        KitDebugInfo.e("debug_printAnimatingObjects START");
        foreach(string s in debug_mObjectsAnimating)
        {
            KitDebugInfo.e("---: " + s);
        }
        KitDebugInfo.e("debug_printAnimatingObjects END");
    }

    private static int nAnimating = 0;
    /// <summary>
    /// sign_ is +1 when a tween starts and -1 when it completes or is cancelled. A negative count
    /// is logged and clamped to 0. The time stamp feeds the check in update.
    /// </summary>
    private static void incAnimating(int sign_, string debug_name_)
    {
        nAnimating += sign_;

        if (nAnimating < 0)
        {
            KitDebugInfo.e("nAnimating is negative: " + nAnimating);
            nAnimating = 0;
        }

        if (sign_ == 1)
        {
            debug_mObjectsAnimating.Add(debug_name_);
        }
        else
        {
            debug_mObjectsAnimating.Remove(debug_name_);
        }

        fTimeLastincAnimating = Time.time;
    }
    
    /// <summary>
    /// The object ends active only after a show, and its tween slot is cleared so the next
    /// animateChildrenScales does not treat it as still running. After a hide, tweens still running
    /// on its direct children are cancelled too.
    /// </summary>
    private static void onComplete(System.Object obj_, bool in_)
    {
        GameObject animated_object = (GameObject)obj_;
        animated_object.SetActive(in_);
        incAnimating(-1, animated_object.name);
        if(mObjectTweens.ContainsKey(animated_object))
        {
            mObjectTweens[animated_object] = null;
        }

        if (!in_)
        {
            cancelChildTweens(animated_object);
        }
    }

    private static void cancelChildTweens(GameObject obj_)
    {
        foreach (Transform t in obj_.transform)
        {
            cancelTween(t.gameObject);
        }
    }

    /// <summary>
    /// Returns without effect for null, for objects never animated, or when no tween is running.
    /// Otherwise it stops the tween, decrements the count once and deactivates the object whichever
    /// direction it was going.
    /// </summary>
    private static void cancelTween(GameObject obj_)
    {
        if (obj_ == null)
        {
            return;
        }

        if (!mObjectTweens.ContainsKey(obj_))
        {
            return;
        }

        LTDescr tween = mObjectTweens[obj_];
        if (tween == null)
        {
            return;
        }

        // The false argument skips the cancelled tween's onComplete, so the count is decremented
        // once, by the lines after this.
        LeanTween.cancel(tween.id, false);
        incAnimating(-1, obj_.name);
        mObjectTweens[obj_] = null;

        obj_.SetActive(false);
    }

    private static void onCompleteIn(System.Object obj_)
    {
        onComplete(obj_, true);
    }

    private static void onCompleteOut(System.Object obj_)
    {
        onComplete(obj_, false);
    }

    /// <summary>
    /// Since onUpdate gives every child the same scale, the first child tells the current size. It
    /// returns mScale0 when there is no RectTransform or no child. A reversed transition starts
    /// from this value.
    /// </summary>
    private static Vector3 getFirstChildScale(GameObject obj_)
    {
        RectTransform rt = obj_.GetComponent<RectTransform>();
        if (rt == null)
        {
            return mScale0;
        }

        foreach (RectTransform child in rt)
        {
            return child.localScale; //Only first one
        }
        return mScale0;
    }

    private static void setChildrenScale(GameObject obj_, Vector3 scale_)
    {
        RectTransform rt = obj_.GetComponent<RectTransform>();
        if (rt == null)
        {
            return;
        }
        foreach (RectTransform child in rt)
        {
            child.localScale = scale_;
        }
    }

    /// <summary>
    /// LeanTween passes the interpolated vector each frame, and every direct child receives it.
    /// </summary>
    private static void onUpdate(Vector3 scale_, System.Object param_)
    {
        GameObject animated_object = (GameObject)param_;
        setChildrenScale(animated_object, scale_);
    }

    /// <summary>
    /// Shows go from scale 0 to 1 and hides from 1 to 0. If a tween is still running, it is
    /// cancelled and the new one starts from the children's current scale. For example, hiding
    /// midway through a show that reached 0.6 shrinks from 0.6 to 0 instead of jumping to 1.
    /// </summary>
    private static void animateChildrenScales(GameObject obj_, bool in_, float duration_)
    {
        Vector3 from;
        Vector3 to;
        if (in_)
        {
            from = mScale0;
            to = mScale1;
        }
        else
        {
            from = mScale1;
            to = mScale0;
        }

        //(Probably null nowadays) Cancel future somehow to avoid disappearing animations - respect their last local state before tweening (debug bug with clip army vs clip stamina in car panel)
        if (!mObjectTweens.ContainsKey(obj_))
        {
            mObjectTweens.Add(obj_, null);
        }
        if (mObjectTweens[obj_] != null)
        {
            cancelTween(obj_);
            from = getFirstChildScale(obj_);
            // cancelTween deactivates the object; it stays active while it shrinks or grows back.
            obj_.SetActive(true);
        }

        LTDescr t = LeanTween.value(obj_, from, to, duration_);
        t.setEase(mEase);
        // Runs on real time, so transitions still play while Time.timeScale is 0.
        t.setIgnoreTimeScale(true);
        t.setOnUpdate(onUpdate, obj_);
        t.setOnUpdateParam(obj_);
        if (in_)
        {
            t.setOnComplete(onCompleteIn, obj_);
        }
        else
        {
            t.setOnComplete(onCompleteOut, obj_);
        }

        mObjectTweens[obj_] = t;
        // Each start adds one to the count, balanced by onComplete or cancelTween.
        incAnimating(1, obj_.name);

        // A hide leaves the object active until onCompleteOut turns it off.
        if (in_)
        {
            //To prevent a flickering single frame
            obj_.SetActive(true);
        }
    }


    /// <summary>
    /// Each object is a key; mObjectTweens holds null once its tween has ended or been cancelled.
    /// </summary>
    private static Dictionary<GameObject, bool> mObjectStates;
    private static Dictionary<GameObject, LTDescr> mObjectTweens;
    private static List<GameObject> mObjectIgnore;

    public static void initialize()
    {
        mObjectStates = new Dictionary<GameObject, bool>();
        mObjectTweens = new Dictionary<GameObject, LTDescr>();
        mObjectIgnore = new List<GameObject>();

        debug_mObjectsAnimating = new List<string>();

        nAnimating = 0;
        fTimeLastincAnimating = 0f;
    }

    public static void setIgnore(GameObject obj_)
    {
        if (obj_ == null)
        {
            return;
        }

        if (!mObjectIgnore.Contains(obj_))
        {
            mObjectIgnore.Add(obj_);
        }
    }

    /// <summary>
    /// Falls back to the navigation module once no transition is counted.
    /// </summary>
    public static bool isAnimating()
    {
        if (nAnimating > 0)
        {
            return true;
        }

        return UIManager.pThis.moduleNavigation.isAnimating();
    }

    /// <summary>
    /// Objects never passed to animate count as hidden.
    /// </summary>
    public static bool isShown(GameObject obj_)
    {
        if (!mObjectStates.ContainsKey(obj_))
        {
            return false;
        }
        return mObjectStates[obj_];
    }

    public static void animate(GameObject obj_, bool in_)
    {
        animate(obj_, in_, fAnimDuration);
    }

    /// <summary>
    /// The first call records the object's current activeSelf as its state. A hide request on first
    /// sight also sets the children's scale to 0, so a later show grows from zero. A request
    /// matching the stored state returns at once. For example, calling animate(obj, true) on an
    /// already active object starts no tween.
    /// </summary>
    public static void animate(GameObject obj_, bool in_, float duration_)
    {
        //Animate children scales
        bool ignore = mObjectIgnore.Contains(obj_);

        if (!mObjectStates.ContainsKey(obj_))
        {
            mObjectStates.Add(obj_, obj_.activeSelf);

            //Set to zero scale in case the client sets its state to not be in at object level
            if (!in_ && !ignore)
            {
                setChildrenScale(obj_, mScale0);
            }
        }


        bool in_old = mObjectStates[obj_];
        if (in_old == in_)
        {
            return;
        }

        mObjectStates[obj_] = in_;

        if (ignore)
        {
            obj_.SetActive(in_);
        }
        else
        {
            animateChildrenScales(obj_, in_, duration_);
        }
    }
    
    //Safe trigger if animation was interrupted by any problem
    private const float fTimeIntervalCheckBlocked = 1.0f;
    private static float fTimeLastincAnimating = 0f;
    /// <summary>
    /// If more than a second passes with the count unchanged and nonzero, the count is forced to 0
    /// so isAnimating stops reporting busy. The names still listed are then logged.
    /// </summary>
    public static void update()
    {
        if ((Time.time - fTimeLastincAnimating) > fTimeIntervalCheckBlocked)
        {
            if (nAnimating != 0)
            {
                nAnimating = 0;
                KitDebugInfo.e("KitAnimationTransitions.update: deblocking UI by forcing nAnimating = 0");
                debug_printAnimatingObjects();
            }
        }        
    }
}
