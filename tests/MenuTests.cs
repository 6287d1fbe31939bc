using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TheGooglePlayButtonOpensItsMenuWhoseButtonsShowSocialsUIsAndCancelReturns()
    {
        Host.New();
        Host.Open("MainMenu", 60);
        Host.ClickOn("googlePlayButton");
        Host.Frames(60);
        Host.ClickOn("achivementsButton");
        Host.ClickOn("leaderboardsButton");
        Assert.Equal(new[] { "social achievements", "social leaderboards" }, Engine.log.FindAll(e => e.StartsWith("social")));

        Host.ClickOn("cancelButton");
        Host.Frames(60);
        Assert.Equal(360, Host.Drawn("playButton").y);
        Assert.DoesNotContain("quit", Engine.log);
    }

    /// <summary>Opens the level grid through Play and the named difficulty button.</summary>
    private static void OpenGrid(string difficultyButton)
    {
        Host.Open("MainMenu", 60);
        Host.ClickOn("playButton");
        Host.Frames(60);
        Host.ClickOn(difficultyButton);
        Host.Frames(60);
    }

    [Fact]
    public void TheHardGridShowsTheHardModeBestTime()
    {
        Host.New();
        PlayerPrefs.SetInt("Stage 1_hard", 2);
        PlayerPrefs.SetFloat("Stage 1_hard_time", 42);
        PlayerPrefs.SetFloat("Stage 1_time", 75);
        OpenGrid("hardButton");
        Assert.True(LevelState.isHard);
        Assert.Equal(Host.Drawn("threeStarsleLevelButton"), Host.Drawn("0:42"));
        Assert.False(Host.Shows("1:15"));
    }
}
