/*
 * Reward dialog with one or two reward rows, each a message plus either a coin amount with an icon
 * or a fallback text. showReward fills both rows and picks the one-row or two-row layout from
 * whether the second message is empty. It then stores the OK callback and shows the panel.
 * onClickYes hides the panel and runs that callback.
 */
using UnityEngine.UI;
using UnityEngine;

public class UIReward : UIBaseModule
{
	public Text textRewardMessage1;
	public Text textRewardCoin1;
	public Text textRewardNoCoin1;

	public Text textRewardMessage2;
	public Text textRewardCoin2;
	public Text textRewardNoCoin2;

	public RectTransform anchorOneReward;
	public RectTransform anchorTwoRewards1;
	public RectTransform anchorTwoRewards2;
	
	public RectTransform containerReward1;
	public RectTransform containerReward2;
	public RectTransform containerToScale;
	
	public Text textTitle;
	public Text textYes;
	public Image coin1;
	public Image coin2;

	private Delegate_void_void mDelegateYes;

	public override void initialize ()
	{
		// Message texts use mColorText1 and amount texts mColorText2; the title below passes 1f
		// where every other text passes 1.5f.
		KitUtil.enhance(textRewardMessage1.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1.5f);
		KitUtil.enhance(textRewardCoin1.gameObject, false, true, false, UIManager.pThis.mColorText2, true, 1.5f);
		KitUtil.enhance(textRewardNoCoin1.gameObject, false, true, false, UIManager.pThis.mColorText2, true, 1.5f);

		KitUtil.enhance(textRewardMessage2.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1.5f);
		KitUtil.enhance(textRewardCoin2.gameObject, false, true, false, UIManager.pThis.mColorText2, true, 1.5f);
		KitUtil.enhance(textRewardNoCoin2.gameObject, false, true, false, UIManager.pThis.mColorText2, true, 1.5f);

		KitUtil.enhance(textTitle.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(textYes.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1.5f);
	}

	public void showReward (string message1_, int coins1_, string no_coins1_, 
	                        string message2_, int coins2_, string no_coins2_,
	                        Delegate_void_void delegate_ok_)
	{
		textTitle.text = Strings.sReward;
		textYes.text = Strings.sOk;

		textRewardMessage1.text = message1_;

		// Only a positive amount shows the coin text and icon; 0 or a negative value shows
		// no_coins1_ with the icon off. Row 2 below follows the same rule.
		if(coins1_ > 0)
		{
			textRewardCoin1.text = KitUtil.getNumberFormattedPlus(coins1_);
			coin1.enabled = true;
			
			textRewardCoin1.gameObject.SetActive(true);
			textRewardNoCoin1.gameObject.SetActive(false);
		}
		else
		{
			textRewardNoCoin1.text = no_coins1_;
			coin1.enabled = false;
			
			textRewardCoin1.gameObject.SetActive(false);
			textRewardNoCoin1.gameObject.SetActive(true);
		}

		textRewardMessage2.text = message2_;

		if(coins2_ > 0)
		{
			textRewardCoin2.text = KitUtil.getNumberFormattedPlus(coins2_);
			coin2.enabled = true;
			
			textRewardCoin2.gameObject.SetActive(true);
			textRewardNoCoin2.gameObject.SetActive(false);
		}
		else
		{
			textRewardNoCoin2.text = no_coins2_;
			coin2.enabled = false;
			
			textRewardCoin2.gameObject.SetActive(false);
			textRewardNoCoin2.gameObject.SetActive(true);
		}
		
		//ONE REWARD ONLY!
		if(string.IsNullOrEmpty(message2_))
		{
			containerReward1.gameObject.SetActive(true);
			containerReward2.gameObject.SetActive(false);

			containerReward1.localPosition = anchorOneReward.localPosition;
			containerToScale.localScale = new Vector3(1f, 1f, 1f);
		}
		else //TWO REWARDS!
		{
			containerReward1.gameObject.SetActive(true);
			containerReward2.gameObject.SetActive(true);
			
			containerReward1.localPosition = anchorTwoRewards1.localPosition;
			containerReward2.localPosition = anchorTwoRewards2.localPosition;
			
			//because I reduced the space between them
			containerToScale.localScale = new Vector3(.9f, .9f, 1f);
		}

		// The callback replaces any earlier one and is not cleared after use.
		mDelegateYes = delegate_ok_;

		base.show(true);
	}

	public void onClickYes ()
	{
		// Hiding comes before the callback, which may be null.
		base.show (false);

		if(mDelegateYes != null)
		{
			mDelegateYes();
		}
	}
}
