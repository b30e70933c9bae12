/*
 * Builds the garage upgrade panel for the loaded car: four UIUpgrade cards, five stat labels and
 * five stat lamps. The public statics hold per-tier layout numbers (small, medium, big), chosen by
 * device ratio. They are read here for the panel and by each UIUpgrade.initialize for its card.
 * initialize styles the labels, initializes the four cards and sizes the containers. updateUI
 * reads the last loaded car and its locked flag from Profile, refreshes the cards with slots 0 to
 * 3 and sets each lamp from the car's handling stats. show plays the container transition only
 * when showing, then defers to the base module.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUpgrades : UIBaseModule
{
	// ////////////////////////////////////////////////////////////////////////////
	// Constants. 
	// ////////////////////////////////////////////////////////////////////////////

	public static float fWidthSmall = 950;
	public static float fWidthMedium = 1079;
	public static float fWidthBig = 1245;

	/// <summary>
	/// These set the inner container's width and x offset for the four cards. On the small tier
	/// that is a 665-wide group at x 30 inside a 950-wide panel.
	/// </summary>
	public static float fUpgradeGroupWidthSmall = 665;
	public static float fUpgradeGroupWidthMedium = 745;
	public static float fUpgradeGroupWidthBig = 853;

	public static float fUpgradeGroupXSmall = 30;
	public static float fUpgradeGroupXMedium = 5;
	public static float fUpgradeGroupXBig = 10;

	/// <summary>
	/// UIUpgrade.initialize reads these per-card values. It picks small, medium or big with the
	/// same device checks used in initialize here.
	/// </summary>
	public static float fUpgradeWidthSmall = 326;
	public static float fUpgradeWidthMedium = 366;
	public static float fUpgradeWidthBig = 420;

	public static float fBulletSpacingSmall = 37;
	public static float fBulletSpacingMedium = 44;
	public static float fBulletSpacingBig = 50;

	public static float fBulletSizeSmall = 37;
	public static float fBulletSizeMedium = 40;
	public static float fBulletSizeBig = 40;

	public static int nFontSizeTitleSmall = 40;
	public static int nFontSizeTitleMedium = 45;
	public static int nFontSizeTitleBig = 45;

	public static int nFontSizePriceSmall = 30;
	public static int nFontSizePriceMedium = 36;
	public static int nFontSizePriceBig = 36;

	public static int nFontSizeFullSmall = 25;
	public static int nFontSizeFullMedium = 28;
	public static int nFontSizeFullBig = 28;

	// ////////////////////////////////////////////////////////////////////////////
	// Public Variables.
	// ////////////////////////////////////////////////////////////////////////////
	
	public UIUpgrade upgrade1;
	public UIUpgrade upgrade2;
	public UIUpgrade upgrade3;
	public UIUpgrade upgrade4;

	public RectTransform upgrades;
	public RectTransform upgradesContainer;
	
	public Text stats1; // titles of stats
	public Text stats2;
	public Text stats3;
	public Text stats4;
	public Text stats5;
	/// <summary>
	/// light1 to light5 take their sprites in updateUI from speed, acceleration, fuel, damage and
	/// brake, in that order.
	/// </summary>
	public Image light1; // 5 x Upgrade lamps
	public Image light2;
	public Image light3;
	public Image light4;
	public Image light5;

	
	// ////////////////////////////////////////////////////////////////////////////
	// Functions.
	// ////////////////////////////////////////////////////////////////////////////

	private void setLamps(Image light_, Lamps stat_)
	{
		// A Lamps value other than the five tested leaves the lamp's current sprite untouched.
		if (stat_ == Lamps.Red)
		{
			light_.sprite = UIManager.pThis.spriteLightRed;
		}
		else if (stat_ == Lamps.Yellow)
		{
			light_.sprite = UIManager.pThis.spriteLightYellow;
		}
		else if (stat_ == Lamps.Green)
		{
			light_.sprite = UIManager.pThis.spriteLightGreen;
		}
		else if (stat_ == Lamps.Cyan)
		{
			light_.sprite = UIManager.pThis.spriteLightCyan;
		}
		else if (stat_ == Lamps.White)
		{
			light_.sprite = UIManager.pThis.spriteLightWhite;
		}
	}
	
	// Called by singleton to fix dependencies between modules/data
	public override void initialize()
	{
		float fContainerSize = 0;
		float fContainerPosX = 0;
		float fUpgradeSize = 0;
		bool bSetSizeToBelowBar = false;
		
		KitUtil.enhance(stats1.gameObject, false, true, false, UIManager.pThis.mColorText5, true, 1);
		KitUtil.enhance(stats2.gameObject, false, true, false, UIManager.pThis.mColorText5, true, 1);
		KitUtil.enhance(stats3.gameObject, false, true, false, UIManager.pThis.mColorText5, true, 1);
		KitUtil.enhance(stats4.gameObject, false, true, false, UIManager.pThis.mColorText5, true, 1);
		KitUtil.enhance(stats5.gameObject, false, true, false, UIManager.pThis.mColorText5, true, 1);
		
		// The first and third cards get true, the second and fourth false. All four must be
		// initialized here before updateUI fills them.
		upgrade1.initialize(true);
		upgrade2.initialize(false);
		upgrade3.initialize(true);
		upgrade4.initialize(false);

		// Size stuff
		if (Device.isRatio4_iPad())
		{
			fContainerSize = fWidthSmall;
			fUpgradeSize = fUpgradeGroupWidthSmall;
			fContainerPosX = fUpgradeGroupXSmall;
			bSetSizeToBelowBar = true;
		}
		else if (Device.isRatio1_iPhone5())
		{
			fContainerSize = fWidthBig;
			fUpgradeSize = fUpgradeGroupWidthBig;
			fContainerPosX = fUpgradeGroupXBig;
			bSetSizeToBelowBar = false;
		}
		else
		{
			fContainerSize = fWidthMedium;
			fUpgradeSize = fUpgradeGroupWidthMedium;
			fContainerPosX = fUpgradeGroupXMedium;
			bSetSizeToBelowBar = false;
		}
		// Only the small tier re-anchors the panel to the bottom-left corner with its pivot on the
		// left edge. With both anchors equal, the width set below is the panel's real width and
		// grows rightward from that corner.
		if (bSetSizeToBelowBar)
		{
			upgrades.pivot = new Vector2(0, upgrades.pivot.y);
			upgrades.anchorMin = Vector2.zero;
			upgrades.anchorMax = Vector2.zero;
		}
		// Widths come from the tier. Heights are read back from the current rects so they stay as
		// laid out.
		upgrades.sizeDelta = new Vector2(fContainerSize, upgrades.rect.height);
		upgradesContainer.anchoredPosition = new Vector2(fContainerPosX, upgradesContainer.anchoredPosition.y);
		upgradesContainer.sizeDelta = new Vector2(fUpgradeSize, upgradesContainer.rect.height);
	}
	
	// Called everytime the shop show up
	public override void updateUI()
	{
		int nCarIndex;
		bool bLocked;
		CarHandling carHandling;

		// The labels use upgrade titles 0, 1 and 3 plus two separate strings. Their order lines up
		// with the lamps set at the end of this method.
		stats1.text = Strings.sCarUpgradeTitles[0];
		stats2.text = Strings.sAccelerationShort;
		stats3.text = Strings.sCarUpgradeTitles[1];
		stats4.text = Strings.sCarUpgradeTitles[3];
		stats5.text = Strings.sBrake;

		// Logic
		nCarIndex = Profile.getLastCarLoaded();
		bLocked = Profile.isLoadedCarLocked();
		
		// Update buttons
		upgrade1.updateUI(nCarIndex, bLocked, 0);
		upgrade2.updateUI(nCarIndex, bLocked, 1);
		upgrade3.updateUI(nCarIndex, bLocked, 2);
		upgrade4.updateUI(nCarIndex, bLocked, 3);
		
		// Update stats
		carHandling = CarManager.pCarLoaded.getHandling();
		setLamps(light1, carHandling.nStatsSpeed);
		setLamps(light2, carHandling.nStatsAcc);
		setLamps(light3, carHandling.nStatsFuel);
		setLamps(light4, carHandling.nStatsDamage);
		setLamps(light5, carHandling.nStatsBrake);
	}
	
	public void show(bool show_, bool upgrades_)
	{
		if (show_)
		{
			// upgrades_ is passed straight to the transition. Hiding skips the animation and only
			// calls the base show.
			KitAnimationTransitions.animate(upgradesContainer.gameObject, upgrades_);
		}

		base.show(show_);
	}
	
	public void onClickTestGift()
	{
	}
}
