/*
 * Scrolling list of ten level cards, plus a queue of cups that wait for a fill effect. initialize
 * builds the cards with a device-dependent offset and wires the click delegate. While the UI is at
 * the Levels location, Update syncs the locked state and title for the current level. At most
 * every 0.05 s it also re-enables list items near a reference transform. It plays at most one
 * queued cup effect per wait, and only once the list is stable and no transition runs. show resets
 * the wait, so the first effect plays soon after opening and later ones are spaced further apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UILevels : UIBaseModule
{
	//--------------------------------------------------------------
    private const float fEnableListItemsFrequency = 0.05f;
	/// <summary>
	/// Items are enabled relative to referenceEnableListItems within this distance, checked at the
	/// frequency above.
	/// </summary>
	private const float fEnableListItemsMaxDistance = 200f;
    
	//--------------------------------------------------------------
    private const float fExplodeNewCupTimeSinceStableDelayFirst = 0.01f;
    /// <summary>
    /// Wait after the list settles before the first queued cup plays, then the wait between each
    /// later cup on the same level.
    /// </summary>
    private const float fExplodeNewCupTimeSinceStableDelayNext = 0.3f;

	//--------------------------------------------------------------
    public RectTransform referenceEnableListItems;
    public KitScrollList list;
    public GameObject prefabLevel;
	public GameObject shadow1;
	public GameObject shadow2;
    /// <summary>
    /// Time of the last enableItems pass; the next two fields hold when the current cup wait began
    /// and how long it must last.
    /// </summary>
    private float fTimeEnableListItems;
    private float fExplodeNewCupTimeSinceStable;
    private float fExplodeNewCupTimeSinceStableDelay;

    //--------------------------------------------------------------
    public static class LevelCupsToExplode
    {
        //--------------------------------------------------------------
        private static List<int> mCupsToExplode;

        //--------------------------------------------------------------
        public static void initialize()
        {
            // Must run before add, remove or contains, which all use this list;
            // UILevels.initialize does it.
            mCupsToExplode = new List<int>();
        }

        //--------------------------------------------------------------
        public static byte getLevelFromTuple(byte info_)
        {
            // A tuple packs the level into the high 4 bits and the cup into the low 4 bits. For
            // example, level 3 with cup 5 packs to 0x35 = 53, which unpacks to level 3 and cup 5.
            // Packing is exact only for values 0–15; the indices used here are 0–9.
            return (byte) (info_ >> 4);
        }

        //--------------------------------------------------------------
        public static byte getCupFromTuple(byte info_)
        {
            return (byte) (info_ & 0x0F);
        }

        //--------------------------------------------------------------
        public static byte makeTuple(int level_, int cup_ )
        {
            return (byte) ((level_ << 4) | cup_);
        }

        //--------------------------------------------------------------
        public static void add(int level_index_, int car_index_)
        {
            byte tuple = LevelCupsToExplode.makeTuple(level_index_, car_index_);
            // Duplicates are ignored, so a cup queued twice still plays once.
            if (!mCupsToExplode.Contains(tuple)) {
                mCupsToExplode.Add(tuple);
            }
        }

        //--------------------------------------------------------------
        public static void remove(int level_index_, int car_index_)
        {
            byte tuple = LevelCupsToExplode.makeTuple(level_index_, car_index_);
            // Removing a cup that is not queued does nothing.
            if (mCupsToExplode.Contains(tuple)) {
                mCupsToExplode.Remove(tuple);
            }
        }

        //--------------------------------------------------------------
        public static bool contains(int level_index_, int car_index_)
        {
            byte tuple = LevelCupsToExplode.makeTuple(level_index_, car_index_);
            return mCupsToExplode.Contains(tuple);
        }
    }

    //--------------------------------------------------------------
    public override void initialize()
    {
        //explosions
        LevelCupsToExplode.initialize();
        
        //create items, pass pointer to their models (levels)
        GameObject item;
        int i;
        float offset = 0f;
        // The iPad ratio and the fallback both use 40, and the iPhone 5 ratio uses 90.
        if (Device.isRatio4_iPad()) {
            offset = 40f;
        } else if (Device.isRatio1_iPhone5()) {
            offset = 90f;
        } else { //iPhone 3/4
            offset = 40f;
        }
        // Each card receives its position i, which becomes the index into Profile.mItemLevel.
        list.initialize(10, true, true, offset);
        for (i = 0; i < 10; ++i) {
            item = list.addItem(prefabLevel);
            item.GetComponent<UILevel>().initialize(i);
        }
        
        //arrange in a list
        list.arrangeItems();

        //callback
        list.setDelegateOnClick(onClickScrollList);
    }

    //--------------------------------------------------------------
    public override void updateUI()
    {
        // All ten cards are refreshed, not only the visible one.
        for (int i = 0; i < 10; ++i) {
            list.getItem(i).GetComponent<UILevel>().updateUI();
        }
    }

    //--------------------------------------------------------------
    public override void show(bool show_)
    {
        // Both timer values reset whether the panel is being shown or hidden.
        fExplodeNewCupTimeSinceStable = Time.time;
        fExplodeNewCupTimeSinceStableDelay = fExplodeNewCupTimeSinceStableDelayFirst;
        base.show(show_);
    }

    //--------------------------------------------------------------
    public void Update()
    {
        // All per-frame work is skipped outside the Levels location.
        if (UIManager.pThis.getLocation() != 
            UILocation.Levels) {
            return;
        }
        // The list's current item index also indexes Profile.mItemLevel and LevelCupsToExplode.
        int nCurrentLevel = list.getItemIndex();
        
        //locked levels
        bool bLocked = Profile.mItemLevel[nCurrentLevel].isLocked();
        UIManager.pThis.updateLockedLevels(nCurrentLevel, bLocked);
        UIManager.pThis.moduleTitleLevel.updateUI();

        //disable items frequently to avoid allocations
        if (Time.time - fTimeEnableListItems > fEnableListItemsFrequency) {
            fTimeEnableListItems = Time.time;
            list.enableItems(referenceEnableListItems, fEnableListItemsMaxDistance);
        }
        
        //explode new cups only when the list is stable
        if (list.isStable() && !KitAnimationTransitions.isAnimating()) {
            // Example: if the list settles at 5.00, the first queued cup plays on a frame after
            // 5.01 and the next one waits until 0.3 s after that.
            if (Time.time - fExplodeNewCupTimeSinceStable >
                fExplodeNewCupTimeSinceStableDelay) {
                
                //explode new cups
                for (int i = 0; i < 10; ++i) {
                    // Only the current level's cups are checked; the break limits each wait to one
                    // cup, and removal stops it replaying on the next frame.
                    if (LevelCupsToExplode.contains(nCurrentLevel, i)) {
                        UILevel level = getUILevel(nCurrentLevel);
                        Vector3 pos = level.getPairPosition(i);
                        UIParticles.onCupFill(pos);
                        LevelCupsToExplode.remove(nCurrentLevel, i);
                        updateUI();
                        fExplodeNewCupTimeSinceStable = Time.time;
                        fExplodeNewCupTimeSinceStableDelay = fExplodeNewCupTimeSinceStableDelayNext;
                        break; 
                    }
                }
            }
        } else {
            //reset time
            fExplodeNewCupTimeSinceStable = Time.time;
            fExplodeNewCupTimeSinceStableDelay = fExplodeNewCupTimeSinceStableDelayFirst;
        }
    }

    //--------------------------------------------------------------
    public void selectLastUnlockedSelected(bool smooth_)
    {
        // Scrolls to the level that Profile reports as the last valid selection, using the list's
        // standard snap duration.
        list.scrollToItem(Profile.getLastValidSelectedLevel(), LeanTweenType.easeInOutExpo, 
            smooth_, KitScrollList.fSnapDuration);
    }

    //--------------------------------------------------------------
    public UILevel getUILevel(int index_)
    {
        GameObject go = list.getItem(index_);
        // An index with no item yields null instead of a component lookup.
        if (go == null) {
            return null;
        }
        return go.GetComponent<UILevel>();
    }

    //--------------------------------------------------------------
    public void onClickScrollList()
    {
        int nLevel = list.getItemIndex();
	    // A click on a locked level opens the unlock dialog; otherwise it goes to play.
	    if (Profile.mItemLevel[nLevel].isLocked()) {
            UIManager.pThis.moduleUnlock.showUnlockConfirmDialog();
	    } else {
            UIManager.pThis.modulePlay.onClick();
        }
    }

    //--------------------------------------------------------------
    public void onButtonClose()
    {
    }
}
