/*
 * Title background that resets its inner element's scale and scales the background by the device
 * title factor times the caller's scale.
 */
using UnityEngine;

public class UIGameTitleBackground : UIBaseModule
{
    public RectTransform toScale;
    public RectTransform toActivate;

    public void show(bool show_, float scale_)
    {
        if (show_)
        {
            toActivate.localScale = new Vector3(1, 1, 1);
            toScale.localScale = new Vector3(UIDefines.fScaleGameTitle1 * scale_, UIDefines.fScaleGameTitle1 * scale_, 1);
        }

        base.show(show_);
    }
}
