/*
 * Rating prompt. show resets the click flag, counts the showing, stores the current cup total,
 * saves the profile and fills in the texts. Each button handler ignores clicks during a
 * transition, plays a sound, marks a click, hands control back to the play module and logs its own
 * choice code.
 */
using UnityEngine;


using UnityEngine.UI;


public class UIRate : UIBaseModule
{
	public Text			textButtonYes;
	public Text			textButtonNo;
	public Text			textButtonAgain;
	public Text			textMessage;
	public Text			textTitle;
	public RectTransform containerToScale;
	/// <summary>
	/// Reset to false on each show and set to true by any of the three buttons.
	/// </summary>
	public bool bClickedAnyButton;
	
	
	
	void finish()
	{
		UIManager.pThis.modulePlay.onClick();
	}

	void scaleItemsByDevice()
	{
		float fScale;
		
		// Checks run in order and the first match wins, so scale steps down from 1 through 0.97
		// and 0.95; a device matching none of the checks gets 0.9.
		if (Device.isRatio1_iPhone5())
			fScale = 1f;
		else
		if (Device.isRatio2_GS2())
			fScale = 0.97f;
		else
		if (Device.isRatio3_iPhone4())
			fScale = 0.95f;
		else fScale = 0.9f;
		
		Vector3 vNewScale = new Vector3( fScale, fScale, 1f);
		containerToScale.localScale = vNewScale;
	}
	
	public override void initialize()
	{
		KitUtil.enhance(textButtonYes.gameObject,	false, true, true,	UIManager.pThis.mColorText2,true, 1f);
		KitUtil.enhance(textButtonNo.gameObject,	false, true, false, UIManager.pThis.mColorText1,true, 1f);
		KitUtil.enhance(textButtonAgain.gameObject,	false, true, false, UIManager.pThis.mColorText1,true, 1f);
		KitUtil.enhance(textMessage.gameObject,		false, true, true,	UIManager.pThis.mColorText2,true, 1f);
		KitUtil.enhance(textTitle.gameObject,		false, true, true,	UIManager.pThis.mColorText2,true, 1f);

		scaleItemsByDevice();
	}

	public bool decideIfShow()
	{
		return false;
	}

	public void onClickYes()
	{
		if (KitAnimationTransitions.isAnimating())
			return;
		
		SoundManager.onButton3();
		bClickedAnyButton = true;
		// Yes and Again both set the don't-show flag and save it; No leaves it unset, so the
		// prompt can appear again.
		Profile.bRateDontShowAgain = true;
		Profile.save();
		finish();
		
		PluginFlurry.logRateClosed(1);
		
		KitUtil.openURL("https://play.google.com/store/apps/details?id=com.alnovia.vertigoracing");
	}
	
	public void onClickNo()
	{
		if (KitAnimationTransitions.isAnimating())
			return;

		SoundManager.onButton3();
		bClickedAnyButton = true;
		finish();
		
		PluginFlurry.logRateClosed(2);
	}
	
	public void onClickAgain()
	{
		if (KitAnimationTransitions.isAnimating())
			return;
		
		SoundManager.onButton3();
		bClickedAnyButton = true;
		Profile.bRateDontShowAgain = true;
		Profile.save();
		finish();
		
		PluginFlurry.logRateClosed(3);
	}

	override public void show( bool show_)
	{
		if (show_)
		{
			bClickedAnyButton = false;

			Profile.nRateNumberTimesShown++;
			// Stores the cup total at this showing along with the count above, both saved at once.
			Profile.nRateCupsWhenLastShown = Profile.getCupsWon();
			Profile.save();
			
			textButtonYes.text  = Strings.sRateYes;
			textButtonNo.text	= Strings.sRateNo;
			textButtonAgain.text= Strings.sRateAgain;
			textMessage.text	= Strings.sRateMessage;
		}
		base.show( show_);
	}
}
