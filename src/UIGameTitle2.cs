/*
 * Scales the title to the device factor times the caller's scale, and only when it is being shown.
 */
using UnityEngine;

public class UIGameTitle2 : UIBaseModule
{
    public RectTransform toScale;

    public void show(bool show_, float scale_)
    {
        if (show_)
        {
            // For example, on iPad with scale_ 0.5 the result is 0.7518017 × 0.5 ≈ 0.376.
            toScale.localScale = new Vector3(UIDefines.fScaleGameTitle2 * scale_, UIDefines.fScaleGameTitle2 * scale_, 1);
        }

        base.show(show_);
    }
}
