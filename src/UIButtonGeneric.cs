/*
 * Button base that holds up to two click delegates plus a sound delegate, called in that order on
 * each click.
 */
using UnityEngine;

public class UIButtonGeneric : UIBaseModule
{
    protected Delegate_void_void mDelegate1;
    protected Delegate_void_void mDelegate2;
    protected Delegate_void_void mDelegateSound;

    /// <summary>
    /// Clears both click delegates and sets the default button sound, so setDelegate must be called
    /// after this or its delegates are lost.
    /// </summary>
    public override void initialize()
    {
        mDelegate1 = null;
        mDelegate2 = null;
        mDelegateSound = SoundManager.onButton1;
    }

    public void setDelegate(Delegate_void_void delegate_)
    {
        mDelegate1 = delegate_;
        mDelegate2 = null;
    }

    public void setDelegate(Delegate_void_void delegate1_, Delegate_void_void delegate2_)
    {
        mDelegate1 = delegate1_;
        mDelegate2 = delegate2_;
    }


    public virtual void onClick()
    {
        // A click during a transition does nothing, not even the sound.
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        if (mDelegate1 != null)
        {
            mDelegate1();
        }
        if (mDelegate2 != null)
        {
            mDelegate2();
        }

        if (mDelegateSound != null)
        {
            mDelegateSound();

        }
    }
}
