/*
 * Tracks which challenge, if any, is active for the current play of a level. onPlay picks it
 * through determineActiveChallenge, keeps it in the shared static pChallengeActive and hands it to
 * the HUD. getActiveChallenge and isChallengeNotYetCompleted read that field.
 * increaseActiveChallenge advances the level's stored challenge index once the kept challenge
 * reports completion, and initialize clears the field.
 */
using UnityEngine;

public class ChallengeManager {

	/// <summary>
	/// Written only by onPlay and initialize; null means no challenge applies, which the query
	/// methods and increaseActiveChallenge treat as nothing to do.
	/// </summary>
	static VRAchievement pChallengeActive;
	
	static private VRAchievement determineActiveChallenge(int level_) {
		if (level_ == -1) {
			return null;
		}
		
		// Any value other than -1 overrides the profile's stored index and skips the unlocked-car
		// check below; the forced challenge gets debug_forceReset, and null comes back if that
		// index has no challenge.
		if (DebugInfo.nForceChallenge != -1) {
			VRAchievement forced_challenge = AchievementsManager.getChallenge(level_, DebugInfo.nForceChallenge);
			if (forced_challenge != null) {
				forced_challenge.debug_forceReset();
			}
			KitDebugInfo.d("ChallengeManager.determineActiveChallenge: debug forced");
			return forced_challenge;
		}
		
		
		int index_challenge = Profile.mItemLevel[level_].getIndexChallengeActive();
		VRAchievement a = AchievementsManager.getChallenge(level_, index_challenge);
		if (a == null) {
			KitDebugInfo.d("ChallengeManager.determineActiveChallenge: none (finished them?)");
			return null;
		}
		// Runs after the lookup, so a level with no challenge left logs the "finished them"
		// message even when fewer than two cars are unlocked.
		if (Profile.getUnlockedCars() < 2) {
			KitDebugInfo.d("ChallengeManager.determineActiveChallenge: none, not enough cups (2)");
			return null;
		}
		KitDebugInfo.d("ChallengeManager.determineActiveChallenge: description=" + a.getDescription() + ", completed=" + a.getAmountCompleted());
		return a;
	}
	
	static public void increaseActiveChallenge(int level_) {
		if (level_ == -1) {
			return;
		}
		if (pChallengeActive != null && pChallengeActive.isCompleted()) {
			KitDebugInfo.d("ChallengeManager.increaseActiveChallenge: level=" + level_);
			int index_challenge = Profile.mItemLevel[level_].getIndexChallengeActive();
			KitDebugInfo.d("ChallengeManager.increaseActiveChallenge: index_challenge=" + index_challenge);
			// A stored index of 2 becomes 3 and is saved before the lookup, so the index advances
			// even when no challenge exists at 3 and nothing gets unblocked.
			index_challenge++;
			Profile.mItemLevel[level_].setIndexChallengeActive(index_challenge);
			KitDebugInfo.d("ChallengeManager.increaseActiveChallenge SET: index_challenge=" + index_challenge);
			
			VRAchievement a = AchievementsManager.getChallenge(level_, index_challenge);
			if (a != null) {
				a.unblock();
			}
			
			KitDebugInfo.d("ChallengeManager.increaseActiveChallenge next challenge = " + a + ", desc=" + ((a == null) ? ("null") : (a.getDescription())));
		}
	}
	
	static public void initialize() {
		pChallengeActive = null;
	}
	
	static public VRAchievement getActiveChallenge() {
		return pChallengeActive;
	}
	
	static public bool isChallengeNotYetCompleted() {
		if (pChallengeActive != null) {
			KitDebugInfo.d("ChallengeManager.isChallengeNotYetCompleted: Active challenge: " + pChallengeActive.getDescription() + ", completed=" + pChallengeActive.isCompleted());
		} else {
			KitDebugInfo.d("ChallengeManager.isChallengeNotYetCompleted: Active challenge: none");
		}
		// True only when a challenge was chosen for this play and it is still incomplete.
		return pChallengeActive != null && !pChallengeActive.isCompleted();
	}
	
	static public void onPlay(int level_) {
		pChallengeActive = determineActiveChallenge(level_);
		UIManager.pThis.moduleHUD.onChallengeStarted(pChallengeActive);
	}
}
