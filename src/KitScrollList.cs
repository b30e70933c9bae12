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
		float l_f = ((float)m_nSelectedButton * m_fItemHeight);
		Vector3 v = new Vector3(0f, l_f, 0f);
		m_t.localPosition = v;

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
            int reset = 0;
            if (m_fScrollList > 40f)
                reset = 1;
            // The pending scroll is used up at 60 units per second while the position moves a
            // fixed amount each frame, so the travel depends on frame rate.
            m_fScrollList -= 60f * Time.deltaTime;

            Vector3 v = m_t.localPosition;
            // While more than 40 of the scroll remains, one extra unit is added each frame to move
            // faster.
            float l_f = m_t.localPosition[1] + (m_fItemHeight / 40f) + reset;
            v.Set(0f, l_f, 0f);
            m_t.localPosition = v;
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
            int l_max = 0;
            if (m_fScrollList < -40f)
                l_max = -1;
            m_fScrollList += 60 * Time.deltaTime;

            Vector3 v = m_t.localPosition;
            // This branch also adds itemHeight/40, with -1 while the remaining scroll is below
            // -40.
            float l_f = m_t.localPosition[1] + (m_fItemHeight / 40f) + l_max;
            v.Set(0f, l_f, 0f);
            m_t.localPosition = v;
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
			KitDebugInfo.i("setScroll: lock item: " + nItem_);
			
			// do nothing!
		} else {
			KitDebugInfo.i("setScroll: " + nItem_);
			// Half the item offset, negated; with height 100, item 3 queues -150.
			float l_f = -((float)nItem_ * m_fItemHeight);
			l_f *= 0.5f;
			m_fScrollList = l_f;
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
}
