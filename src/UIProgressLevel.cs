/*
 * Shows one level's name and a row of ten cup icons, lit for cups the profile has won and not
 * blocked by the progress module. initialize must run before updateUI or getCupPosition, since it
 * allocates the shared flag array and creates the ten cups.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIProgressLevel : MonoBehaviour
{
	const float fSpacingX = 17f;
	public Text title;
	public RectTransform container;
	
	int nLevelIndex;
	/// <summary>
	/// Static, so all rows share one ten-slot buffer, which updateUI refills entirely before each
	/// use.
	/// </summary>
	static bool[] mEnabled;
	

	public void initialize( int level_index_, GameObject prefab_cup_)
	{
		if (mEnabled == null)
			mEnabled = new bool[10];

		nLevelIndex = level_index_;

		KitUtil.enhance( title.gameObject, false, true, true, UIManager.pThis.mColorText4, true, 0.7f);

		for (int i=0;i<10;i++)
		{
			Util.attachChild( container, prefab_cup_ );
		}
		KitUtil.arrangeChildren( container, 0f,0f, 0, 9, fSpacingX, 0, -1, true, true);
	}

	public Vector3 getCupPosition( int index_car_)
	{
		// The index is a child position in container, so valid values are 0 to 9 once initialize
		// has run.
		return container.transform.GetChild( index_car_).transform.position;
	}

	public void updateUI()
	{
		title.text = Strings.getLevelName(nLevelIndex,false, true, true, true).ToUpper();

		bool bAllCups = true;

		for (int i=0;i<10;i++)
		{
			// A blocked cup counts as not won even if the profile holds it.
			if (UIManager.pThis.moduleProgress.isCupBlocked( nLevelIndex,i))
				mEnabled[i] = false;
			else
				mEnabled[i] = Profile.hasCup( nLevelIndex, i);

			if (!mEnabled[i])
				bAllCups = false;
		}

		KitUtil.enableRankBars(  mEnabled, container, UIManager.pThis.spriteCupSmallOn, UIManager.pThis.spriteCupSmallOff);

		// Only a full set of ten cups gives the title the highlight colour and enhancements.
		if (bAllCups)
		{
			title.color = UIManager.pThis.mColorText7;
			KitUtil.enableEnhancements( title.gameObject, true);
		}
		else
		{
			title.color = UIManager.pThis.mColorText4;
			KitUtil.enableEnhancements( title.gameObject, false);
		}
	}
}
