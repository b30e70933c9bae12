using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UILike : UIBaseModule
{
    //--------------------------------------------------------------
    public override void initialize()
    {   
    }

    //--------------------------------------------------------------
    public override void show(bool show_)
    {
    }

    //--------------------------------------------------------------
    public void onClick()
    {
        onConfirmOpen();        
    }

    //--------------------------------------------------------------
    public void onConfirmOpen()
    {
        //because we can't check for it
        Profile.bLikedFacebook = true;
        SoundManager.onButton1();
        PluginFlurry.logFBButton();
#if UNITY_IPHONE
        KitUtil.openURL("fb://page/000000000000000");
#else
        KitUtil.openURL("fb://page/000000000000000");
#endif
    }
}
