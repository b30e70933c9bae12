/*
 * Facebook login prompt panel. show fills the texts from Strings when opening and calls
 * resetFBLoginRequest on every show or hide. onClickLogin sets the request with requestFBLogin and
 * then hides through base.show(false), skipping this class's show so the request it just set is
 * not reset. onClickNo only hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UILoginDetailsFB : UIBaseModule
{
    //--------------------------------------------------------------
    public Text message1;
    public Text message2;
    public Text title;
    public Text notNow;
    public Text buttonText;

    //--------------------------------------------------------------
    public override void initialize()
    {
        //UI elements
        KitUtil.enhance(message1.gameObject, false, true, true, UIManager.pThis.mColorText1, true);
        KitUtil.enhance(message2.gameObject, false, true, true, UIManager.pThis.mColorText1, true);
        KitUtil.enhance(title.gameObject, false, false, false, UIManager.pThis.mColorText4, true);
        KitUtil.enhance(notNow.gameObject, false, false, false, UIManager.pThis.mColorText4, true);
        KitUtil.enhance(buttonText.gameObject, false, true, true, UIManager.pThis.mColorText1, true);
    }

    //--------------------------------------------------------------
    public override void show(bool show_)
    {
        if (show_) {
            //update texts just before showing
            message1.text = Strings.sFacebookDetailsMessage1;
            message2.text = Strings.sFacebookDetailsMessage2;
            title.text = Strings.sFacebookLoginButton1;
            notNow.text = Strings.sFacebookDetailsNotNow;
            // The second button string gets a "!" appended.
            buttonText.text = Strings.sFacebookLoginButton2 + "!";
        }
        // This runs on both show and hide, clearing any pending request.
        UIManager.pThis.resetFBLoginRequest();
        
        //anim
        base.show(show_);
    }

    //--------------------------------------------------------------
    public void onClickLogin()
    {
	    // Clicks during a transition are ignored; the same guard applies to onClickNo.
	    if (KitAnimationTransitions.isAnimating()) {
		    return;
	    }
        // The request must be set before hiding, and hiding goes through base.show, which does not
        // reset it.
        SoundManager.onButton1();
        
        //flag
        UIManager.pThis.requestFBLogin();
        
        //panel
        base.show(false);
    }

    //--------------------------------------------------------------
    public void onClickNo()
    {
	    if (KitAnimationTransitions.isAnimating()) {
		    return;
	    }
        SoundManager.onButton1();
        
        //panel
        base.show(false);
    }
}
