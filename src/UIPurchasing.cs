/*
 * Purchase-in-progress module; setMessage replaces the default text and switches the backing image
 * on or off.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIPurchasing : UIBaseModule
{
	public Text message1;
	public Image background;
	
	
	public void setMessage( string message_, bool background_)
	{
		message1.text = message_;
		background.enabled = background_;
	}

	public override void initialize( )
	{
		KitUtil.enhance(message1.gameObject,false,true,false,UIManager.pThis.mColorText1,true, 1f);

		message1.text = Strings.sPurchasing;
	}
}
