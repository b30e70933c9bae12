using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public delegate void KitScrollList_DelegateOnCLick();

public class KitScrollList : MonoBehaviour {

    public float m_fItemHeight;
    public float m_fScrollList;

    private Transform m_t;

	private int m_nSelectedButton;

    private List<RectTransform> m_ItemsRect = new List<RectTransform>();

	public static float fSnapDuration = 0.4f;

	private List<GameObject> m_Items = new List<GameObject>();
	private bool m_bHorizontal;
	private bool m_bLeftToRight;
	private float m_fOffset;
	private float m_fSpacing;
	// Scroll position in items: item i sits at the list's origin when it equals i.
	private float m_fPosition;
	private LTDescr m_TweenScroll;
	private KitScrollList_DelegateOnCLick m_DelegateOnClick;



	// Use this for initialization
	void Start () {
        m_t = gameObject.GetComponent<Transform>();
        foreach (Transform child in m_t.transform) {
            m_ItemsRect.Add(child.GetComponent<RectTransform>());
            // The item height is taken from the last child, so all items are assumed to share one
            // height.
            m_fItemHeight = child.GetComponent<RectTransform>().sizeDelta.y;
        }
        CalculateScrollPosition();
	}

	private void CalculateScrollPosition() {
		float y = (m_nSelectedButton * m_fItemHeight);
		Vector3 position = new Vector3(0f, y, 0f);
		m_t.localPosition = position;

		// Selection 2 locks button 0 and selection 4 locks button 1; these positions are taken to
		// be the two ends of the list.
		if(m_nSelectedButton==2)
			gameObject.GetComponentInChildren<KitScrollList_ButtonLock>().lockButton(0);
		else if(m_nSelectedButton==(5-1))
			gameObject.GetComponentInChildren<KitScrollList_ButtonLock>().lockButton(1);
		else
			gameObject.GetComponentInChildren<KitScrollList_ButtonLock>().unlockButtons();
		
    }
	
	// Update is called once per frame
	void Update () {
        if (m_fScrollList > 0f) {
            int extra = 0;
            if (m_fScrollList > 40f)
                extra = 1;
            // The pending scroll is used up at 60 units per second while the position moves a
            // fixed amount each frame, so the travel depends on frame rate.
            m_fScrollList -= 60f * Time.deltaTime;

            Vector3 position = m_t.localPosition;
            // While more than 40 of the scroll remains, one extra unit is added each frame to move
            // faster.
            float y = m_t.localPosition[1] + (m_fItemHeight / 40f) + extra;
            position.Set(0f, y, 0f);
            m_t.localPosition = position;
            if (m_fScrollList <= 0f) {
                // On overshoot, a third of the overshoot is queued in the opposite sign, which
                // gives a small bounce.
                m_fScrollList = 0f - m_fScrollList;
                m_fScrollList /= 3f;
                CalculateScrollPosition();
            } else if (m_fScrollList <= 40f) {
                m_fScrollList = 0f;
                CalculateScrollPosition();
            }
        }
        if (m_fScrollList < 0f) {
            int extra = 0;
            if (m_fScrollList < -40f)
                extra = -1;
            m_fScrollList += 60 * Time.deltaTime;

            Vector3 position = m_t.localPosition;
            // This branch also adds itemHeight/40, with -1 while the remaining scroll is below
            // -40.
            float y = m_t.localPosition[1] + (m_fItemHeight / 40f) + extra;
            position.Set(0f, y, 0f);
            m_t.localPosition = position;
            if (m_fScrollList >= 0f) {
                m_fScrollList = 0f - m_fScrollList;
                m_fScrollList /= 3f;
                CalculateScrollPosition();
            } else if (m_fScrollList >= -40f) {
                m_fScrollList = 0f;
                CalculateScrollPosition();
            }
        }
	}

	public void setScroll(int nItem_) {
		// Items 2 and 9 leave the pending scroll unchanged.
		if((nItem_==2) || (nItem_==9)) {
			// Lock scrolling:
			KitDebugInfo.d("setScroll: lock item: " + nItem_);
			
			// do nothing!
		} else {
			KitDebugInfo.d("setScroll: " + nItem_);
			// Half the item offset, negated; with height 100, item 3 queues -150.
			float scroll = -(nItem_ * m_fItemHeight);
			scroll *= 0.5f;
			m_fScrollList = scroll;
		}
	}

	public void reset() {
		// Item 2 is locked in setScroll, so this call sets no scroll.
		setScroll(    2);
	}

	public int setLevel(int curr_level_) {
		if((curr_level_ == 1) || (curr_level_ == 8))
			return -1;
		// The button index is the level offset by 2; levels 1 and 8 return -1 and keep the current
		// selection.
		m_nSelectedButton = (3-1) + curr_level_; // anchor + curr_level
		return 0;
	}

	public int getCurrentItem() {
		return m_nSelectedButton;
	}

	/// <summary>
	/// Call before addItem. Items go in a row (horizontal_) or a column, item 0 first on the left or
	/// top when left_to_right_, offset_ apart.
	/// </summary>
	public void initialize(int items_, bool horizontal_, bool left_to_right_, float offset_) {
		m_Items = new List<GameObject>(items_);
		m_bHorizontal = horizontal_;
		m_bLeftToRight = left_to_right_;
		m_fOffset = offset_;
		m_fSpacing = 0f;
		m_fPosition = 0f;
		m_TweenScroll = null;
	}

	public GameObject addItem(GameObject prefab_) {
		GameObject item = Object.Instantiate(prefab_) as GameObject;
		item.transform.parent = transform;
		item.transform.localScale = new Vector3(1f, 1f, 1f);
		m_Items.Add(item);
		return item;
	}

	/// <summary>
	/// The spacing is the first item's size along the list plus the offset, so all items are taken
	/// to share one size.
	/// </summary>
	public void arrangeItems() {
		if(m_Items.Count == 0)
			return;
		Vector2 size = m_Items[0].GetComponent<RectTransform>().sizeDelta;
		m_fSpacing = (m_bHorizontal ? size.x : size.y) + m_fOffset;
		setPosition(m_fPosition);
	}

	public void setDelegateOnClick(KitScrollList_DelegateOnCLick func_) {
		m_DelegateOnClick = func_;
	}

	/// <summary>
	/// The list's button: hands the tap to the delegate, which reads the item with getItemIndex.
	/// </summary>
	public void onClick() {
		m_DelegateOnClick();
	}

	/// <summary>
	/// Null for an index outside the list.
	/// </summary>
	public GameObject getItem(int index_) {
		if(index_ < 0 || index_ >= m_Items.Count)
			return null;
		return m_Items[index_];
	}

	/// <summary>
	/// The item nearest the list's origin.
	/// </summary>
	public int getItemIndex() {
		int index = Mathf.RoundToInt(m_fPosition);
		if(index > m_Items.Count - 1)
			index = m_Items.Count - 1;
		if(index < 0)
			index = 0;
		return index;
	}

	public bool isStable() {
		return m_TweenScroll == null;
	}

	/// <summary>
	/// Items whose nearer edge lies within max_distance_ of reference_ along the list are active;
	/// the rest are deactivated.
	/// </summary>
	public void enableItems(RectTransform reference_, float max_distance_) {
		Vector3 reference = transform.InverseTransformPoint(reference_.position);
		for(int i = 0; i < m_Items.Count; i++) {
			Vector3 d = m_Items[i].transform.localPosition - reference;
			float distance = Mathf.Abs(m_bHorizontal ? d.x : d.y) - m_fSpacing * 0.5f;
			m_Items[i].SetActive(distance <= max_distance_);
		}
	}

	/// <summary>
	/// Without smooth_ the item is placed at once; otherwise it slides there over duration_.
	/// </summary>
	public void scrollToItem(int index_, LeanTweenType ease_, bool smooth_, float duration_) {
		if(m_TweenScroll != null) {
			LeanTween.cancel(m_TweenScroll.id, false);
			m_TweenScroll = null;
		}
		if(!smooth_) {
			setPosition(index_);
			return;
		}
		m_TweenScroll = LeanTween.value(gameObject, m_fPosition, index_, duration_);
		m_TweenScroll.setEase(ease_);
		m_TweenScroll.setIgnoreTimeScale(true);
		m_TweenScroll.setOnUpdate(setPosition);
		m_TweenScroll.setOnComplete(onTweenScrollComplete);
	}

	private void onTweenScrollComplete() {
		m_TweenScroll = null;
	}

	private void setPosition(float position_) {
		m_fPosition = position_;
		float sign = m_bLeftToRight ? 1f : -1f;
		for(int i = 0; i < m_Items.Count; i++) {
			float d = (i - m_fPosition) * m_fSpacing * sign;
			m_Items[i].transform.localPosition = m_bHorizontal ? new Vector3(d, 0f, 0f) : new Vector3(0f, -d, 0f);
		}
	}
}
