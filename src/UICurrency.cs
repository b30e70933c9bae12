/*
 * The coin counter. It shows the player's coins, a sale badge while a coin-pack sale runs, and a
 * buy button that opens the coin shop. DebugInfo.bDisableIAP moves the amount to its no-purchase
 * anchor and hides the icon in initialize, and disables the button in updateUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICurrency : UIBaseModule 
{
    public RectTransform toScale;
    public Text amount;
    public Text sale;
    public RectTransform saleContainer;
    public Button buttonIAP;
    public Image icon;
    public RectTransform anchorAmountIAP;
    public RectTransform anchorAmountNoIAP;

    ///////////////////////////////

    public override void initialize()
    {
        //
        // enhance
        //

        KitUtil.enhance(amount.gameObject, false, true, false, UIManager.pThis.mColorText2, true, 1f);
        KitUtil.enhance(sale.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1f);

        KitDebugInfo.d("bDisableIAP=" + DebugInfo.bDisableIAP);
        if(DebugInfo.bDisableIAP)
        {
            amount.rectTransform.anchoredPosition = anchorAmountNoIAP.anchoredPosition;
            icon.enabled = false;
        }
        else
        {
            amount.rectTransform.anchoredPosition = anchorAmountIAP.anchoredPosition;
            icon.enabled = true;
        }
    }

    public override void updateUI()
    {
        onUpdateCoins( Profile.getCoins() );

        // Unlike UICoinPack, this asks whether any coin-pack sale is in progress, without naming
        // an item.
        if(Timers.isCoinPackSaleInProgress()) {
            saleContainer.gameObject.SetActive(true);
            sale.text = Strings.sSale + "!";
        }
        else {
            saleContainer.gameObject.SetActive(false);
        }

        // A disabled Button stays visible but ignores clicks.
        buttonIAP.enabled = !DebugInfo.bDisableIAP;
    }

    public void onUpdateCoins(int coins_)
    {
        amount.text = KitUtil.getNumberFormatted(coins_);
    }

    ///////////////////////////////
    //
    // callbacks
    //
    ///////////////////////////////
    
    public void onClickBuy()
    {
        if(KitAnimationTransitions.isAnimating()) {
            return; 
        }
        
        SoundManager.onButton3();

        PluginFlurry.Info.onIAPOpened();
        // The 0 and NeedReason.None are the values that UICurrencyOpen.updateUI treats as no
        // shortfall, so the plain "you have" line is shown.
        UIManager.pThis.showScreenCurrencyOpen(0, UICurrencyOpen.NeedReason.None, true);
        PluginFlurry.logIAPButtonConversion();
    }

    public void show(bool show_, bool scale_by_device_, bool animate_scale_by_device_)
    {
        if(show_)
        {
            // The scale is 1 unless device scaling is requested, in which case it is
            // UIDefines.fScaleCurrencyButton. The last flag is passed to animateScale unchanged.
            float scale = 1f;
            if(scale_by_device_) {
                scale = UIDefines.fScaleCurrencyButton;
            }
            
            // Only showing sets the scale. Hiding leaves the last scale in place.
            KitUtil.animateScale(toScale.gameObject, scale, 0.42f, animate_scale_by_device_);
        }
        
        base.show(show_);
    }
}
