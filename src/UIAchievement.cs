/*
 * One achievement row: updateUI fills it from a VRAchievement and its list position, or hides it
 * when given null.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAchievement : MonoBehaviour
{
	public Text description;
	public Image completed;
	public Image locked;

    public void initialize()
	{
        KitUtil.enhance(description.gameObject, false, true, true, UIManager.pThis.mColorText1);
	}

    public void updateUI(VRAchievement a_, int index_)
	{
        // A null achievement hides the text and both icons. Otherwise each icon follows its own
        // state: the completed icon the completed state, and the lock icon the blocked state.
        bool bVisible = a_ != null;
        description.enabled = bVisible;
        completed.enabled = bVisible;
        locked.enabled = bVisible;

        if (a_ != null)
        {
            bool blocked = a_.isBlocked();
			bool completed_ = a_.isCompleted();

			description.text = index_ + ")  " + a_.getDescription();
            completed.enabled = completed_;
            locked.enabled = blocked;
			
			if (completed_)
			{
		        description.color = UIManager.pThis.mColorText3;
			}
			else
			{
                description.color = UIManager.pThis.mColorText8;
			}
        }
	}
}
