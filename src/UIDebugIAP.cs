/*
 * Debug panel that shows the shared IAP log text, with buttons to close it or clear both the
 * stored log and the text shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDebugIAP : UIBaseModule
{
    public Text log;

    public override void updateUI()
    {
        // Returns before calling base.updateUI when no Text is assigned.
        if (log == null)
        {
            return;
        }

        log.text = KitDebugInfo.sIAPLog;

        base.updateUI();
    }

    public void onClickClose()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        show(false);
    }

    public void onClickClear()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        // Clears the shared log as well as the label, so reopening the panel does not bring back
        // old entries.
        KitDebugInfo.sIAPLog = string.Empty;
        log.text = string.Empty;
    }

    public void onClickRequest()
    {
    }
}
