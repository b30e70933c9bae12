/*
 * Drives one car-upgrade card in the garage: a title, a price with a coin icon, a "full" label, a
 * row of rank bullets and a buy button. initialize styles the texts and sizes the card and bullets
 * from one of three device-ratio tiers, whose values are statics on UIUpgrades. updateUI fills the
 * card for a car and upgrade slot and remembers that slot. onClickUpgrade later buys the
 * remembered slot for the last loaded car, then refreshes the garage or opens the currency screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUpgrade : MonoBehaviour
{


	// ////////////////////////////////////////////////////////////////////////////
	// Public Variables. 
	// ////////////////////////////////////////////////////////////////////////////
	
	public Text title;
	public Text price;
	public Text full;
	public Image coin;
	public RectTransform ranks;
	public Button button;
	public RectTransform upgrade;

	
	
	// ////////////////////////////////////////////////////////////////////////////
	// Private Variables. 
	// ////////////////////////////////////////////////////////////////////////////
	
	private int nCarUpgradeIndex;


	// ////////////////////////////////////////////////////////////////////////////
	// Functions.
	// ////////////////////////////////////////////////////////////////////////////

	public void initialize(bool left_)
	{
		float fUpgradeSize = 0;
		float fBulletSpacing = 0;
		float fBulletSize = 0;
		int nFontSizeTitle = 0;
		int nFontSizePrice = 0;

		KitUtil.enhance(title.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1.5f);
		KitUtil.enhance(price.gameObject, false, true, false, UIManager.pThis.mColorText2, true, 1);
		KitUtil.enhance(full.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1);

		// -1 means no slot is known yet. The next updateUI call replaces it with its
		// upgrade_index_, so a click before any updateUI passes -1 to the shop.
		nCarUpgradeIndex = -1;

		// Size stuff
		if (Device.isRatio4_iPad())
		{
			fUpgradeSize = UIUpgrades.fUpgradeWidthSmall;
			fBulletSpacing = UIUpgrades.fBulletSpacingSmall;
			fBulletSize = UIUpgrades.fBulletSizeSmall;
			nFontSizeTitle = UIUpgrades.nFontSizeTitleSmall;
			nFontSizePrice = UIUpgrades.nFontSizePriceSmall;
		}
		else if (Device.isRatio1_iPhone5())
		{
			fUpgradeSize = UIUpgrades.fUpgradeWidthBig;
			fBulletSpacing = UIUpgrades.fBulletSpacingBig;
			fBulletSize = UIUpgrades.fBulletSizeBig;
			nFontSizeTitle = UIUpgrades.nFontSizeTitleBig;
			nFontSizePrice = UIUpgrades.nFontSizePriceBig;
		}
		else
		{
			fUpgradeSize = UIUpgrades.fUpgradeWidthMedium;
			fBulletSpacing = UIUpgrades.fBulletSpacingMedium;
			fBulletSize = UIUpgrades.fBulletSizeMedium;
			nFontSizeTitle = UIUpgrades.nFontSizeTitleMedium;
			nFontSizePrice = UIUpgrades.nFontSizePriceMedium;
		}
		// Only the width changes. The current rect height is passed back so the card keeps the
		// height it was laid out with.
		upgrade.sizeDelta = new Vector2(fUpgradeSize, upgrade.rect.height);
		KitUtil.arrangeChildren(ranks, 0, 0,0,6, fBulletSpacing, 0, -1, true, true);
		KitUtil.setSizeChildren(ranks, fBulletSize, fBulletSize);
		title.fontSize = nFontSizeTitle;
		price.fontSize = nFontSizePrice;
	}
	
	public void updateUI(int car_index_, bool locked_, int upgrade_index_)
	{
		int nMinLevelUp;
		int nMinLevelDown;		
		int nCurrentLevel;
		CarUpgrade carUpgrade;

		carUpgrade = Profile.getCarUpgrade(car_index_, upgrade_index_);
		title.text = Strings.sCarUpgradeTitles[upgrade_index_];
		price.text = KitUtil.getNumberFormatted(carUpgrade.getPriceForNextUpgrade(car_index_));
		

		// Ranks
		nMinLevelDown = 0;
		// The bullet span runs from 0 to 6, seven bullets in all. The second range runs from 0 to
		// nCurrentLevel-1, so level 3 gives 0 to 2 and level 0 gives 0 to -1.
		nCurrentLevel = carUpgrade.getUpgrade();
		nMinLevelUp = 7;
		KitUtil.enableRankBars(nMinLevelDown, nMinLevelUp-1, nMinLevelDown, nCurrentLevel-1, ranks, UIManager.pThis.spriteUpgrade2, UIManager.pThis.spriteUpgrade3);

		// Price vs. Full
		if (carUpgrade.isMaxUpgraded())
		{
			price.enabled = false;
			full.text = Strings.sFull;
			full.enabled = true;
			button.enabled = false;
		}
		else
		{
			if (locked_)
			{
				// state is: locked
				price.enabled = false;
				full.enabled = false;
				button.enabled = false;
			}
			else
			{
				// state is: unlocked
				price.enabled = true;
				full.enabled = false;
				button.enabled = true;
			}
		}
		// The coin icon follows the price, so it shows exactly when the price does.
		coin.enabled = price.enabled;


		nCarUpgradeIndex = upgrade_index_;
	}
	
	public void onClickUpgrade()
	{
		// Process upgrade
		int nCurrency;
		
		// Sanity
		if (KitAnimationTransitions.isAnimating())
		{
			// Avoid user is spamming the touch action
			return;
		}
		
		// Car Price
		nCurrency = ShopManager.buyCarUpgrade(Profile.getLastCarLoaded(), nCarUpgradeIndex);
		// buyCarUpgrade returning 0 is treated as a completed purchase. Any other value is passed
		// on as the amount for the currency screen.
		if (nCurrency == 0)
		{
			UIManager.pThis.updateUIGarage();
			// While nTutorialShownUpgrades is 0, a successful buy advances the tutorial: slots 0
			// and 2 report left, slots 1 and 3 report right. In that same state a failed buy opens
			// no currency screen.
			if (Profile.nTutorialShownUpgrades == 0)
			{
				if (nCarUpgradeIndex == 0 || nCarUpgradeIndex == 2)
				{
					UIManager.pThis.moduleTutorials.onUpgradeLeft();
				}
				else if (nCarUpgradeIndex == 1 || nCarUpgradeIndex == 3)
				{
					UIManager.pThis.moduleTutorials.onUpgradeRight();
				}
			}
		}
		else
		{
			if (Profile.nTutorialShownUpgrades > 0)
			{
				UIManager.pThis.showScreenCurrencyOpen(nCurrency, UICurrencyOpen.NeedReason.Upgrade, true);
			}
		}
	}
}
