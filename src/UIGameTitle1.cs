/*
 * Game title with a subtitle that says whether progress is complete, scaled by the device title
 * factor from UIDefines.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameTitle1 : UIBaseModule
{
    public RectTransform toScale;
    public RectTransform toActivate;
    public Text subtitle;

    public override void initialize()
    {
        KitUtil.enhance(subtitle.gameObject, false, true, true, UIManager.pThis.mColorText7, true, 0.7f);

        toScale.localScale = new Vector3(UIDefines.fScaleGameTitle1, UIDefines.fScaleGameTitle1, 1);
    }

    public override void updateUI()
    {
        // The end text needs every cup won and no cup blocked; either condition alone shows the
        // mid-progress text with enhancements off.
        if ((Profile.getCupsWon() == Profile.getCupsTotal()) && UIManager.pThis.moduleProgress.noCupBlocked())
        {
            subtitle.text = Strings.sProgressEnd;
            subtitle.color = UIManager.pThis.mColorText7;
            KitUtil.enableEnhancements(subtitle.gameObject, true);
        }
        else
        {
            subtitle.text = Strings.sProgressMid;
            subtitle.color = UIManager.pThis.mColorText4;
            KitUtil.enableEnhancements(subtitle.gameObject, false);
        }

        base.updateUI();
    }

    public override void show(bool show_)
    {
        if (show_)
        {
            // Resets the inner element's scale to 1 each time the title is shown.
            toActivate.localScale = new Vector3(1, 1, 1);
        }

        base.show(show_);
    }
}
