/*
 * Tracks one run in static fields: fuel, distance, coins, checkpoints, cup progress, challenge
 * progress and how the run ended. onPlay resets everything and needs pLevelInfo already set by
 * setLevelInfo, since it reads the level's best and cups; onCarEngineStart then stamps the start
 * time. update, driven each frame by the car manager, drains fuel, triggers the out-of-fuel death,
 * awards a cup once the required distance is reached, adds distance and feeds the active
 * challenge. onCheckpoint pays coins and refuels, and onDeath records the end, updates the level's
 * best and counters, saves the profile and posts scores.
 */
using UnityEngine;

public class Score
{
	public enum DeathMode
   {
      None,
      OutOfFuel,
      Explosion,
      Fall,
      Quit
   }
   
   public static float    fTimePlayStart       = 0f;
   private static float   fTimePlayEnd         = 0f;
   private static float   fFuel                = 0;
   private static float   fDistance            = 0f;
   private static int     nCoinsEarned         = 0;
   private static int     nCheckpointIndex     = 0;
   
   private static LevelItem  pLevelInfo        = null;
   private static DeathMode  mDeathMode        = DeathMode.None;
   
   /// <summary>
   /// Disc index of the last checkpoint paid; -1 means none yet this run, and the same index
   /// reported again in a row pays nothing.
   /// </summary>
   private static int         nLastCheckpointDiscIndex      = -1;
   
   /// <summary>
   /// Set once the out-of-fuel death fires so update cannot trigger it again; cleared by onPlay and
   /// resetOutOfFuelAndLowSpeed.
   /// </summary>
   private static bool     bOutOfFuelAndLowSpeed   = false;

   /// <summary>
   /// Distance needed for a cup this run; -1 means no cup can be won, because the car already holds
   /// it, it is the first run played, or it was won earlier in this run.
   /// </summary>
   private static int   nDistanceRequiredForCup = 0;
   /// <summary>
   /// Best distance captured in onPlay, so getBest keeps returning the pre-run best after onDeath
   /// raises the stored one.
   /// </summary>
   private static int   nBestBeforeStarting     = 0;
   private static bool  bHadCupBeforeStarting   = false;
   
   private static int   nCupsBeforeStarting     = 0;
   private static bool  bHasWonCupThisRun       = false;

   private static int   nCarIndex               = 0;
   private static int   nCupReward              = 0;

   /// <summary>
   /// Challenge amount this frame and last frame; updateChallenge compares them to detect the start
   /// and end of a sequence.
   /// </summary>
   public static float  fChallenge              = 0f;
   public static float  fChallengeOld           = 0f;
   private static float fTimeLastChallenge      = 0f;
   
   private static int debug_Percent = 0;
   private static int debug_PercentOld = 0;
   /// <summary>
   /// Car's closest middle-line point as a whole percent of the track's points, e.g. index 250 of
   /// 1000 points gives 25.
   /// </summary>
   private static int debug_getTrackPercent()
   {
      return (int)(100f * CarManager.pCarLoaded.getClosestSegPointBodyIndex() / World.mMiddleDiscrete.mPoints.Length);
   }
   /// <summary>
   /// Logs only when the percent has grown by at least one since the last log; onPlay sets the old
   /// value to -1 so the first call logs.
   /// </summary>
   private static void debug_PrintTrackLoop()
   {
      debug_Percent = debug_getTrackPercent();
      if (debug_Percent - debug_PercentOld >= 1)
      {
         KitDebugInfo.d("track loop: " + debug_Percent.ToString("F2") + "%, index=" + CarManager.pCarLoaded.getClosestSegPointBodyIndex() + ", max=" + World.mMiddleDiscrete.mPoints.Length);
         debug_PercentOld = debug_Percent;
      }
   }
   
   private static void debug_report()
   {
      if (!KitDebugInfo.bConsole)
      {
         return;
      }
      
      string s = string.Empty;
      string sUpgrades = string.Empty;
      
      int car_index = Profile.getLastCarLoaded();
      
      // Divides by the run distance in float; after a zero-distance run the quotient is not finite.
      int debug_Percentage_FillTank_Up = (int)(100.0f * DebugInfo.nDistanceFillTankUp / getDistance());
      int debug_Percentage_FillTank_Down = (int)(100.0f * DebugInfo.nDistanceFillTankDown / getDistance());
      int debug_Percentage_FillTank_Range = debug_Percentage_FillTank_Down - debug_Percentage_FillTank_Up;
      
      sUpgrades = "[" + Profile.getCarUpgrade(car_index, 0).getUpgrade();
      sUpgrades += " " + Profile.getCarUpgrade(car_index, 1).getUpgrade();
      sUpgrades += " " + Profile.getCarUpgrade(car_index, 2).getUpgrade();
      sUpgrades += " " + Profile.getCarUpgrade(car_index, 3).getUpgrade();
      sUpgrades += "]";
      
      s = "lvl " + Profile.getLastValidSelectedLevel().ToString("D2");
      s += " car " + Profile.getLastCarLoaded().ToString("D2");
      s += ", playtime=" + KitUtil.getTimeFormattedMinSecDec(fTimePlayEnd - fTimePlayStart);
      s += ", reached=" + Util.getDistanceFormatted(getDistance());
      s += ", earned=" + KitUtil.getNumberFormatted(nCoinsEarned);
      s += ", loop=" + debug_getTrackPercent() + "%";
      s += ", upgrades=" + sUpgrades;
      s += ", Tank%=" + debug_Percentage_FillTank_Up + "-" + debug_Percentage_FillTank_Down + " (" + debug_Percentage_FillTank_Range + ")";
      s += ", index=" + CarManager.pCarLoaded.getClosestSegPointBodyIndex();
      
      KitDebugInfo.d(string.Empty + s);
   }

   public static float getTimeInRun()
   {
      return Time.time - fTimePlayStart;
   }
   
   /// <summary>
   /// Truncates the accumulated float distance toward zero, e.g. 152.9 gives 152.
   /// </summary>
   public static int getDistance()
   {
      return (int)fDistance;
   }
   
   public static LevelItem getLevelInfo()
   {
      return pLevelInfo;
   }
   
   /// <summary>
   /// Checkpoints passed plus one, capped: with a cap of 5, the third checkpoint paid (index 2)
   /// gives 3 and the ninth gives 5.
   /// </summary>
   public static int getCheckpointMultiplier()
   {
      int multiplier = nCheckpointIndex + 1; // zero-based index
      
      if (multiplier > DefinesRemote.nCheckpointMultiplierMax)
      {
         multiplier = DefinesRemote.nCheckpointMultiplierMax;
      }
      
      return multiplier;
   }
   
   /// <summary>
   /// A positive debug value overrides the formula. Otherwise base plus multiplier times
   /// per-checkpoint coins, doubled with double coins on: base 10, 5 per checkpoint and multiplier
   /// 3 give 25, or 50 doubled.
   /// </summary>
   public static int getCoinsEarnedAtCheckpoint()
   {
      if (DebugInfo.nFakeCoinsAtCheckpoint > 0)
      {
         return DebugInfo.nFakeCoinsAtCheckpoint;
      }
      
      int coins = DefinesRemote.nCheckpointCoinsBase + getCheckpointMultiplier() * DefinesRemote.nCheckpointCoinsPerCheckpoint;
      if (Profile.isDoubleCoinsOn())
      {
         coins *= 2;
      }
      
      return coins;
   }
   
   public static int getEarnedInRun()
   {
      return nCoinsEarned;
   }
   
   public static void setLevelInfo(int level_index_)
   {
      pLevelInfo = Profile.mItemLevel[level_index_];
   }
   
   /// <summary>
   /// Needs pLevelInfo from setLevelInfo and the loaded car, whose capacity times the start ratio
   /// sets the starting fuel.
   /// </summary>
   public static void onPlay(int level_index_)
   {
      DebugInfo.nDistanceFillTankUp = 0;
      DebugInfo.nDistanceFillTankDown = 0;
      
      mDeathMode = DeathMode.None;
      
      fTimePlayStart = 0f;
      fTimePlayEnd = 0f;
      fFuel = Defines.fFuelStartRatio * CarManager.pCarLoaded.getFuel();
      fDistance = 0f;
      nCheckpointIndex = 0;
      nCoinsEarned = 0;
      
      nLastCheckpointDiscIndex = -1;
      
      bOutOfFuelAndLowSpeed = false;

      nBestBeforeStarting = pLevelInfo.getBest();

      // for debug purposes only:
      debug_Percent = 0;
      debug_PercentOld = -1;
      
      fChallenge = 0f;
      fChallengeOld = 0f;
      fTimeLastChallenge = 0f;

      nCarIndex = Profile.getLastCarLoaded();
      nCupReward = 0;

      // new cup?
      if (pLevelInfo.hasCup(nCarIndex))
      {
         nDistanceRequiredForCup = -1;
         bHadCupBeforeStarting = true;
      }
      else
      {
         // On the very first run played no cup is offered unless a debug flag allows it.
         if ((Profile.getRunsPlayed() == 0) && (!DebugInfo.bAllowCupFirstRun))
         {
            nDistanceRequiredForCup = -1;
         }
         else
         {
            // Truncated to int; a required distance of zero or less also means no cup, since
            // update only checks positive values.
            nDistanceRequiredForCup = (int)DefinesRemote.getDistanceRequiredForCup(level_index_, nCarIndex);
         }
         bHadCupBeforeStarting = false;
      }

      nCupsBeforeStarting = Profile.getCupsWon();
      bHasWonCupThisRun = false;
   }

   public static int getCupsBeforeStarting()
   {
      return nCupsBeforeStarting;
   }

   public static int getCarIndex()
   {
      return nCarIndex;
   }

   public static int getCupReward()
   {
      return nCupReward;
   }

   public static int getChallengeReward()
   {
      return Prices.getRewardChallengeCompleted(Profile.getLastLevelLoaded(), pLevelInfo.getIndexChallengeActive());
   }

   public static bool hadCupBeforeStarting()
   {
      return bHadCupBeforeStarting;
   }
   
   public static float getFuel()
   {
      return fFuel;
   }
   
   public static float getFuelRatio()
   {
      // Fraction of the loaded car's tank, e.g. 30 of 120 gives 0.25 and getFuelPercent 25.
      return fFuel / CarManager.pCarLoaded.getFuel();
   }

   public static int getFuelPercent()
   {
      return (int)(100 * getFuelRatio());
   }
   
   public static int getBestDiscIndex()
   {
      if (pLevelInfo == null)
      {
         return 0;
      }
      
      return pLevelInfo.getBestDiscIndex();
   }
   
   /// <summary>
   /// Distance over elapsed run time, scaled by a display factor; before onDeath sets the end time
   /// the difference is not positive, so this returns zero.
   /// </summary>
   public static int getAvgSpeed()
   {
      float time = fTimePlayEnd - fTimePlayStart;
      if (time <= 0)
      {
         return 0;
      }
      
      return (int)(Defines.fFakeSpeedFactor * fDistance / time);
   }
   
   public static void onCarEngineStart()
   {
      fTimePlayStart = Time.time;
      if (fTimePlayStart == 0)
      {
         fTimePlayStart = 0.0001f; // hack to avoid error in next frame
      }
   }
   
   /// <summary>
   /// Clamps into the range zero to the loaded car's capacity, e.g. 150 with a capacity of 120
   /// stores 120.
   /// </summary>
   public static void setFuel(float fuel_)
   {
      float max_fuel = CarManager.pCarLoaded.getFuel();
      
      if (fuel_ < 0)
      {
         fuel_ = 0;
      }
      
      if (fuel_ > max_fuel)
      {
         fuel_ = max_fuel;
      }
      
      fFuel = fuel_;
   }
   
   /// <summary>
   /// Checks the cup for indices 0, 0, not the current level or car.
   /// </summary>
   public static bool canShowNewBest()
   {
      return Profile.hasCup(0, 0);
   }
   
   public static int getBest()
   {
      return nBestBeforeStarting;
   }
   
   public static void resetOutOfFuelAndLowSpeed()
   {
      bOutOfFuelAndLowSpeed = false;
   }

   public static bool hasWonCupThisRun()
   {
      return bHasWonCupThisRun;
   }

   /// <summary>
   /// Ignored after death, without level info, or when the same checkpoint disc reports again in a
   /// row, so one checkpoint pays once.
   /// </summary>
   public static void onCheckpoint(int checkpoint_disc_index_)
   {
      if (isDead())
      {
         return;
      }
      
      if (pLevelInfo == null)
      {
         return;
      }
      
      if ((nLastCheckpointDiscIndex != -1) && (nLastCheckpointDiscIndex == checkpoint_disc_index_))
      {
         return;
      }
      
      nLastCheckpointDiscIndex = checkpoint_disc_index_;
      
      int coins = getCoinsEarnedAtCheckpoint();
      
      nCoinsEarned += coins;
      
      CarManager.pCarLoaded.startEngine(); // refuel
      
      SoundManager.onCheckpoint();
      
      UIManager.pThis.onCheckpoint();
      
      nCheckpointIndex++;
      // At the limit the index jumps to 99 and no longer meets this equality on later checkpoints;
      // getCheckpointMultiplier caps what it yields.
      if (nCheckpointIndex == Defines.nMaxCheckpointsPerTrack)
      {
         KitDebugInfo.e("Reached max checkpoints");
         nCheckpointIndex = 99;
      }
   }
   
   public static bool isDead()
   {
      return (mDeathMode != DeathMode.None);
   }
   
   public static DeathMode getDeathMode()
   {
      return mDeathMode;
   }
   
   // Death can happen at any speed.
   public static void onDeath(DeathMode mode_)
   {
      int car_index = Profile.getLastValidSelectedCar();

      mDeathMode = mode_;
      
      fFuel = 0f; // just to bring the fuel meter to zero for presentation purposes
      
      fTimePlayEnd = Time.time;
      
      // A negative distance is clamped to zero before it can reach the best.
      if (fDistance < 0)
      {
         fDistance = 0;
      }
      
      // Runs under one unit never touch the best; a new best stores the truncated distance and the
      // car's closest track point.
      if (fDistance >= 1)
      {
         if (fDistance > pLevelInfo.getBest())
         {
            pLevelInfo.setBest((int)fDistance);
            
            // At a final crash we want to save the distance so we can show the "soon passed distance" popup in UILevels
            pLevelInfo.setBestDiscIndex(CarManager.pCarLoaded.getClosestSegPointBodyIndex());
         }
      }
      
      pLevelInfo.incRunsPlayed();

      // Counts runs toward the cup only while this car has no cup for the level, neither from this
      // run nor from before.
      if (!hasWonCupThisRun() && !pLevelInfo.hasCup(car_index))
      {
         pLevelInfo.incRunsPerCarUntilGotCup(car_index);
      }

		// tell GameManager to bring UI
		GameManager.pThis.setGameStateDeath();
      
      // Save the profile (unlocked level, max distance, cups won).
      Storage.saveProfile();

      PluginFB.postScore(Profile.getCupsWon());

      // Post best for current level if exists
      int level_score = pLevelInfo.getBest();
      // Posted only when the level has a positive best.
      if (level_score > 0)
      {
         PluginGameServices.postScore(Profile.getLastLevelLoaded(), level_score);
      }
      
      KitDebugInfo.d2("Score.onDeath: best=" + level_score + ",Profile.getLastLevelLoaded()=" + Profile.getLastLevelLoaded());
      
      debug_report();
      WorldModulationElevation.debug_printIndices();
      
      UIManager.pThis.onDeathBegin();
   }

   public static void updateChallenge(VRAchievement challenge_)
   {
      Car car = CarManager.pCarLoaded;
      
      if (challenge_ == null)
      {
         return;
      }
      
      if (challenge_.isCompleted())
      {
         return;
      }
      
      fChallengeOld = fChallenge;
      
      // Drift challenges read the car's drift amount; any other type reads 1 while jumping and 0
      // otherwise.
      if (challenge_.getType() == VRAchievement.Type.Drift)
      {
         fChallenge = car.fDrift;
      }
      else
      {
         fChallenge = car.isJumping() ? 1 : 0;
      }
      
      if (DebugInfo.bCompleteChallenge)
      {
         fChallenge = challenge_.getAmountRequired();
      }
      
      // A rising edge restarts the timer, so the first delta after it is about zero; a falling
      // edge ends the HUD sequence.
      if ((fChallengeOld == 0) && (fChallenge > 0)) // if went from zero to non-zero
      {
         fTimeLastChallenge = Time.time;
         UIManager.pThis.moduleHUD.onChallengeSequenceBegin(challenge_);
      }
      else if ((fChallengeOld > 0) && (fChallenge == 0)) // if went from non-zero to zero
      {
         UIManager.pThis.moduleHUD.onChallengeSequenceEnd();
      }
      
      if (fChallenge > 0)
      {
         // Progress is the time since the previous update while the amount stays positive, scaled
         // by a debug multiplier; two calls 0.02 s apart add 0.02 at multiplier 1.
         float delta = (Time.time - fTimeLastChallenge) * DebugInfo.fChallengeMultiplier;
         fTimeLastChallenge = Time.time;
         bool bChallengeCompleted = challenge_.updateDelta(delta);
         
         UIManager.pThis.moduleHUD.onChallengeUpdate(challenge_);
         
         if (bChallengeCompleted)
         {
            UIManager.pThis.moduleHUD.onChallengeCompleted(challenge_);
         }
      }
   }
   
   // Only to be called by CarManager.update, not CarManager.updateToBeCalledAfterPhysics
   public static void update()
   {
      Car car = CarManager.pCarLoaded;
      
      if (car == null)
      {
         return;
      }
      
      if (car.isDemo())
      {
         return;
      }
      
      if (isDead())
      {
         return;
      }

      // Fuel drains by a per-frame amount; reaching zero clamps it and notifies the car and UI
      // once, since draining stops while fuel is zero.
      if (fFuel > 0)
      {
         fFuel -= car.getFuelConsumptionPerFrame();
         
         if (fFuel <= 0)
         {
            fFuel = 0;
            CarManager.pCarLoaded.onOutOfFuel();
            UIManager.pThis.onOutOfFuel();
         }
      }
      
      // fuel can become zero just right in this frame, so the check must be here and not above:
      if ((fFuel == 0) && (Mathf.Abs(car.getCurrentSpeed()) < Defines.fOutOfFuelSpeedBelowDeath) && !bOutOfFuelAndLowSpeed)
      {
         bOutOfFuelAndLowSpeed = true;
         onDeath(DeathMode.OutOfFuel);
         return;
      }
      
      // The cup check uses the distance before this frame's increment; after awarding, the -1
      // sentinel stops it firing again this run.
      if (nDistanceRequiredForCup > 0)
      {
         if (fDistance >= nDistanceRequiredForCup)
         {
            int car_index = Profile.getLastCarLoaded();
            int level_index = Profile.getLastLevelLoaded();
            
            // The cup reward depends on the coins earned so far this run.
            nCupReward = Prices.getCupReward(nCoinsEarned);
				
            pLevelInfo.setCup(car_index);
            bHasWonCupThisRun = true;
            UILevels.LevelCupsToExplode.add(level_index, car_index);
            UIManager.pThis.moduleHUD.onCup(nDistanceRequiredForCup);
            nDistanceRequiredForCup = -1; // signal that the car has also won this challenge

            PluginFuse.event_LocationCompletion(level_index, car_index);
            
            // The profile's first and second cups complete tutorial steps, judged by the cup count
            // taken at onPlay.
            if (nCupsBeforeStarting == 0)
            {
               Profile.tutorialStepCompleted(PluginFuse.TutorialStep.Step_0003GotFirstCup);
            }
            else if (nCupsBeforeStarting == 1)
            {
               Profile.tutorialStepCompleted(PluginFuse.TutorialStep.Step_0005GotSecondCup);
            }
         }
      }
      
      // Only forward speed adds distance and reversing never subtracts; each frame adds speed
      // times a fixed factor.
      float d = car.getCurrentSpeed();
      if (d > 0f)
      {
         fDistance += d * Defines.fDistanceTimeFactor;
      }

      updateChallenge(ChallengeManager.getActiveChallenge());

      if (DebugInfo.bPrintTrackLoop)
      {
         debug_PrintTrackLoop();
      }
   }
}
