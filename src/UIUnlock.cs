/*
 * Drives the unlock button for a car or level. updateUI records the item in the static UnlockInfo
 * and shows either the cups still needed or the coin price, and the click handlers act on that
 * record. A locked item needs its cups first, then coins. The button buys at once when the player
 * can afford it, while the play path asks for confirmation, and a shortfall either opens the
 * currency screen or sends navigation back to the last valid choice. An unlocked item lets play
 * continue to the level screen or to the offers before gameplay.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUnlock : UIBaseModule
{
    /// <summary>
    /// Static snapshot of the item last given to updateUI, shared by all handlers; bCarOrLevel true
    /// means a car.
    /// </summary>
    private class UnlockInfo
    {
        public static int    nCupsRemaining;
        public static bool   bCarOrLevel;
        public static bool   bLocked;
        public static int    nPrice;
        public static int    nIndex;
        public static string sCupsRemaining;

        public static void initialize()
        {
            nCupsRemaining = 0;
            bCarOrLevel    = true;
            bLocked        = true;
            nPrice         = 0;
            nIndex         = 0;
            sCupsRemaining = string.Empty;
        }
    }

    public Text     priceAmountCoin,
                    priceAmountCup,
                    textCup;

    public RectTransform containerButton;
    public Image    background,
                    padlock;

    /// <summary>
    /// Cup text sizes: the first is used when Device.isRatio4_iPad is true, the second otherwise.
    /// </summary>
    private static int   nTextCupFontSize1 = 42;
    private static int   nTextCupFontSize2 = 50;

    /// <summary>
    /// Jiggles the button, sends the car or level list back to the last valid entry and closes any
    /// auto-select tutorial prompt.
    /// </summary>
    private void navigateToLastValid()
    {
        UIManager.pThis.mJiggle1.startJiggle(containerButton);

        UINavigation.Mode mode = UINavigation.Mode.Car;
        if (!UnlockInfo.bCarOrLevel)
        {
            mode = UINavigation.Mode.Level;
        }
        UIManager.pThis.moduleNavigation.startSelectLastValid(mode);
        UIManager.pThis.moduleTutorials.onNavigateToLastValid();
    }

    /// <summary>
    /// delta_coins_ is negative, so the screen gets the shortfall: 300 coins against a price of 500
    /// gives -200 and asks for 200.
    /// </summary>
    private void notEnoughCoins(int delta_coins_)
    {
        UICurrencyOpen.NeedReason need = UICurrencyOpen.NeedReason.Level;

        if (UnlockInfo.bCarOrLevel)
        {
            need = UICurrencyOpen.NeedReason.Car;
        }

        UIManager.pThis.showScreenCurrencyOpen(-delta_coins_, need, true);
    }

    /// <summary>
    /// Starts the shop purchase for the recorded car or level index.
    /// </summary>
    private void onUnlockConfirmYes()
    {
        ShopItem item;

        if (UnlockInfo.bCarOrLevel)
        {
            item = Profile.mItemCar[UnlockInfo.nIndex];
        }
        else
        {
            item = Profile.mItemLevel[UnlockInfo.nIndex];
        }

        ShopManager.buyAttempt(item);
    }

    //
    // UIBaseModule:
    //

    public override void initialize()
    {
        base.initialize();
        KitUtil.enhance(priceAmountCoin.gameObject, false, true, false, UIManager.pThis.mColorText2, true, 1.0f);
        KitUtil.enhance(priceAmountCup.gameObject,  false, true, false, UIManager.pThis.mColorText5, true, 1.0f);
        KitUtil.enhance(textCup.gameObject,         false, true, true,  UIManager.pThis.mColorText5, true, 1.0f);
        

        if(Device.isRatio4_iPad())
            textCup.fontSize = nTextCupFontSize1;
        else
            textCup.fontSize = nTextCupFontSize2;
        

        UnlockInfo.initialize();
    }

    /// <summary>
    /// Resets the record for the item, then, only when it is locked, switches between the cup view
    /// while cups remain and the coin view; an unlocked item leaves the widgets as they were.
    /// </summary>
    public void updateUI(bool car_or_level_, int index_)
    {
        base.updateUI();
        UnlockInfo.nCupsRemaining           = 0;
        UnlockInfo.bCarOrLevel              = car_or_level_;
        UnlockInfo.bLocked                  = Profile.isLocked(car_or_level_, index_);
        UnlockInfo.nPrice                   = 0;
        UnlockInfo.nIndex                   = index_;
        UnlockInfo.sCupsRemaining           = string.Empty;

        if (UnlockInfo.bLocked)
        {
            int cups_required;
            
            int cups                = Profile.getCupsWon();
            UnlockInfo.nCupsRemaining = Profile.getCupsRemainingToUnlock(car_or_level_, index_, cups);
            cups_required           = Profile.getCupsRequiredToUnlock(car_or_level_, index_);
            
            if (UnlockInfo.nCupsRemaining > 0)
            {
                // Cups still needed to unlock
                priceAmountCoin.gameObject.SetActive(false);
                priceAmountCup.gameObject.SetActive(true);
                textCup.gameObject.SetActive(true);
                padlock.gameObject.SetActive(true);
                background.sprite                   = UIManager.pThis.spriteUnlockBackgroundOff;
                // Shows progress as won over required, e.g. 3 won of 5 required gives 3/5.
                priceAmountCup.text                 = cups + "/" + cups_required;

                if (car_or_level_)
                {
                    // The message variant depends on car versus level and on whether no cup is won
                    // yet; <1> becomes the remaining count.
                    UnlockInfo.sCupsRemaining   = Strings.getCupsMessage(UnlockInfo.nCupsRemaining, true, 0 == cups).Replace("<1>", UnlockInfo.nCupsRemaining.ToString());
                }
                else
                {
                    UnlockInfo.sCupsRemaining   = Strings.getCupsMessage(UnlockInfo.nCupsRemaining, false, 0 == cups).Replace("<1>", UnlockInfo.nCupsRemaining.ToString());
                }

                textCup.text                        = UnlockInfo.sCupsRemaining;
            }
            else
            {
                // Show coins to unlock instead
                priceAmountCoin.gameObject.SetActive(true);
                priceAmountCup.gameObject.SetActive(false);
                textCup.gameObject.SetActive(false);
                padlock.gameObject.SetActive(false);
                background.sprite                   = UIManager.pThis.spriteUnlockBackgroundOnLight;
                UnlockInfo.nPrice                   = Profile.getUnlockPrice(car_or_level_, index_);
                priceAmountCoin.text                = Strings.sUnlock + " " + KitUtil.getNumberFormatted(UnlockInfo.nPrice);
            }
        }
    }

    /// <summary>
    /// A cup-locked item only gets an OK notice; a coin-locked one is bought at once if the coins
    /// cover the price, otherwise the currency screen opens for the shortfall.
    /// </summary>
    public void onButtonClicked()
    {
        if (UnlockInfo.bLocked)
        {
            if (UnlockInfo.nCupsRemaining > 0)
            {
                UIManager.pThis.moduleConfirm.showConfirm(UnlockInfo.sCupsRemaining, 0, false, null, null, Strings.sOk, string.Empty);
            }
            else
            {
                int after_purchase = Profile.getCoins() - UnlockInfo.nPrice ;
                if (after_purchase >= 0)
                {
                    onUnlockConfirmYes();
                }
                else
                {
                    notEnoughCoins(after_purchase);
                }
            }
        }
    }

    /// <summary>
    /// Unlike the button, play asks for confirmation before buying and, when cups or coins are
    /// short, navigates back instead of opening the currency screen.
    /// </summary>
    public void onPlayClicked()
    {
        if (UnlockInfo.bLocked)
        {
            if (UnlockInfo.nCupsRemaining > 0)
            {
                KitDebugInfo.d(("UIUnlock.onPlayClicked: locked by cups"));
                this.navigateToLastValid();
            }
            else
            {
                int delta_coins = Profile.getCoins() - UnlockInfo.nPrice;
                if (delta_coins >= 0)
                {
                    KitDebugInfo.d(("UIUnlock.onPlayClicked: has enough coins, confirm"));
                    this.showUnlockConfirmDialog();
                }
                else
                {
                    KitDebugInfo.d(("UIUnlock.onPlayClicked: not enough coins, select last valid"));
                    this.navigateToLastValid();
                }
            }
        }
        else
        {
            KitDebugInfo.d(("UIUnlock.onPlayClicked: unlocked, UnlockInfo.bCarOrLevel=" + UnlockInfo.bCarOrLevel));

            if (UnlockInfo.bCarOrLevel)
            {
                UIManager.pThis.showScreenLevels();
            }
            else
            {
                UIManager.pThis.showOffersBeforeGameplay();
            }
        }
    }

    /// <summary>
    /// Choosing yes runs onUnlockConfirmYes; the dialog is given the recorded price.
    /// </summary>
    public void showUnlockConfirmDialog()
    {
        string msg;
        if (UnlockInfo.bCarOrLevel)
        {
            msg = Strings.getConfirmUnlockCar(UnlockInfo.nIndex);
        }
        else
        {
            msg = Strings.getConfirmUnlockLevel(UnlockInfo.nIndex);
        }

        UIManager.pThis.moduleConfirm.showConfirm(msg, UnlockInfo.nPrice, false, this.onUnlockConfirmYes, null, Strings.sYes, Strings.sNo);
    }
}
