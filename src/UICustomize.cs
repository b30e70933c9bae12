/*
 * Button that resets the customize module and opens its screen, unless a transition is animating.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICustomize : UIBaseModule 
{    
    ///////////////////////////////

    public void onClick()
    {
        if(KitAnimationTransitions.isAnimating()) return;
        
        UIManager.pThis.moduleCustomizeOpen.reset();
        UIManager.pThis.showScreenCustomize();
        
        PluginFlurry.Info.onCustomizeShow();
        
        SoundManager.onButton1();
    }
}
