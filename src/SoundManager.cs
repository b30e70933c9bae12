using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
   public SoundManager()
   {
      pThis = this;
      fTimeMusicInterruptedGame = 0f;
      fTimeMusicInterruptedMenu = 0f;
      nFadeMusicFrameCounter = 0;
      fFadeMusicVolumeInitial = 0f;
   }

   private const int nAudioSourceSinglePoolSize = 10;
   private static AudioSource[] mAudioSourceSinglePool;
   private static AudioSource mAudioSourceMusic;

   private AudioClip mMusicMenu;
   private AudioClip mMusicGame;

   private static List<AudioSource> mAudioSourcesPaused;

   private static float fTimeMusicInterruptedGame = 0.0f;
   private static float fTimeMusicInterruptedMenu = 0.0f;

   public static SoundManager pThis;

   public static SoundEffectSingle mCarGearChange; public static float fCarGearChange = 0.8f;
   public static SoundEffectSingle mCarStart;      public static float fCarStart = 1.0f;
   public static SoundEffectSingle mOutOfFuel;     public static float fOutOfFuel = 1.0f;
   public static SoundEffectSingle mCheer2;        public static float fCheer2 = 1.0f;
   public static SoundEffectSingle mFireworks;     public static float fFireworks = 1.0f;
   public static SoundEffectSingle mRefuel;        public static float fRefuel = 1.0f;

   public static SoundEffectGroup mCarImpactSoft;    public static float fCarImpactSoftMin = 0.8f;
   public static float fCarImpactSoftMax = 1.0f;
   public static SoundEffectGroup mCarImpactHard;    public static float fCarImpactHardMin = 0.7f;
   public static float fCarImpactHardMax = 1.0f;

   public static SoundEffectSingle mCarExplosion;  public static float fCarExplosion = 1.0f;

   public static SoundEffectGroup mCarEngine;
   public static SoundEffectGroup mAmbiance;        public static float fAmbiance = 0.15f;

   public static SoundEffectSingle mCoinsConsume;  public static float fBuy = 1.0f;
   public static SoundEffectSingle mCoinsReceive1;
   public static SoundEffectSingle mCoinsReceive2;
   public static SoundEffectSingle mDeathMusic;

   public static SoundEffectSingle mCupProgress;    public static float fCupProgress = 1.0f;
   public static SoundEffectSingle mCheerCupDeath;  public static float fCheerCupDeath = 0.60f;
   public static SoundEffectSingle mButton1;       public static float fButton1 = 0.4f;
   public static SoundEffectSingle mButton2;       public static float fButton2 = 1.0f;
   public static SoundEffectSingle mButton3;       public static float fButton3 = 0.4f;
   public static SoundEffectSingle mSwoosh;        public static float fSwoosh = 0.75f;

   public static SoundEffectSingle mAbyssAttackMusic;

   static float fEngineRevAngle;
   const float fEngineRevAngleStep = Mathf.PI * 2.0f / 100.0f;
   const float fEngineRevVolumeFactor = 0.1f;
   const float fEngineRevPitchFactor = 0.2f;
   static float fEngineRevValue;
   static bool bEngineRevving;
   public static float fCarEngineVolume;
   public static float fCarEnginePitchMin;
   public static float fCarEnginePitchMax;

   // music fading
   const int nFadeMusicFramesMax = 60;
   static int nFadeMusicFrameCounter = 0;
   static float fFadeMusicVolumeInitial = 0.0f;
   static float fFadeMusicDirection;

   static float[] fMusicVolumeGame;
   static float[] fMusicVolumeDeath;

   const float fMusicVolumeMenu = 0.8f;
   static bool bForceSoundEffectsOff;

   private static bool startMusicImmediate(AudioClip clip_, float seek_, float pitch_, float volume_)
   {
      if(DebugInfo.bNoMusic)
      {
         return true;
      }

      if(mAudioSourceMusic.isPlaying &&
         mAudioSourceMusic.clip == clip_)
      {
         return false;
      }

      stopMusicImmediate();

      if(clip_ == null)
      {
         KitDebugInfo.e("Null AudioClip");
         return false;
      }

      mAudioSourceMusic.volume = volume_;
      mAudioSourceMusic.pitch = pitch_;
      mAudioSourceMusic.clip = clip_;
      mAudioSourceMusic.time = seek_;
      mAudioSourceMusic.Play();
      return true;
   }

   private static void stopMusicImmediate()
   {
      if(!mAudioSourceMusic.isPlaying)
      {
         return;
      }

      mAudioSourceMusic.Stop();
      mAudioSourceMusic.clip = null;
   }

   private static void startMusicWithFade(AudioClip clip_, float seek_, float pitch_, float volume_)
   {
      // A fade-out still running would stop the music started here, so it is cut short.
      if(nFadeMusicFrameCounter > 0 && fFadeMusicDirection == -1f)
      {
         stopMusicImmediate();
      }

      if(startMusicImmediate(clip_, seek_, pitch_, 0f))
      {
         nFadeMusicFrameCounter = nFadeMusicFramesMax;
         fFadeMusicVolumeInitial = volume_;
         fFadeMusicDirection = 1f;
      }
   }

   private static void stopMusicWithFade()
   {
      // A fade-out already running is kept; a fade-in still running turns into this fade-out
      // from its current volume.
      if(nFadeMusicFrameCounter > 0 && fFadeMusicDirection == -1f)
      {
         return;
      }

      nFadeMusicFrameCounter = nFadeMusicFramesMax;
      fFadeMusicVolumeInitial = mAudioSourceMusic.volume;
      fFadeMusicDirection = -1f;
   }

   private static void stopMusicFading()
   {
      nFadeMusicFrameCounter = 0;
   }

   private static void saveMusicInterruptedTime(ref float save_interrupted_time_)
   {
      save_interrupted_time_ = mAudioSourceMusic.time;
   }

   private static void playEffect(SoundEffectSingle sound_, float pitch_, bool bypass_profile_volume_, bool loop_)
   {
      if(DebugInfo.bNoSound)
      {
         return;
      }

      if(mAudioSourceSinglePool == null)
      {
         return;
      }

      AudioSource lAudioSource;
      for(int i = 0;i < nAudioSourceSinglePoolSize;i++)
      {
         lAudioSource = mAudioSourceSinglePool[i];
         if(!lAudioSource.isPlaying)
         {
            lAudioSource.pitch = pitch_;
            lAudioSource.loop = loop_;
            lAudioSource.volume = sound_.fVolume*(bypass_profile_volume_ ? 1f : Profile.fVolumeSound);
            lAudioSource.clip = sound_.mClip;
            lAudioSource.Play();
            break;
         }
      }
   }

   private static void playEffect(SoundEffectGroup group_, float pitch_, float volume_, bool bypass_profile_volume_)
   {
      if(DebugInfo.bNoSound)
      {
         return;
      }

      if(group_.nFrames > 0)
      {
         return;
      }

      group_.nFrames = group_.nSeparation;

      float lFinalVolume = volume_*(bypass_profile_volume_ ? 1f : Profile.fVolumeSound);
      group_.play(pitch_, lFinalVolume);
   }

   private static void stopEffect(SoundEffectSingle sound_)
   {
      if(DebugInfo.bNoSound)
      {
         return;
      }

      if(mAudioSourceSinglePool == null)
      {
         return;
      }

      AudioSource lAudioSource;
      for(int i = 0;i < nAudioSourceSinglePoolSize;i++)
      {
         lAudioSource = mAudioSourceSinglePool[i];
         if(lAudioSource.isPlaying && lAudioSource.clip == sound_.mClip)
         {
            lAudioSource.Stop();
            break;
         }
      }
   }

   private static void pauseAllAudioSources()
   {
      mAudioSourcesPaused.Clear();
      foreach(Transform lInstance in Defines.pThis.instancesSingleSounds.transform)
      {
         AudioSource lAudioSource = lInstance.gameObject.GetComponent<AudioSource>();
         if(lAudioSource.isPlaying)
         {
            lAudioSource.Pause();
            mAudioSourcesPaused.Add(lAudioSource);
         }
      }
   }

   private static void resumeAllAudioSources()
   {
      foreach(AudioSource lAudioSource in mAudioSourcesPaused)
      {
         lAudioSource.Play();
      }


      mAudioSourcesPaused.Clear();
   }

   private static void stopAllAudioSources()
   {
      foreach(Transform lInstance in Defines.pThis.instancesSingleSounds.transform)
      {
         AudioSource lAudioSource = lInstance.gameObject.GetComponent<AudioSource>();
         lAudioSource.Stop();
      }
   }



   private static void onMusicMenu()
   {
      loadMusicGame(-1, true);
      startMusicWithFade(pThis.mMusicMenu,
                         fTimeMusicInterruptedMenu,
                         0.8f,
                         fMusicVolumeMenu*Profile.fVolumeMusic);
   }

   private static void onMusicGame(int level_index_, float seek_)
   {
      stopMusicFading();

      loadMusicGame(level_index_);
      startMusicImmediate(pThis.mMusicGame,
                          seek_,
                          1.0f,
                          fMusicVolumeGame[level_index_]*Profile.fVolumeMusic);
   }

   private static void loadMusicGame(int level_index_, bool menu_ = false)
   {
      if(pThis == null)
      {
         return;
      }

      pThis.mMusicMenu = null;
      pThis.mMusicGame = null;

      if(menu_)
      {
         pThis.mMusicMenu = (AudioClip)Resources.Load("Sounds/music menu-023879706-50s-slow-dance", typeof(AudioClip));
      }
      else
      {
         string song_name = string.Empty;
         switch(level_index_)
         {
         case 0:song_name = "music game 0-033637205-surfing-60s";break;
         case 1:song_name = "music game 1-022222116-come-baby";break;
         case 2:song_name = "music game 2-030863636-twistin-palisades";break;
         case 3:song_name = "music game 3-041833366-instrosurfrocksurf-tunes-surfe";break;
         case 4:song_name = "music game 4-020479313-surf-rock-california-trippin";break;
         case 5:song_name = "music game 5-023894210-pulp-guitar";break;
         case 6:song_name = "music game 6-048546939-pulp-noir";break;
         case 7:song_name = "music game 7-044128652-carousel-progress-happy-surf";break;
         case 8:song_name = "music game 8-034949675-surf-rock-cinemadirty-pulp-spy";break;
         case 9:song_name = "music game 9-008691670-merseymersey";break;
         }

         pThis.mMusicGame = (AudioClip)Resources.Load("Sounds/" + song_name, typeof(AudioClip));
      }
   }

   private static void loadDeathClip(int level_index_)
   {
      string song_name = string.Empty;
      switch(level_index_)
      {
      case 0:song_name = "death 0-033637205-surfing-60s";break;
      case 1:song_name = "death 1-022222116-come-baby";break;
      case 2:song_name = "death 2-030863636-twistin-palisades";break;
      case 3:song_name = "death 3-041833366-instrosurfrocksurf-tunes-surfe";break;
      case 4:song_name = "death 4-020479313-surf-rock-california-trippin";break;
      case 5:song_name = "death 5-023894210-pulp-guitar";break;
      case 6:song_name = "death 6-048546939-pulp-noir";break;
      case 7:song_name = "death 7-044128652-carousel-progress-happy-surf";break;
      case 8:song_name = "death 8-034949675-surf-rock-cinemadirty-pulp-spy";break;
      case 9:song_name = "death 9-008691670-merseymersey";break;
      }

      mDeathMusic.mClip = (AudioClip)Resources.Load("Sounds/" + song_name, typeof(AudioClip));
   }

   public static void initialize()
   {
      bForceSoundEffectsOff = false;

      mAudioSourcesPaused = new List<AudioSource>();


      mAudioSourceSinglePool = new AudioSource[nAudioSourceSinglePoolSize];
      for(int i = 0;i < nAudioSourceSinglePoolSize;i++)
      {
         mAudioSourceSinglePool[i] = SoundEffect.instantiateAudioSource(1.0f, false, Defines.pThis.instancesSingleSounds);
      }

      mAudioSourceMusic = SoundEffect.instantiateAudioSource(0f, true, Defines.pThis.instancesSingleSounds);

      // create single sounds
      mOutOfFuel = new SoundEffectSingle(fOutOfFuel);
      mCarGearChange = new SoundEffectSingle(fCarGearChange);
      mCarStart = new SoundEffectSingle(fCarStart);
      mCarExplosion = new SoundEffectSingle(fCarExplosion);
      mCheer2 = new SoundEffectSingle(fCheer2);
      mFireworks = new SoundEffectSingle(fFireworks);
      mRefuel = new SoundEffectSingle(fRefuel);

      // create ambient sound
      mAmbiance = new SoundEffectGroup(1);
      mAmbiance.setProperties(175, fAmbiance, true);

      // create group sounds
      mCarImpactSoft = new SoundEffectGroup(3);
      mCarImpactSoft.setProperties(15, fCarImpactSoftMin, false);
      mCarImpactHard = new SoundEffectGroup(1);
      mCarImpactHard.setProperties(15, fCarImpactHardMin, false);

      mCoinsConsume = new SoundEffectSingle(fBuy);
      mCoinsReceive1 = new SoundEffectSingle(fBuy);
      mCoinsReceive2 = new SoundEffectSingle(fBuy);


      mButton1 = new SoundEffectSingle(fButton1);
      mButton2 = new SoundEffectSingle(fButton2);
      mButton3 = new SoundEffectSingle(fButton3);

      mCupProgress = new SoundEffectSingle(fCupProgress);
      mCheerCupDeath = new SoundEffectSingle(fCheerCupDeath);
      mDeathMusic = new SoundEffectSingle(0);
      mSwoosh = new SoundEffectSingle(fSwoosh);

      mAbyssAttackMusic = new SoundEffectSingle(1.0f);

      mCarEngine = new SoundEffectGroup(1);

      int volume_index = 0;
      int death_volume_index = 0;
      fMusicVolumeGame = new float[DefineConst.NUM_LEVELS];
      fMusicVolumeDeath = new float[DefineConst.NUM_LEVELS];
      fMusicVolumeGame[volume_index++] = 0.80f;
      fMusicVolumeDeath[death_volume_index++] = 0.75f;
      fMusicVolumeGame[volume_index++] = 0.80f;
      fMusicVolumeDeath[death_volume_index++] = 0.75f;
      fMusicVolumeGame[volume_index++] = 0.87f;
      fMusicVolumeDeath[death_volume_index++] = 0.87f;
      fMusicVolumeGame[volume_index++] = 0.97f;
      fMusicVolumeDeath[death_volume_index++] = 0.90f;
      fMusicVolumeGame[volume_index++] = 0.80f;
      fMusicVolumeDeath[death_volume_index++] = 0.75f;
      fMusicVolumeGame[volume_index++] = 1.00f;
      fMusicVolumeDeath[death_volume_index++] = 0.80f;
      fMusicVolumeGame[volume_index++] = 0.80f;
      fMusicVolumeDeath[death_volume_index++] = 0.80f;
      fMusicVolumeGame[volume_index++] = 0.9f;
      fMusicVolumeDeath[death_volume_index++] = 0.8f;
      fMusicVolumeGame[volume_index++] = 0.9f;
      fMusicVolumeDeath[death_volume_index++] = 0.75f;
      fMusicVolumeGame[volume_index++] = 0.92f;
      fMusicVolumeDeath[death_volume_index++] = 0.8f;

      // assign audio clips to single sounds
      mOutOfFuel.mClip = (AudioClip)Resources.Load("Sounds/out of fuel-62563__sndartist01__1951-mercury-cold-crank", typeof(AudioClip));
      mCarGearChange.mClip = (AudioClip)Resources.Load("Sounds/gear change - 149429__sndartist02__amb-int-auto-driving-001", typeof(AudioClip));
      mCheer2.mClip = (AudioClip)Resources.Load("Sounds/cheer2-136564__sndartist03__paro-salud-confusam-01-frente-al-ministerio-de-salud", typeof(AudioClip));
      mFireworks.mClip = (AudioClip)Resources.Load("Sounds/fireworks - sndartist04_firework2 AND sndartist03_paro-salud-confusam-01-frente-al-ministerio-de-salud", typeof(AudioClip));
      mRefuel.mClip = (AudioClip)Resources.Load("Sounds/refuel", typeof(AudioClip));
      mCarExplosion.mClip = (AudioClip)Resources.Load("Sounds/explosion 156031__sndartist05__explosion", typeof(AudioClip));

      // assign audio clips to group sounds
      mAmbiance.mClip.mIDs[0] = (AudioClip)Resources.Load("Sounds/ambiance - 125875__sndartist06__crickets-and-frogs-in-camargue", typeof(AudioClip));

      mCarImpactSoft.mClip.mIDs[0] = (AudioClip)Resources.Load("Sounds/impact low 1 - 144113__sndartist07__man-hit-by-car", typeof(AudioClip));
      mCarImpactSoft.mClip.mIDs[1] = (AudioClip)Resources.Load("Sounds/impact low 2 - 237375__sndartist08__car-crash", typeof(AudioClip));
      mCarImpactSoft.mClip.mIDs[2] = (AudioClip)Resources.Load("Sounds/impact low 3 - 33629__sndartist09__bulb-smash", typeof(AudioClip));

      mCarImpactHard.mClip.mIDs[0] = (AudioClip)Resources.Load("Sounds/impact high 1 - 136629__sndartist10__crashing", typeof(AudioClip));

      mCoinsConsume.mClip = (AudioClip)Resources.Load("Sounds/buy1", typeof(AudioClip));
      mCoinsReceive1.mClip = (AudioClip)Resources.Load("Sounds/buy2", typeof(AudioClip));
      mCoinsReceive2.mClip = (AudioClip)Resources.Load("Sounds/336579__sndartist11__coins-in-cloth-05", typeof(AudioClip));

      mCupProgress.mClip = (AudioClip)Resources.Load("Sounds/cup progress", typeof(AudioClip));
      mCheerCupDeath.mClip = (AudioClip)Resources.Load("Sounds/cheer cup death-221567__sndartist12__cheering-and-clapping-crowd-2", typeof(AudioClip));
      mSwoosh.mClip = (AudioClip)Resources.Load("Sounds/button-93759__sndartist13__wooshs-03", typeof(AudioClip));

      mAbyssAttackMusic.mClip = (AudioClip)Resources.Load("Sounds/abyss attack music", typeof(AudioClip));

      mButton1.mClip = (AudioClip)Resources.Load("Sounds/switch27", typeof(AudioClip));
      mButton2.mClip = (AudioClip)Resources.Load("Sounds/switch35", typeof(AudioClip));
      mButton3.mClip = (AudioClip)Resources.Load("Sounds/switch18", typeof(AudioClip));
   }

   public static void onMusicDeath()
   {
      if(DebugInfo.bNoMusic)
      {
         return;
      }

      mDeathMusic.fVolume = fMusicVolumeDeath[Profile.getLastLevelLoaded()]*Profile.fVolumeMusic;
      playEffect(mDeathMusic, 1.0f, true, false);
   }

   public static void onCarGearChange(int gear_)
   {

      if(bForceSoundEffectsOff)
      {
         return;
      }

      playEffect(mCarGearChange, 1.0f + gear_*0.1f, false, false);
   }

   public static void onSliderChangedMusic()
   {
      mAudioSourceMusic.volume = fMusicVolumeMenu*Profile.fVolumeMusic;
   }

   public static void onCarIgnitionBegin()
   {
      if(bForceSoundEffectsOff)
      {
         return;
      }

      playEffect(mCarStart, 1.0f, false, false);


      // pause the engine while the car starts
      mCarEngine.pause(15);

#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onCarIgnitionBegin");
#endif
   }

   public static void onCarIgnitionFinish()
   {
      if(bForceSoundEffectsOff)
      {
         return;
      }

      onMusicGame(Profile.getLastLevelLoaded(), fTimeMusicInterruptedGame);

#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onCarIgnitionFinish");
#endif
   }

   public static void onCupProgress1()
   {
      playEffect(mCheerCupDeath, 1.0f, false, false);
   }

   public static void onCupProgress2()
   {
      playEffect(mCupProgress, 1.0f, false, false);
   }


   public static void onCarUnlocked()
   {
#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onCarUnlocked");
#endif
   }

   public static void onLevelUnlocked()
   {
#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onLevelUnlocked");
#endif
   }

   public static void onPause()
   {
      pauseAllAudioSources();

#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onPause");
#endif
   }

   public static void onResume()
   {
      resumeAllAudioSources();

#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onResume");
#endif
   }

   public static void onMain()
   {
      bForceSoundEffectsOff = true;

      onMusicMenu();

#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onMain");
#endif
   }

   public static void onGarage()
   {
#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onGarage");
#endif
   }

   public static void onPlay()
   {
      bForceSoundEffectsOff = false;
      // music
      saveMusicInterruptedTime(ref fTimeMusicInterruptedMenu);
      stopMusicWithFade();

      fTimeMusicInterruptedGame = 0f;

      setEngineSound();
      loadDeathClip(Profile.getLastLevelLoaded());

#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onPlay");
#endif
   }

   public static void onResultEnd()
   {
      stopEffect(mDeathMusic);
      onMusicMenu();

#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onResultEnd");
#endif
   }

   public static void onButton1()
   {
      KitDebugInfo.d("onButton1");
      playEffect(mButton1, 0.7f, false, false);
   }

   public static void onButton2()
   {
      KitDebugInfo.d("onButton2");
      playEffect(mButton2, 0.7f, false, false);
   }

   public static void onButton3()
   {
      KitDebugInfo.d("onButton3");
      playEffect(mButton3, 0.65f, false, false);
   }

   public static void onOutOfFuel()
   {
      if(bForceSoundEffectsOff)
      {
         return;
      }

      mCarEngine.pause(15);
      playEffect(mOutOfFuel, 1.0f, false, false);
      playEffect(mAmbiance, 1.0f, fAmbiance, false);
      saveMusicInterruptedTime(ref fTimeMusicInterruptedGame);
      stopMusicImmediate();

#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onOutOfFuel");
#endif
   }

   public static void onDeathBegin()
   {
      mCarEngine.stop();
      stopMusicImmediate();
      playEffect(mAmbiance, 1.0f, fAmbiance, false);

      Score.DeathMode lDeathMode = Score.getDeathMode();
      if(lDeathMode == Score.DeathMode.Explosion ||
         lDeathMode == Score.DeathMode.Fall)
      {
         playEffect(mCarExplosion, KitRand.randFloat(0.8f, 0.4f), false, false);
      }

#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onDeathBegin");
#endif
   }

   public static void onDeathEnd(bool button_sound_, bool death_music_)
   {
      mAmbiance.stop();
      stopAllAudioSources();

      if(death_music_)
      {
         onMusicDeath();
      }

#if UNITY_EDITOR
      KitDebugInfo.d("SOUND: onDeathEnd");
#endif
   }

   public static void onCheckpoint()
   {
      mAmbiance.stop();
      playEffect(mFireworks, 1.0f, false, false);
      playEffect(mRefuel, 1.0f, false, false);

#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onCheckpoint");
#endif
   }

   public static void onCup()
   {
      playEffect(mCheerCupDeath, 1f, false, false);

#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onCup");
#endif
   }

   public static void onFirework()
   {
      playEffect(mFireworks, KitRand.randFloat(1.0f, 0.4f), false, false);

#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onFirework");
#endif
   }

   public static void onNewBest()
   {
      playEffect(mCheer2, 1f, false, false);

#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onNewBest");
#endif
   }

   public static void onCoinsConsume()
   {
      playEffect(mCoinsConsume, 1f, false, false);
#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onCoinsConsume");
#endif
   }

   public static void onCoinsReceive()
   {
      playEffect(mCoinsReceive1, 1f, false, false);
#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onCoinsReceive");
#endif
   }

   public static void onSwoosh()
   {
      playEffect(mSwoosh, 1, false, false);
   }

   public static void onCoinsReceiveResult()
   {
      playEffect(mCoinsReceive2, 1f, false, false);
#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onCoinsReceiveResult");
#endif
   }

   public static void onCarBackfire()
   {
      if(bForceSoundEffectsOff)
      {
         return;
      }

#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onCarBackfire");
#endif
   }

   public static void onCarImpactSoft(float ratio_)
   {
      if(bForceSoundEffectsOff)
      {
         return;
      }

      float lDefaultVolume = fCarImpactSoftMin + (fCarImpactSoftMax - fCarImpactSoftMin)*ratio_;
      playEffect(mCarImpactSoft, KitRand.randFloat(0.8f, 0.4f), lDefaultVolume, false);

#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onCarImpactSoft");
#endif
   }

   public static void onMore(bool enter_)
   {
      if(enter_)
      {
         stopMusicImmediate();
         playEffect(mAbyssAttackMusic, 1.0f, false, true);
      }
      else
      {
         onMusicMenu();
         stopEffect(mAbyssAttackMusic);
      }

#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onMore");
#endif
   }

   public static void onCarImpactHard(float ratio_)
   {
      if(bForceSoundEffectsOff)
      {
         return;
      }

      float lDefaultVolume = fCarImpactHardMin + (fCarImpactHardMax - fCarImpactHardMin)*ratio_;
      playEffect(mCarImpactHard, KitRand.randFloat(0.8f, 0.4f), lDefaultVolume, false);

#if UNITY_EDITOR
      KitDebugInfo.d("SOUND:onCarImpactHard");
#endif
   }

   public static void onShowTutorialUpgrade()
   {
      mAmbiance.stop();
   }

   public static void setEngineSound()
   {
      if(bForceSoundEffectsOff)
      {
         return;
      }

      int lLastCarLoaded = -1;

      if(mCarEngine != null)
      {
         mCarEngine.stop();
         mCarEngine.mClip.mIDs[0] = null;
      }

      lLastCarLoaded = Profile.getLastCarLoaded();
      switch(lLastCarLoaded)
      {
      case 0:
      case 9:
         fCarEngineVolume = 0.60f;
         fCarEnginePitchMin = 0.8f;
         mCarEngine.setProperties(120f, fCarEngineVolume, true);
         mCarEngine.mClip.mIDs[0] = (AudioClip)Resources.Load("Sounds/engine4-50455__sndartist14__ste-031", typeof(AudioClip));
         mCarStart.mClip = (AudioClip)Resources.Load("Sounds/start4-276477__sndartist15__diesel-v8-engine-start", typeof(AudioClip));
         break;
      case 1:
      case 5:
         fCarEngineVolume = 0.40f;
         fCarEnginePitchMin = 1.4f;
         mCarEngine.setProperties(250f, fCarEngineVolume, true);
         mCarEngine.mClip.mIDs[0] = (AudioClip)Resources.Load("Sounds/engine0-275695__sndartist16__new-bus-engine", typeof(AudioClip));
         mCarStart.mClip = (AudioClip)Resources.Load("Sounds/start0-119774__sndartist17__motorcycle-start-engine", typeof(AudioClip));
         break;
      case 2:
      case 7:
         fCarEngineVolume = 0.80f;
         fCarEnginePitchMin = 0.4f;
         mCarEngine.setProperties(250f, fCarEngineVolume, true);
         mCarEngine.mClip.mIDs[0] = (AudioClip)Resources.Load("Sounds/engine2-253440__sndartist18__jeep-engine-1", typeof(AudioClip));
         mCarStart.mClip = (AudioClip)Resources.Load("Sounds/start2-186554__sndartist19__ford-edge-start", typeof(AudioClip));
         break;
      case 3:
      case 6:
         fCarEngineVolume = 1.00f;
         fCarEnginePitchMin = 1.8f;
         mCarEngine.setProperties(250f, fCarEngineVolume, true);
         mCarEngine.mClip.mIDs[0] = (AudioClip)Resources.Load("Sounds/engine3-251547__sndartist20__r05-0026", typeof(AudioClip));
         mCarStart.mClip = (AudioClip)Resources.Load("Sounds/start3-96520__sndartist21__start-motor2", typeof(AudioClip));
         break;
      case 4:
         fCarEngineVolume = 1.0f;
         fCarEnginePitchMin = 2.0f;
         mCarEngine.setProperties(250f, fCarEngineVolume, true);
         mCarEngine.mClip.mIDs[0] = (AudioClip)Resources.Load("Sounds/engine1-274906__sndartist22__mercedes-180d-636-low-rpm-loop", typeof(AudioClip));
         mCarStart.mClip = (AudioClip)Resources.Load("Sounds/start1-147379__sndartist23__lancer-startup-and-shut-down", typeof(AudioClip));
         break;
      case 8:
         fCarEngineVolume = 0.40f;
         fCarEnginePitchMin = 2.1f;
         mCarEngine.setProperties(250f, fCarEngineVolume, true);
         mCarEngine.mClip.mIDs[0] = (AudioClip)Resources.Load("Sounds/engine0-275695__sndartist16__new-bus-engine", typeof(AudioClip));
         mCarStart.mClip = (AudioClip)Resources.Load("Sounds/start0-119774__sndartist17__motorcycle-start-engine", typeof(AudioClip));
         break;
      }

      fCarEnginePitchMax = fCarEnginePitchMin + 1.0f;
   }

   public static void onCarEngine(float ratio_)
   {
      ratio_ = Mathf.Abs(ratio_);

      float lPitch = fCarEnginePitchMin + ratio_*(fCarEnginePitchMax - fCarEnginePitchMin);
      float lVolume;
      {
         lVolume = fCarEngineVolume;
         lVolume += fEngineRevVolumeFactor*fEngineRevValue;
         lVolume *= Profile.fVolumeSound;
         if(lVolume > 1f)
         {
            lVolume = 1f;
         }
         if(lVolume < 0f)
         {
            lVolume = 0f;
         }
      }

      {
         lPitch += fEngineRevPitchFactor*fEngineRevValue;
         if(lPitch < 0f)
         {
            lPitch = 0f;
         }
      }

      if(!mCarEngine.mSource.isPlaying && !bForceSoundEffectsOff)
      {
         playEffect(mCarEngine, lPitch, 0f, false);
      }

      mCarEngine.mSource.pitch = lPitch;
      mCarEngine.mSource.volume = lVolume;
   }

   public static void onCarEngineRev(float ratio_)
   {
      if(bForceSoundEffectsOff)
      {
         return;
      }

      if(bEngineRevving)
      {
         return;
      }

      fEngineRevAngle = 0;
      bEngineRevving = true;
   }

   public void FixedUpdate()
   {
      if(bEngineRevving)
      {
         fEngineRevValue = Mathf.Sin(fEngineRevAngle);
         fEngineRevAngle += fEngineRevAngleStep;

         if(fEngineRevAngle > Mathf.PI)
         {
            bEngineRevving = false;
         }
      }
      else
      {

         fEngineRevValue = 0;
      }

      // manage groups
      if(mCarEngine.nFrames > 0)
      {
         mCarEngine.nFrames--;
      }

      if(mCarImpactSoft.nFrames > 0)
      {
         mCarImpactSoft.nFrames--;
      }

      if(mCarImpactHard.nFrames > 0)
      {
         mCarImpactHard.nFrames--;
      }

      if(mAmbiance.nFrames > 0)
      {
         mAmbiance.nFrames--;
      }

      // manage music volume fading
      if(nFadeMusicFrameCounter > 0)
      {
         float lInterval = (float)(nFadeMusicFramesMax - nFadeMusicFrameCounter)/(float)nFadeMusicFramesMax;

         // 1 if fade in, -1 if fade out
         if(fFadeMusicDirection == 1)
         {
            mAudioSourceMusic.volume = fFadeMusicVolumeInitial*lInterval;
            nFadeMusicFrameCounter--;
         }
         else
         {
            mAudioSourceMusic.volume = fFadeMusicVolumeInitial*(1.0f - lInterval);
            nFadeMusicFrameCounter--;
            if(nFadeMusicFrameCounter == 0)
            {
               stopMusicImmediate();
            }
         }
      }
   }
}
