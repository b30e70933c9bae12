/*
 * Settings screen with sound and music sliders, a minimap toggle, and language, legal, credits,
 * restore-purchases and logout controls. show copies the stored volumes from Profile into the
 * sliders and calls updateUI. updateUI rebuilds every label from Strings and Profile, then sets
 * button visibility through updateButtons. Slider and toggle handlers write Profile first and
 * redraw with updateUI, and each click handler ignores input while KitAnimationTransitions reports
 * an animation.
 */
using UnityEngine.UI;
using UnityEngine;

public class UISettingsOpen : UIBaseModule
{
	public RectTransform containerSoundMusic;
	public RectTransform buttonRestorePurchases;
	
	public Text volumeSound;
	public Text volumeMusic;
	public Text legal;
	public Text credits;
	public Text minimap;
	public Text restore;
	public Text logout;
	public Text language;

	public Slider sliderSound;
	public Slider sliderMusic;

	public RectTransform buttonLogout;
	
	public Image languageImage;
	
	public UISettingsOpen ()
	{
	}
	
	private Sprite getLanguageSprite (Strings.GameLanguage lang_)
	{
		// Maps each listed language to its sprite on UIManager; any other value returns null,
		// leaving languageImage without a sprite.
		if(lang_ == Strings.GameLanguage.English)
		{
			return UIManager.pThis.spriteEnglish;
		}
		else if(lang_ == Strings.GameLanguage.ChineseSimplified)
		{
			return UIManager.pThis.spriteChineseS;
		}
		else if(lang_ == Strings.GameLanguage.ChineseTraditional)
		{
			return UIManager.pThis.spriteChineseT;
		}
		else if(lang_ == Strings.GameLanguage.Korean)
		{
			return UIManager.pThis.spriteKorean;
		}
		else if(lang_ == Strings.GameLanguage.Japanese)
		{
			return UIManager.pThis.spriteJapanese;
		}
		else if(lang_ == Strings.GameLanguage.Brazilian)
		{
			return UIManager.pThis.spriteBrazilian;
		}
		else if(lang_ == Strings.GameLanguage.Spanish)
		{
			return UIManager.pThis.spriteSpanish;
		}
		else if(lang_ == Strings.GameLanguage.German)
		{
			return UIManager.pThis.spriteGerman;
		}
		else if(lang_ == Strings.GameLanguage.French)
		{
			return UIManager.pThis.spriteFrench;
		}
		else if(lang_ == Strings.GameLanguage.Italian)
		{
			return UIManager.pThis.spriteItalian;
		}
		
		
		return null;
	}

	private int getPercent (float f01_)
	{
		// Converts a fraction to a whole percent, e.g. 0.456 becomes 45.6 and rounds to 46.
		return Mathf.RoundToInt (f01_ * 100);
	}

	private void updateButtons (bool force_hide_logout_)
	{
		float off_x = 214f;

		string buttonLogoutText = string.Empty;


		bool show_both_buttons = false;
		bool show_logout_button = false;

		// show_both_buttons is false on every path, so only the last two branches below can run:
		// logout is centred at x 0 when shown, and the restore-purchases button is hidden either
		// way.
		show_both_buttons = false;

		// Passing true hides logout without asking PluginGameServices; onLogoutConfirm passes true
		// after signing out.
		if(force_hide_logout_)
		{
			show_logout_button = false;
		}
		else
		{
			show_logout_button = PluginGameServices.isAuthenticated();
		}
		buttonLogoutText = Strings.sGoogleLogout;

		if(show_logout_button)
		{
			// The logout label is set only when the button will be visible.
			logout.text = buttonLogoutText;
		}

		if(show_both_buttons && show_logout_button != false)
		{
			buttonLogout.localPosition = new Vector3(off_x, buttonLogout.localPosition.y, buttonLogout.localPosition.z);
			buttonLogout.gameObject.SetActive(true);
			
			buttonRestorePurchases.localPosition = new Vector3 (-off_x, buttonRestorePurchases.localPosition.y, buttonRestorePurchases.localPosition.z);
			buttonRestorePurchases.gameObject.SetActive(true);
		}
		else if(show_both_buttons && !show_logout_button)
		{
			buttonLogout.gameObject.SetActive(false);
			
			buttonRestorePurchases.localPosition = new Vector3 (0f, buttonRestorePurchases.localPosition.y, buttonRestorePurchases.localPosition.z);
			buttonRestorePurchases.gameObject.SetActive(true);
		}
		else if(!show_both_buttons && show_logout_button != false)
		{
			buttonLogout.localPosition = new Vector3(0f, buttonLogout.localPosition.y, buttonLogout.localPosition.z);
			buttonLogout.gameObject.SetActive(true);
			
			buttonRestorePurchases.gameObject.SetActive(false);
		}
		else
		{
			buttonLogout.gameObject.SetActive(false);
			buttonRestorePurchases.gameObject.SetActive(false);
		}
	}

	public override void initialize ()
	{
		KitUtil.enhance(volumeSound.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(volumeMusic.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(legal.gameObject, false, false, false, UIManager.pThis.mColorText4, true, 1f);
		KitUtil.enhance(credits.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(minimap.gameObject, false, false, false, UIManager.pThis.mColorText4, true, 1f);
		KitUtil.enhance(restore.gameObject, false, false, false, UIManager.pThis.mColorText4, true, 1f);
		KitUtil.enhance(logout.gameObject, false, false, false, UIManager.pThis.mColorText4, true, 1f);

		KitUtil.enhance(language.gameObject, false, false, false, UIManager.pThis.mColorText4, true, 1f);
	}

	public override void updateUI ()
	{
		// The <1> placeholder in these Strings templates is replaced by the value, so a stored
		// sound volume of 0.7 shows as 70.
		volumeSound.text = Strings.sSound.Replace("<1>", getPercent(Profile.fVolumeSound).ToString());
		volumeMusic.text = Strings.sMusic.Replace("<1>", getPercent(Profile.fVolumeMusic).ToString());
		minimap.text = Strings.sMinimap.Replace("<1>", Profile.bMinimap ? Strings.sOn : Strings.sOff);
		legal.text = Strings.sLegal;
		credits.text = Strings.sWhoMade;
		restore.text = Strings.sRestore;

		language.text = Strings.getLanguageName(Profile.mLanguage);
		
		languageImage.sprite = getLanguageSprite (Profile.mLanguage);

		updateButtons(false);
	}

	public void onClickLanguages()
	{
		if(KitAnimationTransitions.isAnimating())
		{
			return;
		}

		SoundManager.onButton1 ();
		UIManager.pThis.showScreenLanguages ();
	}

	public void onClickLegal()
	{
		if(KitAnimationTransitions.isAnimating())
		{
			return;
		}

		UIManager.pThis.showScreenLegal ();
		SoundManager.onButton1 ();
	}

	public void onClickCredits()
	{
		if(KitAnimationTransitions.isAnimating())
		{
			return;
		}

		UIManager.pThis.showScreenCredits ();
		SoundManager.onButton1 ();

		AchievementsManager.onVisitCredits();
	}

	public void onClickMinimap ()
	{
		if(KitAnimationTransitions.isAnimating())
		{
			return;
		}

		// Toggles the stored flag and redraws so the On/Off text follows.
		Profile.bMinimap = !Profile.bMinimap;
		updateUI ();
		SoundManager.onButton1 ();
	}

	public void onClickRestore ()
	{
		if(KitAnimationTransitions.isAnimating())
		{
			return;
		}

		SoundManager.onButton1 ();

		PluginIAP.restorePurchases_iOS ();
	}

	public void onClickLogout()
	{
		if(KitAnimationTransitions.isAnimating())
		{
			return;
		}

		SoundManager.onButton1 ();
		if(PluginGameServices.isAuthenticated())
		{
			// When signed in, this asks for confirmation, and Yes leads to onLogoutConfirm. When
			// not signed in, it reports success straight away with only an OK label.
			UIManager.pThis.moduleConfirm.showConfirm(Strings.sGoogleLogoutConfirm, 0, false, onLogoutConfirm, null, Strings.sYes, Strings.sNo);
		}
		else
		{
			UIManager.pThis.moduleConfirm.showConfirm(Strings.sLogoutSuccess, 0, false, null, null, Strings.sOk, string.Empty);
		}
	}

	public void onLogoutConfirm()
	{
		// After signing out, the success message is shown and logout is hidden through the force
		// flag rather than by querying authentication again.
		PluginGameServices.logout ();
		PluginGameServices.onUserSignedOut();
		
		UIManager.pThis.moduleConfirm.showConfirm(Strings.sLogoutSuccess, 0, false, null, null, Strings.sOk, string.Empty);

		updateButtons(true);
	}

	public void onSliderChangedSound (float f_)
	{
		// Sliders hold ten times the stored volume: slider value 7 stores 0.7, and show converts
		// back by multiplying by 10.
		Profile.fVolumeSound = f_ / 10f;
		updateUI ();
	}
	
	public void onSliderChangedMusic (float f_)
	{
		Profile.fVolumeMusic = f_ / 10f;
		// SoundManager is notified after Profile and the labels are updated; the sound slider
		// makes no such call.
		updateUI ();
		SoundManager.onSliderChangedMusic ();
	}

	public override void show (bool show_)
	{
		if(show_)
		{
			updateButtons(false);

			// Sliders are set from Profile before updateUI runs, so they match the stored volumes
			// whenever the screen opens.
			sliderSound.value = Profile.fVolumeSound * 10f;
			sliderMusic.value = Profile.fVolumeMusic * 10f;
			updateUI ();
		}

		base.show (show_);
	}
}
