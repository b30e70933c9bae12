/*
 * The coin shop screen. initialize sets up the six UICoinPack tiles with indices 0 to 5, styles
 * the texts and sizes the layout for the device ratio. show records how many coins are needed and
 * why. updateUI then redraws the balance, the double-coins and no-ads offers, the starter-pack
 * button, the shortfall or "you have" line, and every tile. FixedUpdate keeps the starter-pack
 * timer current, and also the sale timer while a tile has registered one.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICurrencyOpen : UIBaseModule 
{
    /// <summary>
    /// Passed with the needed amount to Strings.getYouNeedInfo to build the shortfall message. None
    /// pairs with a need of 0.
    /// </summary>
    public enum NeedReason {
        Car         = 0,
        Level       = 1,
        Upgrade     = 2,
        CarCustomize= 3,
        None        = 4
    }

    ///////////////////////////////

    public Text doubleCoinsTitle;
    public Text doubleCoinsDescription;
    public Text doubleCoinsPrice;

    public Text noAdsTitle;
    public Text noAdsDescription;
    public Text noAdsPrice;

    public Text youHave;
    public Text neededMessage1;
    public Text neededMessage2;
    public Text neededAmount;
    public Text starterPack;
    public Text timerPack;

    public Image neededCoin;
    public Text coins;
    public Text info;

    public Image doubleCoinsBackground;
    public Image noAdsBackground;

    public Button doubleCoinsButton;
    public Button noAdsButton;

    public UICoinPack pack0;
    public UICoinPack pack1;
    public UICoinPack pack2;
    public UICoinPack pack3;
    public UICoinPack pack4;
    public UICoinPack pack5;

    public GameObject starterPackButton;
    
    public RectTransform containerToSize;
    public RectTransform containerToScaleNoAds;
    public RectTransform containerToScaleDoubleCoins;
    public RectTransform containerToScalePack;
    public RectTransform containerCoinsToMove;
    
    ///////////////////////////////

    private int nNeeded;
    private NeedReason mNeedReason;
    /// <summary>
    /// Sale timer text of a tile that is on sale, or null. It is cleared at the start of updateUI
    /// and set again by any tile still on sale.
    /// </summary>
    private Text timerSale; // might be activated by ui module

    ///////////////////////////////

    public override void initialize()
    {
        pack0.initialize(0);
        pack1.initialize(1);
        pack2.initialize(2);
        pack3.initialize(3);
        pack4.initialize(4);
        pack5.initialize(5);

        float text_price_scale = 0.8f;
        
        //
        // enhance
        //

        KitUtil.enhance(coins.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1f);
        KitUtil.enhance(doubleCoinsTitle.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1.1f);
        KitUtil.enhance(noAdsTitle.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1.1f);
        KitUtil.enhance(starterPack.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1.1f);

        KitUtil.enhance(youHave.gameObject, false, true, true, UIManager.pThis.mColorText5, true, 1f);

        KitUtil.enhance(doubleCoinsPrice.gameObject, false, true, true, UIManager.pThis.mColorText1, true, text_price_scale);
        KitUtil.enhance(noAdsPrice.gameObject, false, true, true, UIManager.pThis.mColorText1, true, text_price_scale);

        KitUtil.enhance(info.gameObject, false, true, false, UIManager.pThis.mColorText6, true, 1.5f);
        KitUtil.enhance(neededMessage1.gameObject, false, true, true, UIManager.pThis.mColorText3, true, 1f);
        KitUtil.enhance(neededMessage2.gameObject, false, true, true, UIManager.pThis.mColorText3, true, 1f);
        KitUtil.enhance(neededAmount.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1f);

        KitUtil.enhance(doubleCoinsDescription.gameObject, false, true, true, UIManager.pThis.mColorText1, true, text_price_scale);
        KitUtil.enhance(noAdsDescription.gameObject, false, true, true, UIManager.pThis.mColorText1, true, text_price_scale);

        KitUtil.enhance(timerPack.gameObject, false, true, true, UIManager.pThis.mColorText9, true, 1.1f);

        ///////////////////////////////

        nNeeded = 0;
        mNeedReason = NeedReason.None;
        timerSale = null;

        scaleItemsByDevice();
    }

    ///////////////////////////////
    //
    // scale all by device
    //

    private void scaleItemsByDevice()
    {
        int text_size;
        float scale;
        int width;

        // Each branch sets the font size, scale and container width for one screen ratio. Only the
        // last two cases (widths 948 and 843) shift the coins box left, by 30 and 40.
        float fOffsetCoins = 0f;
        if(Device.isRatio1_iPhone5()) {
            text_size = 38;
            scale = 1.0f;
            width = 1017;
        }
        else if(Device.isRatio2_GS2()) {
            text_size = 38;
            scale = 1.0f;
            width = 1001;
        }
        else if(Device.isRatio3_iPhone4()) {
            text_size = 38;
            scale = 0.97f;
            width = 948;
            fOffsetCoins = -30;
        }
        else {
            text_size = 33;
            scale = 0.86f;
            width = 843;
            fOffsetCoins = -40;
        }

        Vector3 vecScale = new Vector3(scale,scale,1f);
        pack0.containerToScale.localScale = vecScale;
        pack1.containerToScale.localScale = vecScale;
        pack2.containerToScale.localScale = vecScale;
        pack3.containerToScale.localScale = vecScale;
        pack4.containerToScale.localScale = vecScale;
        pack5.containerToScale.localScale = vecScale;
        containerToScaleNoAds.localScale = vecScale;
        containerToScaleDoubleCoins.localScale = vecScale;
        containerToScalePack.localScale = vecScale;
        // This adds to the current position rather than setting it, so every call shifts the box
        // again. initialize is its only caller here.
        containerCoinsToMove.localPosition += new Vector3(fOffsetCoins, 0,0);

        //
        // text sizes
        //
        
        neededMessage1.fontSize = text_size;
        neededMessage2.fontSize = text_size;
        neededAmount.fontSize = text_size;
        youHave.fontSize = text_size;

        // Only the width changes; the current height is kept.
        containerToSize.sizeDelta = new Vector2(width, containerToSize.rect.height);
    }

    /// <summary>
    /// Shared by the double-coins and no-ads rows. locked_ true means not yet bought: the price
    /// shows, the button works, the title is highlighted and the unlock background is used. False
    /// shows Strings.sPurchased and disables the button.
    /// </summary>
    private void updateUnlockableItem(Text description_, Text price_, Text title_, Image background_, Button button_, bool locked_, string title_str_, string price_amount_, string description_str_)
    {
        title_.text = title_str_;
        description_.text = description_str_;
    
        if(locked_)
        {
            price_.text = price_amount_;
            button_.enabled = true;
            title_.color = UIManager.pThis.mColorText2;
            description_.color = UIManager.pThis.mColorText1;
            background_.sprite = UIManager.pThis.spriteUnlockBackgroundOnDark;
        }
        else
        {
            price_.text = Strings.sPurchased;
            button_.enabled = false;
            title_.color = UIManager.pThis.mColorText1;
            description_.color = UIManager.pThis.mColorText1;
            background_.sprite = UIManager.pThis.spriteUnlockBackgroundOff;
        }
    }

    public void updateDoubleCoins()
    {
        // Double coins counts as locked while Profile.isDoubleCoinsOn() is false, whereas no-ads
        // asks the item itself through isLocked.
        updateUnlockableItem(doubleCoinsDescription, doubleCoinsPrice, doubleCoinsTitle, doubleCoinsBackground, doubleCoinsButton, !Profile.isDoubleCoinsOn(), Strings.s2XCoins, Profile.mItemDoubleCoins.getPriceFormatted(), Strings.sEarn2XCoinsForever);
        // updateDoubleCoins, updateNoAds and updateUI each call updatePackButton, so it runs three
        // times per updateUI.
        updatePackButton();
    }

    public void updateNoAds()
    {
        updateUnlockableItem(noAdsDescription, noAdsPrice, noAdsTitle, noAdsBackground, noAdsButton, Profile.mItemNoAds.isLocked(), Strings.sNoAds, Profile.mItemNoAds.getPriceFormatted(), Strings.sRemoveAdsForever);
        updatePackButton();
    }

    public void updatePackButton()
    {
        // Whether the starter-pack button appears is decided by modulePack.
        bool show_pack = UIManager.pThis.modulePack.decideIfShowCurrencyOpenButton();
        starterPackButton.SetActive(show_pack);
        
        if(show_pack) {
            PluginFlurry.Info.onIAPPackAvailable();
        }
    }

    public override void updateUI()
    {
        // Drops the timer from the previous redraw before the tiles run. A tile still on sale
        // registers its text again below. Otherwise FixedUpdate stops writing the sale time.
        setTimerSale(null);

        onUpdateCoins( Profile.getCoins() );
        updateDoubleCoins();
        updateNoAds();
        updatePackButton();

        info.text = Strings.sIAPInfo;
        starterPack.text = Strings.sStarterPack + "!";

        //
        // needed
        //

        if(nNeeded > 0)
        {
            string s1, s2, s3;
            s1 = s2 = s3 = string.Empty;
            // Fills three parts of the message: the text before the amount, the amount itself, and
            // the text after it.
            Strings.getYouNeedInfo(ref s1, ref s2, ref s3, mNeedReason, nNeeded);
            neededMessage1.text = s1;
            neededAmount.text = s2;
            neededMessage2.text = s3;
            youHave.enabled = false;
            neededMessage1.enabled = true;
            neededMessage2.enabled = true;
            neededAmount.enabled = true;
            neededCoin.enabled = true;
        }
        else
        {
            youHave.text = Strings.sYouHave;
            youHave.enabled = true;
            neededMessage1.enabled = false;
            neededMessage2.enabled = false;
            neededAmount.enabled = false;
            neededCoin.enabled = false;
        }
        
        //
        // packs
        //
        
        pack0.updateUI();
        pack1.updateUI();
        pack2.updateUI();
        pack3.updateUI();
        pack4.updateUI();
        pack5.updateUI();

        ///////////////////////////////
    }

    public void onUpdateCoins(int coins_)
    {
        coins.text = KitUtil.getNumberFormatted(coins_);
    }

    ///////////////////////////////
    //
    // stat
    //
    ///////////////////////////////

    public int getLastNeed()
    {
        return nNeeded;
    }

    public NeedReason getLastReason()
    {
        return mNeedReason;
    }

    /// <summary>
    /// Need and reason are stored even when hiding, so getLastNeed and getLastReason return the
    /// values from the latest call.
    /// </summary>
    public void show(bool show_, int needed_, NeedReason reason_)
    {
        mNeedReason = reason_;
        nNeeded = needed_;
        
        base.show(show_);
    }
    
    ///////////////////////////////
    //
    // callbacks
    //
    ///////////////////////////////

    public void onClickDoubleCoins()
    {
        if(KitAnimationTransitions.isAnimating()) return;

        PluginFlurry.Info.onIAPButtonClicked();
    
        ShopManager.buyAttempt(Profile.mItemDoubleCoins);
    }

    public void onClickNoAds()
    {
        if(KitAnimationTransitions.isAnimating()) return;

        PluginFlurry.Info.onIAPButtonClicked();
        
        ShopManager.buyAttempt(Profile.mItemNoAds);
    }

    /// <summary>
    /// Opens the pack screen rather than buying directly.
    /// </summary>
    public void onClickPack()
    {
        if(KitAnimationTransitions.isAnimating()) return; 
        
        PluginFlurry.Info.onIAPPackClicked();
        
        SoundManager.onButton3();
        UIManager.pThis.showScreenPack(true);
    }

    public void setTimerSale(Text text_)
    {
        timerSale = text_;
    }

    /// <summary>
    /// Runs at the fixed timestep, so the timer texts refresh at that rate rather than every frame.
    /// </summary>
    public void FixedUpdate()
    {
        timerPack.text = Timers.getTimerStringSuperPack();
        
        if(timerSale != null) {
            timerSale.text = Timers.getTimerStringCoinPackSale();
        }
    }
}
