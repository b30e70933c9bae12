using System;
using UnityEngine;
using Xunit;

/// <summary>A run from scene 1 with the tutorials seen: its checkpoint, best marker and brakes, and quitting it.</summary>
public class RunTests
{
    static UIManager ui { get { return UIManager.pThis; } }

    static bool shown(Component module_)
    {
        return KitAnimationTransitions.isShown(module_.gameObject);
    }

    /// <summary>Steps frames until done_ holds, for at most seconds_ of game time.</summary>
    static void runUntil(Func<bool> done_, float seconds_)
    {
        for (float t = Time.time + seconds_; !done_() && Time.time < t; )
            StandIn.step();
        Assert.True(done_(), "not reached in " + seconds_ + " s");
    }

    /// <summary>The first start with the pedals and upgrades tutorials then flagged as seen.</summary>
    static void startRunTutorialsSeen()
    {
        Start.fresh();
        Scenes.loadScene1();
        StandIn.step();
        Profile.nTutorialShownPedals = 1;
        Profile.nTutorialShownUpgrades = 1;
    }

    static float speed()
    {
        return CarManager.pCarLoaded.getCurrentSpeed();
    }

    [Fact]
    public void DrivingPastTheBestAndTheFirstCheckpointShowsTheBannerPaysCoinsRefuelsAndTheBrakesSlowTheCar()
    {
        startRunTutorialsSeen();
        // A full fuel upgrade, so car 0 gets to track 0's first checkpoint; car 0's cup and an earlier best,
        // so the best marker stands before it.
        for (int i = 0; i < 7; i++)
            Profile.getCarUpgrade(0, CarUpgrade.pIndexFuel).upgrade();
        Profile.mItemLevel[0].setCup(0);
        Profile.mItemLevel[0].setBest(30);
        Profile.mItemLevel[0].setBestDiscIndex(25);
        // The levels' Play leads here.
        ui.finishedShowOffersBeforeGameplay();
        Input.setKey(KeyCode.W, true);

        runUntil(() => shown(ui.moduleHUD.newBestContainer), 10f);
        runUntil(() => Score.getEarnedInRun() > 0, 10f);
        Assert.Equal(KitUtil.getNumberFormatted(Score.getEarnedInRun()), ui.moduleHUD.earnedCoinsInRunText.text);
        float fuel = Score.getFuel();
        StandIn.run(1f);
        Assert.True(Score.getFuel() > fuel);

        Input.setKey(KeyCode.W, false);
        StandIn.run(1f);
        float before = speed();
        StandIn.run(0.5f);
        float coasted = before - speed();
        Input.setKey(KeyCode.S, true);
        before = speed();
        StandIn.run(0.5f);
        Assert.True(before - speed() > coasted);
    }

    [Fact]
    public void QuitFromPauseEndsTheRunOnTheResultWithItsDistanceAndPlayLeadsToTheGarage()
    {
        startRunTutorialsSeen();
        Input.setKey(KeyCode.W, true);
        StandIn.run(3f);
        ui.moduleHUD.onClickPause();
        StandIn.run(1f);
        int distance = Score.getDistance();

        ui.modulePause.onClickQuit();
        runUntil(() => shown(ui.moduleResult), 5f);
        Assert.Equal(Score.DeathMode.Quit, Score.getDeathMode());
        Assert.True(distance > 0);
        runUntil(() => ui.moduleResult.reached.text == Util.getDistanceFormatted(distance), 10f);

        ui.modulePlay.onClick();
        StandIn.run(1f);
        Assert.Equal(UILocation.Garage, ui.getLocation());
    }
}
