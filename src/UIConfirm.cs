/*
 * A modal message box with one or two buttons. showConfirm fills the text, picks a layout
 * depending on whether a coin amount is given, stores the callbacks and shows the module. A button
 * tap runs its callback once and stamps the close time, and Update hides the box 0.12 seconds
 * later and resets the static state. fTimeRequestClose doubles as the pending-close flag: 0 means
 * no close is pending, and any positive time means one is under way.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIConfirm : UIBaseModule 
{
    public RectTransform anchorButtonLeft;
    public RectTransform anchorButtonRight;
    public RectTransform anchorButtonCenter;
    public Transform buttonYes;
    public Transform buttonNo;
    public Text textMessageAlone;
    public Text textMessageWithCoins;
    public Text textCoins;
    public Text textYes;
    public Text textNo;

    /// <summary>
    /// These are static, so they are shared by every instance and outlive a single showing. Only
    /// initialize, showConfirm and the close in Update write them.
    /// </summary>
    private static string sLastMessage;
    private static bool bLastMessageWasConfirm;
    private static int nExtraMessages;

    ///////////////////////////////

    private Delegate_void_void mDelegateYes;
    private Delegate_void_void mDelegateNo;

    /// <summary>
    /// Time.time of the first button tap, or 0 when no close is pending.
    /// </summary>
    private static float fTimeRequestClose;
    
    /// <summary>
    /// Set by showConfirm and cleared when Update completes the close.
    /// </summary>
    public static bool bShowing;

    ///////////////////////////////

    private void requestClose()
    {
        // Keeps the first request's time, so repeated requests do not push the close back.
        if(fTimeRequestClose > 0f) return;
        fTimeRequestClose = Time.time;
    }

    public override void initialize()
    {
        KitUtil.enhance(textMessageWithCoins.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1.5f);
        KitUtil.enhance(textMessageAlone.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1.5f);
        KitUtil.enhance(textCoins.gameObject, false, true, false, UIManager.pThis.mColorText2, true, 1.5f);
        KitUtil.enhance(textYes.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1.5f);
        KitUtil.enhance(textNo.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1.5f);
        
        sLastMessage = string.Empty;
        bLastMessageWasConfirm = false;
        fTimeRequestClose = 0f;
        nExtraMessages = 0;
        
        bShowing = false;
    }

    public void showConfirm(string message_, int coins_, bool plus_coins_, Delegate_void_void delegate_yes_or_ok_, Delegate_void_void delegate_no_, string button_yes_or_ok_, string button_no_)
    {
        // A null or empty message is logged and ignored. The box and its stored callbacks stay as
        // they were.
        if(string.IsNullOrEmpty(message_)) {
            KitDebugInfo.e("UIConfirm.showConfirm: empty message");
            return;
        }

        sLastMessage = message_;
        nExtraMessages = 0;

        // True for an OK-style box, which has a yes/ok label but no "no" label.
        bLastMessageWasConfirm = (!string.IsNullOrEmpty(button_yes_or_ok_) && string.IsNullOrEmpty(button_no_));

        textYes.text = button_yes_or_ok_;
        textNo.text = button_no_;

        // A positive coin count selects the layout with the coin text beside the message, and zero
        // or less selects the message alone. plus_coins_ picks the formatter that adds a plus
        // sign.
        if(coins_ > 0)
        {
            textCoins.text = ( ! plus_coins_ ? KitUtil.getNumberFormatted(coins_) : KitUtil.getNumberFormattedPlus(coins_) );
            
            textCoins.gameObject.SetActive(true);
            textMessageWithCoins.enabled = true;
            textMessageWithCoins.text = sLastMessage;
            textMessageAlone.enabled = false;
            textMessageAlone.text = string.Empty;
        }
        else
        {
            textCoins.gameObject.SetActive(false);
            textMessageWithCoins.enabled = false;
            textMessageWithCoins.text = string.Empty;
            textMessageAlone.enabled = true;
            textMessageAlone.text = sLastMessage;
        }

        mDelegateYes = delegate_yes_or_ok_;
        mDelegateNo = delegate_no_;

        // A null or empty "no" label shows the single centred button, as for a confirm.
        if(!string.IsNullOrEmpty(button_no_)) {
            buttonYes.localPosition = anchorButtonLeft.localPosition;
            buttonYes.gameObject.SetActive(true);
            buttonNo.localPosition = anchorButtonRight.localPosition;
            buttonNo.gameObject.SetActive(true);
        }
        else {
            buttonYes.localPosition = anchorButtonCenter.localPosition;
            buttonYes.gameObject.SetActive(true);
            buttonNo.gameObject.SetActive(false);
        }

        // Clears a close that is still pending, so a box reopened inside the 0.12 s window is not
        // hidden by Update.
        fTimeRequestClose = 0f;
        bShowing = true;

        base.show(true);
    }

    ///////////////////////////////

    public void onClickYes()
    {
        // A second tap while the close is pending does nothing, so the callback runs once.
        if(fTimeRequestClose > 0f) return;
        // The close is requested before the callback runs. If the callback opens a new box through
        // showConfirm, that call resets fTimeRequestClose to 0 and the new box stays up.
        requestClose();

        if(mDelegateYes != null) {
            mDelegateYes.Invoke();
        }
    }

    public void onClickNo()
    {
        if(fTimeRequestClose > 0f) return;
        requestClose();
        
        if(mDelegateNo != null) {
            mDelegateNo.Invoke();
        }
    }
    
    public void Update()
    {
        // Example: a tap at Time.time 5.00 hides the box on the first frame after 5.12.
        if( fTimeRequestClose > 0f && Time.time - fTimeRequestClose > 0.12f ) {

            sLastMessage = string.Empty;
            fTimeRequestClose = 0f;
            bLastMessageWasConfirm = false;
            nExtraMessages = 0;

            bShowing = false;
            
            base.show(false);
        }
    }
}
