/*
 * Title label naming the car at Profile's last-loaded index, with the subtitle hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITitleCar : UIBaseModule
{
	public Text title;
	public Text subtitle;

	public UITitleCar ()
	{
	}
	
	public override void initialize ()
	{
		KitUtil.enhance(title.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(subtitle.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1f);
	}
	
	public override void updateUI ()
	{
		int car_index = Profile.getLastCarLoaded ();
		CarItem item = Profile.mItemCar[car_index];

		// Both branches set the same name and hide the subtitle, so the lock state does not change
		// what is shown.
		if(item.isLocked())
		{
			title.text = Strings.getCarName (car_index, true);
			title.enabled = true;
			subtitle.enabled = false;
		}
		else //never happens but just in case an unlocked car is selected
		{
			title.text = Strings.getCarName (car_index, true);
			title.enabled = true;
			subtitle.enabled = false;
		}
	}
}
