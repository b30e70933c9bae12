/*
 * Runs the end-of-run results screen. Showing it resets its state, fills the distance, best and
 * cup labels, and picks one of six prebuilt timed-state sequences, chosen by whether a new cup was
 * won and whether there are zero, one or two after-run rewards. FixedUpdate steps that sequence.
 * Its delegates start LeanTween counters, the cup flight and the reward pop-ups, and the counting
 * and reward steps credit coins to Profile. bSequenceStartedAfterLastRun, cleared by onPlay, makes
 * a later show after the same run jump straight to the final numbers instead of replaying.
 * endSequence stops everything, credits any coins whose steps never ran, saves the profile and
 * keeps the best leaderboard rank, which FixedUpdate polls for while game services are
 * authenticated.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIResult : UIBaseModule
{
	/// <summary>
	/// Distances below this are written directly instead of being counted up from zero.
	/// </summary>
	private const float fMinDistanceCount = 15f;

	private const float fCupMoveScaleEnd = 0.2f;

	private const float fCupMoveDuration = 1.25f;

	private const float fCupRotationStep = 7f;

	/// <summary>
	/// Number of rank requests in one polling loop; FixedUpdate compares its int counter against
	/// this value and stops at the third request.
	/// </summary>
	private const float nRequestLeaderboardDataCounterMax = 3f;

	/// <summary>
	/// Seconds between rank requests; the loop start stamps Time.time, so the first request also
	/// comes about this long after showing.
	/// </summary>
	private const float fRequestLeaderboardDataAfter = 2.2f;

	/// <summary>
	/// Minimum content for the sizer text, so the reward box never becomes narrower than these 17
	/// characters.
	/// </summary>
	private const string sRewardSizerMinLengthText = "AAAAAAAAAAAAAAAAA";

	private const float fDurationRewardScale = 0.42f;

	private const float fDurationRewardCoins = 1.4f;

	public RectTransform toScale;

	public RectTransform cupContainer;

	public RectTransform reachedContainer;

	public RectTransform earnedContainer;

	public RectTransform leaderboardContainer;

	public RectTransform backgroundContainer;

	public RectTransform cupRaysContainer;

	public RectTransform buttonWatch;

	public RectTransform buttonDoubleCoins;

	public RectTransform watchNotAvailableTransform;

	public RectTransform anchorEarned2XCoinsOn;

	public RectTransform anchorEarned2XCoinsOff;

	public RectTransform anchorEarnedNoIAP;

	public RectTransform earnedContainerSmall;

	public RectTransform background;

	public RectTransform rewardContainer;

	public RectTransform rewardOtherContainer2;

	public RectTransform rewardOtherContainer3;

	public RectTransform rewardContainerToScale;

	public RectTransform containerRank;

	public RectTransform info2Anchor1;

	public RectTransform info2Anchor2;

	public Image cup;

	public Image cupToMove;

	public Image car;

	public Image level;

	public Image backgroundButtonWatch;

	public Image backgroundButton2XCoins;

	public Image arrow;

	public Text cupMessage;

	public Text reachedLabel;

	public Text earnedLabel;

	public Text watchToGet;

	public Text doubleCoinsDescription;

	public Text watchAmount;

	public Text watchNotAvailable;

	public Text reached;

	public Text best;

	public Text showLeaderboard;

	public Text earned;

	public Text doubleCoinsActive;

	public Text champion;

	public Text rewardTitle;

	public Text rewardAmount;

	public Text rewardMessage;

	public Text rewardMessageSizer;

	public Text leaderboardInfo1;

	public Text leaderboardInfo1Number;

	public Text leaderboardInfo2;

	public Text leaderboardInfo3;

	public Text loading;

	public Image doubleCoinsLampOn;

	public Image doubleCoinsLampOff;

	/// <summary>
	/// Ease of the cup flight; starts slowly and speeds up toward the progress module.
	/// </summary>
	private static LeanTweenType mCupMoveType = LeanTweenType.easeInCubic;

	/// <summary>
	/// One timed-state sequence per cup/reward combination, built once in initialize and shared as
	/// statics.
	/// </summary>
	private static KitTimedStates mTimedStates_TwoRewardsCup;

	private static KitTimedStates mTimedStates_OneRewardCup;

	private static KitTimedStates mTimedStates_NoRewardsCup;

	private static KitTimedStates mTimedStates_TwoRewardsNoCup;

	private static KitTimedStates mTimedStates_OneRewardNoCup;

	private static KitTimedStates mTimedStates_NoRewardsNoCup;

	/// <summary>
	/// Sequence currently being stepped by FixedUpdate; null when none is running or after
	/// endSequence.
	/// </summary>
	private static KitTimedStates mTimedStateActive;

	/// <summary>
	/// Tween handles, kept so stopTweens can cancel whatever is still running when the screen
	/// closes early.
	/// </summary>
	private LTDescr pTweenDistance;

	private LTDescr pTweenEarned;

	private LTDescr pTweenCup;

	private LTDescr pTweenRewardScale;

	private LTDescr pTweenRewardCount;

	private LTDescr pTweenOtherScale1;

	private LTDescr pTweenOtherScale2;

	private LTDescr pTweenOtherScale3;

	/// <summary>
	/// True between startSequence and endSequence; guards both against re-entry and gates
	/// FixedUpdate and updateVisibilityInEarnedContainer.
	/// </summary>
	private bool bActive;

	/// <summary>
	/// Latest rank reported per level (indices 0 to 9); 0 means not yet known.
	/// </summary>
	private static int[] nRankMe = new int[10];

	/// <summary>
	/// Best rank kept from earlier sequences per level; onRankUpdate shows the improvement against
	/// it.
	/// </summary>
	private static int[] nRankMeOld = new int[10];

	private Vector3 mCupPosStart;

	private Vector3 mCupPosEnd;

	/// <summary>
	/// Rotation direction of the flying cup, written by getCupPosition through its ref argument.
	/// </summary>
	private int nCupPositionSign;

	/// <summary>
	/// Selected level and car; -1 hides the matching picture in showCup.
	/// </summary>
	private int nIndexLevel;

	private int nIndexCar;

	/// <summary>
	/// Set only while stopTweens runs; onTweenCupComplete skips particles and jiggle while it is
	/// true.
	/// </summary>
	private bool bTemporaryDisableEffects;

	/// <summary>
	/// Coins from the run itself; nEarnedInRunAndAds is the running total shown in the earned
	/// label, including amounts added later through startTweenEarnedInRun.
	/// </summary>
	private int nEarnedInRun;

	private int nDistanceNow;

	private int nEarnedInRunAndAds;

	/// <summary>
	/// True once a sequence has started for the current run; onPlay clears it for the next run.
	/// </summary>
	private bool bSequenceStartedAfterLastRun;

	/// <summary>
	/// Each flag makes sure its coin source reaches Profile exactly once, either from its delegate
	/// or from makeSureWeAddedAllCoins.
	/// </summary>
	private bool bAddedCoinsReward1;

	private bool bAddedCoinsReward2;

	private bool bAddedCoinsEarnedInRun;

	/// <summary>
	/// Zero Y scale collapses a container vertically; scale animations from mScale0 to mScale1 open
	/// it.
	/// </summary>
	private static Vector3 mScale0 = new Vector3(1f, 0f, 1f);

	private static Vector3 mScale1 = new Vector3(1f, 1f, 1f);

	/// <summary>
	/// Time of the last rank request; any non-positive value, such as the -1 set on stop, disables
	/// polling.
	/// </summary>
	private static float fRequestLeaderboardDataTimeGameServices;

	private static int nRequestLeaderboardDataCounterGameServices;

	/// <summary>
	/// Authentication snapshot taken before an interstitial, so the leaderboard area can still show
	/// if the check reports false afterwards.
	/// </summary>
	private static bool bGameServicesLoggedInBeforeShowingInterstitial = false;

	/// <summary>
	/// The invisible sizer mirrors the message but is padded to at least 17 characters; for example
	/// a 5-character message leaves the sizer at 17 A's, while a 30-character message is copied as
	/// is.
	/// </summary>
	private void setRewardText(string message_)
	{
		rewardMessage.text = message_;
		if (message_.Length < sRewardSizerMinLengthText.Length)
		{
			rewardMessageSizer.text = sRewardSizerMinLengthText;
		}
		else
		{
			rewardMessageSizer.text = message_;
		}
	}

	private void giveTintToTextures()
	{
		cup.color = UIManager.pThis.imagesTint;
		cupToMove.color = UIManager.pThis.imagesTint;
		car.color = UIManager.pThis.imagesTint;
		level.color = UIManager.pThis.imagesTint;
		backgroundButtonWatch.color = UIManager.pThis.imagesTint;
		backgroundButton2XCoins.color = UIManager.pThis.imagesTint;
	}

	/// <summary>
	/// Logged in: the leaderboard background shows and the earned and reached containers move to
	/// x=195 beside it; otherwise the background hides and they move left to x=18. Only x changes.
	/// </summary>
	private void arrangeContainers(bool logged_gs_)
	{
		float x;
		if (!logged_gs_)
		{
			x = 18f;
			backgroundContainer.gameObject.SetActive(false);
		}
		else
		{
			x = 195f;
			backgroundContainer.gameObject.SetActive(true);
		}
		earnedContainer.localPosition = new Vector3(x, earnedContainer.localPosition.y, earnedContainer.localPosition.z);
		reachedContainer.localPosition = new Vector3(x, reachedContainer.localPosition.y, reachedContainer.localPosition.z);
	}

	/// <summary>
	/// Shakes the progress module, cup, earned and reached containers at the moment the flying cup
	/// lands.
	/// </summary>
	private void jiggle()
	{
		UIManager.pThis.mJiggle1.startJiggle(UIManager.pThis.moduleProgress.GetComponent<RectTransform>());
		UIManager.pThis.mJiggle2.startJiggle(cupContainer);
		UIManager.pThis.mJiggle3.startJiggle(earnedContainer);
		UIManager.pThis.mJiggle4.startJiggle(reachedContainer);
	}

	/// <summary>
	/// Counts the reached label up from 0, except for short runs: a distance of 12 starts at 12 and
	/// does not visibly count, while 240 counts 0 to 240.
	/// </summary>
	private void startTweenDistance(float distance_now_)
	{
		float from = 0f;
		if (distance_now_ < fMinDistanceCount)
		{
			from = distance_now_;
		}
		pTweenDistance = LeanTween.value(base.gameObject, from, distance_now_, UIDefines.fResultIncrementDuration);
		pTweenDistance.setEase(UIDefines.mCoinIncrementEase);
		pTweenDistance.setOnUpdate(onTweenDistanceUpdate);
		pTweenDistance.setOnComplete(onTweenDistanceComplete);
	}

	private void onTweenDistanceUpdate(float f_)
	{
		reached.text = Util.getDistanceFormatted((int)f_);
	}

	private void onTweenDistanceComplete()
	{
		// Writes the exact distance, since the last update value cast to int may fall short of it.
		onTweenDistanceUpdate(Score.getDistance());
		pTweenDistance = null;
	}

	private void cancelTweenEarned()
	{
		if (pTweenEarned != null)
		{
			// Passing true runs onTweenEarnedInRunComplete, so the label ends on the full total
			// even when interrupted.
			LeanTween.cancel(pTweenEarned.id, true);
		}
	}

	private void onTweenEarnedInRunUpdate(float f_)
	{
		earned.text = KitUtil.getNumberFormattedPlus((int)f_);
	}

	private void onTweenEarnedInRunComplete()
	{
		// The coin sound plays only when something was earned; the label always snaps to the exact
		// total.
		if (nEarnedInRunAndAds > 0)
		{
			SoundManager.onCoinsReceiveResult();
		}
		onTweenEarnedInRunUpdate(nEarnedInRunAndAds);
		pTweenEarned = null;
	}

	/// <summary>
	/// Places a copy of the cup exactly over the static one, tilted by -7 degrees, and flies it
	/// toward the slot the progress module reports for this level and car.
	/// </summary>
	private void startTweenCup()
	{
		pTweenCup = LeanTween.value(base.gameObject, 0f, 1f, fCupMoveDuration);
		pTweenCup.setEase(mCupMoveType);
		pTweenCup.setOnUpdate(onTweenCupUpdate);
		pTweenCup.setOnComplete(onTweenCupComplete);
		cupToMove.rectTransform.localPosition = cup.transform.localPosition;
		cupToMove.rectTransform.localScale = new Vector3(1f, 1f, 1f);
		cupToMove.transform.rotation = Quaternion.identity;
		cupToMove.transform.Rotate(0f, 0f, -fCupRotationStep);
		cupToMove.enabled = true;
		nCupPositionSign = 1;
		mCupPosStart = cupToMove.transform.position;
		// getCupPosition also sets nCupPositionSign, which onTweenCupUpdate uses for the spin
		// direction.
		mCupPosEnd = UIManager.pThis.moduleProgress.getCupPosition(nIndexLevel, nIndexCar, ref nCupPositionSign);
		SoundManager.onCupProgress2();
	}

	private void onTweenCupUpdate(float f_)
	{
		// Linear move in world space while shrinking from 1 to 0.2; at f=0.5 the cup is halfway
		// there at scale 0.6.
		Vector3 position = mCupPosStart + (mCupPosEnd - mCupPosStart) * f_;
		cupToMove.transform.position = position;
		float scale = 1f + -0.8f * f_;
		cupToMove.rectTransform.localScale = new Vector3(scale, scale, 1f);
		// Each update adds a rotation step proportional to how much the cup has shrunk, so the
		// spin speeds up: at f=0.5 the step is 7*0.4 = 2.8 degrees, its direction opposite to the
		// sign.
		cupToMove.transform.Rotate(0f, 0f, -nCupPositionSign * fCupRotationStep * (1f - scale));
	}

	private void onTweenCupComplete()
	{
		int cupsWon = Profile.getCupsWon();
		pTweenCup = null;
		cupToMove.enabled = false;
		if (!bTemporaryDisableEffects)
		{
			UIParticles.onCupFill(cupToMove.transform.position);
			jiggle();
		}
		// Clears the block set in startSequence, so the progress module now draws the cup as
		// filled.
		UIManager.pThis.moduleProgress.setCupBlocked(-1, -1);
		UIManager.pThis.moduleProgress.updateUI();
		UIManager.pThis.moduleGameTitle1.updateUI();
		// Once every cup is won, the screen switches to the champion view: currency hidden,
		// fireworks brought in front, info area and cup hidden.
		if (cupsWon == Profile.getCupsTotal())
		{
			UIManager.pThis.moduleCurrency.show(false, false, false);
			champion.enabled = true;
			UIParticles.setLayer(UIManager.pThis.psFireworks, isBehind: false);
			UIParticles.onChampion();
			toScale.gameObject.SetActive(false);
			showCup(show_: false, cup_on_: false, cup_new_: false, 0);
		}
	}

	private void onTweenCountRewardUpdate(float f_)
	{
		rewardAmount.text = KitUtil.getNumberFormattedPlus((int)f_);
	}

	private void onTweenCountRewardComplete()
	{
		SoundManager.onCoinsReceiveResult();
	}

	/// <summary>
	/// Hiding returns right after disabling the containers and the flying copy. When shown, the
	/// sprite and message depend on the flags: on and new gives the first-cup or new-cup text, on
	/// and not new gives already-won, and off gives the distance-to-cup message.
	/// </summary>
	private void showCup(bool show_, bool cup_on_, bool cup_new_, int cup_distance_)
	{
		cupContainer.gameObject.SetActive(show_);
		cupRaysContainer.gameObject.SetActive(show_ && cup_new_);
		cupToMove.enabled = false;
		if (!show_)
		{
			return;
		}
		if (cup_new_)
		{
			UIParticles.onCupAppear(cup.transform.position);
			SoundManager.onCupProgress1();
		}
		if (cup_on_)
		{
			KitUtil.setImageSpriteWithSize(cup, UIManager.pThis.spriteCupMediumOn, 0.5f);
		}
		else
		{
			KitUtil.setImageSpriteWithSize(cup, UIManager.pThis.spriteCupBigOff, 0.5f);
		}
		if (cup_on_)
		{
			if (cup_new_)
			{
				if (Score.getCupsBeforeStarting() == 0)
				{
					cupMessage.text = Strings.sYourFirstCup;
				}
				else
				{
					cupMessage.text = Strings.sNewCup;
				}
			}
			else
			{
				cupMessage.text = Strings.sCupAlreadyWon;
			}
		}
		else
		{
			cupMessage.text = Strings.getCupMessage(cup_distance_, Score.getCupsBeforeStarting() == 0);
		}
		// -1 means no valid selection, so the picture is hidden instead of loaded.
		if (nIndexLevel != -1)
		{
			level.sprite = UIManager.pThis.getSpriteLevelPictureSmall(nIndexLevel);
			level.enabled = true;
		}
		else
		{
			level.enabled = false;
		}
		if (nIndexCar != -1)
		{
			car.sprite = UIManager.pThis.getSpriteCar(nIndexCar);
			car.enabled = true;
		}
		else
		{
			car.enabled = false;
		}
	}

	private void startSequence()
	{
		// Does nothing if already active. Tween handles clear on every start, while per-run state
		// (coin flags, rewards, challenge progress) resets only on the first start after a run.
		if (!bActive)
		{
			bActive = true;
			pTweenDistance = null;
			pTweenEarned = null;
			pTweenCup = null;
			pTweenRewardScale = null;
			pTweenRewardCount = null;
			pTweenOtherScale1 = null;
			pTweenOtherScale2 = null;
			pTweenOtherScale3 = null;
			mTimedStateActive = null;
			// Reward info is reset on every start but refilled only on the first start after a
			// run.
			AfterRunRewardInfo.reset();
			if (!bSequenceStartedAfterLastRun)
			{
				bAddedCoinsReward1 = false;
				bAddedCoinsReward2 = false;
				bAddedCoinsEarnedInRun = false;
				nEarnedInRunAndAds = 0;
				AfterRunRewardInfo.checkAndFillRewards();
				if (AfterRunRewardInfo.hasRewards())
				{
					KitDebugInfo.d("AfterRunRewardInfo: hasRewards YES");
					// The extra containers start collapsed so delegate_AppearOther can open them
					// at the end of a reward sequence.
					setOtherScale(mScale0);
				}
				else
				{
					KitDebugInfo.d("AfterRunRewardInfo: hasRewards NO");
				}
				// Counted once per run because it sits inside the first-start branch.
				ChallengeManager.increaseActiveChallenge(Profile.getLastLevelLoaded());
			}
			setRewardScale(mScale0);
			toScale.gameObject.SetActive(true);
			nIndexLevel = Profile.getLastValidSelectedLevel();
			nIndexCar = Profile.getLastValidSelectedCar();
			champion.enabled = false;
			updateVisibilityInEarnedContainer();
			LevelItem levelInfo = Score.getLevelInfo();
			nDistanceNow = Score.getDistance();
			int best = levelInfo.getBest();
			int bestOld = levelInfo.getBestOld();
			nEarnedInRun = Score.getEarnedInRun();
			// Equality means this run set the best. Best 500 and old best 420 shows new best +80;
			// with no old best (0), only the new-best text.
			if (nDistanceNow == best)
			{
				this.best.color = UIManager.pThis.mColorText3;
				if (bestOld == 0)
				{
					this.best.text = Strings.sNewBest;
				}
				else
				{
					this.best.text = Strings.sNewBest + " +" + Util.getDistanceFormatted(best - bestOld);
				}
			}
			else
			{
				this.best.color = UIManager.pThis.mColorText5;
				this.best.text = Strings.sBest + " " + Util.getDistanceFormatted(best);
			}
			int distanceRequiredForCup = (int)DefinesRemote.getDistanceRequiredForCup(nIndexLevel, nIndexCar);
			bool has_cup = Profile.hasCup(nIndexLevel, nIndexCar);
			// A cup counts as new only if the player has it now but did not before the run.
			bool cup_new = (Score.hadCupBeforeStarting() ? false : has_cup);
			reachedLabel.text = Strings.sYouReached;
			earnedLabel.text = Strings.sYouEarned;
			watchToGet.text = Strings.sWatchToGet.ToUpper();
			updateDoubleCoinsDescription();
			watchNotAvailable.text = Strings.sWatchNotAvailable;
			// A new cup keeps its slot in the progress module blocked and shows here as off until
			// delegate_CupAppear and the cup flight reveal it.
			if (cup_new)
			{
				UIManager.pThis.moduleProgress.setCupBlocked(nIndexLevel, nIndexCar);
				UIManager.pThis.moduleProgress.updateUI();
				UIManager.pThis.moduleGameTitle1.updateUI();
				showCup(show_: true, cup_on_: false, cup_new_: false, 0);
			}
			else if (has_cup)
			{
				showCup(show_: true, cup_on_: true, cup_new_: false, 0);
			}
			else
			{
				showCup(show_: true, cup_on_: false, cup_new_: false, distanceRequiredForCup);
			}
			// Repeated show for the same run: final values are written directly and no sequence
			// starts, so no coins are added again.
			if (bSequenceStartedAfterLastRun)
			{
				KitDebugInfo.d("Already ran sequence, updating reached and earned: reached=" + nDistanceNow + ", earned=" + nEarnedInRunAndAds);
				onTweenDistanceUpdate(nDistanceNow);
				onTweenEarnedInRunUpdate(nEarnedInRunAndAds);
			}
			else
			{
				bSequenceStartedAfterLastRun = true;
				onTweenDistanceUpdate(0f);
				onTweenEarnedInRunUpdate(0f);
				// Picks the sequence from cup_new and the reward count; each variant omits the
				// steps it has no content for.
				if (cup_new)
				{
					if (AfterRunRewardInfo.hasTwoRewards())
					{
						mTimedStateActive = mTimedStates_TwoRewardsCup;
					}
					else if (AfterRunRewardInfo.hasOneReward())
					{
						mTimedStateActive = mTimedStates_OneRewardCup;
					}
					else
					{
						mTimedStateActive = mTimedStates_NoRewardsCup;
					}
				}
				else if (AfterRunRewardInfo.hasTwoRewards())
				{
					mTimedStateActive = mTimedStates_TwoRewardsNoCup;
				}
				else if (AfterRunRewardInfo.hasOneReward())
				{
					mTimedStateActive = mTimedStates_OneRewardNoCup;
				}
				else
				{
					mTimedStateActive = mTimedStates_NoRewardsNoCup;
				}
				mTimedStateActive.start();
			}
		}
	}

	private void endSequence()
	{
		// Order matters: polling and the sequence stop first, then tweens, and outstanding coins
		// are credited before the profile is saved.
		if (bActive)
		{
			bActive = false;
			KitDebugInfo.d("UIResult.endSequence()");
			requestLeaderboardDataLoopStopGameServices();
			if (mTimedStateActive != null)
			{
				mTimedStateActive.stop();
				mTimedStateActive = null;
			}
			stopTweens();
			makeSureWeAddedAllCoins();
			UIParticles.forceEndFireworks();
			UIParticles.setLayer(UIManager.pThis.psFireworks, isBehind: true);
			UIManager.pThis.moduleProgress.setCupBlocked(-1, -1);
			SoundManager.onResultEnd();
			KitAnimationTransitions.animate(base.gameObject, in_: false);
			KitUtil.cleanUpMemory();
			Storage.saveProfile();
			UIPopTheOffer.hideBubble();
			// The stored rank is replaced only by a first valid rank or a better (lower) one: old
			// 120 and new 95 stores 95, while old 95 and new 120 keeps 95.
			int level = Profile.getLastLevelLoaded();
			if (level != -1)
			{
				KitDebugInfo.d2("UIResult.endSequence: nRankMe=" + nRankMe[level] + ", nRankMeOld=" + nRankMeOld[level] + ", level=" + level);
				int rank = nRankMe[level];
				int rank_old = nRankMeOld[level];
				if ((rank_old == 0 && rank > 0) || (rank_old > 0 && rank > 0 && rank_old > rank))
				{
					nRankMeOld[level] = nRankMe[level];
					KitDebugInfo.d2("UIResult.endSequence: SET OLD=NEW");
				}
			}
		}
	}

	/// <summary>
	/// Sums every coin source whose delegate never ran and credits it in one instant call. Closing
	/// after reward 1 was counted but before reward 2 adds nReward[1] only. Run coins also go into
	/// the displayed total so it stays consistent.
	/// </summary>
	private void makeSureWeAddedAllCoins()
	{
		int to_add = 0;
		if (!bAddedCoinsReward1 && AfterRunRewardInfo.hasReward(0))
		{
			to_add += AfterRunRewardInfo.nReward[0];
			bAddedCoinsReward1 = true;
		}
		if (!bAddedCoinsReward2 && AfterRunRewardInfo.hasReward(1))
		{
			to_add += AfterRunRewardInfo.nReward[1];
			bAddedCoinsReward2 = true;
		}
		if (!bAddedCoinsEarnedInRun)
		{
			to_add += nEarnedInRun;
			nEarnedInRunAndAds += nEarnedInRun;
			bAddedCoinsEarnedInRun = true;
		}
		if (to_add > 0)
		{
			Profile.addCoins(to_add, 0f);
		}
		KitDebugInfo.d("UIResult.makeSureWeAddedAllCoins: to_add=" + to_add);
	}

	private void stopTweens()
	{
		// Distance and cup tweens are cancelled without completion callbacks, while the earned
		// tween is completed so its label shows the final sum.
		bTemporaryDisableEffects = true;
		if (pTweenDistance != null && LeanTween.isTweening(pTweenDistance.id))
		{
			LeanTween.cancel(pTweenDistance.id, false);
		}
		cancelTweenEarned();
		if (pTweenCup != null && LeanTween.isTweening(pTweenCup.id))
		{
			LeanTween.cancel(pTweenCup.id, false);
		}
		if (pTweenRewardCount != null)
		{
			if (LeanTween.isTweening(pTweenRewardCount.id))
			{
				LeanTween.cancel(pTweenRewardCount.id, false);
			}
			pTweenRewardCount = null;
		}
		UIAnimationCoins.stopTween();
		bTemporaryDisableEffects = false;
	}

	private void setRewardScale(Vector3 scale_)
	{
		rewardContainer.localScale = scale_;
	}

	private void setOtherScale(Vector3 scale_)
	{
		if (rewardOtherContainer2 != null)
		{
			rewardOtherContainer2.localScale = scale_;
		}
		if (rewardOtherContainer3 != null)
		{
			rewardOtherContainer3.localScale = scale_;
		}
	}

	/// <summary>
	/// Resets title and amount, then opens the reward container from its collapsed scale.
	/// </summary>
	private void delegate_AppearReward1()
	{
		rewardTitle.text = Strings.sReward;
		rewardAmount.text = "0";
		setRewardText(AfterRunRewardInfo.sMessage[0]);
		pTweenRewardScale = KitAnimation.animateScale(rewardContainer.gameObject, mScale1, fDurationRewardScale);
		SoundManager.onSwoosh();
	}

	private void delegate_CountReward1()
	{
		// The label counts 0 to the reward while Profile receives the same amount over the same
		// duration; the flag keeps endSequence from adding it again.
		pTweenRewardCount = LeanTween.value(base.gameObject, 0f, AfterRunRewardInfo.nReward[0], fDurationRewardCoins);
		pTweenRewardCount.setEase(UIDefines.mCoinIncrementEase);
		pTweenRewardCount.setOnUpdate(onTweenCountRewardUpdate);
		pTweenRewardCount.setOnComplete(onTweenCountRewardComplete);
		Profile.addCoins(AfterRunRewardInfo.nReward[0], fDurationRewardCoins);
		bAddedCoinsReward1 = true;
	}

	private void delegate_HideReward1()
	{
		// Collapses the container again so the second reward can reuse it.
		pTweenRewardScale = KitAnimation.animateScale(rewardContainer.gameObject, mScale0, fDurationRewardScale);
		SoundManager.onSwoosh();
	}

	private void delegate_AppearReward2()
	{
		rewardTitle.text = Strings.sReward;
		rewardAmount.text = "0";
		setRewardText(AfterRunRewardInfo.sMessage[1]);
		pTweenRewardScale = KitAnimation.animateScale(rewardContainer.gameObject, mScale1, fDurationRewardScale);
		SoundManager.onSwoosh();
	}

	private void delegate_CountReward2()
	{
		pTweenRewardCount = LeanTween.value(base.gameObject, 0f, AfterRunRewardInfo.nReward[1], fDurationRewardCoins);
		pTweenRewardCount.setEase(UIDefines.mCoinIncrementEase);
		pTweenRewardCount.setOnUpdate(onTweenCountRewardUpdate);
		pTweenRewardCount.setOnComplete(onTweenCountRewardComplete);
		Profile.addCoins(AfterRunRewardInfo.nReward[1], fDurationRewardCoins);
		bAddedCoinsReward2 = true;
	}

	private void delegate_HideReward2()
	{
		pTweenRewardScale = KitAnimation.animateScale(rewardContainer.gameObject, mScale0, fDurationRewardScale);
		SoundManager.onSwoosh();
	}

	/// <summary>
	/// Opens only the extra containers that are assigned.
	/// </summary>
	private void delegate_AppearOther()
	{
		if (rewardOtherContainer2 != null)
		{
			pTweenOtherScale2 = KitAnimation.animateScale(rewardOtherContainer2.gameObject, mScale1, fDurationRewardScale);
		}
		if (rewardOtherContainer3 != null)
		{
			pTweenOtherScale3 = KitAnimation.animateScale(rewardOtherContainer3.gameObject, mScale1, fDurationRewardScale);
		}
	}

	/// <summary>
	/// First step of every sequence: starts both counters and credits the run's coins over the same
	/// duration the labels count.
	/// </summary>
	private void delegate_CountDistanceAndEarned()
	{
		startTweenDistance(nDistanceNow);
		startTweenEarnedInRun(nEarnedInRun);
		Profile.addCoins(nEarnedInRun, UIDefines.fResultIncrementDuration);
		bAddedCoinsEarnedInRun = true;
	}

	private void delegate_CupAppear()
	{
		showCup(show_: true, cup_on_: true, cup_new_: true, 0);
	}

	private void delegate_CupMove()
	{
		startTweenCup();
	}

	private void scaleItemsByDevice()
	{
		float scale;
		// Two screen ratios keep full size, a third uses 0.78 and all others 0.75.
		if (Device.isRatio1_iPhone5())
		{
			scale = 1f;
		}
		else if (Device.isRatio2_GS2())
		{
			scale = 1f;
		}
		else if (Device.isRatio3_iPhone4())
		{
			scale = 0.78f;
		}
		else
		{
			scale = 0.75f;
		}
		rewardContainerToScale.localScale = new Vector3(scale, scale, 1f);
	}

	private void requestLeaderboardDataLoopStartGameServices()
	{
		// Polling starts only when leaderboards are enabled and authenticated; otherwise the
		// stored time stays as it was (normally -1), so FixedUpdate never requests.
		if (!DebugInfo.bDisableLeaderboards && PluginGameServices.isAuthenticated())
		{
			fRequestLeaderboardDataTimeGameServices = Time.time;
			nRequestLeaderboardDataCounterGameServices = 0;
		}
	}

	private static void requestLeaderboardDataLoopStopGameServices()
	{
		// A negative time is what FixedUpdate reads as stopped.
		fRequestLeaderboardDataTimeGameServices = -1f;
	}

	private static void requestLeaderboardDataGameServices()
	{
		KitDebugInfo.d2("UIResult.requestLeaderboardDataGameServices");
		// The reply is expected to reach onRankUpdate.
		PluginGameServices.getRankMe(Profile.getLastLevelLoaded());
	}

	public override void initialize()
	{
		// Rank arrays hold 10 levels; onRankUpdate rejects indices outside 0 to 9.
		for (int i = 0; i < 10; i++)
		{
			nRankMeOld[i] = 0;
			nRankMe[i] = 0;
		}
		giveTintToTextures();
		KitUtil.enhance(watchNotAvailable.gameObject, false, true, false, UIManager.pThis.mColorText6, true, 1f);
		KitUtil.enhance(reachedLabel.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(earnedLabel.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(doubleCoinsActive.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(best.gameObject, false, true, false, UIManager.pThis.mColorText5, true, 1f);
		KitUtil.enhance(reached.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(earned.gameObject, false, true, false, UIManager.pThis.mColorText2, true, 1f);
		KitUtil.enhance(earnedContainer.gameObject, false, true, false, UIManager.pThis.mColorText3, true, 1f);
		KitUtil.enhance(champion.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1f);
		KitUtil.enhance(leaderboardInfo1.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(leaderboardInfo1Number.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(leaderboardInfo2.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(leaderboardInfo3.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1.2f);
		KitUtil.enhance(showLeaderboard.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(loading.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1f);
		float text_scale = 1.6f;
		KitUtil.enhance(watchToGet.gameObject, false, true, true, UIManager.pThis.mColorText1, true, text_scale);
		KitUtil.enhance(doubleCoinsDescription.gameObject, false, true, true, UIManager.pThis.mColorText2, true, text_scale);
		KitUtil.enhance(watchAmount.gameObject, false, true, true, UIManager.pThis.mColorText2, true, text_scale);
		KitUtil.enhance(rewardTitle.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1.3f);
		KitUtil.enhance(rewardAmount.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1.3f);
		float time_first = 0.5f;
		// Times and delegates are paired by index. The cup variants spend 1.4 and 1.0 on cup
		// appear and move; the last entry, 0.01, belongs to delegate_AppearOther.
		float[] cTimes = new float[10] { time_first, 1.4f, 1f, 1.8f, 0.4f, 2.5f, 0.4f, 0.4f, 3.5f, 0.01f };
		KitTimedStatesDelegateEnd[] cDelegates = new KitTimedStatesDelegateEnd[10]
		{
			delegate_CountDistanceAndEarned,
			delegate_CupAppear,
			delegate_CupMove,
			delegate_AppearReward1,
			delegate_CountReward1,
			delegate_HideReward1,
			delegate_AppearReward2,
			delegate_CountReward2,
			delegate_HideReward2,
			delegate_AppearOther
		};
		mTimedStates_TwoRewardsCup = new KitTimedStates(cTimes, cDelegates);
		float[] cTimes2 = new float[7] { time_first, 1.4f, 1f, 1.8f, 0.4f, 3.5f, 0.01f };
		KitTimedStatesDelegateEnd[] cDelegates2 = new KitTimedStatesDelegateEnd[7]
		{
			delegate_CountDistanceAndEarned,
			delegate_CupAppear,
			delegate_CupMove,
			delegate_AppearReward1,
			delegate_CountReward1,
			delegate_HideReward1,
			delegate_AppearOther
		};
		mTimedStates_OneRewardCup = new KitTimedStates(cTimes2, cDelegates2);
		float[] cTimes3 = new float[3] { time_first, 1.4f, 1f };
		KitTimedStatesDelegateEnd[] cDelegates3 = new KitTimedStatesDelegateEnd[3]
		{
			delegate_CountDistanceAndEarned,
			delegate_CupAppear,
			delegate_CupMove
		};
		mTimedStates_NoRewardsCup = new KitTimedStates(cTimes3, cDelegates3);
		// Variants without a cup drop the two cup steps and use 2.0 for the step before the first
		// reward appears.
		float[] cTimes4 = new float[8] { time_first, 2f, 0.4f, 2.5f, 0.4f, 0.4f, 3.5f, 0.01f };
		KitTimedStatesDelegateEnd[] cDelegates4 = new KitTimedStatesDelegateEnd[8]
		{
			delegate_CountDistanceAndEarned,
			delegate_AppearReward1,
			delegate_CountReward1,
			delegate_HideReward1,
			delegate_AppearReward2,
			delegate_CountReward2,
			delegate_HideReward2,
			delegate_AppearOther
		};
		mTimedStates_TwoRewardsNoCup = new KitTimedStates(cTimes4, cDelegates4);
		float[] cTimes5 = new float[5] { time_first, 2f, 0.4f, 3.5f, 0.01f };
		KitTimedStatesDelegateEnd[] cDelegates5 = new KitTimedStatesDelegateEnd[5]
		{
			delegate_CountDistanceAndEarned,
			delegate_AppearReward1,
			delegate_CountReward1,
			delegate_HideReward1,
			delegate_AppearOther
		};
		mTimedStates_OneRewardNoCup = new KitTimedStates(cTimes5, cDelegates5);
		// Without cup or rewards, only the distance and coin counters run.
		float[] cTimes6 = new float[1] { time_first };
		KitTimedStatesDelegateEnd[] cDelegates6 = new KitTimedStatesDelegateEnd[1] { delegate_CountDistanceAndEarned };
		mTimedStates_NoRewardsNoCup = new KitTimedStates(cTimes6, cDelegates6);
		pTweenDistance = null;
		pTweenEarned = null;
		bActive = false;
		nIndexLevel = -1;
		nIndexCar = -1;
		bTemporaryDisableEffects = false;
		nEarnedInRunAndAds = 0;
		nEarnedInRun = 0;
		nDistanceNow = 0;
		bSequenceStartedAfterLastRun = false;
		toScale.localScale = new Vector3(UIDefines.fScaleResultInfoArea, UIDefines.fScaleResultInfoArea, 1f);
		toScale.localPosition = new Vector3(0f, UIDefines.fDeltaYResultInfoArea, 0f);
		scaleItemsByDevice();
		// Starts in the loading state with the rank hidden, and with polling off until show.
		updateLeaderboardSection(clear_entries_global_: true);
		requestLeaderboardDataLoopStopGameServices();
	}

	public override void show(bool show_)
	{
		if (show_)
		{
			showLeaderboard.text = Strings.sShow;
			loading.text = Strings.sLoading;
			// Counts every display, including repeated shows after the same run.
			Profile.incDisplayedResult();
			base.show(show_: true);
			updateLeaderboardSection(clear_entries_global_: true);
			// Polling starts before the sequence, so its first request comes about 2.2 seconds
			// after showing.
			requestLeaderboardDataLoopStartGameServices();
			startSequence();
		}
		else
		{
			// The sequence ends before the base hide, so coins are credited and saved while the
			// module is still active.
			endSequence();
			base.show(show_: false);
		}
	}

	/// <summary>
	/// Rank 0 or below counts as not available and keeps the loading text. A positive rank better
	/// than the stored one shows the gain with an arrow and moves the rank text to the second
	/// anchor; for example old 120 and new 95 shows 25.
	/// </summary>
	public void onRankUpdate(int level_, int rank_)
	{
		KitDebugInfo.d2("UIResult.onRankUpdate: level=" + level_ + ", rank=" + rank_);
		if (level_ < 0 || level_ >= 10)
		{
			return;
		}
		nRankMe[level_] = rank_;
		int rank_old = nRankMeOld[level_];
		if (rank_ > 0)
		{
			leaderboardInfo2.text = KitUtil.getNumberFormatted(rank_);
			if (rank_ > 0 && rank_old > 0 && rank_old - rank_ > 0)
			{
				leaderboardInfo3.text = KitUtil.getNumberFormatted(rank_old - rank_);
				leaderboardInfo3.enabled = true;
				arrow.enabled = true;
				leaderboardInfo2.rectTransform.localPosition = info2Anchor2.localPosition;
			}
			else
			{
				leaderboardInfo3.enabled = false;
				arrow.enabled = false;
				leaderboardInfo2.rectTransform.localPosition = info2Anchor1.localPosition;
			}
			loading.enabled = false;
			containerRank.gameObject.SetActive(true);
		}
		else
		{
			loading.enabled = true;
			containerRank.gameObject.SetActive(false);
		}
	}

	public static void storeIfLoggedIntoGameServicesBeforeShowingInterstitial()
	{
		// Must be called before the interstitial, so the snapshot reflects authentication before
		// it.
		bGameServicesLoggedInBeforeShowingInterstitial = PluginGameServices.isAuthenticated();
	}

	public void updateLeaderboardSection(bool clear_entries_global_)
	{
		PluginGameServices.isInitialized();
		// The section is visible if authenticated now or before the interstitial, unless
		// leaderboards are disabled; a debug flag below can force it on.
		bool loggedin_gs = (PluginGameServices.isAuthenticated() || bGameServicesLoggedInBeforeShowingInterstitial) && !DebugInfo.bDisableLeaderboards;
		leaderboardInfo1.text = Strings.getLeaderboardTitle(Profile.getLastLevelLoaded());
		if (DebugInfo.bShowLeaderboardsAlways)
		{
			loggedin_gs = true;
		}
		KitDebugInfo.d("UIResult.updateLeaderboardSection: authenticated=" + PluginGameServices.isAuthenticated() + ", bGameServicesLoggedInBeforeShowingInterstitial=" + bGameServicesLoggedInBeforeShowingInterstitial + ", loggedin_gs=" + loggedin_gs);
		arrangeContainers(loggedin_gs);
		// Clearing hides any old rank and shows loading until onRankUpdate delivers a positive
		// rank.
		if (clear_entries_global_)
		{
			containerRank.gameObject.SetActive(false);
			loading.enabled = true;
		}
		KitDebugInfo.d1("UIResult.updateLeaderboardSection: loggedin_gs=" + loggedin_gs);
		leaderboardContainer.gameObject.SetActive(loggedin_gs);
	}

	/// <summary>
	/// Completes any earned count still running, so the new one starts from the current total. For
	/// example, total 40 plus 25 counts 40 to 65 and stores 65. Has no effect when the screen is
	/// inactive.
	/// </summary>
	public void startTweenEarnedInRun(int add_)
	{
		cancelTweenEarned();
		if (bActive)
		{
			pTweenEarned = LeanTween.value(base.gameObject, nEarnedInRunAndAds, nEarnedInRunAndAds + add_, UIDefines.fResultIncrementDuration);
			pTweenEarned.setEase(UIDefines.mCoinIncrementEase);
			pTweenEarned.setOnUpdate(onTweenEarnedInRunUpdate);
			pTweenEarned.setOnComplete(onTweenEarnedInRunComplete);
			nEarnedInRunAndAds += add_;
			KitDebugInfo.d("startTweenEarnedInRun: add=" + add_ + ", nCoinsEarned=" + nEarnedInRunAndAds);
		}
	}

	private void updateDoubleCoinsDescription()
	{
		// These languages get the one-line description; all others get two lines.
		if (Profile.mLanguage == Strings.GameLanguage.ChineseSimplified || Profile.mLanguage == Strings.GameLanguage.ChineseTraditional || Profile.mLanguage == Strings.GameLanguage.Japanese || Profile.mLanguage == Strings.GameLanguage.Korean)
		{
			doubleCoinsDescription.text = Strings.sEarn2XCoinsForever + "!";
		}
		else
		{
			doubleCoinsDescription.text = Strings.sGetPermanent + "\n" + Strings.s2XCoins + "!";
		}
	}

	public void updateVisibilityInEarnedContainer()
	{
		// Runs only while active, so calls from outside between sequences are ignored.
		if (!bActive)
		{
			return;
		}
		bool ad_available = PluginFuse.isAdAvailable_OnDemand_Coins();
		bool double_coins = Profile.isDoubleCoinsOn();
		// Owning double coins hides its purchase button, lights the lamp and moves the earned
		// container to its alternate anchor.
		if (double_coins)
		{
			buttonDoubleCoins.gameObject.SetActive(false);
		}
		else
		{
			buttonDoubleCoins.gameObject.SetActive(true);
		}
		doubleCoinsLampOn.enabled = double_coins;
		doubleCoinsLampOff.enabled = !double_coins;
		if (double_coins)
		{
			doubleCoinsActive.text = Strings.s2XCoins;
			doubleCoinsActive.color = UIManager.pThis.mColorText5;
		}
		else
		{
			doubleCoinsActive.text = Strings.s2XCoins;
			doubleCoinsActive.color = UIManager.pThis.mColorText6;
		}
		// The watch button appears only with an ad ready; otherwise a not-available text takes its
		// place.
		if (ad_available)
		{
			PluginFlurry.Info.onResultAdAvailable();
			buttonWatch.gameObject.SetActive(true);
			watchNotAvailable.enabled = false;
			watchAmount.text = KitUtil.getNumberFormattedPlus(Prices.getWatchRewardAmount_OnDemand());
		}
		else
		{
			buttonWatch.gameObject.SetActive(false);
			watchNotAvailable.enabled = true;
		}
		if (double_coins)
		{
			earnedContainerSmall.anchoredPosition = anchorEarned2XCoinsOn.anchoredPosition;
		}
		else
		{
			earnedContainerSmall.anchoredPosition = anchorEarned2XCoinsOff.anchoredPosition;
		}
	}

	public void onClickDoubleCoins()
	{
		Debug.Log("###########FDSFSD");
		// Clicks are ignored while a screen transition animates.
		if (!KitAnimationTransitions.isAnimating())
		{
			UIManager.pThis.moduleCurrencyOpen.onClickDoubleCoins();
			PluginFlurry.Info.onResultClickDoubleCoins();
		}
	}

	public void onClickWatch()
	{
		if (!KitAnimationTransitions.isAnimating())
		{
			PluginFuse.event_CoinBoost(Profile.getLastLevelLoaded());
			PluginFuse.showAd_OnDemand_Coins();
			PluginFlurry.Info.onResultClickAd();
		}
	}

	/// <summary>
	/// Showing and immediately hiding runs the start and end logic without waiting for animations,
	/// so all coins are credited at once and the profile is saved.
	/// </summary>
	public void bypass()
	{
		KitDebugInfo.d("UIResult.bypass()");
		show(show_: true);
		show(show_: false);
	}

	public void onClickForceEnd()
	{
		// The sequence ends here directly, and the offers screen is shown next.
		if (!KitAnimationTransitions.isAnimating())
		{
			MyAdsManager.Instance.ShowDeathAds();
			Debug.Log("##############################");
			PluginFlurry.logResultClosed();
			endSequence();
			UIManager.pThis.showOffersBeforeGarage();
		}
	}

	public void onClickShowLeaderboard()
	{
		PluginGameServices.showLeaderboard(Profile.getLastLevelLoaded());
	}

	/// <summary>
	/// Marks the next show as a new run, so it replays the sequence and credits coins again.
	/// </summary>
	public void onPlay()
	{
		bSequenceStartedAfterLastRun = false;
	}

	public void FixedUpdate()
	{
		if (!bActive)
		{
			return;
		}
		// Steps the active sequence until it reports finished.
		if (mTimedStateActive != null && !mTimedStateActive.finished())
		{
			mTimedStateActive.update();
		}
		// Requests a rank each time more than 2.2 seconds have passed, and stops after the third
		// request.
		if (fRequestLeaderboardDataTimeGameServices > 0f && Time.time - fRequestLeaderboardDataTimeGameServices > fRequestLeaderboardDataAfter)
		{
			fRequestLeaderboardDataTimeGameServices = Time.time;
			requestLeaderboardDataGameServices();
			nRequestLeaderboardDataCounterGameServices++;
			KitDebugInfo.d2("UIresult.FixedUpdate: nRequestLeaderboardDataCounterGameServices=" + nRequestLeaderboardDataCounterGameServices);
			if (nRequestLeaderboardDataCounterGameServices == nRequestLeaderboardDataCounterMax)
			{
				requestLeaderboardDataLoopStopGameServices();
			}
		}
	}
}
