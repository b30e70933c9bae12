/*
 * Back button that keeps the generic click behavior unchanged.
 */
using UnityEngine;

public class UIBack : UIButtonGeneric
{
    public override void onClick()
    {
        base.onClick();
    }
}
