/*
 * Shows the credits screen. initialize styles the texts once, and updateUI fills them from Strings
 * and Defines.getCurrentBuildInfo. The details button asks through the confirm box before opening
 * a web page.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICreditsOpen : UIBaseModule 
{
    public Text info;
    public Text infoBuild;
    public Text credits11;
    public Text credits12;
    public Text credits21;
    public Text credits22;
    public Text attribution;
    public Text details;

    ///////////////////////////////

    public override void initialize()
    {
        //
        // enhance
        //

        KitUtil.enhance(info.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1f);
        KitUtil.enhance(credits11.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1f);
        KitUtil.enhance(credits21.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1f);

        KitUtil.enhance(credits12.gameObject, false, true, true, UIManager.pThis.mColorText5, true, 1f);
        KitUtil.enhance(credits22.gameObject, false, true, true, UIManager.pThis.mColorText5, true, 1f);

        KitUtil.enhance(attribution.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1f);
        // details is the only text here enhanced with the second and third flags set to false.
        KitUtil.enhance(details.gameObject, false, false, false, UIManager.pThis.mColorText4, true, 1f);
    }

    public override void updateUI()
    {
        info.text = Strings.sCreditsInfo;
        attribution.text = Strings.sAttribution;
        details.text = Strings.sDetails;
        infoBuild.text = Defines.getCurrentBuildInfo();
        credits11.text = Strings.sCredits11;
        credits21.text = Strings.sCredits21;
    }

    ///////////////////////////////
    //
    // callbacks
    //
    ///////////////////////////////
    
    public void onClickDetails()
    {
        if(KitAnimationTransitions.isAnimating()) return; 
        
        SoundManager.onButton1();
        // No "no" callback is passed, so tapping No only closes the box. Both labels are given, so
        // the box shows two buttons.
        UIManager.pThis.moduleConfirm.showConfirm(Strings.sOpenBrowser, 0, false, onConfirmOpenDetails, null, Strings.sYes, Strings.sNo);
    }
    
    public void onConfirmOpenDetails()
    {
        // Runs only from the Yes button of the box opened by onClickDetails.
        KitUtil.openURL("http://syvabexstudios.com/vertigo_racing/credits");
    }
}
