/*
 * Drives the in-race heads-up display: it shows and hides HUD groups, and every frame it refreshes
 * the speed, needle, distance, best, health and fuel readouts from the loaded car and the score.
 * Timed effects run as LeanTween value tweens whose handles are kept in fields. Each handle is
 * non-null while its effect runs, and most completion handlers clear it and hide the matching
 * banner. Gameplay events (checkpoint, cup, new best, hit, challenge steps) start these effects
 * from outside. initialize must run before Update, because Update jiggles elements around the rest
 * positions that initialize records.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHUD : UIBaseModule
{
	//*****************************************************************************

	private const float fMaxSpeedMaxJiggle = 20;

	public RectTransform anchorCupOn;
	public RectTransform anchorCupOff;
	public RectTransform pedalLeftContainer;
	public RectTransform pedalRightContainer;
	public Image pedalLeftImage;
	public Image pedalRightImage;
	public RectTransform tachometerContainer;
	public Image tachometerBackgroundImage;
	public Image needleImage;
	public Text speedText;
	public Text unitText;
	public Image backgroundDistanceImage;
	public Image backgroundCoinsImage;
	public RectTransform progressContainer;
	public Text distance;
	public Text best;
	public Text bestLabel;
	public Text distanceUnit;
	public Text bestUnit;
	public RectTransform damageContainer;
	public Image damageBackgroundImage;
	public Image damageOnImage;
	public Image damageOffImage;
	public Image damageFlashImage;
	public RectTransform pauseImagesContainer;
	public Image pauseBackgroundImage;
	public Image pauseBarsImage;
	public Button pauseButton;
	public RectTransform checkpointContainer;
	public RectTransform cupContainer;
	public RectTransform newBestContainer;
	public RectTransform progressCupContainer;
	public Image progressCup;
	public Text progressCupDistanceText;
	public Text newBestText;
	public Text earnedCoinsInRunText;
	public Text cupDistanceText1;
	public Text cupRewardAmount;
	public Text earnedCoinsCheckpointText;
	public Text healthText;
	public Text fuelAmount;
	public Text challengeLabel;
	public Text challengeAmount;
	public Image challengeProgress;
	public RectTransform challengeContainer;
	public RectTransform carOnMinimapContainer;
	public Image checkCup;
	public Image checkChallenge;
	public RectTransform anchorChallengeLabelOn;
	public RectTransform anchorChallengeLabelOff;
	public RectTransform containerCupReward;

	public  Image     fuelBarFuelOn;
	public  Image     fuelBarFuelFilling;
	public  Image     fuelBarEmpty1;
	public  Image     fuelBarEmpty2;
	public  Image     fuelBarEmpty3;
	public RectTransform fuelBarContainer;
	public RectTransform fuelBar;

	/// <summary>
	/// Handles of the running tweens. Each is null when idle and is cancelled before it is reused.
	/// The completion handlers clear the cup, new-best, coins, fuel-up and damage handles; the fuel
	/// flash has no completion and is cleared only in stopFlashEmptyFuel.
	/// </summary>
	private LTDescr pTweenCup;
	private LTDescr pTweenNewBest;
	private LTDescr pTweenFuelUp;
	private LTDescr pTweenCoins;
	private LTDescr pTweenFuelFlash;
	private LTDescr pTweenDamageFlash;

	/// <summary>
	/// Colours for the highlighted and normal challenge texts, copied from the UI manager in
	/// initialize.
	/// </summary>
	static private Color animateChallengeOn;
	static private Color animateChallengeOff;

	/// <summary>
	/// Rest positions captured once in initialize; Update jiggles each element around its own
	/// stored position rather than around its current position.
	/// </summary>
	private Vector2 tachometerBackgroundImageOriPos;
	private Vector2 fuelBarOriPos;
	private Vector2 backgroundDistanceImageOriPos;
	private Vector2 backgroundCoinsImageOriPos;
	private Vector2 damageBackgroundImageOriPos;
	private Vector2 pedalLeftImageOriPos;
	private Vector2 pedalRightImageOriPos;
	private Vector2 progressCupContainerOriPos;
	private Vector2 cupContainerOriPos;
	private Vector2 challengeOriPos;

	private LeanTweenType mEaseCheckpoint = LeanTweenType.easeInOutQuad;
	private LeanTweenType mEaseFuelFlash = LeanTweenType.easeInOutQuad;

	//*****************************************************************************

	void onTweenFuelFlashUpdate(float f_)
	{
		// Only alpha changes; RGB is kept, so the three empty-tank images pulse together between
		// transparent and opaque.
		fuelBarEmpty1.color = new Color(fuelBarEmpty1.color.r, fuelBarEmpty1.color.g, fuelBarEmpty1.color.b, f_);
		fuelBarEmpty2.color = new Color(fuelBarEmpty2.color.r, fuelBarEmpty2.color.g, fuelBarEmpty2.color.b, f_);
		fuelBarEmpty3.color = new Color(fuelBarEmpty3.color.r, fuelBarEmpty3.color.g, fuelBarEmpty3.color.b, f_);
	}

	/// <summary>
	/// Runs when the cup timer ends, or when it is cancelled with its completion, so a cancelled
	/// cup banner is also hidden.
	/// </summary>
	void onTweenCupComplete()
	{
		pTweenCup = null;

		UIParticles.onCup(false);
		KitAnimationTransitions.animate(cupContainer.gameObject, false);
	}

	void onTweenNewBestComplete()
	{
		pTweenNewBest = null;

		UIParticles.onBest(false);
		KitAnimationTransitions.animate(newBestContainer.gameObject, false);
	}

	public void startFuelUp()
	{
		// One unit is added at once, and the tween then runs from this raised value.
		Score.setFuel(Score.getFuel() + 1);
		CarManager.pCarLoaded.setFuelConsumptionFactor(0);

		float fuelgauge = CarManager.pCarLoaded.getFuel();
		// Target level is the current fuel plus the checkpoint refill, capped at the car's tank
		// capacity. For example, with capacity 50, fuel 45 after the +1 and a refill of 20, the
		// target is 65, which is capped to 50, so the fill ratio is 1.
		float fAdd  = Score.getFuel() + Defines.fFuelRefuelCheckpoint;

		if(fAdd > fuelgauge)
		{
			fAdd = fuelgauge;

			// Records the distance of the first refuel that reaches the cap; later capped refuels
			// keep that value.
			if(DebugInfo.nDistanceFillTankUp == 0)
			{
				DebugInfo.nDistanceFillTankUp = Score.getDistance();
			}
		}
		else
		{
			// After a capped refuel has been recorded, this stores the first later distance where
			// a refuel leaves the tank below 85 percent.
			if(DebugInfo.nDistanceFillTankUp > 0 && DebugInfo.nDistanceFillTankDown == 0 && fAdd/fuelgauge < 0.85f)
			{
				DebugInfo.nDistanceFillTankDown = Score.getDistance();
			}
		}

		if(pTweenFuelUp != null)
		{
			// Cancelling with completion runs onTweenFuelUpComplete, which sets consumption back
			// to 1 and hides the checkpoint banner.
			LeanTween.cancel(pTweenFuelUp.id, true);
		}

		pTweenFuelUp = LeanTween.value(this.gameObject, Score.getFuel(), fAdd, UIDefines.fHUDDurationFuelUp);
		pTweenFuelUp.setEase(mEaseCheckpoint);
		pTweenFuelUp.setOnUpdate(      onTweenFuelUpUpdate);
		pTweenFuelUp.setOnComplete(    onTweenFuelUpComplete);

		// The filling bar shows the target level at once, slightly darkened, while the live bar in
		// Update climbs toward it.
		float fRatioFill       = fAdd / fuelgauge;
		fuelBarFuelFilling.fillAmount  = fRatioFill;
		fuelBarFuelFilling.color       = this.getFuelBarColorFromRatio(fRatioFill) * 0.9f;
		fuelBarFuelFilling.enabled     = true;
	}

	void onTweenFuelUpUpdate(float f_)
	{
		// Writes each tweened value straight into the score, so Update's fuel bar and number
		// follow the animation.
		Score.setFuel(f_);
	}

	void onTweenFuelUpComplete()
	{
		UIParticles.onCheckpoint(false);


		fuelBarFuelFilling.enabled = false;

		pTweenFuelUp = null;
		// Fuel drains normally again only once the refill has finished.
		CarManager.pCarLoaded.setFuelConsumptionFactor(1);

		Score.resetOutOfFuelAndLowSpeed();

		KitAnimationTransitions.animate(checkpointContainer.gameObject, false);
	}

	void onTweenCoinsUpdate(float f_)
	{
		// Truncates the tweened float, so the counter steps through whole coins up to the
		// checkpoint total.
		int coins = (int)f_;
		earnedCoinsCheckpointText.text = KitUtil.getNumberFormattedPlus(coins);

	}

	void onTweenCoinsComplete()
	{
		pTweenCoins = null;

		SoundManager.onCoinsReceive();
	}

	void onTweenDamageFlashUpdate(float f_)
	{
		damageFlashImage.color = new Color(damageFlashImage.color.r, damageFlashImage.color.g, damageFlashImage.color.b, f_);
	}

	void onTweenDamageFlashCompleted()
	{
		pTweenDamageFlash = null;
		damageFlashImage.enabled = false;
	}

	/// <summary>
	/// Coins, fuel-up, the empty-fuel flash and the damage flash always end; the cup and new-best
	/// banners end only when asked. Cancelling with completion runs each handler, so banners such
	/// as the checkpoint banner are hidden too.
	/// </summary>
	void stopTweens(bool stop_cup_, bool stop_new_best_)
	{
		if(pTweenCoins != null)
		{
			LeanTween.cancel(pTweenCoins.id, true);
			pTweenCoins = null;
		}

		if(pTweenFuelUp != null)
		{
			LeanTween.cancel(pTweenFuelUp.id, true);
			pTweenFuelUp = null;
		}

		stopFlashEmptyFuel();
		stopFlashDamage();

		if(stop_cup_ && pTweenCup != null)
		{
			LeanTween.cancel(pTweenCup.id, true);
			pTweenCup = null;
		}

		if(stop_new_best_ && pTweenNewBest != null)
		{
			LeanTween.cancel(pTweenNewBest.id, true);
			pTweenNewBest = null;
		}
	}

	private void pushPedal(Image pedal_, bool on_)
	{
		if(on_)
		{
			// Moves scale and colour a fixed fraction of the remaining distance to the target each
			// frame. With a factor of 0.5, a scale of 1 heading to 1.2 goes 1.1, then 1.15, and so
			// on, giving an eased approach that depends on frame rate.
			pedal_.rectTransform.localScale += (UIDefines.mHUDScalePedalOn - pedal_.rectTransform.localScale) * UIDefines.fHUDPedalPushFactor;
			pedal_.color                    += (UIManager.pThis.mHUDPedalColorOn - pedal_.color)              * UIDefines.fHUDPedalPushFactor;
		}
		else
		{
			pedal_.rectTransform.localScale += (UIDefines.mHUDScalePedalOff - pedal_.rectTransform.localScale) * UIDefines.fHUDPedalPushFactor;
			pedal_.color                    += (UIManager.pThis.mHUDPedalColorOff - pedal_.color)             * UIDefines.fHUDPedalPushFactor;
		}
	}

	private Color getFuelBarColorFromRatio(float ratio_)
	{
		// Two linear segments: ratio 0 to 0.5 blends colour 0 to colour 1, and 0.5 to 1 blends
		// colour 1 to colour 2. For example, 0.25 is remapped to 0.5 in the lower segment.
		if(ratio_ <=  0.5f)
		{
			return Color.Lerp(Defines.pThis.mFuelBarColor0, Defines.pThis.mFuelBarColor1, KitUtil.interpolate(0f, 1f, 0f, 0.5f, ratio_));
		}

		return Color.Lerp(Defines.pThis.mFuelBarColor1, Defines.pThis.mFuelBarColor2, KitUtil.interpolate(0f, 1f, 0.5f, 1f, ratio_));
	}

	//*****************************************************************************

	public override void initialize()
	{
		// Shared text scale for most labels; the fuel amount uses 0.7 instead.
		float scale = 1f;
		KitUtil.enhance(fuelAmount.gameObject,            false, true, true,  UIManager.pThis.mColorText1, true, 0.7f);
		KitUtil.enhance(speedText.gameObject,             false, true, false, UIManager.pThis.mColorText1, true, scale);
		KitUtil.enhance(distance.gameObject,              false, true, false, UIManager.pThis.mColorText1, true, scale);
		KitUtil.enhance(earnedCoinsInRunText.gameObject,  false, true, false, UIManager.pThis.mColorText2, true, scale);
		KitUtil.enhance(healthText.gameObject,            false, true, false, UIManager.pThis.mColorText1, true, scale);
		KitUtil.enhance(best.gameObject,                  false, true, false, UIManager.pThis.mColorText1, true, scale);
		KitUtil.enhance(bestLabel.gameObject,             false, true, false, UIManager.pThis.mColorText1, true, scale);

		KitUtil.enhance(progressCupDistanceText.gameObject, false, true, false, UIManager.pThis.mColorText1, true, scale);

		KitUtil.enhance(earnedCoinsCheckpointText.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1f);
		KitUtil.enhance(newBestText.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1f);

		KitUtil.enhance(unitText.gameObject,         false, true, false, UIManager.pThis.mColorText1, true, 1);
		KitUtil.enhance(distanceUnit.gameObject,     false, true, false, UIManager.pThis.mColorText1 * 0.96f, true, scale);

		KitUtil.enhance(bestUnit.gameObject,         false, true, false, UIManager.pThis.mColorText1 * 0.96f, true, scale);

		KitUtil.enhance(cupDistanceText1.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1);
		KitUtil.enhance(cupRewardAmount.gameObject,  false, true, true, UIManager.pThis.mColorText2, true, 1);

		KitUtil.enhance(challengeLabel.gameObject,   false, true, false, UIManager.pThis.mColorText1, true, scale);
		KitUtil.enhance(challengeAmount.gameObject,  false, true, false, UIManager.pThis.mColorText1, true, scale);

		pedalLeftImageOriPos        = pedalLeftImage.transform.localPosition;
		pedalRightImageOriPos       = pedalRightImage.transform.localPosition;
		tachometerBackgroundImageOriPos = tachometerBackgroundImage.transform.localPosition;
		fuelBarOriPos               = fuelBarContainer.localPosition;
		backgroundDistanceImageOriPos = backgroundDistanceImage.transform.localPosition;
		backgroundCoinsImageOriPos  = backgroundCoinsImage.transform.localPosition;
		damageBackgroundImageOriPos = damageBackgroundImage.transform.localPosition;
		progressCupContainerOriPos  = progressCupContainer.transform.localPosition;
		cupContainerOriPos          = cupContainer.transform.localPosition;
		challengeOriPos             = challengeContainer.localPosition;

		// The fuel bar is hidden entirely when the debug mode that treats fuel as time is on.
		fuelBar.gameObject.SetActive(!DebugInfo.bFuelIsTime);

		animateChallengeOn = UIManager.pThis.mColorText2;
		animateChallengeOff = UIManager.pThis.mColorText1;
	}

	/// <summary>
	/// Scales RGB to 40 percent and forces alpha to 1. A second call darkens the colour again, to
	/// 16 percent of the original.
	/// </summary>
	public void onTintDone()
	{
		Color color = challengeProgress.color;

		float darkening = 0.4f; 

		challengeProgress.color = new Color(darkening * color.r, darkening * color.g, darkening * color.b, 1f);
	}

	public void show(bool pedals_,
		            bool fuel_,
		            bool pause_,
		            bool rest_,
		            bool minimap_,
		            bool damage_,
		            bool progress_cup_,
		            bool challenge_)
	{
		// The minimap stays off whenever a debug flag or the player's profile disables it,
		// whatever the caller passes.
		if(DebugInfo.bUINoMinimap || !Profile.bMinimap)
		{
			minimap_ = false;
		}

		// The module itself is shown only if at least one group is requested.
		bool not_empty = pedals_ || fuel_ || pause_ || rest_ || minimap_ || damage_ || progress_cup_ || challenge_;

		base.show(not_empty);

		KitAnimationTransitions.animate(progressCupContainer.gameObject, progress_cup_);
		KitAnimationTransitions.animate(challengeContainer.gameObject, challenge_);
		KitAnimationTransitions.animate(tachometerContainer.gameObject, rest_);
		KitAnimationTransitions.animate(pauseImagesContainer.gameObject, pause_);
		KitAnimationTransitions.animate(fuelBarContainer.gameObject, fuel_);
		KitAnimationTransitions.animate(progressContainer.gameObject, rest_);
		KitAnimationTransitions.animate(backgroundCoinsImage.gameObject, rest_);
		KitAnimationTransitions.animate(damageContainer.gameObject, damage_);
		KitAnimationTransitions.animate(carOnMinimapContainer.gameObject, minimap_);
		Minimap.pThis.show(minimap_);

		showPedals(pedals_);

		pauseButton.enabled = pause_;
		KitAnimationTransitions.animate(pauseButton.gameObject, pause_);

		int nIndexLevel;

		nIndexLevel = Profile.getLastValidSelectedLevel();

		int nIndexCar;

		nIndexCar = Profile.getLastValidSelectedCar();

		// While the cup for the selected level and car is not yet won, the HUD shows the distance
		// still required for it.
		if(!Profile.hasCup(nIndexLevel, nIndexCar))
		{
			progressCupDistanceText.text = Util.getDistanceFormattedKM(DefinesRemote.getDistanceRequiredForCup(nIndexLevel, nIndexCar), false);

			enableProgressCup(false);
		}
		else
		{
			enableProgressCup(true);
		}

		if(fuel_)
		{			
			float tank = CarManager.pCarLoaded.getFuel();
			// Places the car's tank capacity within the possible range, then sizes the bar
			// linearly. For example, ratio 0.5 with widths 100 to 300 gives 200; a larger tank
			// gives a longer bar.
			float ratio = (tank - Defines.fFuelMinPossible) / (Defines.fFuelMaxPossible - Defines.fFuelMinPossible);

		
			float width_min = UIDefines.getFuelBarWidthMin();
			float width_max = UIDefines.getFuelBarWidthMax();
			float width     = width_min + (ratio * (width_max - width_min));

			fuelBar.sizeDelta = new Vector2(width, fuelBar.rect.height);

		}		

		// Hiding the whole HUD also ends every running effect, including the cup and new-best
		// banners.
		if(!not_empty)
		{
			stopTweens(true, true);
		}

		if(not_empty)
		{
			bestLabel.text = Strings.sBest.ToLower();
		}

		if(pause_)
		{
			showPauseBars(true);
		}
	}

	/// <summary>
	/// Once the cup is won, the lit cup and a check mark are shown at the "on" anchor and the
	/// distance text is hidden; otherwise the unlit cup is shown at the "off" anchor together with
	/// the distance text.
	/// </summary>
	public void enableProgressCup(bool on_)
	{
		if(on_)
		{
			KitUtil.setImageSpriteWithSize(progressCup, UIManager.pThis.spriteCupMediumOnLevels, 0.5f);

			checkCup.enabled            = true;
			progressCup.rectTransform.anchoredPosition = anchorCupOn.anchoredPosition;
		}
		else
		{
			KitUtil.setImageSpriteWithSize(progressCup, UIManager.pThis.spriteCupMediumOff, 0.5f);
			checkCup.enabled          = false;
			progressCup.rectTransform.anchoredPosition = anchorCupOff.anchoredPosition;
		}

		progressCupDistanceText.enabled = !on_;
	}

	private void startDamageFlash(float ratio_, bool hard_)
	{
		// Any running flash is ended first, so repeated hits restart the flash rather than
		// stacking it.
		stopFlashDamage();

		float duration;

		if(hard_)
		{
			// Duration is interpolated from the hit ratio between a minimum and a maximum, with
			// separate ranges for hard and soft hits.
			duration = KitUtil.interpolate(UIDefines.fDamageFlashDurationHealthHardMin, UIDefines.fDamageFlashDurationHealthHardMax, 0, 1, ratio_);
		}
		else
		{
			duration = KitUtil.interpolate(UIDefines.fDamageFlashDurationHealthSoftMin, UIDefines.fDamageFlashDurationHealthSoftMax, 0, 1, ratio_);
		}

		// Fades the overlay alpha from 1 to 0; completion disables the image again.
		pTweenDamageFlash   = LeanTween.value(this.gameObject, 1, 0, duration);
		pTweenDamageFlash.setEase(UIDefines.mDamageFlashEaseTypeHealth);
		pTweenDamageFlash.setOnUpdate(    onTweenDamageFlashUpdate);
		pTweenDamageFlash.setOnComplete(  onTweenDamageFlashCompleted);

		damageFlashImage.enabled = true;
	}

	public void showPauseBars(bool show_)
	{
		pauseBarsImage.gameObject.SetActive(show_);
	}

	public void showPedals(bool show_)
	{
		KitAnimationTransitions.animate(pedalLeftContainer.gameObject,  show_);
		KitAnimationTransitions.animate(pedalRightContainer.gameObject, show_);
	}

	public void startFlashEmptyFuel()
	{
		fuelBarEmpty1.enabled = true;
		fuelBarEmpty2.enabled = true;
		fuelBarEmpty3.enabled = true;

		if(pTweenFuelFlash != null)
		{
			LeanTween.cancel(pTweenFuelFlash.id, true);
		}

		// Ping-pong looping with no completion handler, so the flash keeps pulsing until
		// stopFlashEmptyFuel cancels it.
		pTweenFuelFlash    = LeanTween.value(this.gameObject, 0, 1, UIDefines.fHUDDurationFuelFlash);
		pTweenFuelFlash.setEase(         mEaseFuelFlash);
		pTweenFuelFlash.setOnUpdate(     onTweenFuelFlashUpdate);
		pTweenFuelFlash.setLoopPingPong();
	}

	public void stopFlashEmptyFuel()
	{
		if(pTweenFuelFlash != null)
		{
			LeanTween.cancel(pTweenFuelFlash.id, true);
			pTweenFuelFlash = null;
		}

		fuelBarEmpty1.enabled = false;
		fuelBarEmpty2.enabled = false;
		fuelBarEmpty3.enabled = false;
	}

	public void stopFlashDamage()
	{
		if(pTweenDamageFlash != null)
		{
			LeanTween.cancel(pTweenDamageFlash.id, true);
			pTweenDamageFlash = null;
		}

		damageFlashImage.enabled = false;
	}

	//*****************************************************************************

	public void onPlay()
	{
		// Resets the per-run visuals: overlays hidden, pedals snapped to their released scale and
		// colour, counters reset and all banners hidden. Running tweens are not touched here.
		fuelBarEmpty1.enabled = false;
		fuelBarEmpty2.enabled = false;
		fuelBarEmpty3.enabled = false;

		fuelBarFuelFilling.enabled = false;

		damageFlashImage.enabled = false;

		pedalLeftImage.rectTransform.localScale = UIDefines.mHUDScalePedalOff;
		pedalLeftImage.color = UIManager.pThis.mHUDPedalColorOff;

		pedalRightImage.rectTransform.localScale = UIDefines.mHUDScalePedalOff;
		pedalRightImage.color = UIManager.pThis.mHUDPedalColorOff;

		earnedCoinsInRunText.text = "0";

		healthText.text = CarManager.pCarLoaded.getHealth().ToString();
		
		KitAnimationTransitions.animate(checkpointContainer.gameObject, false);
		KitAnimationTransitions.animate(cupContainer.gameObject, false);
		KitAnimationTransitions.animate(newBestContainer.gameObject, false);
	}

	public void onHit(float ratio_, bool hard_)
	{
		startDamageFlash(ratio_, hard_);
		healthText.text = CarManager.pCarLoaded.getHealth().ToString();
	}

	public void Update()
	{
		Car car = CarManager.pCarLoaded;

		// Needle rotation is reset to identity and then rotated to the absolute angle, so it does
		// not build up over frames.
		speedText.text = car.getCurrentSpeedToDisplay().ToString();

		//rotate needle
		needleImage.transform.rotation = Quaternion.identity;
		needleImage.transform.Rotate(0, 0, CarSpeedometer.getNeedleAngle());

		float ratio;
		int nBest;

		int nScoreDistance = Score.getDistance();

		nBest = Score.getBest();

		if(DebugInfo.bDisplayTimeInsteadOfDistance)
		{
			float time = Score.getTimeInRun();

			distance.text = KitUtil.getTimeFormattedMinSecDec(time, false);
		}
		else
		{
			distance.text = KitUtil.getNumberFormatted(nScoreDistance);
		}	

		// Health ratio is clamped to 0..1. For example, 30 of 100 gives 0.3, so the damaged fill
		// is 0.7 and the intact fill is 0.3.
		ratio = (float)car.getHealth() / (float)car.getHealthMax();

		if(ratio < 0)
		{
			ratio = 0;
		}

		if(ratio > 1)
		{
			ratio = 1;
		}

		damageOnImage.fillAmount  = 1 - ratio;
		damageOffImage.fillAmount = ratio;

		float fCurSpeed = car.getCurrentSpeed();

		float jiggle_factor = 1;

		// Jiggle grows linearly with speed below the threshold: a speed of 10 gives 0.5, and 20 or
		// more gives 1.
		if(fCurSpeed < fMaxSpeedMaxJiggle)
		{
			jiggle_factor = fCurSpeed / fMaxSpeedMaxJiggle;
		}

		KitAnimation.jiggle(pedalLeftImage.rectTransform,      pedalLeftImageOriPos,      jiggle_factor);
		KitAnimation.jiggle(pedalRightImage.rectTransform,     pedalRightImageOriPos,     jiggle_factor);
		KitAnimation.jiggle(tachometerBackgroundImage.rectTransform,   tachometerBackgroundImageOriPos,  jiggle_factor);
		KitAnimation.jiggle(fuelBarContainer,        fuelBarOriPos,               jiggle_factor);
		KitAnimation.jiggle(backgroundDistanceImage.rectTransform,       backgroundDistanceImageOriPos,   jiggle_factor);
		KitAnimation.jiggle(backgroundCoinsImage.rectTransform,    backgroundCoinsImageOriPos,      jiggle_factor);
		KitAnimation.jiggle(damageBackgroundImage.rectTransform,   damageBackgroundImageOriPos,     jiggle_factor);
		KitAnimation.jiggle(progressCupContainer,     progressCupContainerOriPos, jiggle_factor);
		KitAnimation.jiggle(challengeContainer,       challengeOriPos,            jiggle_factor);

		// The cup banner jiggles only while its timer tween is alive.
		if(this.pTweenCup != null)
		{
			KitAnimation.jiggle(cupContainer, cupContainerOriPos, jiggle_factor);
		}

		// The right pedal follows acceleration input and the left follows braking input.
		pushPedal(pedalRightImage, car.mController.isAccelerationInputThisFrame());
		pushPedal(pedalLeftImage,  car.mController.isBrakeInputThisFrame());

		// While the current run exceeds the stored best, the best label shows the live distance.
		if(nScoreDistance > nBest)
		{
			nBest = nScoreDistance;
		}

		best.text = KitUtil.getNumberFormatted(nBest);

		float fRatio       = Score.getFuelRatio();
		fuelBarFuelOn.fillAmount  = fRatio;
		fuelBarFuelOn.color       = this.getFuelBarColorFromRatio(fRatio);

		//update fuel amount to logic
		float fLogicFuel = Score.getFuel();
		float fLogicFuelGauge = CarManager.pCarLoaded.getFuel();
		// The tank capacity is mapped from the logic fuel range onto the displayed range, and
		// current fuel is then scaled by the same proportion. For example, if capacity 80 maps to
		// 40, fuel 20 shows as "10.0".
		float fAmountGauge = KitUtil.interpolate(UIDefines.fFakeFuelMinPossible, UIDefines.fFakeFuelMaxPossible, Defines.fFuelMinPossible, Defines.fFuelMaxPossible, fLogicFuelGauge);
		float fDisplayAmount = KitUtil.interpolate(0, fAmountGauge, 0, fLogicFuelGauge, fLogicFuel);

		fuelAmount.text = fDisplayAmount.ToString("F1");
	}

	public bool isPauseButtonVisible()
	{
		// Counts as visible only when the pause container is shown and the bars object is active.
		return (KitAnimationTransitions.isShown(pauseImagesContainer.gameObject) && pauseBarsImage.gameObject.activeSelf);
	}

	public void onClickPause()
	{
		// Clicks are ignored during UI transitions or while a confirmation dialog is open.
		if(KitAnimationTransitions.isAnimating())
		{
			return;
		}

		if(UIManager.isConfirmShowing())
		{
			return;
		}

		GameManager.pThis.setGameStatePause(true);
	}

	//*****************************************************************************

	public void onCheckpoint()
	{
		// Fuel stops draining at once; startFuelUp keeps it at 0 until the refill completes.
		CarManager.pCarLoaded.setFuelConsumptionFactor(0);

		int nCoinsEarnedAtCheckpoint = Score.getCoinsEarnedAtCheckpoint();

		earnedCoinsInRunText.text = KitUtil.getNumberFormatted(Score.getEarnedInRun());

		stopTweens(false, false);
		// Shown after stopTweens, whose cancelled refuel completion hides the banner.
		KitAnimationTransitions.animate(checkpointContainer.gameObject, true);

		// The coin count-up takes longer as the checkpoint multiplier rises from 1 toward its
		// maximum.
		float duration = KitUtil.interpolate(UIDefines.fHUDDurationCoinsMin, UIDefines.fHUDDurationCoinsMax, 1, DefinesRemote.nCheckpointMultiplierMax, Score.getCheckpointMultiplier());

		pTweenCoins    = LeanTween.value(this.gameObject, 0, nCoinsEarnedAtCheckpoint, duration);

		pTweenCoins.setEase(mEaseCheckpoint);
		pTweenCoins.setOnUpdate(       onTweenCoinsUpdate);
		pTweenCoins.setOnComplete(     onTweenCoinsComplete);

		showPedals(true);

		UIParticles.onCheckpoint(true);
		UIManager.pThis.moduleVignette.onCheckpoint();
		// startFuelUp comes last; stopTweens has already ended any earlier refuel.
		this.startFuelUp();
	}

	/// <summary>
	/// Ends the new-best celebration at once by cancelling its tween with its completion, so a cup
	/// banner never overlaps it.
	/// </summary>
	public void forceBestOff()
	{
		if(pTweenNewBest != null)
		{
			LeanTween.cancel(pTweenNewBest.id, true);
		}
	}

	public void onCup(int distance_required_for_cup_)
	{
		// Runs before the cup banner appears, so the new-best banner is gone first.
		forceBestOff();

		AchievementsManager.onCupWon();

		UIParticles.onCup(true);

		string sCenterText;

		// The first cup of the player's career gets its own heading; later cups use the generic
		// one.
		if(Score.getCupsBeforeStarting() == 0)
		{
			sCenterText = Strings.sYourFirstCup;
		}
		else
		{
			sCenterText = Strings.sNewCup;
		}

		sCenterText = sCenterText + " " +  Util.getDistanceFormattedKM(distance_required_for_cup_, false);                              
		cupDistanceText1.text = sCenterText;
		KitAnimationTransitions.animate(cupContainer.gameObject, true);

		if(pTweenCup != null)
		{
			LeanTween.cancel(pTweenCup.id, true);
		}

		// A plain 0 to 1 timer with no update handler; it only sets the banner's lifetime, and its
		// completion hides the banner.
		pTweenCup          = LeanTween.value(this.gameObject, 0, 1, UIDefines.fHUDDurationCup);
		pTweenCup.setEase(LeanTweenType.linear);
		pTweenCup.setOnComplete(     onTweenCupComplete);

		enableProgressCup(true);

		int reward = Score.getCupReward();
		cupRewardAmount.text = KitUtil.getNumberFormattedPlus(reward);

		SoundManager.onCup();
	}

	public void onChallengeStarted(VRAchievement challenge_)
	{
		// A null challenge leaves the challenge display unchanged.
		if(challenge_ == null)
		{
			return;
		}

		challengeAmount.color = animateChallengeOff;
		challengeLabel.color  = animateChallengeOff;
		challengeLabel.transform.localScale = new Vector3(1,1,1);

		// Every type other than Drift is labelled as a jump.
		if(challenge_.getType() == VRAchievement.Type.Drift)
		{
			challengeLabel.text = Strings.sDrift;
		}
		else
		{
			challengeLabel.text = Strings.sJump;
		}

		// Fills the amount and progress before the label is moved to its "off" anchor.
		this.onChallengeUpdate(challenge_);
		challengeLabel.transform.localPosition = anchorChallengeLabelOff.localPosition;
		checkChallenge.enabled = false;
	}

	public void onChallengeSequenceBegin(VRAchievement a_)
	{
		challengeAmount.color = animateChallengeOn;
		challengeLabel.color  = animateChallengeOn;
		// While a drift or jump sequence runs, both texts are highlighted and the label grows
		// slightly; onChallengeSequenceEnd reverses this.
		KitAnimation.animateScale(challengeLabel.gameObject, 1.12f, 0.10f);
	}

	public void onChallengeSequenceEnd()
	{
		challengeAmount.color = animateChallengeOff;
		challengeLabel.color  = animateChallengeOff;
		KitAnimation.animateScale(challengeLabel.gameObject, 1, 0.10f);
	}

	public void onChallengeCompleted(VRAchievement a_)
	{
		KitDebugInfo.d2("UIHUD.onChallengeCompleted: " + a_.getDescription());
		challengeAmount.color = animateChallengeOn;
		challengeLabel.color  = animateChallengeOn;
		KitAnimation.animateScale(challengeLabel.gameObject, 1, 0.10f);
		// The label moves to the "on" anchor and the check mark appears, keeping the highlight
		// colour.
		challengeLabel.transform.localPosition = anchorChallengeLabelOn.localPosition;
		checkChallenge.enabled = true;
	}

	public void onChallengeUpdate(VRAchievement a_)
	{
		float ratio, amount;

		// A null challenge is shown as zero progress.
		if(a_ != null)
		{
			ratio = a_.getCompleteRatio();
			amount = a_.getAmountCompleted();
		}
		else
		{
			ratio = 0;
			amount = 0;
		}

		// Inverted fill: the progress image shrinks as the challenge nears completion.
		challengeProgress.fillAmount = 1 - ratio;

		// Only an exact ratio of 1 switches to whole seconds, for example "3s"; otherwise two
		// decimals are used, as in "2.47s".
		if(ratio == 1)
		{
			challengeAmount.text = string.Empty + (int)amount + "s";
		}
		else
		{
			challengeAmount.text = string.Empty + amount.ToString("F2") + "s";
		}
	}

	public void onNewBest()
	{
		UIParticles.onBest(true);
		newBestText.text = Strings.sNewBest;
		KitAnimationTransitions.animate(newBestContainer.gameObject, true);

		// A repeat new best cancels the running timer with its completion, which hides the banner
		// for a moment before this call shows it again and starts a fresh timer.
		if(pTweenNewBest != null)
		{
			LeanTween.cancel(pTweenNewBest.id, true);
		}

		pTweenNewBest = LeanTween.value(this.gameObject, 0, 1, UIDefines.fHUDDurationNewBest);
		pTweenNewBest.setEase(LeanTweenType.linear);
		pTweenNewBest.setOnComplete(    onTweenNewBestComplete);

		SoundManager.onNewBest();
	}
}
