/*
 * Shows a legal panel with a message and three link labels for terms, privacy and the user
 * agreement. A click on a link is ignored while a transition animates; otherwise it plays a button
 * sound and opens a yes/no confirmation. The matching URL from Strings is opened only when that
 * dialog invokes the confirm callback it was given. initialize styles the four texts and updateUI
 * fills them from Strings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UILegalOpen : UIBaseModule
{
    //--------------------------------------------------------------
    public Text message;
    public Text userInfo;
    public Text privacyInfo;
    public Text termsInfo;

    //--------------------------------------------------------------
    public override void initialize()
    {      
        //UI elements
        KitUtil.enhance(message.gameObject, false, true, true, UIManager.pThis.mColorText1, true);
        // The three link labels share one colour and one set of flags, distinct from the message.
        KitUtil.enhance(termsInfo.gameObject, false, false, false, UIManager.pThis.mColorText4, true);
        KitUtil.enhance(userInfo.gameObject, false, false, false, UIManager.pThis.mColorText4, true);
        KitUtil.enhance(privacyInfo.gameObject, false, false, false, UIManager.pThis.mColorText4, true);
    }

    //--------------------------------------------------------------
    public override void updateUI()
    {
        //UI elements
        message.text = Strings.sLegalMessage;
        userInfo.text = Strings.sLegalUser;
        privacyInfo.text = Strings.sLegalPrivacy;
        termsInfo.text = Strings.sLegalTerms;
    }

    //--------------------------------------------------------------
    public void onClickTerms()
    {
	    // Clicks during a transition are dropped, so no dialog opens while the UI is still moving.
	    if (KitAnimationTransitions.isAnimating()) {
		    return;
	    }
        KitDebugInfo.d("onClickTerms");
        SoundManager.onButton1();
        // onConfirmOpenTerms is passed as a delegate, so the browser is not opened here but only
        // if the dialog calls it back.
        UIManager.pThis.moduleConfirm.showConfirm(
            Strings.sOpenBrowser, 0, false, 
            onConfirmOpenTerms, null,
            Strings.sYes, Strings.sNo);
    }

    //--------------------------------------------------------------
    public void onClickPrivacy()
    {
	    if (KitAnimationTransitions.isAnimating()) {
		    return;
	    }
        KitDebugInfo.d("onClickPrivacy");
        SoundManager.onButton1();
        UIManager.pThis.moduleConfirm.showConfirm(
            Strings.sOpenBrowser, 0, false, 
            onConfirmOpenPrivacy, null,
            Strings.sYes, Strings.sNo);
    }

    //--------------------------------------------------------------
    public void onClickUser()
    {
	    if (KitAnimationTransitions.isAnimating()) {
		    return;
	    }
        KitDebugInfo.d("onClickUser");
        SoundManager.onButton1();
        // The userInfo label leads to the EULA address through onConfirmOpenUser.
        UIManager.pThis.moduleConfirm.showConfirm(
            Strings.sOpenBrowser, 0, false, 
            onConfirmOpenUser, null,
            Strings.sYes, Strings.sNo);
    }

    //--------------------------------------------------------------
    public void onConfirmOpenTerms()
    {
        KitDebugInfo.d("onConfirmOpenTerms");
        // The address is read from Strings at confirm time, not when the dialog was opened.
        KitUtil.openURL(Strings.getURL_TOS());
    }

    //--------------------------------------------------------------
    public void onConfirmOpenPrivacy()
    {
        KitDebugInfo.d("onConfirmOpenPrivacy");
        KitUtil.openURL(Strings.getURL_PrivacyPolicy());
    }

    //--------------------------------------------------------------
    public void onConfirmOpenUser()
    {
        KitDebugInfo.d("onConfirmOpenUser");
        KitUtil.openURL(Strings.getURL_EULA());
    }
}
