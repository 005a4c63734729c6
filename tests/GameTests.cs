/*
 * xUnit makes a new GameTests for each test. Its constructor resets the engine's static state and
 * sends console output to a StringWriter, so ads, opened URLs and logs are checked as text.
 * Parallel runs are off because Engine, PlayerPrefs, Time and Social are static and shared. Press
 * clicks and runs a frame; StartLevel opens a level in a mode and starts it; CompleteLevel also
 * signs in and finishes the level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds its scenes through the host and presses what a player presses.
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        Engine.Reset();
        Console.SetOut(output);
    }

    /// <summary>
    /// Find sees only objects active in the hierarchy, so this is false for an object that is
    /// missing, inactive or under an inactive parent.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    static bool Playing(string name) => GameObject.Find(name).GetComponent<AudioSource>().isPlaying;

    static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>
    /// The frame after the click lets a scene load queued by the handler take place. Tests that
    /// call Host.Click alone check the state before that frame.
    /// </summary>
    static void Press(string handler, params object[] args)
    {
        Host.Click(handler, args);
        Engine.Frame();
    }

    static void StartLevel(int mode, string level)
    {
        PlayerPrefs.SetInt("SelectedMode", mode);
        Host.Open(level);
        Press("GameplayScript.StartButtonClicked");
    }

    // Signs in on the main menu, then plays the level to its end and waits out the 2 s delay.
    static void CompleteLevel(int mode, string level)
    {
        Host.Open("MainMenu");
        StartLevel(mode, level);
        Press("GameplayScript.ShowAdGameComplete");
        Host.Wait(2.1f);
    }

    [Fact]
    public void MainMenuOpensWithBannerMusicAndSignIn()
    {
        Host.Open("MainMenu");
        Assert.Contains("Ad: banner top left", output.ToString());
        Assert.True(Playing("MainMenuSound"));
        var signedIn = false;
        // The callback gets true only because opening MainMenu made a signed-in platform active;
        // with Social.Active null this call would throw.
        Social.ReportScore(1, GPGSIds.leaderboard_score, success => signedIn = success);
        Assert.True(signedIn);
    }

    [Fact]
    public void RatePromptShowsOnEveryThirdStartUntilRated()
    {
        var shown = new List<bool>();
        // PlayerPrefs survive each Open, so the nine opens count as nine starts. The prompt shows
        // on the 3rd and 6th starts. Later on the 3rd only hides it, and Like on the 6th stores
        // AlreadyRated, so the 9th shows nothing.
        for (var start = 1; start <= 9; start++)
        {
            Host.Open("MainMenu");
            shown.Add(Shown("RateUsDialog"));
            if (start == 3)
            {
                Press("MainMenuScriptNew.LaterButtonClicked");
                Assert.False(Shown("RateUsDialog"));
            }
            if (start == 6)
                Press("MainMenuScriptNew.LikeButtonClicked");
        }
        Assert.Equal(new[] { false, false, true, false, false, true, false, false, false }, shown);
        Assert.Equal(1, PlayerPrefs.GetInt("AlreadyRated"));
        Assert.Contains("Open URL https://play.google.com/store/apps/details?id=com.examplestudio.stunts.car.driving", output.ToString());
    }

    [Fact]
    public void PlayShowsAnAdAndLoadsModeSelection()
    {
        Host.Open("MainMenu");
        // Click without a frame: the handler has queued the load and shown the loading panel.
        // ModeSelection loads on the next Engine.Frame.
        Host.Click("MainMenuScriptNew.PlayButtonClicked");
        Assert.Contains("Ad: interstitial", output.ToString());
        Assert.Contains("Ad: banner hidden", output.ToString());
        Assert.True(Shown("Loading"));
        Engine.Frame();
        Assert.Equal("ModeSelection", Application.loadedLevelName);
    }

    [Fact]
    public void ExitDialogOpensClosesAndQuits()
    {
        Host.Open("MainMenu");
        // Engine.Frame clears keysDown at its end, so Escape counts as pressed for exactly this
        // one frame.
        Input.keysDown.Add(KeyCode.Escape);
        Engine.Frame();
        Assert.True(Shown("ExitDialog"));
        Press("MainMenuScriptNew.ExitNoButtonClicked");
        Assert.False(Shown("ExitDialog"));
        Press("MainMenuScriptNew.QuitButtonClicked");
        Assert.True(Shown("ExitDialog"));
        Press("MainMenuScriptNew.ExitYesButtonClicked");
        Assert.Contains("Ad: Unity Ads video", output.ToString());
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void StoreLinksOpenTheirPages()
    {
        Host.Open("MainMenu");
        Press("MainMenuScriptNew.NewGameButtonClicked");
        Press("MainMenuScriptNew.MoreAppsButtonClicked");
        Assert.Contains("Open URL https://play.google.com/store/apps/details?id=com.examplestudio.monstertruck.race", output.ToString());
        Assert.Contains("Open URL https://play.google.com/store/apps/developer?id=Example+Studio", output.ToString());
    }

    /// <summary>
    /// The back button's expected 0 is also what GetInt returns when SelectedMode was never set, so
    /// that row cannot show whether the handler writes it.
    /// </summary>
    [Theory]
    [InlineData("cityStuntMode", 1, "BusSelection")]
    [InlineData("StuntMode", 2, "LevelSelection")]
    [InlineData("AcrobatMode", 3, "LevelSelectionAcrobat")]
    [InlineData("backbuttonclicked", 0, "MainMenu")]
    public void ModeSelectionStoresTheModeAndOpensItsScene(string handler, int mode, string scene)
    {
        Host.Open("ModeSelection");
        Press("ModeSelectionScript." + handler);
        Assert.Equal(mode, PlayerPrefs.GetInt("SelectedMode"));
        Assert.Equal(scene, Application.loadedLevelName);
    }

    [Theory]
    [InlineData("LevelSelection", "LevelSelectionScript", "totalLevels", "CurrentLevel")]
    [InlineData("LevelSelectionAcrobat", "LevelSelectionAcrobatScript", "totalLevelsAcrobat", "CurrentLevelAcrobat")]
    public void LevelSelectionOpensTheUnlockedLevels(string scene, string script, string totalKey, string currentKey)
    {
        // With 3 levels unlocked, buttons 1 to 3 are interactable with their Lock child hidden,
        // button 4 stays locked, and the current level starts at 3.
        PlayerPrefs.SetInt(totalKey, 3);
        Host.Open(scene);
        var third = GameObject.Find("LevelButton3");
        var fourth = GameObject.Find("LevelButton4");
        Assert.True(third.GetComponent<Button>().interactable && !third.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(fourth.GetComponent<Button>().interactable || !fourth.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt(currentKey));
        Press(script + ".LevelButtonClicked", 2);
        Assert.Equal(2, PlayerPrefs.GetInt(currentKey));
        // The load is delayed: the scene is unchanged after 0.06 s, and BusSelection is loaded by
        // 0.16 s.
        Host.Wait(0.06f);
        Assert.Equal(scene, Application.loadedLevelName);
        Host.Wait(0.1f);
        Assert.Equal("BusSelection", Application.loadedLevelName);
        Host.Open(scene);
        Press(script + ".BackButtonClicked");
        Assert.Contains("Ad: Unity Ads", output.ToString());
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void LevelStartShowsNitroInCityModeAndStartUnfreezes(int mode, bool nitro)
    {
        // Mode 1 shows the nitro button and hides the nitro bar, and mode 2 does the reverse. The
        // level waits frozen at timeScale 0 until Start is pressed.
        PlayerPrefs.SetInt("SelectedMode", mode);
        Host.Open("Level1");
        Assert.Equal(nitro, Shown("NitroButton"));
        Assert.Equal(!nitro, Shown("nitrobar"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Shown("LeftButton"));
        Press("GameplayScript.StartButtonClicked");
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameplayScript.isGameStarted);
        Assert.True(Shown("LeftButton") && Shown("RightButton") && !Shown("Steering"));
    }

    [Fact]
    public void TimerCountsDownAndFailsTheLevelWhenTimeRunsOut()
    {
        StartLevel(2, "Level1");
        Host.Wait(0.5f);
        // LevelTime is 60. After 0.5 s the text reads 0 : 59, after 54.7 s it reads 0 : 05, and by
        // 60.2 s the fail dialog is up with its sound playing.
        Assert.Equal("0 : 59", TextOf("TimeText"));
        Host.Wait(54.2f);
        Assert.Equal("0 : 05", TextOf("TimeText"));
        Assert.False(Shown("GameFailDialog"));
        Host.Wait(5.5f);
        Assert.True(Shown("GameFailDialog") && Playing("LevelFailsound"));
        Assert.False(Playing("GPSound") || Shown("LeftButton"));
    }

    [Fact]
    public void LevelCompletedInTheLastSecondsDoesNotFailDuringTheDelay()
    {
        Host.Open("MainMenu");
        StartLevel(2, "Level1");
        // Completing at about 59 s with the 2.1 s delay runs past the 60 s limit, and the level
        // must still not fail.
        Host.Wait(59f);
        Press("GameplayScript.ShowAdGameComplete");
        Host.Wait(2.1f);
        Assert.True(Shown("GameCompleteDialog") && !Shown("GameFailDialog"));
        Assert.False(Playing("LevelFailsound"));
    }

    [Theory]
    [InlineData(2, "Level", "totalLevels", "CurrentLevel", 3, 4)]
    [InlineData(3, "LevelAcrobat", "totalLevelsAcrobat", "CurrentLevelAcrobat", 3, 4)]
    [InlineData(2, "Level", "totalLevels", "CurrentLevel", 2, 3)]
    public void LevelCompletePaysUnlocksAndPostsTheScore(int mode, string level, string totalKey, string currentKey, int current, int unlocked)
    {
        PlayerPrefs.SetInt(totalKey, 3);
        PlayerPrefs.SetInt(currentKey, current);
        PlayerPrefs.SetInt("UserCash", 100);
        Host.Open("MainMenu");
        StartLevel(mode, level + current);
        Press("GameplayScript.ShowAdGameComplete");
        // Together with the next wait this brackets the delay before the complete screen: hidden
        // after 1.9 s, shown after 2.1 s.
        Host.Wait(1.9f);
        Assert.False(Shown("GameCompleteDialog"));
        Host.Wait(0.2f);
        Assert.True(Shown("GameCompleteDialog") && Playing("LevelCompleteSound"));
        // The reward is 200 × the level number. For level 3 the text is 600 and UserCash goes from
        // 100 to 700. The total becomes one past the completed level, which for level 2 equals the
        // 3 already stored.
        Assert.Equal((200 * current).ToString(), TextOf("RewardText"));
        Assert.Equal(100 + 200 * current, PlayerPrefs.GetInt("UserCash"));
        Assert.Equal(unlocked, PlayerPrefs.GetInt(totalKey));
        Host.Open("MainMenu");
        Press("MainMenuScriptNew.ShowLeaderboard");
        // The leaderboard's best score matches the cash after payment, for example 700 for level
        // 3.
        Assert.Contains("best score " + (100 + 200 * current), output.ToString());
    }

    [Fact]
    public void ControlsChosenInThePauseMenuAreKeptForTheNextLevel()
    {
        StartLevel(2, "Level1");
        Press("GameplayScript.pausebuttonclicked");
        Press("PauseMenuScript.SteeringOptionClicked");
        Assert.True(Shown("SteeringTick") && !Shown("ButtonsTick"));
        Assert.True(Shown("Steering") && !Shown("LeftButton") && !Shown("RightButton"));
        // A new scene with new objects, so the steering choice can only carry over through
        // PlayerPrefs.
        StartLevel(2, "Level2");
        Assert.True(Shown("Steering") && !Shown("LeftButton"));
        Press("GameplayScript.pausebuttonclicked");
        Assert.True(Shown("SteeringTick") && !Shown("ButtonsTick"));
        Press("PauseMenuScript.ButtonsOptionClicked");
        Assert.Equal(2, PlayerPrefs.GetInt("Controls"));
        Assert.True(Shown("LeftButton") && Shown("RightButton") && !Shown("Steering"));
    }

    [Fact]
    public void NitroSpeedsTheVehicleUpWhileHeld()
    {
        StartLevel(1, "Level1");
        var vehicle = GameObject.Find("Vehicle").GetComponent<Rigidbody>();
        Press("GameplayScript.NitroButtonClickedDown");
        Assert.True(Playing("NitroSound"));
        // At the default nitroForce of 10, AddForce adds 10 × 0.02 = 0.2 to the speed each frame,
        // about 10 after one second. Nothing slows the vehicle, so the speed stays exactly the
        // same after release.
        Host.Wait(1);
        var speed = vehicle.velocity.magnitude;
        Assert.True(speed > 5);
        Press("GameplayScript.NitroButtonClickedUp");
        Host.Wait(1);
        Assert.False(Playing("NitroSound"));
        Assert.Equal(speed, vehicle.velocity.magnitude);
    }

    [Fact]
    public void PauseFreezesAndResumeRestartAndHomeWork()
    {
        Host.Open("MainMenu");
        StartLevel(2, "Level4");
        Press("GameplayScript.pausebuttonclicked");
        // The pause menu is opened first. PauseButtonClicked then freezes time and sets the static
        // isGamePaused.
        Press("PauseMenuScript.PauseButtonClicked");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PauseDialog") && PauseMenuScript.isGamePaused);
        Press("PauseMenuScript.ResumeButtonClicked");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PauseDialog") || PauseMenuScript.isGamePaused);
        Press("PauseMenuScript.RestartButtonClicked");
        Assert.Equal("Level4", Application.loadedLevelName);
        Assert.False(GameplayScript.isGameStarted);
        Press("PauseMenuScript.HomeButtonClicked");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PromoLinkOpensItsPageAndTheCrossHidesIt()
    {
        Host.Open("Level1");
        Press("GameplayScript.EnjoyableLink");
        Assert.Contains("Open URL https://play.google.com/store/apps/details?id=com.example.racinggame", output.ToString());
        Assert.False(Shown("PromoButton"));
        Host.Open("Level1");
        Press("GameplayScript.Crossbtn");
        Assert.False(Shown("PromoButton"));
    }

    [Fact]
    public void FirstLevelCompleteReportsTheAchievementAndPaysTheBonus()
    {
        PlayerPrefs.SetInt("CurrentLevel", 1);
        CompleteLevel(2, "Level1");
        // 1200 is the 200 level reward on a starting cash of 0, plus 1000 more.
        // NoBonusWhenTheAchievementCannotBeReported gets only the 200.
        Assert.Equal(1200, PlayerPrefs.GetInt("UserCash"));
        Assert.Contains("Ad: interstitial", output.ToString());
        Host.Open("MainMenu");
        Press("MainMenuScriptNew.ShowAchievement");
        Assert.Contains("Achievements unlocked: " + GPGSIds.achievement_level_1, output.ToString());
    }

    [Fact]
    public void NoBonusWhenTheAchievementCannotBeReported()
    {
        PlayerPrefs.SetInt("CurrentLevel", 1);
        // A new signed-out platform, made active without visiting MainMenu, so reports reach it
        // but their callbacks get false.
        Social.Active = PlayGamesPlatform.Instance;
        StartLevel(2, "Level1");
        Press("GameplayScript.ShowAdGameComplete");
        Host.Wait(2.1f);
        Assert.Equal(200, PlayerPrefs.GetInt("UserCash"));
        Assert.Contains("1st achievement Failed", output.ToString());
    }

    [Theory]
    [InlineData(2, "CurrentLevel", 4, "Level5")]
    [InlineData(2, "CurrentLevel", 15, "MainMenu")]
    [InlineData(3, "CurrentLevelAcrobat", 9, "LevelAcrobat10")]
    [InlineData(3, "CurrentLevelAcrobat", 10, "MainMenu")]
    public void NextOpensTheModesNextLevelOrTheMainMenuAfterTheLast(int mode, string currentKey, int current, string next)
    {
        PlayerPrefs.SetInt(currentKey, current);
        // The scene opened is just Level, which Build treats as a gameplay level; the stored
        // current level decides which level counts as played. After level 15 in stunt mode and
        // level 10 in acrobat mode, Next goes to MainMenu, and the current level still rises by
        // one.
        CompleteLevel(mode, "Level");
        Press("GameCompleteScript.NextButtonClicked");
        Assert.Equal(next, Application.loadedLevelName);
        Assert.Equal(current + 1, PlayerPrefs.GetInt(currentKey));
    }

    [Fact]
    public void HomeOnTheCompleteScreenOpensTheMainMenu()
    {
        CompleteLevel(2, "Level1");
        Host.Click("GameCompleteScript.HomeButtonClicked");
        Assert.True(Shown("Loading"));
        Engine.Frame();
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
