using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Play button. Each screen sets what it leads to with setDelegate; in the customize screen it
/// applies the colours and shows their price.
/// </summary>
public class UIPlay : UIButtonGeneric
{
    public RectTransform toScale;
    public RectTransform priceContainer;
    public Text price;

    public override void initialize()
    {
        base.initialize();

        KitUtil.enhance(price.gameObject, false, true, false, UIManager.pThis.mColorText2, true, 1f);

        setModeApplyCarCustomize(0);
    }

    /// <summary>
    /// A price above zero is shown on the button; zero gives the plain Play button back.
    /// </summary>
    public void setModeApplyCarCustomize(int price_)
    {
        priceContainer.gameObject.SetActive(price_ > 0);
        price.text = KitUtil.getNumberFormatted(price_);
    }

    /// <summary>
    /// The result screen shows the button at the device scale; the other screens at 1. The scale
    /// is animated when the button stays on screen from one to the other.
    /// </summary>
    public void show(bool show_, bool scale_by_device_, bool animate_scale_by_device_)
    {
        if (show_)
        {
            float scale = 1f;
            if (scale_by_device_)
            {
                scale = UIDefines.fScaleResultPlayButton;
            }

            KitUtil.animateScale(toScale.gameObject, scale, 0.42f, animate_scale_by_device_);
        }

        base.show(show_);
    }
}
