using UnityEngine;

/// <summary>
/// Pause screen. The Play button and the back key resume the run; the quit button ends it.
/// </summary>
public class UIPause : UIBaseModule
{
    public void onClickResume()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        GameManager.pThis.onResume();
    }

    public void onClickQuit()
    {
        if (KitAnimationTransitions.isAnimating())
        {
            return;
        }

        Score.onDeath(Score.DeathMode.Quit);
    }
}
