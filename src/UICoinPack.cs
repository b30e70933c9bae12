/*
 * Drives one coin-pack tile of the coin shop. initialize stores which entry of
 * Profile.mItemCoinPack the tile shows and styles its texts, updateUI redraws the tile from that
 * entry, and onClick starts a purchase of the same entry. initialize must run first, because
 * updateUI and onClick both index Profile.mItemCoinPack with the stored index. During a sale the
 * tile shows the old and new amounts and a tilted sale badge, and hands its timer text to the coin
 * shop screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICoinPack : MonoBehaviour 
{
    /// <summary>
    /// Tilt of the sale badge in degrees about the z axis. Even-indexed tiles turn by +7 and odd
    /// ones by -7.
    /// </summary>
    private const float fRotationSaleContainer = 7f;

    public Text prefix;
    public Text amountNoSale;
    public Text amountSaleOld;
    public Text amountSaleNew;
    public Text price;
    public Text saleText1;
    public Text saleText2;
    public Text saleTimer;

    public RectTransform saleContainer;
    public RectTransform anchorSaleContainerLeft;
    public RectTransform anchorSaleContainerRight;
    public RectTransform containerToScale;

    public Image background;

    /// <summary>
    /// Index into Profile.mItemCoinPack, set only by initialize. UICurrencyOpen passes 0 to 5.
    /// </summary>
    private int nItemCoinPackIndex;

    ///////////////////////////////

    public void initialize(int index_)
    {
        nItemCoinPackIndex = index_;

        //
        // enhance
        //

        KitUtil.enhance(amountNoSale.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1.1f);
        // The old amount uses the same colour multiplied by 0.95. Color * float scales all four
        // channels, so it is slightly darker and slightly less opaque than the new amount.
        KitUtil.enhance(amountSaleOld.gameObject, false, true, true, UIManager.pThis.mColorText2 * 0.95f, true, 1.1f);
        KitUtil.enhance(amountSaleNew.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1.1f);

        KitUtil.enhance(price.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 0.8f);
        KitUtil.enhance(prefix.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 0.8f);
        KitUtil.enhance(saleText1.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1.1f);
        KitUtil.enhance(saleText2.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1.1f);
        KitUtil.enhance(saleTimer.gameObject, false, true, true, UIManager.pThis.mColorText9, true, 2.2f);

        //
        // images tint
        //
        
        background.color = UIManager.pThis.imagesTint;
    }

    public void updateUI()
    {
        //
        // sale
        //

        ShopItem item = Profile.mItemCoinPack[nItemCoinPackIndex];
        // The else branch reverses every toggle made here, so a tile redrawn after a sale ends
        // shows no leftover sale parts.
        if(Timers.isCoinPackSaleInProgress(item)) {
            amountNoSale.gameObject.SetActive(false);

            amountSaleOld.gameObject.SetActive(true);
            amountSaleNew.gameObject.SetActive(true);
            saleContainer.gameObject.SetActive(true);
            saleText1.text = Strings.sSale;
            saleText2.text = "+" + Profile.nCurrentCoinPackSalePercentExtra + "%";
            amountSaleOld.text = KitUtil.getNumberFormatted( item.getCurrencyAmount() );
            amountSaleNew.text = KitUtil.getNumberFormattedPlus( Profile.getCurrencyAmountOnSale(item) );

            // Rotate adds to the current rotation, so it is reset first. Without the reset, each
            // updateUI would tilt the badge another 7 degrees.
            saleContainer.localRotation = Quaternion.identity;
            // Badges alternate sides: indices 0, 2 and 4 use the left anchor, and 1, 3 and 5 use
            // the right anchor.
            if(nItemCoinPackIndex % 2 == 0) {
                saleContainer.localPosition = anchorSaleContainerLeft.localPosition;
                saleContainer.Rotate(0f, 0f, fRotationSaleContainer);
            }
            else {
                saleContainer.localPosition = anchorSaleContainerRight.localPosition;
                saleContainer.Rotate(0f, 0f, -fRotationSaleContainer);
            }
            UIManager.pThis.moduleCurrencyOpen.setTimerSale(saleTimer);
        }
        else
        {
            amountNoSale.gameObject.SetActive(true);
            amountSaleOld.gameObject.SetActive(false);
            amountSaleNew.gameObject.SetActive(false);
            saleContainer.gameObject.SetActive(false);
            amountNoSale.text = KitUtil.getNumberFormattedPlus( item.getCurrencyAmount() );
        }

        //
        // prefix
        //

        updatePrefix();

        //
        // price
        //
        
        price.text = item.getPriceFormatted();
    }

    /// <summary>
    /// Only the two Chinese languages get Strings.sGet. Every other language gets a single space.
    /// </summary>
    private void updatePrefix()
    {
        if((Profile.mLanguage == Strings.GameLanguage.ChineseSimplified ||
            Profile.mLanguage == Strings.GameLanguage.ChineseTraditional))
        {
            prefix.text = Strings.sGet;
        }
        else
        {
            prefix.text = " ";
        }
    }

    ///////////////////////////////
    //
    // callbacks
    //
    ///////////////////////////////

    public void onClick()
    {
        // Taps are ignored while a screen transition is animating.
        if(KitAnimationTransitions.isAnimating()) return;

        PluginFlurry.Info.onIAPButtonClicked();

        ShopManager.buyAttempt( Profile.mItemCoinPack[nItemCoinPackIndex] );
    }
}
