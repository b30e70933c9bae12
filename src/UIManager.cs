using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIManager : MonoBehaviour 
{

	private UILocation mLocation = UILocation.Loading;
	private UILocation mLocationPrevious;


	private const bool bScaleCurrencyButtonInGarageAndLevels = true;

	private const float fRequestFBLoginTimeMax = 0.25f;
	private static float fRequestFBLoginTime = -1f;
	public static UIManager pThis;

	public TextAsset textFile;
	public UnityEngine.UI.Image[] imagesToTint;
	public Color imagesTint;
	public Color mHUDPedalColorOn, mHUDPedalColorOff, mColorLeaderboardEntryOn, mColorLeaderboardEntryOff;
	public Color mColorText1, mColorText2, mColorText3, mColorText4, mColorText5, mColorText6, mColorText7, mColorText8, mColorText9;
	public Color mColorHighlightCar;
	public Sprite spriteLightRed, spriteLightYellow, spriteLightGreen, spriteLightCyan, spriteLightWhite, spriteLightGreenOff;
	public Sprite spriteUnlockBackgroundOnLight, spriteUnlockBackgroundOnDark, spriteUnlockBackgroundOff;
	public Sprite spriteCupBigOn, spriteCupBigOff, spriteCupMediumOn, spriteCupMediumOnLevels, spriteCupMediumOff, spriteCupSmallOn, spriteCupSmallOff;
	public Sprite spriteUpgrade2, spriteUpgrade3;
	public Sprite spriteCar0, spriteCar1, spriteCar2, spriteCar3, spriteCar4, spriteCar5, spriteCar6, spriteCar7, spriteCar8, spriteCar9;
	public Sprite spriteLvlPic0, spriteLvlPic1, spriteLvlPic2, spriteLvlPic3, spriteLvlPic4, spriteLvlPic5, spriteLvlPic6, spriteLvlPic7, spriteLvlPic8, spriteLvlPic9;
	public Sprite spriteLvlPicSmall0, spriteLvlPicSmall1, spriteLvlPicSmall2, spriteLvlPicSmall3, spriteLvlPicSmall4, spriteLvlPicSmall5,
					spriteLvlPicSmall6, spriteLvlPicSmall7, spriteLvlPicSmall8, spriteLvlPicSmall9;
	public Sprite spriteEnglish, spriteChineseS, spriteChineseT, spriteKorean, spriteJapanese, spriteBrazilian, spriteSpanish, spriteGerman, spriteFrench, spriteItalian;
	public Text debug_FPSText, debug_MeasureTime;

	public UIUpgrades moduleUpgrades;
	public UINavigation moduleNavigation;
	public UILevels moduleLevels;
	public UICurrency moduleCurrency;
	public UIPlay modulePlay;
	public UIBack moduleBack;
	public UISettings moduleSettings;
	public UIDraggable moduleDraggable;
	public UIBullets moduleBulletsCars, moduleBulletsLevels;
	public UITitleCar moduleTitleCar;
	public UITitleLevel moduleTitleLevel;
	public UICurrencyOpen moduleCurrencyOpen;
	public UIVignette moduleVignette;
	public UIHUD moduleHUD;
	public UIPause modulePause;
	public UIResult moduleResult;
	public UIBackground moduleBackground;
	public UISettingsOpen moduleSettingsOpen;
	public UILegalOpen moduleLegalOpen;
	public UICreditsOpen moduleCreditsOpen;
	public UIUnlock moduleUnlock;
	public UITutorials moduleTutorials;
	public UIDebug moduleDebug;
	public UIConfirm moduleConfirm;
	public UIGameTitleBackground moduleGameTitleBackground;
	public UIGameTitle1 moduleGameTitle1;
	public UIGameTitle2 moduleGameTitle2;
	public UIProgress moduleProgress;
	public UICustomizeOpen moduleCustomizeOpen;
	public UICustomize moduleCustomize;
	public UILike moduleLike;
	public UIAds moduleAds;
	public UIPopupAchievement modulePopupAchievement;
	public UIPack modulePack;
	public UIButtonGeneric moduleClose;
	public UIReward moduleReward;
	public UIRate moduleRate;
	public UIPurchasing modulePurchasing;
	public UILoginDetailsFB moduleLoginDetailsFB;
	public UIDebugIAP moduleDebugIAP;
	public UIPopupAdReward modulePopupAdReward;
	public UILanguageOpen moduleLanguageOpen;
	public Text watermark;
	public UIMore moduleMore;
	public UIAchievements moduleAchievements;
	
	public GameObject particleSystems;
	public ParticleSystem[] psFireworks;
	public ParticleSystem[] psConfetti;
	public ParticleSystem[] psCheckpoint;
	public ParticleSystem[] psCupFill;
	public ParticleSystem[] psCupAppear;
	public Camera cameraUIParticlesOver, cameraUIParticlesUnder, cameraUI;
	public UIAnimationJiggle mJiggle1, mJiggle2, mJiggle3, mJiggle4;



	private void showConfirmExit()
	{
		pThis.moduleConfirm.showConfirm(Strings.sExit, 0, false, onConfirmExit, null, Strings.sYes, Strings.sNo);
	}
	
	private void onConfirmExit()
	{	
		GameManager.checkDashboardSignOut_Android();

		Application.Quit();
	}

	private void setLocation(UILocation loc_)
	{
		KitDebugInfo.d("UIManager.setLocation: "+loc_);
		
		mLocationPrevious = mLocation;
		mLocation = loc_;

		if (mLocation == UILocation.Garage && mLocationPrevious != UILocation.Garage ) 
		{	
			Profile.incDisplayedGarage();
		}

		if (mLocation == UILocation.Levels && mLocationPrevious != UILocation.Levels) 
		{	
			Profile.incDisplayedLevels();
		}
		
		if (mLocation == UILocation.Customize && mLocationPrevious != UILocation.Customize) 
		{	
			Profile.incDisplayedCustomize();
		}
		
		if (mLocation == UILocation.Currency && mLocationPrevious == UILocation.Garage) 
		{	
			Profile.incPressedGarage();
		}
		
		if (mLocation == UILocation.Currency && mLocationPrevious == UILocation.Levels) 
		{	
			Profile.incPressedLevels();
		}		
		
		if (mLocation == UILocation.Currency && mLocationPrevious == UILocation.Customize) 
		{	
			Profile.incPressedCustomize();
		}
		
		
		if (mLocation == UILocation.Currency && mLocationPrevious == UILocation.Result) 
		{	
			Profile.incPressedResult();
		}
	}
	
	void giveTintToTextures()
	{
		for (int i = 0; i < imagesToTint.Length; i++) 
		{
			if (imagesToTint[i] != null)
			{
				imagesToTint[i].color = imagesTint;
			}
		}
	}

	public void onBooterDestroyed()
	{
		cameraUIParticlesOver.enabled = true;
		cameraUIParticlesUnder.enabled = true;
		cameraUI.enabled = true;
	}

	public void hideAll()
	{
		stopTimeDeathDelay();

		moduleVignette.show(UIVignette.Mode.Menu, false);
		
		moduleBackground.showTween(false, 0.0f);
		
		moduleUpgrades.show(false, false);
		moduleNavigation.show(false);
		moduleLevels.show(false);
		
		moduleCurrency.show(false, false, false);
		
		modulePlay.show(false, false, false);
		moduleBack.show(false);
		
		moduleSettings.show(false);
		
		moduleDraggable.show(false);
		moduleBulletsCars.show(false);
		moduleBulletsLevels.show(false); 
		
		moduleTitleCar.show(false);
		moduleTitleLevel.show(false);
		
		moduleCurrencyOpen.show(false, 0, UICurrencyOpen.NeedReason.None);
		
		moduleHUD.show(false, false, false, false, false, false, false, false);
		
		modulePause.show(false);
		
		moduleResult.show(false);
		
		moduleSettingsOpen.show(false);
		
		moduleLegalOpen.show(false);	
		
		moduleCreditsOpen.show(false);
		
		moduleUnlock.show(false);

		moduleTutorials.show(false, false, false, false, false,
		                     false, false, false, false);
		
		moduleDebug.show(false);
		
		moduleGameTitleBackground.show(false, 1f);
		moduleGameTitle1.show(false);
		moduleGameTitle2.show(false, 1f);
		moduleProgress.show(false);
		
		moduleCustomizeOpen.show(false);
		moduleCustomize.show(false);
		
		moduleLike.show(false);
		
		moduleAds.show(false);
	
		modulePopupAchievement.show(false, null);
		
		modulePack.show(false);
		
		moduleClose.show(false);
		
		moduleRate.show(false);
		
		modulePurchasing.show(false);
		
		moduleLoginDetailsFB.show(false);
		
		moduleDebugIAP.show(false);
		
		modulePopupAdReward.show(false, 0);
		
		moduleLanguageOpen.show(false);
	
		moduleMore.show(false);
		
		moduleAchievements.show(false);
		
		fTimeRequestShowPopupAdReward = 0f;
	}

	private Delegate_void_void getDelegateForCurrencyCloseButton()
	{
		KitDebugInfo.d("getDelegateForCurrencyCloseButton: loc_="+mLocation);

		switch (mLocation)
		{
			case UILocation.Garage: 
				return showScreenGarage;
				
			case UILocation.Levels: 
				return showScreenLevels;
			
			case UILocation.Result: 
				return onDeathEndBackFromCurrencyOpen;

			case UILocation.Customize: 
				return showScreenCustomize;

			default: KitDebugInfo.d("Bad location: "+mLocation); return null;
		}
	}

	#region death
	
	private float fTimeDeathDelayStarts = 0f;
	private float fTimeDeathDelayDuration = 0f;
	
	private void startTimeDeathDelay(Score.DeathMode death_mode_)
	{
		if (fTimeDeathDelayStarts > 0f)	return;

		fTimeDeathDelayStarts = Time.time;
		fTimeDeathDelayDuration = UIDefines.mDeathModeDelayDurations[(int) death_mode_];
	}
	
	#endregion
	
	#region get joining objects

	public Sprite getSpriteLevelPicture(int level_)
	{
		switch (level_)
		{
		case 0: return spriteLvlPic0;
		case 1: return spriteLvlPic1;
		case 2: return spriteLvlPic2;
		case 3: return spriteLvlPic3;
		case 4: return spriteLvlPic4;
		case 5: return spriteLvlPic5;
		case 6: return spriteLvlPic6;
		case 7: return spriteLvlPic7;
		case 8: return spriteLvlPic8;
		case 9: return spriteLvlPic9;
		}

		return null;
	}

	public Sprite getSpriteLevelPictureSmall(int level_)
	{
		switch (level_)
		{
		case 0: return spriteLvlPicSmall0;
		case 1: return spriteLvlPicSmall1;
		case 2: return spriteLvlPicSmall2;
		case 3: return spriteLvlPicSmall3;
		case 4: return spriteLvlPicSmall4;
		case 5: return spriteLvlPicSmall5;
		case 6: return spriteLvlPicSmall6;
		case 7: return spriteLvlPicSmall7;
		case 8: return spriteLvlPicSmall8;
		case 9: return spriteLvlPicSmall9;
		}
		
		return null;
	}

	public Sprite getSpriteCar(int car_)
	{
		switch (car_)
		{
		case 0: return spriteCar0;
		case 1: return spriteCar1;
		case 2: return spriteCar2;
		case 3: return spriteCar3;
		case 4: return spriteCar4;
		case 5: return spriteCar5;
		case 6: return spriteCar6;
		case 7: return spriteCar7;
		case 8: return spriteCar8;
		case 9: return spriteCar9;
		}
			
		return null;
	}
	#endregion
	

	public void debug_updateShowFPS()
	{
		debug_FPSText.gameObject.SetActive(DebugInfo.bShowFPS);
	}



	public void stopTimeDeathDelay()
	{
		fTimeDeathDelayStarts = -1f;
	}

	public void enableParticleSystemCameras(bool enable_)
	{
		cameraUIParticlesOver.enabled = enable_;
		cameraUIParticlesUnder.enabled = enable_;
	}




	public void Awake()
	{
		pThis = this;

		cameraUIParticlesOver.enabled = false;
		cameraUIParticlesUnder.enabled = false;
		cameraUI.enabled = false;
	}



	public void initialize() 
	{ 
		if (DebugInfo.bWatermark)
		{
			watermark.text = Util.makeString(new char[] {'N', 'o', 't', ' ', 'f', 'o', 'r', ' ', 's', 'a', 'l', 'e', ' ', '-', ' ', 'D', 'e', 'm', 'o', ' ', 'v', 'e', 'r', 's', 'i', 'o', 'n', ' ', 'b', 'y', ' ', 'E', 'x', 'a', 'm', 'p', 'l', 'e', ' ', 'S', 't', 'u', 'd', 'i', 'o'});
			watermark.gameObject.SetActive(true);
		}
		else
		{
			watermark.gameObject.SetActive(false);
		}

		UIDefines.initialize();




		nUpdateLockedLevelsLastIndex = -1;
		fShowingInterstitialAdTimeSafeCheckMax = 40f;

		mJiggle1 = new UIAnimationJiggle();
		mJiggle2 = new UIAnimationJiggle();
		mJiggle3 = new UIAnimationJiggle();
		mJiggle4 = new UIAnimationJiggle();
	
		KitUtil.enhance(debug_FPSText.gameObject, false, true, true, pThis.mColorText1, true, 2f);
		KitUtil.enhance(debug_MeasureTime.gameObject, false, true, true, pThis.mColorText1, true, 2f);
		debug_updateShowFPS();

		UIParticles.initialize();
		KitAnimationTransitions.initialize();


		KitAnimationTransitions.setIgnore(moduleBackground.gameObject);
		KitAnimationTransitions.setIgnore(moduleVignette.gameObject);
		KitAnimationTransitions.setIgnore(moduleLevels.shadow1);
		KitAnimationTransitions.setIgnore(moduleLevels.shadow2);
		KitAnimationTransitions.setIgnore(moduleTutorials.backgroundUnlock.gameObject);
		KitAnimationTransitions.setIgnore(moduleTutorials.backgroundUpgrade.gameObject);
		KitAnimationTransitions.setIgnore(modulePurchasing.gameObject);
		KitAnimationTransitions.setIgnore(moduleConfirm.gameObject);
		KitAnimationTransitions.setIgnore(moduleDebugIAP.gameObject);



		UIAnimationCoins.initialize();


		particleSystems.gameObject.SetActive(true);


		moduleUpgrades.initialize();
		moduleNavigation.initialize();
		moduleLevels.initialize();
		moduleCurrency.initialize();
		modulePlay.initialize();
		moduleBack.initialize();
		moduleSettings.initialize();
		moduleDraggable.initialize();
		moduleBulletsCars.initialize(10, Profile.getLastCarLoaded, UIBullets.Mode.Cars);
		moduleBulletsLevels.initialize(10, moduleLevels.list.getItemIndex, UIBullets.Mode.Levels);
		moduleTitleCar.initialize();
		moduleTitleLevel.initialize();
		moduleCurrencyOpen.initialize();
		moduleVignette.initialize();
		moduleHUD.initialize();
		modulePause.initialize();
		moduleResult.initialize();
		moduleBackground.initialize();
		moduleSettingsOpen.initialize();
		moduleLegalOpen.initialize();
		moduleCreditsOpen.initialize();
		moduleUnlock.initialize();
		moduleTutorials.initialize();
		moduleDebug.initialize();
		moduleConfirm.initialize();
		moduleGameTitleBackground.initialize();
		moduleGameTitle1.initialize();
		moduleGameTitle2.initialize();
		moduleProgress.initialize();
		moduleCustomizeOpen.initialize();
		moduleCustomize.initialize();
		moduleLike.initialize();
		moduleAds.initialize();
		modulePopupAchievement.initialize();
		modulePack.initialize();
		moduleClose.initialize();
		moduleReward.initialize();
		moduleRate.initialize();
		modulePurchasing.initialize();
		moduleLoginDetailsFB.initialize();
		UIPopTheOffer.initialize();
		moduleDebugIAP.initialize();
		modulePopupAdReward.initialize();
		moduleLanguageOpen.initialize();
		moduleMore.initialize();
		moduleAchievements.initialize();
		
		KitUtil.deactivateChildren(moduleHUD.gameObject);
		KitUtil.deactivateChildren(moduleTutorials.gameObject);
		
		giveTintToTextures();
		moduleHUD.onTintDone();


		modulePack.onTintDone();
	}

	public void onProfileLoaded()
	{
		moduleLevels.list.scrollToItem(Profile.getLastValidSelectedLevel(), LeanTweenType.easeInBack, false, KitScrollList.fSnapDuration);
	}

	public void updateUIGarage()
	{
		moduleCurrency.updateUI();
		moduleUpgrades.updateUI();
		moduleTitleCar.updateUI();

		UIManager.pThis.updateLockedGarage();
	}

	private int nUpdateLockedLevelsLastIndex;

	public void updateLockedLevels(int index_, bool locked_)
	{
		if (!locked_) Profile.setLastValidSelectedLevel(index_);

		KitAnimationTransitions.animate(moduleUnlock.gameObject, locked_, 0.2604f);


		if (nUpdateLockedLevelsLastIndex != index_)		moduleUnlock.updateUI(false, index_);
		nUpdateLockedLevelsLastIndex = index_;
	}

	public void updateLockedGarage()
	{
		bool locked, can_show_upgrade, can_modify;

		int	index_car = Profile.getLastCarLoaded();
		bool locked_car = Profile.isLoadedCarLocked();

		locked = locked_car;
		can_show_upgrade = !locked_car && Profile.nTutorialShownUpgrades > 0;
		can_modify = !locked_car;

		if (!locked_car) Profile.setLastValidSelectedCar(index_car);


		KitAnimationTransitions.animate(moduleUnlock.gameObject, locked);


		moduleCustomize.show(can_show_upgrade);


		moduleUpgrades.show(true, can_modify);

		moduleUnlock.updateUI(true, index_car);
	}

	private static bool bShowingInterstitialAd = false;

	public static void onShowingAdNotification(bool on_)
	{
		if (pThis == null) return;
		if (pThis.modulePurchasing == null) return;

		pThis.modulePurchasing.setMessage(Strings.sShowingAd, false);
		pThis.modulePurchasing.show(on_);
	}

	public void onBuyAttemptStart()
	{
		if (modulePurchasing == null) return;
		
		pThis.modulePurchasing.setMessage(Strings.sPurchasing, true);
		modulePurchasing.show(true);
	}
	
	public void onBuyAttemptEnd()
	{
		if (modulePurchasing == null) return;
		
		modulePurchasing.show(false);
	}

	public UILocation getLocation()			{		return mLocation;		}

	public UILocation getLocationPrevious()	{		return mLocationPrevious;	}

	public void showScreenGarageZoomed()
	{
		hideAll();
		
		moduleVignette.show(UIVignette.Mode.Game, true);
	}

	public void showScreenLanguages()
	{
		hideAll();
		
		setLocation(UILocation.Languages);

		moduleLanguageOpen.show(true);
		
		moduleBack.setDelegate(showScreenSettings);
		moduleBack.show(true);
		
		moduleBackground.showTween(true, 0.6f);
		
		moduleVignette.show(UIVignette.Mode.Menu, true);
	}

	public void showScreenCustomize()
	{
		hideAll();
		
		GameCamera.pThis.setGarageRotateFactorNormal();
		
		setLocation(UILocation.Customize);

		moduleVignette.show(UIVignette.Mode.Menu, true);
		moduleCurrency.show(true, true, false);
		moduleDraggable.show(true);
		moduleCustomizeOpen.show(true);

		modulePlay.setDelegate(moduleCustomizeOpen.onApply);
		modulePlay.show(true, false, false);
	}

	public void showScreenRate()
	{
		hideAll();
		
		setLocation(UILocation.Rate);
		
		moduleBackground.showTween(true, 0.8f);
		
		
		moduleVignette.show(UIVignette.Mode.Menu, true);
		
		modulePlay.setDelegate(finishedShowOffersBeforeGarage_Rate);
		modulePlay.show(true, false, true);
		
		moduleRate.show(true);
	}

	public void showScreenGarage()
	{	
		setLocation(UILocation.Garage);

		GameCamera.pThis.setGarageRotateFactorNormal();
		GameCamera.pThis.setMode(GameCamera.Mode.Garage, false, 0);
		SoundManager.onGarage();
		CarManager.pThis.enableCar(true, 0f);

		
		hideAll();

		moduleBack.setDelegate(GameManager.pThis.setGameStateDemo);

		
		modulePlay.setDelegate(moduleUnlock.onPlayClicked);


		moduleNavigation.setModeGarage();
				


		if (moduleTutorials.shouldShowUpgrades())
		{
			moduleVignette.show(UIVignette.Mode.Menu, true);
			moduleUpgrades.show(true, true);
			moduleCurrency.show(true, true, true); 
			moduleTutorials.show(
					false, true, false, false, false,
        			false, false, false, false);	
		}
		else if (moduleTutorials.shouldShowUnlockCar())
		{
			moduleVignette.show(UIVignette.Mode.Menu, true);

			moduleNavigation.show(true);

			moduleCurrency.show(true, true, true); 

			moduleDraggable.show(true);
			moduleBulletsCars.show(true);

			moduleTitleCar.show(true);



			moduleTutorials.show(
					false, false, false, true, false,
        			false, false, false, false);	
		}   
		else
		{
			moduleTitleCar.show(true);

			modulePlay.show(true, false, true);

			moduleVignette.show(UIVignette.Mode.Menu, true);




			moduleUpgrades.show(true, true);


			moduleNavigation.show(true);
			moduleCurrency.show(true, true, true); 
			moduleBack.show(true);
			moduleDraggable.show(true);
			moduleBulletsCars.show(true);

			if (moduleTutorials.shouldShowAutoSelectCar())
			{
				moduleTutorials.show(
					false, false, false, false, false,
	        		false, false, true, false);	
			}

		}   


		updateLockedGarage();
	}


	private void moveElementsByDevice(bool in_result_)
	{
		float delta_y = 0f;

		if (in_result_)
		{
			delta_y = UIDefines.fDeltaYGameTitleResult;
		}
		else
		{
			delta_y = UIDefines.fDeltaYGameTitleRest;
		}

		moduleGameTitleBackground.toScale.localPosition = new Vector3(0f, delta_y, 0f);
		moduleGameTitle1.toScale.localPosition = new Vector3(0f, delta_y, 0f);


		delta_y = 0f;

		if (in_result_)
		{
			delta_y = UIDefines.fDeltaYProgressResult;
		}
		else
		{
			delta_y = UIDefines.fDeltaYProgressRest;
		}


		moduleProgress.toScale.localPosition = new Vector3(0f, delta_y, 0f);



		delta_y = 0f;

		if (!in_result_)
		{
			delta_y = UIDefines.fDeltaYGameTitleRest;
		}

		moduleGameTitle2.toScale.localPosition = new Vector3(0f, delta_y, 0f);
	}

	public void showScreenPack(bool opened_from_iap_screen_)
	{
		hideAll();

		if (opened_from_iap_screen_)
		{
			setLocation(UILocation.OfferPackIAP);
		}
		else
		{
			setLocation(UILocation.OfferPackIndependent);
		}
		
		moduleBackground.showTween(true, 0.8f);
		
		
		moduleVignette.show(UIVignette.Mode.Menu, true);
		
		if (opened_from_iap_screen_)
		{
			moduleBack.setDelegate(showScreenCurrencyOpenAgain);
			moduleBack.show(true);
		}
		else
		{
			modulePlay.setDelegate(finishedShowOffersBeforeGarage_Pack);
			modulePlay.show(true, false, true);
		}
		
		modulePack.show(true);
	}

	private void showScreenAds()
	{
		hideAll();
		
		setLocation(UILocation.OfferAds);
		
		moduleBackground.showTween(true, 0.8f);
		
		
		moduleVignette.show(UIVignette.Mode.Menu, true);
		
		moduleAds.show(true);
	}

	public void showOffersBeforeGarage()
	{
		if (moduleRate.decideIfShow())
		{
			showScreenRate();
		}
		else if (modulePack.decideIfShow())
		{
			showScreenPack(false);
		}
		else
		{
			finishedShowOffersBeforeGarage();
		}
	}

	public void finishedShowOffersBeforeGarage_Rate()
	{
		if (moduleRate.bClickedAnyButton == false)
		{
			PluginFlurry.logRateClosed(4);
		}


		finishedShowOffersBeforeGarage();
	}

	public void finishedShowOffersBeforeGarage_Pack()
	{
		if (modulePack.bPressedBuy == false)
		{
			PluginFlurry.logSuperPackClosed(false);
		}

		
		finishedShowOffersBeforeGarage();
	}

	public void finishedShowOffersBeforeGarage()
	{
		GameManager.pThis.setGameStateGarage();
	}

	public void showOffersBeforeGameplay()
	
	{
		if (moduleAds.decideIfShowAdsExplained())
		{
			showScreenAds();
			CarManager.pThis.enableCar(true, 0f);
		}
		else
		{
			finishedShowOffersBeforeGameplay();
		}
	}

	public void finishedShowOffersBeforeGameplay()
	{
		ChallengeManager.onPlay(Profile.getLastValidSelectedLevel());
		moduleResult.onPlay();
		GameManager.pThis.setGameStatePlay();
	}

	public void showScreenLevels()
	{	
		CarManager.pThis.enableCar(false, 0.6f);

		hideAll();

		moduleBack.setDelegate(showScreenGarage);
		modulePlay.setDelegate(moduleUnlock.onPlayClicked);

		
		setLocation(UILocation.Levels);
		
		GameCamera.pThis.setGarageRotateFactorSlow();
		
		moduleNavigation.setModeLevels();


		moduleBackground.showTween(true, 0.6f);

		moduleVignette.show(UIVignette.Mode.Menu, true);
		moduleLevels.show(true);
		moduleBulletsLevels.show(true);
		moduleTitleLevel.show(true);
		
		if (moduleTutorials.shouldShowUnlockLevel())
		{
			moduleTutorials.show(
				false, false, false, false, true,
        		false, false, false, false);	
			moduleCurrency.show(true, true, true); 
		}
		else
		{
			moduleCurrency.show(true, true, true); 
			moduleBack.show(true);
			moduleNavigation.show(true);
			modulePlay.show(true, false, false);

			if (moduleTutorials.shouldShowAutoSelectLevel())
			{
				moduleTutorials.show(
					false, false, false, false, false,
	        		false, false, false, true);
			}
		}

		nUpdateLockedLevelsLastIndex = -1;
	}

	

	public void showScreenMain()
	{	
		hideAll();

		modulePlay.setDelegate(GameManager.pThis.setGameStateGarage);
		
		setLocation(UILocation.Main);
		
		moduleVignette.show(UIVignette.Mode.Demo, true);

		modulePlay.show(true, false, false);
		moduleSettings.show(true);
		
		moduleGameTitleBackground.show(true, UIDefines.fScaleTitleNormal);
		moduleGameTitle1.show(true);
		moduleProgress.show(true);
		
		moduleLike.show(true);
		
		moduleMore.show(true);
		moduleAchievements.show(true);

		GameCamera.pThis.setMode(GameCamera.Mode.Demo, false, 0);

		moveElementsByDevice(false);
	}

	public void showScreenHUD()
	{
		bool show_sub_pedals = false;
		bool show_sub_cups = false;



		bool show_tip_cup = false;
		bool show_tip_challenge = false;

		hideAll();
		
		setLocation(UILocation.InGame);
		
		moduleVignette.show(UIVignette.Mode.Game, true);



		show_tip_cup = moduleTutorials.shouldShowTipCup(false);
		show_tip_challenge = moduleTutorials.shouldShowTipChallenge();

		if (moduleTutorials.shouldShowPedals())
		{
			moduleHUD.show(true, true, false, false, false, false, show_tip_cup, show_tip_challenge);

			show_sub_pedals = true;
		}
		else
		{
			moduleHUD.show(true, true, true, true, true, true, show_tip_cup, show_tip_challenge);
		}

		if (moduleTutorials.shouldShowCups())
		{	
			show_sub_cups = true;
		}


		if (	show_sub_pedals
			|| 	show_sub_cups	)
		{
			moduleTutorials.show(	show_sub_pedals, false, show_sub_cups, false, false, 
									show_tip_cup, show_tip_challenge, false, false);
		}
	}

	public void showScreenPause()
	{
		modulePlay.setDelegate(modulePause.onClickResume);
		
		setLocation(UILocation.Pause);
		
		moduleHUD.show(false, false, false, false, false, false, false, false);
		
		moduleVignette.show(UIVignette.Mode.Menu, true);
		
		moduleBackground.showTween(true, 0.6f);
		
		modulePlay.show(true, false, false);
		
		modulePause.show(true);
		
		if (DebugInfo.bDebugWindow)
		{
			moduleDebug.show(true);
		}
		
		Minimap.pThis.show(false);
	}
	
	public void showScreenSettings()
	{
		hideAll();
		
		moduleBack.setDelegate(showScreenMain);
		
		setLocation(UILocation.Settings);
		
		moduleBackground.showTween(true, 0.6f);
		
		moduleVignette.show(UIVignette.Mode.Menu, true);
		
		moduleBack.show(true);
		
		moduleSettingsOpen.show(true);
	}

	public void showScreenLegal()
	{
		hideAll();
		
		moduleBack.setDelegate(showScreenSettings);
		
		setLocation(UILocation.Legal);
		
		moduleBackground.showTween(true, 0.6f);
		
		moduleVignette.show(UIVignette.Mode.Menu, true);
		
		moduleBack.show(true);
		
		moduleLegalOpen.show(true);
	}
	
	public void showScreenCredits()
	{
		hideAll();
		
		moduleBack.setDelegate(showScreenSettings);
		
		setLocation(UILocation.Credits);
		
		moduleBackground.showTween(true, 0.6f);
		
		moduleVignette.show(UIVignette.Mode.Menu, true);
		
		moduleBack.show(true);
		
		moduleCreditsOpen.show(true);
	}

	public void showScreenMore(Delegate_void_void back_delegate_)
	{
		hideAll();
		
		moduleBack.setDelegate(back_delegate_, PluginFlurry.logMoreClosedNone);
		
		setLocation(UILocation.More);
		
		moduleBackground.showTween(true, 0.8f);
		
		moduleVignette.show(UIVignette.Mode.Menu, true);
		
		moduleBack.show(true);
	}
	
	public void showScreenCurrencyOpenAgain()
	{
		showScreenCurrencyOpen(moduleCurrencyOpen.getLastNeed(), moduleCurrencyOpen.getLastReason(), false);
	}

	public void showScreenCurrencyOpen(int needed_, UICurrencyOpen.NeedReason reason_, bool reset_delegate_)
	{
		if (DebugInfo.bDisableIAP) // motivational message
		{
			if (needed_ > 0)
			{
				string name = string.Empty;
				string prefix = string.Empty;
				string suffix = string.Empty;

				Strings.getYouNeedInfo(ref name, ref prefix, ref suffix, reason_, needed_);


				string message = name+" "+prefix+" "+suffix;

				pThis.moduleConfirm.showConfirm(	message, 
												-1, false,	null, null, 
												Strings.sOk, string.Empty);
			}

			return;
		}

		hideAll();

		if (reset_delegate_)
		{
			moduleClose.setDelegate(	getDelegateForCurrencyCloseButton(), 
										PluginFlurry.logIAPClosed);
		}

		GameCamera.pThis.setGarageRotateFactorSlow();

				
		setLocation(UILocation.Currency);
		
		moduleBackground.showTween(true, 0.8f);
		
		
		moduleVignette.show(UIVignette.Mode.Menu, true);
		
		
		moduleCurrencyOpen.show(true, needed_, reason_);

		moduleClose.show(true);
	}
	
	public void onPlay()
	{
		PluginFuse.preloadAdInterstitial();
		
		moduleTutorials.onPlay();
		
		moduleHUD.onPlay();
		
		showScreenHUD();
		
		GameCamera.pThis.setMode(GameCamera.Mode.Game, true, 0);		
	}
	
	public void onHit(float ratio_, bool hard_)
	{
		moduleVignette.onHit(ratio_);
		moduleHUD.onHit(ratio_, hard_);	
	}

	public void onCheckpoint()
	{
		moduleHUD.onCheckpoint();
	}

	private static float fShowingInterstitialAdTimeSafeCheck = 0f;
	private static float fShowingInterstitialAdTimeSafeCheckMax = 0f;

	private static float fTimeRequestShowPopupAdReward = 0f;
	private static float fTimeRequestShowPopupAdRewardMax = 0.6f;
	private static int nShowPopupAdRewardReward;

	public void showInterstitialAd()
	{
		if (bShowingInterstitialAd == true) return;

		KitDebugInfo.d("UIManager.showInterstitialAd");
	
		bShowingInterstitialAd = true;

		fShowingInterstitialAdTimeSafeCheck = Time.time;



		if (moduleAds.decideIfShowInterstitialAd())
		{
			PluginFuse.showAd_Interstitial();
		}
		else
		{
			finishedShowInterstitialAd();
		}
	}
	
	public static void finishedShowInterstitialAd()
	{
		if (pThis == null) return;
		if (bShowingInterstitialAd == false) return;
	
		KitDebugInfo.d("UIManager.finishedShowInterstitialAd");
	
		bShowingInterstitialAd = false;

		fShowingInterstitialAdTimeSafeCheck = 0f;

		onShowingAdNotification(false);

		pThis.onDeathEnd();
	}

	public static void resetShowInterstitialAdSafeCheck()
	{
		if (bShowingInterstitialAd == false) return;


		KitDebugInfo.d("UIManager.resetShowInterstitialAdSafeCheck");
	
		fShowingInterstitialAdTimeSafeCheck = 0f;
	}

	public static void showPopupAdReward(int reward_)
	{
		if (pThis == null) return;
		if (pThis.modulePopupAdReward == null) return;

		if (fTimeRequestShowPopupAdReward > 0f) return;


		KitDebugInfo.d("UIManager.showPopupAdReward: REQUESTED reward="+reward_);


		nShowPopupAdRewardReward = reward_;

		fTimeRequestShowPopupAdReward = Time.time;
	}
	
	public void onDeathBegin()
	{
		Score.DeathMode death_mode = Score.getDeathMode();

		Minimap.pThis.show(false);
		
		moduleVignette.show(UIVignette.Mode.Menu, true);
				
		moduleHUD.show(false, death_mode == Score.DeathMode.OutOfFuel, false, false, false, death_mode == Score.DeathMode.Explosion, false, false);
		
		moduleTutorials.cancelShowing();

		SoundManager.onDeathBegin();

		setLocation(UILocation.Result);


		startTimeDeathDelay(death_mode);
	}

	
	public void onDeathEnd()
	{
		Score.DeathMode death_mode = Score.getDeathMode();

		hideAll();
		
		setLocation(UILocation.Result);
		
		GameCamera.pThis.setGarageRotateFactorNormal();
		
		UIParticles.clearParticleSystems();
		
		if (Profile.nTutorialShownUpgrades > 0)
		{
			KitDebugInfo.d("onDeathEnd: shown upgrade, showing result");

			PluginFuse.preloadAdOnDemand();
			
			modulePlay.setDelegate(moduleResult.onClickForceEnd);
			
			GameCamera.pThis.setMode(GameCamera.Mode.Death, false, 1);
			
			SoundManager.onDeathEnd(death_mode == Score.DeathMode.Quit, true);
			
			modulePlay.show(true, true, death_mode == Score.DeathMode.Quit);
			
			moduleGameTitleBackground.show(true, UIDefines.fScaleTitleNormal);
			moduleGameTitle1.show(true);
			moduleProgress.show(true);	
			
			moduleBackground.showTween(true, 0.6f);
			
			PluginFlurry.Info.onResultShow();
			
			moduleResult.show(true);
			
			UIPopTheOffer.decideIfShowBubble();
		}
		else
		{
			KitDebugInfo.d("onDeathEnd: not shown upgrade, bypassing result");

			moduleResult.bypass();
			
			showOffersBeforeGarage();
		}
		
		
		
		moduleVignette.show(UIVignette.Mode.Menu, true);
		
		moduleCurrency.show(true, true, false);
		
		moveElementsByDevice(true);
		
		PluginFlurry.logRunEnded();
	}

	public void onDeathEndBackFromCurrencyOpen()
	{
		onDeathEnd();
	}

	public void onOutOfFuel()
	{
		moduleHUD.startFlashEmptyFuel();
	}

	public void onAchievementCompleted(VRAchievement a_)
	{
		if (a_.isChallenge())
		{
			modulePopupAchievement.show(true, a_);
			
			PluginGameServices.addUnlockQueue(a_);
		}
		else
		{
			PluginGameServices.completeAchievement(a_.getID(), true);
		}
	}


	#region update


	public void FixedUpdate()
	{
		if (fTimeDeathDelayStarts > 0f)
		{
			if (Time.time - fTimeDeathDelayStarts > fTimeDeathDelayDuration)
			{
				showInterstitialAd();
			}
		}
	}

	private static float fRequestLoginGameServices = 0f;
	private static float fRequestLoginGameServicesMax = 1f;
	
	public static void requestLoginGameServices()
	{
		if (fRequestLoginGameServices > 0f) return;

		fRequestLoginGameServices = Time.time;

	}

	public void Update() 
	{ 
		if (fRequestLoginGameServices > 0f)
		{
			if (Time.time - fRequestLoginGameServices > fRequestLoginGameServicesMax)
			{
				fRequestLoginGameServices = 0f;
				
				PluginGameServices.authenticate_iOS();
				PluginGameServices.authenticate_Android(true);
			}
		}


		if (DebugInfo.bShowFPS)
		{
			debug_FPSText.text = DebugFPS.getFPSInfoShort1()+", "+GraphicsSettings.mPropsChance.ToString();
		}


		#region keyboard shortcuts
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (KitAnimationTransitions.isAnimating()) return;
			
			if (KitAnimationTransitions.isShown(pThis.moduleConfirm.gameObject)) 
			{
				pThis.moduleConfirm.onClickNo();
			}
			else if (KitAnimationTransitions.isShown(pThis.moduleCurrencyOpen.gameObject))
			{
				moduleClose.onClick();
			}
			else
			{
				switch (mLocation)
				{
				case UILocation.Settings: 
					moduleBack.onClick();
					break;
				case UILocation.Legal: 
					moduleBack.onClick();
					break;
				case UILocation.Credits: 
					moduleBack.onClick();
					break;
				case UILocation.More: 
					moduleBack.onClick();
					break;
					
				case UILocation.Garage: 
					
					if (KitAnimationTransitions.isShown(moduleBack.gameObject))
					{
						moduleBack.onClick();
					}

					break;
				case UILocation.Levels: 
					
					if (KitAnimationTransitions.isShown(moduleBack.gameObject))
					{
						moduleBack.onClick();
					}

					break;
				case UILocation.Main: 
					showConfirmExit();
					break;
				case UILocation.InGame:
					moduleHUD.onClickPause();
					
					moduleTutorials.gameObject.SetActive(false);
						
					break;
				case UILocation.Pause:
					modulePause.onClickResume();
					break;
				case UILocation.Customize:
					moduleCustomizeOpen.onCancel();
					break;
				case UILocation.OfferPackIAP:
					moduleBack.onClick();
					break;
				case UILocation.Result:
					modulePlay.onClick();
					break;
					
				default:
					break;
				}
			}
		}
		
		if (Input.GetKeyUp(KeyCode.Menu) || Input.GetKeyUp(KeyCode.Home))
		{
			if (KitAnimationTransitions.isAnimating()) return;

			switch (mLocation)
			{
			case UILocation.InGame: 
					if (moduleHUD.isPauseButtonVisible())
					{
						moduleHUD.onClickPause();
					}
					break;
			case UILocation.Pause:
				modulePause.onClickResume();
				break;
			default:
				break;
			}
		}
		#endregion


		UIParticles.update();
		KitAnimationTransitions.update();
		
		if (fRequestFBLoginTime > 0f)
		{
			if (Time.time - fRequestFBLoginTime > fRequestFBLoginTimeMax)
			{
				fRequestFBLoginTime = -1f;
				PluginFB.startLogin();
			}
		}
		
		
		
		if (fShowingInterstitialAdTimeSafeCheck > 0f)
		{
			float dif = Time.time - fShowingInterstitialAdTimeSafeCheck;

			if (dif > fShowingInterstitialAdTimeSafeCheckMax)
			{
				KitDebugInfo.d("UIManager.update: FORCING finishedShowAdsBeforeResult");

				fShowingInterstitialAdTimeSafeCheck = 0f;
				
				finishedShowInterstitialAd();
			}
			else
			{
				KitDebugInfo.d("UIManager.update: safe check delta="+dif);
			}
		}

		if (fTimeRequestShowPopupAdReward > 0f)
		{
			if (Time.time - fTimeRequestShowPopupAdReward > fTimeRequestShowPopupAdRewardMax)
			{
				KitDebugInfo.d("UIManager.Update: showinh popup, nShowPopupAdRewardReward="+nShowPopupAdRewardReward);

				fTimeRequestShowPopupAdReward = 0f;

				if (getLocation() == UILocation.Result)
				{
					modulePopupAdReward.show(true, nShowPopupAdRewardReward);
				}
			}	
		}
	}



	#endregion




	#region Facebook
	public void onFacebookLoginAsExpected()
	{
	}
	
	public void onFacebookLoginNotAsExpected()
	{
	}
	
	public void onFacebookLoginFailed(string error_, bool canceled_)
	{
	}

	public void onFacebookGetFriendsData(string error_, List<string> names_, List<int> scores_, List<string> ids_)
	{
	}

	public void onFacebookProfilePictureCreated(string user_id_, Sprite sprite_)
	{
	}

	public void onFacebookLogout()
	{
	}

	public void requestFBLogin()
	{
		if (fRequestFBLoginTime > 0f) return;

		fRequestFBLoginTime = Time.time;
	}
	
	
	public void resetFBLoginRequest()
	{
		fRequestFBLoginTime = -1f;
	}
	#endregion



	public void onGameServicesGetRankMe(int level_index_, int rank_)
	{
		KitDebugInfo.d2("UIManager.onGameServicesGetRankMe: level_index="+level_index_+", rank="+rank_);

		if (level_index_ < 0 || level_index_ >= 10)	return;
		
		UILevel level = moduleLevels.getUILevel(level_index_);
		
		if (level != null) level.onRankUpdate(rank_);

		moduleResult.onRankUpdate(level_index_, rank_);
	}


	public void onGameServicesAuthenticated()
	{
		KitDebugInfo.d("UIManager.onGameServicesAuthenticated");

		#if UNITY_ANDROID || UNITY_WP8
		PluginCloudSave.startReadFromCloud_Android();
		#endif

		
		if (Profile.mItemLevel != null && DebugInfo.bDisableLeaderboards == false)
		{
			for (int i = 0; i < 10; i++)
			{
				if (Profile.mItemLevel[i].isLocked()) continue;
					
				PluginGameServices.getRankMe(i);
			}
		}


		if (GameManager.bPlayServicesWasSignedOutOpeningAchievements)
		{
			GameManager.bPlayServicesWasSignedOutOpeningAchievements = false;
			
			#if UNITY_ANDROID
			moduleConfirm.showConfirm(Strings.sGoogleLogin, 0, false, null, null, Strings.sOk, string.Empty);
			#endif
		}


	}
	
	public void onGameServicesAchievementsSynched()
	{
	}

	public void onSaveUpdatedFromCloud()
	{
		KitDebugInfo.d("UIManager.onSaveUpdatedFromCloud");

		moduleCurrency.updateUI();
		moduleUpgrades.updateUI();
		moduleProgress.updateUI();
		moduleCurrencyOpen.updateUI();
	}

	#region cloud message
	private static bool bQueuedShowCloudMessage = false;

	public static void handleCloudMessage()
	{
		KitDebugInfo.d3("UIManager.handleCloudMessage: 1");

		if (pThis == null)
		{
			KitDebugInfo.d3("UIManager.handleCloudMessage: pThis = null");

			return;
		}

		KitDebugInfo.d3("UIManager.handleCloudMessage: 2");

		bQueuedShowCloudMessage = true;

		if (pThis.getLocation() != UILocation.InGame)
		{
			processQueuedCloudMessage();
		}
	}

	public static void processQueuedCloudMessage()
	{
		KitDebugInfo.d3("UIManager.processQueuedCloudMessage: 1");

		if (bQueuedShowCloudMessage == false) return;


		bQueuedShowCloudMessage = false;

		KitDebugInfo.d3("UIManager.processQueuedCloudMessage: 2");

		if (pThis != null && pThis.moduleConfirm != null)
		{
			KitDebugInfo.d3("UIManager.processQueuedCLoudMessage: 3");

			pThis.moduleConfirm.showConfirm(Strings.getCloudSynchMessage(), 0, false, pThis.onSaveUpdatedFromCloud, null, Strings.sOk, string.Empty);
		}
		else
		{
			KitDebugInfo.d3("UIManager.processQueuedCloudMessage: UI = null");
		}
	}
	#endregion
	
	#region misc
	public static bool isConfirmShowing()
	{	
		if (pThis == null)											return false;
		if (pThis.moduleConfirm == null)							return false;
		if (pThis.moduleConfirm.isActiveAndEnabled == false)		return false;
		
		return UIConfirm.bShowing;
	}
	#endregion
}
