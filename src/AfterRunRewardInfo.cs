/// <summary>
/// Holds up to two post-run rewards, each an amount and a message in parallel slots 0 and 1.
/// initialize must run before other members. checkAndFillRewards reads challenge and cup results
/// from ChallengeManager and Score into the slots, and the has* checks read them back.
/// </summary>
public class AfterRunRewardInfo
{
	public static int[] nReward;
	public static string[] sMessage;

	public AfterRunRewardInfo ()
	{
	}
	
	public static void initialize ()
	{
		nReward = new int[2];
		sMessage = new string[2];
	}

	public static void reset ()
	{
		nReward[0] = 0;
		nReward[1] = 0;
		
		sMessage[0] = string.Empty;
		sMessage[1] = string.Empty;
	}

	public static bool hasReward (int index_)
	{
		// Only the message decides whether a slot is filled; its amount is not checked, and index_
		// must be 0 or 1.
		return !string.IsNullOrEmpty(sMessage[index_]);
	}

	public static bool hasTwoRewards ()
	{
		return hasReward(0) && hasReward(1);
	}

	public static bool hasOneReward ()
	{
		return (hasReward(0) && !hasReward(1)) || (hasReward(1) && !hasReward(0));
	}

	public static bool hasRewards ()
	{
		return hasReward(0) || hasReward(1);
	}

	public static void checkAndFillRewards ()
	{
		string message_challenge = string.Empty;
		string message_cup = string.Empty;
		int reward_cup = 0;
		int reward_challenge = 0;

		//CHALLENGE
		VRAchievement active_challenge = ChallengeManager.getActiveChallenge();
		if(active_challenge != null && active_challenge.isCompleted())
		{
			reward_challenge = Score.getChallengeReward();

			// A completed challenge adds a message only for a positive reward, while a won cup
			// always gets one.
			if(reward_challenge > 0)
			{
				message_challenge = Strings.getRewardMessageChallengeCompleted(active_challenge);
			}
			KitDebugInfo.d("AfterRunRewardInfo.checkAndFillRewards: COMPLETED challenge=" + active_challenge.getDescription());
		}
		else
		{
			KitDebugInfo.d("AfterRunRewardInfo.checkAndFillRewards: challenge none");
		}

		//CUP
		if(Score.hasWonCupThisRun())
		{
			KitDebugInfo.d("AfterRunRewardInfo.checkAndFillRewards: cup YES");

			reward_cup = Score.getCupReward();
			message_cup = Strings.getRewardMessageCupWon(Score.getCupsBeforeStarting() == 0);
		}
		else
		{
			KitDebugInfo.d("AfterRunRewardInfo.checkAndFillRewards: cup NO");
		}

		bool has_challenge_reward = !string.IsNullOrEmpty(message_challenge);
		bool has_cup_reward = !string.IsNullOrEmpty(message_cup);
		// The cup goes first when both exist. Slots not written here keep their old contents, so
		// call reset before refilling.
		if(has_challenge_reward && has_cup_reward)
		{
			nReward[0] = reward_cup;
			sMessage[0] = message_cup;

			nReward[1] = reward_challenge;
			sMessage[1] = message_challenge;
		}
		else if(has_cup_reward)
		{
			nReward[0] = reward_cup;
			sMessage[0] = message_cup;
		}
		else if(has_challenge_reward)
		{
			nReward[0] = reward_challenge;
			sMessage[0] = message_challenge;
		}
	}
}
