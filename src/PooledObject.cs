/*
 * Wraps one instantiated prefab for an ObjectPool and tracks two separate states: bEnabled,
 * whether the object is checked out and active, and bVisible, whether its renderers are on. The
 * constructor leaves the object inactive and hidden. onEnable activates it and records the owning
 * pool. onDisable reverses that, optionally hides the object, and resets nUserData to -1.
 * setVisible switches the renderers without touching the active state.
 */
using UnityEngine;

public class PooledObject
{
	public GameObject					mObject;
	public PropObject					pProp;
	public ObjectPool					pParent;
	public int							nUserData;
	public bool							bEnabled;
	public bool							bVisible;
	public int							nDebugId;

	public PooledObject(GameObject prefab_, GameObject parent_, int debug_id_)
	{
		if (prefab_ == null)
		{
			KitDebugInfo.e("Null prefab");
			return;
		}

		if (mObject != null)
		{
			KitDebugInfo.e("Object already instantiated");
			return;
		}

		mObject = Object.Instantiate(prefab_) as GameObject;
		if (mObject == null)
		{
			KitDebugInfo.e("Cannot instantiate");
			return;
		}

		nDebugId = debug_id_;
		// Appends the debug ID, for example "Car(Clone)" with ID 3 becomes "Car(Clone) [id=3]".
		mObject.name = mObject.name + " [id=" + debug_id_ + "]";						
												
		mObject.transform.parent = parent_.transform;
		pProp = mObject.GetComponent<PropObject>();
		pParent = null;
		nUserData = -1;
		bEnabled = false;
		bVisible = false;
		enableRenderers(false);
		mObject.SetActive(false);
	}

	void enableRenderers(bool enable_)
	{
		if (pProp == null)
			return;

		if (pProp.pFilter == null)
			return;

		// Switches only the renderers reached through pProp.pFilter, plus the projector if there
		// is one.
		int		j = 0, k = pProp.pFilter.Length;
		for (; j < k; j++)
		{
			pProp.pFilter[j].renderer.enabled = enable_;
		}

		if (pProp.pProjector != null)
			pProp.pProjector.enabled = enable_; 
	}

	public void	onEnable(ObjectPool parent_)
	{
		if (bEnabled)
			return;

		pParent = parent_;
		bEnabled = true;
		mObject.SetActive(true);
	}

	public void	onDisable(bool visible_off_too_)
	{
		if (!bEnabled)
			return;

		// When false, bVisible and the renderers stay as they were, so the next onEnable shows the
		// object with its previous visibility.
		if (visible_off_too_)
		{
			bVisible = false;
			enableRenderers(false);
		}

		if (pProp != null)
			pProp.onDisable();

		pParent = null;
		bEnabled = false;
		nUserData = -1;
		mObject.SetActive(false);
	}

	public void	setVisible(bool visible_)
	{
		// Returns early when nothing changes, so the renderers are not touched.
		if (bVisible == visible_)
			return;

		bVisible = visible_;
		enableRenderers(visible_);
	}
}
