/*
 * Button handler that passes a click to the garage camera's drag-down action, unless a transition
 * is animating.
 */
using UnityEngine;

public class UIDraggable : UIBaseModule
{
    public UIDraggable()
    {
    }

    #region Click

    public void onClick()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        GameCamera.pThis.onGarageDragDown();
    }

    #endregion
}
