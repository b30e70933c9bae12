/*
 * Card for one level in the level list. initialize(index) tints the images, styles the texts,
 * builds ten car/cup pair children from a prefab and stores the level index. updateUI then reads
 * Profile.mItemLevel at that index for its lock state and best value, and refreshes the picture,
 * best text, pairs, title and info. onRankUpdate sets the world rank text. initialize must run
 * before updateUI, because nIndex and the pair children come from it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UILevel : MonoBehaviour
{
    //--------------------------------------------------------------
    public GameObject prefabPairCarCup;
    public RectTransform pairs;
    public RectTransform infoPanel;
    public Image picture;
    public Image background;
    public Image buttonLeaderboardBackground;
    public RectTransform bestContainer;
    public Text bestPersonalAmount;
    public Text bestPersonalLabel;
    public Text trackTitle;
    public Text trackTitleSizer;
    public Text trackInfo;
    public Text worldRank;
    public Text worldRankLabel;
	/// <summary>
	/// Hidden in initialize when DebugInfo.bDisableLeaderboards is set.
	/// </summary>
	public GameObject buttonLeaderboard;
	
    //--------------------------------------------------------------
    int nIndex;

    //--------------------------------------------------------------
	void giveTintToTextures()
	{
	    // All three images take the same tint from UIManager.
	    picture.color = UIManager.pThis.imagesTint;
	    background.color = UIManager.pThis.imagesTint;
	    buttonLeaderboardBackground.color = UIManager.pThis.imagesTint;
	}
	
    //--------------------------------------------------------------
    public void initialize(int index_)
    {
	    //give tint to gameobjects
        giveTintToTextures();
		
        //UI elements' setup
		int i;
		float scale = 1f;
        KitUtil.enhance(trackTitle.gameObject, false, true, true, UIManager.pThis.mColorText1, true, scale);
        KitUtil.enhance(trackInfo.gameObject, false, true, true, UIManager.pThis.mColorText5, true, scale);
        KitUtil.enhance(bestPersonalLabel.gameObject, false, true, true, UIManager.pThis.mColorText1, true, scale);
        KitUtil.enhance(bestPersonalAmount.gameObject, false, true, true, UIManager.pThis.mColorText2, true, scale);
        KitUtil.enhance(worldRank.gameObject, false, true, true, UIManager.pThis.mColorText2, true, scale);
        KitUtil.enhance(worldRankLabel.gameObject, false, true, true, UIManager.pThis.mColorText1, true, scale);
        
        //car/cup pairs
        for (i = 0; i < 10; ++i) {
            // Exactly ten pairs are created, matching the count of 10 that getPairPosition and
            // updateUI depend on.
            Util.attachChild(pairs, prefabPairCarCup);
        }
        KitUtil.arrangeChildren(pairs, 0, 0, 0, 9, 
            63f, 0f, -1, false, true); 
        // Every child under pairs must carry a UIPairCarCup component; each is initialized only
        // after the children are arranged.
        foreach (RectTransform t in pairs) {
            t.gameObject.GetComponent<UIPairCarCup>().initialize();
        }

        //remember level index
        nIndex = index_;

        //initialize state
        this.onRankUpdate(-1);

        //only visuals
        worldRankLabel.text = Strings.sRank;
		
	    // The button is hidden only after the rest of the setup is done.
	    if (DebugInfo.bDisableLeaderboards) {
	        buttonLeaderboard.SetActive(false);
	    }
    }

    //--------------------------------------------------------------
    public Vector3 getPairPosition(int index_)
    {
        // The pair index runs opposite to the child order: pair 0 maps to child 9 and pair 9 to
        // child 0. This matches updateUI, which gives the first child index 9.
        index_ = 10 - index_ - 1;
        return pairs.transform.GetChild(index_).transform.position;
    }

    //--------------------------------------------------------------
    public void updateUI()
    {
        //level info
        LevelItem item = Profile.mItemLevel[nIndex];	
        // The best container, info panel and pairs are animated with the inverse of this flag.
        bool bLocked = item.isLocked();

        //picture/background
        picture.sprite = UIManager.pThis.getSpriteLevelPicture(nIndex);
        
        //level record
        float best = item.getBest();
	    
	    //animate
	    KitAnimationTransitions.animate(bestContainer.gameObject, !bLocked);
	    KitAnimationTransitions.animate(infoPanel.gameObject, !bLocked);
	    KitAnimationTransitions.animate(pairs.gameObject, !bLocked);
	
        //force
	    if (DebugInfo.nUIForceBestPair != -1) {
		    // Any debug value other than -1 replaces best with a fixed positive number, so the
		    // formatted branch below is taken.
		    best = 12349f;
	    }
		
	    //best time
        bestPersonalLabel.text = Strings.sYourBest;
	    // A best of zero or less counts as no record and shows "---".
	    string value = "---";	//empty record
	    if (best > 0f) {
		    value = Util.getDistanceFormatted(best);
	    }
	    bestPersonalAmount.text = value;

	    //cup icons
	    int i = 9;
	    // i starts at 9 and counts down, so the last child gets pair index 0, the same mapping as
	    // getPairPosition.
	    foreach (RectTransform t in pairs) {
            t.gameObject.GetComponent<UIPairCarCup>().updateUI(nIndex, i--, 
                UIManager.pThis.spriteCupMediumOff, false, false);
        }

	    //track title
	    trackTitle.text = Strings.getLevelName(nIndex, true, 
            true, true, true);
		
	    //track info
	    trackInfo.text = Strings.sLevelsTrackInfo[nIndex].ToLower();

	    //sizer
	    trackTitleSizer.text = trackTitle.text;
    }

    //--------------------------------------------------------------
    public void onRankUpdate(int rank_)
    {
        // -1 means no rank (initialize passes it); otherwise 1234, for example, becomes "#"
        // followed by KitUtil's formatting of 1234.
        if (rank_ == -1) {
            worldRank.text = "---";
            return;
        }
	    worldRank.text = "#" + KitUtil.getNumberFormatted(rank_);
	}

    //--------------------------------------------------------------
    public void onClickWorldRank()
    {
		if (KitAnimationTransitions.isAnimating()) {
			return;
		}
        SoundManager.onButton1();

		// When the player is not signed in, both platform sign-in calls are made and this click
		// ends without showing the leaderboard; a later click shows it once authenticated.
		if (!PluginGameServices.isAuthenticated()) {
		    PluginGameServices.authenticate_iOS();
		    PluginGameServices.authenticate_Android(true);
		    return;
		}
	
        //show leaderboard
        PluginGameServices.showLeaderboard(nIndex);
    }
}
