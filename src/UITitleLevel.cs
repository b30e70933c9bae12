/*
 * Title label naming the level at the index currently selected in UIManager's levels list.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITitleLevel : UIBaseModule
{
	public Text title;
	
	public UITitleLevel ()
	{
	}
	
	public override void initialize ()
	{
		KitUtil.enhance(title.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1f);
	}
	
	public override void updateUI ()
	{
		int level_index = UIManager.pThis.moduleLevels.list.getItemIndex ();
		title.text = Strings.getLevelName(level_index, true, true, true, true);
	}
}
