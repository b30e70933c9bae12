/*
 * Base for UI screens: show refreshes content through updateUI before the shared transition
 * animation runs.
 */
using UnityEngine;

public class UIBaseModule : MonoBehaviour
{
    public virtual void initialize()
    {
    }
    public virtual void updateUI()
    {
    }

    public virtual void show(bool show_)
    {
        if (show_)
        {
            updateUI();
        }

        KitAnimationTransitions.animate(gameObject, show_);
    }
}
