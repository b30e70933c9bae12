/*
 * Settings button that opens the settings screen unless a transition is still animating.
 */
using UnityEngine;

public class UISettings : UIBaseModule
{
	public UISettings ()
	{
	}

	public void onClick ()
	{
		if(KitAnimationTransitions.isAnimating())
		{
			return;
		}

		UIManager.pThis.showScreenSettings ();
		SoundManager.onButton1 ();
	}
}
