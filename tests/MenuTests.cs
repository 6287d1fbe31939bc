/*
 * Checks the menu screens by playing them as a user would. Each test starts a fresh run, opens
 * MainMenu, clicks buttons by the texture they were drawn with and runs frames. It then reads
 * drawn rects, LevelState, PlayerPrefs, QualitySettings, AudioListener and Engine.log. OpenGrid
 * goes through OpenMenu, so every grid test first passes the Play button and a difficulty button.
 * The sixty frames after most clicks let a sliding menu come to rest before the next click or
 * assertion.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>Opens the main menu, then the menu behind the named button.</summary>
    private static void OpenMenu(string button)
    {
        Host.Open("MainMenu", 60);
        Host.ClickOn(button);
        Host.Frames(60);
    }

    /// <summary>Opens the level grid through Play and the named difficulty button.</summary>
    private static void OpenGrid(string difficultyButton)
    {
        OpenMenu("playButton");
        Host.ClickOn(difficultyButton);
        Host.Frames(60);
    }

    [Fact]
    public void TheMainMenuSlidesUpAndPlayOpensTheDifficultyMenu()
    {
        Host.New();
        Host.Open("MainMenu");
        // One frame in, the Play button is still below its resting y of 360, which is checked
        // after the cancels further down; that gap is what shows the menu sliding up.
        Assert.True(Host.Drawn("playButton").y > 360);
        OpenMenu("playButton");
        // 291 is the Normal button's y once the difficulty menu has had OpenMenu's sixty frames to
        // settle.
        Assert.Equal(291, Host.Drawn("normalButton").y);
    }

    [Fact]
    public void HelpAndFacebookOpenTheirUrlsAndCancelAndEscapeQuit()
    {
        Host.New();
        Host.Open("MainMenu", 60);
        Host.ClickOn("helpButton");
        Host.ClickOn("fbButton");
        Host.ClickOn("cancelButton");
        Input.keysDown.Add(KeyCode.Escape);
        Host.Frames(1);
        // Entry 0 is skipped. The next four must be both urls in click order, then one quit from
        // Cancel and one from Escape on the main menu.
        Assert.Equal(new[] { "url http://examplegamesstudio.example/p/star.html", "url https://www.facebook.com/examplegamesstudio", "quit", "quit" }, Engine.log.GetRange(1, 4));
    }

    [Fact]
    public void NormalOrHardSetsTheModeAndOpensTheGridAndCancelGoesBack()
    {
        Host.New();
        // Set to true first so that choosing Normal has to clear the flag, rather than just leave
        // Host.New's false in place.
        LevelState.isHard = true;
        OpenGrid("normalButton");
        Assert.False(LevelState.isHard);
        // This is the first grid cell. ClickOn on it hits its middle: (427.5 + 67.5, 147.5 + 67.5)
        // = (495, 215).
        Assert.Equal(new Rect(427.5f, 147.5f, 135, 135), Host.Drawn("availableLevelButton"));
        Host.ClickOn("cancelButton");
        Host.Frames(60);
        Host.ClickOn("hardButton");
        Host.Frames(60);
        Assert.True(LevelState.isHard);
        Host.ClickOn("cancelButton");
        Host.Frames(60);
        // The second Cancel leaves the difficulty menu for the main menu. Unlike Cancel on the
        // main menu itself, neither Cancel logs a quit.
        Host.ClickOn("cancelButton");
        Host.Frames(60);
        Assert.Equal(360, Host.Drawn("playButton").y);
        Assert.DoesNotContain("quit", Engine.log);
    }

    [Fact]
    public void AnOpenCellSetsTheNextStageAndLoadsTheLoadingScene()
    {
        Host.New();
        OpenGrid("normalButton");
        Host.ClickOn("availableLevelButton");
        // The cell does not load the stage itself: it hands the name over in NextLevelHolder and
        // loads the LoadLevel scene.
        Assert.Equal("Stage 1", NextLevelHolder.nextLevelname);
        Assert.Equal("LoadLevel", Application.loadedLevelName);
    }

    [Fact]
    public void EachStoredValueShowsItsCellAndStageOneIsOpen()
    {
        Host.New();
        // Stage 1 has no key yet is drawn open, and -1 also reads as open. 0, 1 and 2 read as one,
        // two and three stars, and Stage 6, with no key, is locked.
        PlayerPrefs.SetInt("Stage 2", -1);
        PlayerPrefs.SetInt("Stage 3", 0);
        PlayerPrefs.SetInt("Stage 4", 1);
        PlayerPrefs.SetInt("Stage 5", 2);
        OpenGrid("normalButton");
        // Cells are the 135-wide textures, taken in draw order, so the first six line up with
        // stages 1 to 6.
        List<string> cells = GUI.draws.FindAll(d => d.rect.width == 135 && d.kind == "texture").ConvertAll(d => d.text);
        Assert.Equal(new[] { "availableLevelButton", "availableLevelButton", "oneStarLevelButton", "twoStarsleLevelButton", "threeStarsleLevelButton", "lockedLevelButton" }, cells.GetRange(0, 6));
    }

    [Fact]
    public void ALockedCellTakesNoClickAndTheArrowsStopAtTheFirstAndLastWorld()
    {
        Host.New();
        OpenGrid("normalButton");
        Assert.False(Host.Shows("prevButton"));
        Host.ClickOn("lockedLevelButton");
        Host.Frames(1);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Host.ClickOn("nextButton");
        Host.Frames(70);
        Host.ClickOn("nextButton");
        Host.Frames(70);
        Assert.False(Host.Shows("nextButton"));
        Assert.True(Host.Shows("prevButton"));
        // Two Next presses land on the third world, whose first cell reads 19, so each world holds
        // nine stages: 1 + 2 × 9 = 19.
        Assert.Equal(new Rect(427.5f, 147.5f, 135, 135), Host.Drawn("19"));
    }

    [Fact]
    public void TheHardGridShowsTheHardModeBestTime()
    {
        Host.New();
        PlayerPrefs.SetInt("Stage 1_hard", 2);
        PlayerPrefs.SetFloat("Stage 1_hard_time", 42);
        PlayerPrefs.SetFloat("Stage 1_time", 75);
        OpenGrid("hardButton");
        // The hard best time of 42 seconds is drawn as 0:42 over the three-star cell. The normal
        // time of 75 seconds, which would read 1:15, must not appear.
        Assert.Equal(Host.Drawn("threeStarsleLevelButton"), Host.Drawn("0:42"));
        Assert.False(Host.Shows("1:15"));
    }

    [Fact]
    public void SoundOffMutesTheListenerAndMusicAndIsReadBackAtStart()
    {
        Host.New();
        OpenMenu("optionButton");
        Host.ClickOn("soundOnButton");
        Assert.Equal(0, AudioListener.volume);
        Assert.False(Host.Get<AudioSource>("MainMenu").isPlaying);
        // The volume is put back by hand, so the reopened menu has to restore the mute from the
        // stored setting.
        AudioListener.volume = 1;
        Host.Open("MainMenu");
        Assert.Equal(0, AudioListener.volume);
        Assert.False(Host.Get<AudioSource>("MainMenu").isPlaying);
    }

    [Fact]
    public void TogglesAreSavedAndReadBackAndGraphicsCyclesTheQualityLevel()
    {
        Host.New();
        OpenMenu("optionButton");
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Host.ClickOn("treesOnButton");
        Host.ClickOn("plantsOnButton");
        Host.ClickOn("statuesOnButton");
        List<int> levels = new List<int>();
        // Each click goes to the button showing at that level: at 1, Good gives 2; at 2, Best
        // gives 0; at 0, Fast gives 1 again.
        foreach (string button in new[] { "graphicsGoodButton", "graphicsBestButton", "graphicsFastButton" })
        {
            Host.ClickOn(button);
            Host.Frames(1);
            levels.Add(QualitySettings.GetQualityLevel());
        }
        Assert.Equal(new[] { 2, 0, 1 }, levels);
        Host.ClickOn("graphicsGoodButton");
        // After Good sets level 2, reopening must read that level back, shown as the Best button,
        // and show the three toggles as Off.
        OpenMenu("optionButton");
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.True(Host.Shows("treesOffButton") && Host.Shows("plantsOffButton") && Host.Shows("statuesOffButton") && Host.Shows("graphicsBestButton"));
    }

    [Fact]
    public void AboutShowsItsTextAndVisitSiteOpensTheSite()
    {
        Host.New();
        OpenMenu("aboutButton");
        Assert.True(Host.Shows("aboutTextTexture"));
        Host.ClickOn("visitSiteButton");
        Assert.Contains("url http://examplegamesstudio.example", Engine.log);
    }

    [Fact]
    public void TheGooglePlayButtonOpensItsMenuWhoseButtonsShowSocialsUIsAndCancelReturns()
    {
        Host.New();
        OpenMenu("googlePlayButton");
        Host.ClickOn("achivementsButton");
        Host.ClickOn("leaderboardsButton");
        Assert.Equal(new[] { "social achievements", "social leaderboards" }, Engine.log.FindAll(e => e.StartsWith("social")));
        Host.ClickOn("cancelButton");
        Host.Frames(60);
        Assert.Equal(360, Host.Drawn("playButton").y);
        Assert.DoesNotContain("quit", Engine.log);
    }
}
