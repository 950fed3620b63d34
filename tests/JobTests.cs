/*
 * Plays the game through Host with typed commands ("click" on a named object, "wait" a number of
 * seconds, "drive" to a position) and checks the scene index, UI texts, saved PlayerPrefs values
 * and the log that adstest keeps of ad calls. The constructor wipes the saves and the ad log and
 * starts Host again, so each test begins at the menu with nothing saved. Tests share static state
 * (PlayerPrefs, the adstest fields, Time.timeScale, the active scene), which is why the assembly
 * attribute turns off parallel runs. Helpers build on each other: StartLevel goes from the menu
 * into a level, and DeliverTwo and FinishLastMission then play its missions in order.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job of the game played as the example plays it: typed commands from the menu on.
public class JobTests
{
    /// <summary>
    /// Resets everything a test can leave behind. The reset has to come before Host.Start, because
    /// the menu reads the saves and calls the ad stub while starting.
    /// </summary>
    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        adstest.calls.Clear();
        adstest.rewardedResult = ShowResult.Finished;
        Host.Start();
    }

    /// <summary>
    /// Runs the commands one after another, each to completion, in the order given.
    /// </summary>
    static void Play(params string[] commands) => Array.ForEach(commands, Host.Run);
    /// <summary>
    /// Build index of the active scene. The tests use 0 for the menu, 1 for the level list, 2 for
    /// bus selection, and 3 and up for the levels.
    /// </summary>
    static int Scene => SceneManager.GetActiveScene().buildIndex;
    /// <summary>
    /// GameObject.Find returns only active objects, so a hidden object counts as not shown.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// Assumes the object is shown; an absent one makes the test fail with an exception instead of
    /// a false assertion.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    /// <summary>
    /// Level 0 is always open because "levels" defaults to 1 here.
    /// </summary>
    static void ToBusSelection() => Play("click Playbutton", "click Load_selected 0", "click Select_current_level");

    /// <summary>
    /// Goes through the whole menu flow into the level at the given list index; the level loads
    /// into scene level + 3.
    /// </summary>
    static void StartLevel(int level = 0)
    {
        // Unlocks the level without ever lowering saved progress: level 0 with nothing saved gives
        // max(1, 1) = 1, and level 4 with 9 saved keeps 9.
        PlayerPrefs.SetInt("levels", Math.Max(level + 1, PlayerPrefs.GetInt("levels", 1)));
        // The closing 0.1 s wait lets the level scene run its first frames before the test looks
        // at it.
        Play("click Playbutton", $"click Load_selected {level}", "click Select_current_level", "click SelectButton", "wait 0.1");
    }

    // Picks up and drops off the first two missions' passengers.
    static void DeliverTwo() => Play("drive 0 0 100 0", "wait 10", "drive 0 0 200", "wait 10", "drive 0 0 300", "wait 10", "drive 0 0 400", "wait 10");

    // The last pick-up finds no free seat, so its stop ends empty and the drop-off ends the level.
    static void FinishLastMission() => Play("drive 0 0 500", "wait 4", "drive 0 0 600", "wait 5");

    /// <summary>
    /// Steps the game 0.05 s at a time, for at most 5000 steps (250 game seconds), until the
    /// condition holds. It returns quietly at the cap, so the caller's own assertion reports the
    /// failure.
    /// </summary>
    static void WaitFor(Func<bool> done)
    {
        for (int frame = 0; frame < 5000 && !done(); frame++) Host.Run("wait 0.05");
    }

    [Fact]
    public void Menu_SetsTimeRunningAndTheAdsUp()
    {
        // The constructor has already started Host once, so the log is cleared and time is stopped
        // first; what the test sees then comes only from this second start.
        adstest.calls.Clear();
        Time.timeScale = 0;
        Host.Start();
        Assert.Equal(1f, Time.timeScale);
        // Starting the menu sets up eight ad calls, with the video network's set-up first.
        Assert.Equal(8, adstest.calls.Count);
        Assert.Equal("Initunity_videoAd", adstest.calls[0]);
    }

    [Fact]
    public void Menu_PlayOpensTheLevelList()
    {
        Play("click Playbutton");
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void Menu_MoreAppsAndRateUsOpenTheStore()
    {
        // Host writes each opened address to the console, so the test captures console output to
        // see both store links.
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Play("click MoreAppsLink", "click Button_Rateus");
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Sample+Studio", output.ToString());
        Assert.Contains("OpenURL market://details?id=com.example.bus.driving.simulator", output.ToString());
    }

    [Fact]
    public void Menu_QuitEndsTheProgram()
    {
        Play("click Onyesclick");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LevelList_UnlocksSavedLevelsAndShowsTheirSeconds()
    {
        // A saved value of 3 opens the first three levels, so lock 3 is hidden and lock 4 is still
        // shown.
        PlayerPrefs.SetInt("levels", 3);
        Play("click Playbutton");
        Assert.False(Shown("Lock3"));
        Assert.True(Shown("Lock4"));
        Assert.Equal("400", Text("LevelTime1"));
        Assert.Equal("160", Text("LevelTime10"));
        // After the tenth level is won, "levels" is 11, one more than there are locks.
        PlayerPrefs.SetInt("levels", 11);
        // Going back and opening the list again makes it rebuild from the new saved value.
        Play("click Load_back_button", "click Playbutton");
        Assert.False(Shown("Lock10"));
        Assert.Equal("160", Text("LevelTime10"));
    }

    [Fact]
    public void LevelList_SelectingAnUnlockedLevelOpensBusSelection()
    {
        PlayerPrefs.SetInt("levels", 2);
        PlayerPrefs.SetInt("FTG", 1);
        // With two levels open, index 2 is locked and the list stays on scene 1.
        Play("click Playbutton", "click Load_selected 2", "click Select_current_level");
        Assert.Equal(1, Scene);
        Play("click Load_selected 1", "click Select_current_level");
        // Index 1 opens bus selection and is saved as SelectedLevel 2.
        Assert.Equal(2, Scene);
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedLevel"));
        // FTG set to 1 gives exactly one interstitial on the way, and is then reset to 0.
        Assert.Single(adstest.calls, "ShowFaceBookInterstitial");
        Assert.Equal(0, PlayerPrefs.GetInt("FTG"));
    }

    [Fact]
    public void LevelList_OkLoadsLevelPlusTwoAndBackOpensTheMenu()
    {
        Play("click Playbutton", "click Load_back_button");
        Assert.Equal(0, Scene);
        // OK goes straight to a level scene and skips bus selection.
        Play("click Playbutton", "click Load_selected 1", "click Button_OK");
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void BusSelection_LeftAndRightCycleTheBuses()
    {
        ToBusSelection();
        // The wait lets the switch to the next bus finish before its details are read.
        Play("click RightButtonClicked", "wait 3");
        Assert.True(Shown("Bus2"));
        Assert.False(Shown("Bus1"));
        Assert.Equal("5000", Text("Price"));
        Assert.True(Shown("BusLock"));
        // The second bus's spec bar is compared to 0.7 within two decimal places.
        Assert.Equal(0.7f, GameObject.Find("SpecBar2").GetComponent<Image>().fillAmount, 2);
        Play("click LeftButtonClick");
        Assert.True(Shown("Bus1"));
        Assert.Equal("0", Text("Price"));
        Assert.False(Shown("BusLock"));
    }

    [Fact]
    public void BusSelection_BuyingTakesThePriceOrOpensNoCash()
    {
        PlayerPrefs.SetInt("TotalReward", 4999);
        ToBusSelection();
        // 4999 is one short of the 5000 price, so the purchase is refused and the balance stays as
        // it was.
        Play("click RightButtonClicked", "click BuyButton");
        Assert.True(Shown("NoCash"));
        Assert.Equal(4999, PlayerPrefs.GetInt("TotalReward"));
        PlayerPrefs.SetInt("TotalReward", 5500);
        // Going back to the list and returning reloads the cash. 5500 - 5000 leaves 500, and
        // owning the bus at index 1 is saved as Car1 = 1.
        Play("click BackButton", "click Select_current_level", "click RightButtonClicked", "click BuyButton");
        Assert.Equal(1, PlayerPrefs.GetInt("Car1"));
        Assert.Equal("500", Text("Cash"));
        Assert.False(Shown("BusLock"));
        Assert.Equal(2, Scene);
        // The owned bus starts the level even though the cash left is below its price.
        Play("click SelectButton");
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void BusSelection_AWatchedVideoAddsCashAtOnce()
    {
        ToBusSelection();
        // A skipped video pays nothing.
        adstest.rewardedResult = ShowResult.Skipped;
        // The stub hands over its result one frame after the call, so the 0.1 s wait is needed
        // before the cash is checked.
        Play("click WatchVideoEarnCash", "wait 0.1");
        Assert.Equal("0", Text("Cash"));
        adstest.rewardedResult = ShowResult.Finished;
        Play("click WatchVideoEarnCash", "wait 0.1");
        // A finished video adds 1000 to the saved total and to the shown cash.
        Assert.Equal(1000, PlayerPrefs.GetInt("TotalReward"));
        Assert.Equal("1000", Text("Cash"));
    }

    [Fact]
    public void BusSelection_SelectLoadsTheLevelAndBackTheList()
    {
        ToBusSelection();
        Play("click BackButton");
        Assert.Equal(1, Scene);
        Play("click Select_current_level", "click SelectButton");
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void Level_StartsWithTheChosenBusAndTheCountdown()
    {
        StartLevel();
        GameObject bus = GameObject.Find("Bus1");
        Assert.NotNull(bus);
        Assert.False(Shown("Bus2"));
        Assert.Same(bus, Find<RCC_Camera>().playerCar);
        Assert.Same(bus, Find<bl_MiniMap>().m_Target);
        Assert.Same(bus.transform, AIContoller.manager.player);
        Assert.Same(bus.GetComponent<RCC_CarControllerV3>(), Find<RCC_DashboardInputs>().currentCarController);
        // Level 0 starts with the same 400 seconds shown for it in the level list, and the timer
        // drops one per second.
        Assert.Equal("400", Text("TimerText"));
        Play("wait 2");
        Assert.Equal("398", Text("TimerText"));
    }

    [Fact]
    public void Level_PauseFreezesTimeUntilResume()
    {
        StartLevel();
        // Five seconds pass while paused, but the level timer stays at 400.
        Play("click PauseGame", "wait 5");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("PauseDialoge"));
        Assert.False(Shown("GameControls"));
        Assert.False(GameObject.Find("PauseButton").GetComponent<Button>().interactable);
        Assert.Equal("400", Text("TimerText"));
        Play("click ResumeGame");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("PauseDialoge"));
        Assert.True(Shown("GameControls"));
    }

    [Fact]
    public void Level_StoppingOnThePickUpBoardsTwoPassengers()
    {
        StartLevel();
        parking bus = Find<parking>();
        // Parking is not registered by the drive itself, only on the next game step.
        Play("drive 0 0 100 90", "wait 1", "drive 0 0 99 0");
        Assert.False(bus.parked);
        Play("wait 0.1");
        Assert.True(bus.parked);
        Assert.Equal(1f, bus.GetComponent<Animation>()["door"].speed);
        Assert.True(Find<RCC_Camera>().outsideView);
        Play("wait 10");
        Assert.NotNull(GameObject.Find("Seat1").transform.GetChild(0).GetComponent<Workers>());
        Assert.NotNull(GameObject.Find("Seat2").transform.GetChild(0).GetComponent<Workers>());
        // Boarding takes seats from the front of the list, so the first two seats are filled and
        // the last two stay free.
        Assert.Equal(new[] { "Seat3", "Seat4" }, bus.seatPosition.Select(s => s.gameObject.name));
        Assert.False(bus.parked);
        Assert.False(bus.GetComponent<Rigidbody>().isKinematic);
        Assert.True(Shown("Drop1"));
        // The passenger countdown is read as a range because some seconds have already run during
        // boarding.
        Assert.InRange(int.Parse(Text("PTimer")), 55, 59);
    }

    [Fact]
    public void Level_DroppingOffInTimePays250()
    {
        StartLevel();
        Play("drive 0 0 100 0", "wait 10", "drive 0 0 200", "wait 10");
        Assert.Equal("250", Text("gamePlayCash"));
        // Both passengers leave their seats and stand at or beyond the drop-off at z 200.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Workers>().Count(w => w.transform.parent == null && w.transform.position.z >= 200));
        Assert.False(Shown("Drop1"));
        Assert.True(Shown("Pick2"));
        // Delivered passengers are off the timer, so letting it run to "00" costs nothing.
        Play("wait 60");
        Assert.Equal("00", Text("PTimer"));
        Assert.Equal("250", Text("gamePlayCash"));
    }

    [Fact]
    public void Level_MissingTheDropOffLosesThePassengers()
    {
        StartLevel();
        Play("drive 0 0 100 0", "wait 10");
        // The bus stays put after the pick-up until the missed-passenger message appears.
        WaitFor(() => Shown("passangerMissed"));
        Assert.True(Shown("passangerMissed"));
        // The missed passengers are taken out of their seats, and the next pick-up is shown
        // anyway.
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Workers>(), w => w.transform.parent?.name == "Seat1");
        Assert.True(Shown("Pick2"));
        Play("wait 0.1");
        Assert.True(GameObject.Find("Chassis").transform.localEulerAngles.y > 0);
        Play("wait 2");
        Assert.False(Shown("passangerMissed"));
        Assert.Equal("", Text("gamePlayCash"));
    }

    [Fact]
    public void Level_WithoutTwoFreeSeatsTheStopEndsAfterThreeSeconds()
    {
        StartLevel();
        DeliverTwo();
        // After two missions all four seats are used, so the third stop boards nobody, and at 2.9
        // s the bus is still held.
        Play("drive 0 0 500", "wait 2.9");
        Assert.True(Find<parking>().parked);
        Assert.Empty(Find<parking>().seatPosition);
        Assert.Equal(6f, GameObject.Find("Pick3").transform.GetChild(1).position.x);
        // By 3.1 s the stop has ended and the drop-off marker is shown.
        Play("wait 0.2");
        Assert.False(Find<parking>().parked);
        Assert.True(Shown("Drop3"));
    }

    [Fact]
    public void Level_TheLastMissionEndsTheLevelWithItsCash()
    {
        PlayerPrefs.SetInt("TotalReward", 100);
        StartLevel();
        DeliverTwo();
        FinishLastMission();
        Assert.True(Shown("GameOverDialoge"));
        Assert.Matches("^[0-9]+ Sec$", Text("TimeGameOver"));
        // The level pays 750, and that is added to the 100 already saved, giving 850. Winning
        // level 0 raises "levels" from 1 to 2.
        Assert.Equal("750", Text("ScoreGameOver"));
        Assert.Equal(850, PlayerPrefs.GetInt("TotalReward"));
        Assert.Equal(2, PlayerPrefs.GetInt("levels"));
        Assert.True(Shown("Nextbutton"));
    }

    [Fact]
    public void Level_AMissedDropOffEndsAsFailedShowingTheSavedTotal()
    {
        PlayerPrefs.SetInt("TotalReward", 100);
        StartLevel();
        DeliverTwo();
        // The bus never reaches the drop-off at z 600, so the last mission is missed.
        Play("drive 0 0 500", "wait 4");
        WaitFor(() => Shown("GameOverDialoge"));
        // A failed level shows the saved total (100) rather than any cash from the level, and
        // leaves "levels" at 1.
        Assert.Equal("100", Text("ScoreGameOver"));
        Assert.NotNull(GameObject.Find("GameOverImage").GetComponent<Image>().sprite);
        Assert.False(Shown("Nextbutton"));
        Assert.Equal(1, PlayerPrefs.GetInt("levels"));
    }

    [Fact]
    public void Level_WinningAnEarlierLevelKeepsLevelsAndHidesNextFromSceneSeven()
    {
        PlayerPrefs.SetInt("levels", 9);
        // List index 4 loads scene 7.
        StartLevel(4);
        Assert.Equal(7, Scene);
        DeliverTwo();
        FinishLastMission();
        Assert.True(Shown("GameOverDialoge"));
        // Winning a level below the saved progress leaves "levels" at 9.
        Assert.Equal(9, PlayerPrefs.GetInt("levels"));
        Assert.False(Shown("Nextbutton"));
    }

    [Fact]
    public void Level_TheCountdownRunningOutFailsTheLevel()
    {
        StartLevel();
        // After 399 s the level is still running; the game over comes at the 400th second.
        Play("wait 399");
        Assert.False(Shown("GameOverDialoge"));
        Play("wait 1");
        Assert.True(Shown("GameOverDialoge"));
        Assert.Equal("400 Sec", Text("TimeGameOver"));
        Assert.False(Shown("Nextbutton"));
    }

    [Fact]
    public void Level_FallingOffTheRoadFailsTheLevel()
    {
        StartLevel();
        // Dropping to y -7 ends the level at once and takes control from the bus.
        Play("drive 0 -7 0");
        Assert.True(Shown("GameOverDialoge"));
        Assert.False(Find<RCC_CarControllerV3>().canControl);
        Play("drive 0 0 100");
        // A later drive leaves the bus where it fell.
        Assert.Equal(-7f, GameObject.Find("Bus1").transform.position.y);
    }

    [Fact]
    public void Level_TheDashboardShowsKilometresDriven()
    {
        StartLevel();
        // The three drives cover 750 + 750 + 40 = 1540 m, which is shown as "1.5 km".
        Play("drive 0 0 750", "drive 0 0 1500", "drive 0 0 1540");
        Assert.Equal("1.5 km", Text("Dashboard"));
    }

    [Fact]
    public void Level_PassengerCountdownSkipsThePausedTime()
    {
        StartLevel();
        Play("drive 0 0 100 0", "wait 10");
        int before = int.Parse(Text("PTimer"));
        Play("click PauseGame", "wait 30", "click ResumeGame");
        // Thirty paused seconds barely move the passenger countdown; one second is allowed for the
        // steps around the pause.
        Assert.InRange(int.Parse(Text("PTimer")), before - 1, before);
    }

    [Fact]
    public void Level_RestartNextAndMainMenuLeaveTheLevel()
    {
        StartLevel();
        // Restarting from the pause menu loads the level again, with the full 400 seconds.
        Play("wait 5", "click PauseGame", "click RestartGame", "wait 0.1");
        Assert.Equal(3, Scene);
        Assert.Equal("400", Text("TimerText"));
        Play("click NextButton");
        Assert.Equal(1, Scene);
        // Leaving with Next sets FTG to 1 and counts one rate-us prompt.
        Assert.Equal(1, PlayerPrefs.GetInt("FTG"));
        Assert.Equal(1, PlayerPrefs.GetInt("RateUsCount"));
        Play("click Select_current_level", "click SelectButton", "click MainMenuButton");
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void Level_GameOversAlternateInterstitialAndVideo()
    {
        StartLevel();
        // The log is cleared after StartLevel so that only the ads shown at the two game overs are
        // counted.
        adstest.calls.Clear();
        Play("drive 0 -7 0", "click RestartGame", "wait 0.1", "drive 0 -7 0");
        // The first game over shows the video ad; the one after the restart hides the banner and
        // shows the interstitial.
        Assert.Equal(new[] { "Show_unity_videoAd", "HideFacebookBanner", "ShowFaceBookInterstitial" }, adstest.calls);
    }
}
