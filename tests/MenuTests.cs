using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TheGooglePlayButtonOpensItsMenuWhoseButtonsShowSocialsUIsAndCancelReturns()
    {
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
}
