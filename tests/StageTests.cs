/*
 * Plays whole stages to check ratings, saved times, unlocking, the stage flow and in-stage
 * controls. Some tests load the example's Stage 1. Others put SmallStage in its place through
 * Host.Scene, so the test sets how many silver stars exist and so the share Host.Win collects.
 * Host.Win resets LevelState, touches the first N silver stars, the gold star and the gate, then
 * runs 200 frames. Results are then read from PlayerPrefs, LevelState, Time.timeScale, the drawn
 * GUI and the loaded entries in Engine.log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests
{
    /// <summary>A stage of the test's own making: a camera, the player, its gate, silver stars and a gold star, named as in the example.</summary>
    private static void SmallStage(int silverStars)
    {
        Scenes.Add<Camera>(Scenes.Make("Camera", Vector3.zero, "MainCamera"));
        GameObject gate = Scenes.Make("Gate", new Vector3(0, 0, 20));
        Scenes.Add<Renderer>(gate);
        Scenes.Add<AudioSource>(gate);
        Scenes.Add<Collider>(gate);
        // Point sits at (0, 2, 20), two units above the gate and parented to it.
        Scenes.Make("Point", new Vector3(0, 2, 20), "Untagged", gate.transform);
        GateControl gateControl = Scenes.Add<GateControl>(gate);
        // Made with inScene false, like a prefab, so it enters the scene only when cloned.
        gateControl.openEffect = Scenes.Make("Effect", Vector3.zero, "Untagged", null, false).transform;
        for (int i = 1; i <= silverStars; i++)
        {
            // Stars are told apart by tag, silver_star or gold_star, while Host.Win finds them by
            // name.
            Scenes.Add<Collider>(Scenes.Make("SilverStar" + i + "Trigger", Vector3.zero, "silver_star"));
        }
        Scenes.Add<Collider>(Scenes.Make("GoldStarTrigger", Vector3.zero, "gold_star"));
        GameObject player = Scenes.Make("Player", Vector3.zero, "Player");
        Scenes.Add<Rigidbody>(player);
        Scenes.Add<Collider>(player);
        PlayerControl playerControl = Scenes.Add<PlayerControl>(player);
        playerControl.gate = gateControl;
        Scenes.Add<GameManager>(Scenes.Make("GameManager", Vector3.zero)).player = playerControl;
    }

    private static int WinSmallStage(int silverStars)
    {
        Host.New();
        Host.Scene("Stage 1", () => SmallStage(silverStars));
        Host.Win("Stage 1", silverStars);
        // -9 marks a stage that was never written, telling it apart from any stored value, -1
        // included.
        return PlayerPrefs.GetInt("Stage 1", -9);
    }

    private static PlayerControl Player()
    {
        return Host.Get<PlayerControl>("Player");
    }

    private static int Loads(string scene)
    {
        return Engine.log.Count(entry => entry == "loaded " + scene);
    }

    [Fact]
    public void ClearingAStageStoresItsRatingTimeAndUnlocksTheNext()
    {
        // Three of three silver stars rate 2, the value the grid draws as three stars.
        Assert.Equal(2, WinSmallStage(3));
        Assert.True(LevelState.gameWon);
        Assert.True(PlayerPrefs.stored.ContainsKey("Stage 1_time"));
        Assert.Equal(-1, PlayerPrefs.GetInt("Stage 2"));
    }

    [Fact]
    public void TheRatingFollowsTheShareOfStarsCollected()
    {
        // With no silver stars at all, the stage still rates 2.
        Assert.Equal(2, WinSmallStage(0));
        Host.New();
        Host.Win("Stage 1", 2);
        // Two of the example Stage 1's silver stars rate 0.
        Assert.Equal(0, PlayerPrefs.GetInt("Stage 1"));
        Host.New();
        LevelState.isHard = true;
        Host.Win("Stage 1", 3);
        Assert.Equal(1, PlayerPrefs.GetInt("Stage 1_hard"));
        Assert.Equal(-1, PlayerPrefs.GetInt("Stage 2_hard"));
        // In hard mode only the _hard keys are written.
        Assert.False(PlayerPrefs.stored.ContainsKey("Stage 1") || PlayerPrefs.stored.ContainsKey("Stage 2"));
    }

    [Fact]
    public void AStoredRatingIsNeverLoweredAndTheBestTimeIsKeptUnlessBeaten()
    {
        Host.New();
        PlayerPrefs.SetFloat("Stage 1_time", 500);
        Host.Win("Stage 1", 3);
        // Host.Win never moves the player, so the time shows as 0:0 and beats the stored 500.
        Assert.True(Host.Shows("Time 0:0 New Best Time"));
        Assert.Equal(0, PlayerPrefs.GetFloat("Stage 1_time", -1));
        Host.Win("Stage 1", 3);
        // An equal time of 0 is not a new best.
        Assert.True(Host.Shows("Time 0:0 Best Time 0:0"));
        Host.Win("Stage 1", 2);
        // A weaker win with two stars leaves the stored 2 in place.
        Assert.Equal(2, PlayerPrefs.GetInt("Stage 1"));
    }

    [Fact]
    public void TheNextStageIsUnlockedOnlyWhereItHasNoKeyAndStage27HasNoNextButton()
    {
        Host.New();
        PlayerPrefs.SetInt("Stage 2", 1);
        Host.Win("Stage 1", 3);
        // Stage 2 already had a key, so its 1 is not reset to -1.
        Assert.Equal(1, PlayerPrefs.GetInt("Stage 2"));
        Host.ClickOn("nextLevelButtonTexture");
        Assert.Equal("Stage 2", NextLevelHolder.nextLevelname);
        Assert.Equal("LoadLevel", Application.loadedLevelName);
        // Stage 27 is the last stage: it offers no next button, only replay.
        Host.Win("Stage 27", 3);
        Assert.False(Host.Shows("nextLevelButtonTexture"));
        Assert.True(Host.Shows("replayButtonTexture"));
    }

    [Fact]
    public void TheLoadingScreenDrawsItsTextureAndLoadsTheNamedStage()
    {
        Host.New();
        NextLevelHolder.nextLevelname = "Stage 3";
        Host.Open("LoadLevel");
        // One frame is enough to draw the loading texture and load the stage named in
        // NextLevelHolder.
        Assert.Equal(new Rect(512, 328, 256, 42), Host.Drawn("loading"));
        Assert.Equal("Stage 3", Application.loadedLevelName);
    }

    [Fact]
    public void TheFirstMoveStartsTheStageAndThePlayerRollsAndCountsSilverStars()
    {
        Host.New();
        Host.Open("Stage 1", 30);
        // Thirty frames without input do not start the stage.
        Assert.False(LevelState.gameStarted || Player().GetHasStarted());
        Input.axes["Vertical"] = 1;
        Host.Frames(30);
        Assert.True(LevelState.gameStarted && Player().GetHasStarted());
        Assert.True(Host.Find("Player").transform.position.z > 0);
        Host.Touch("Player", "SilverStar1Trigger");
        Host.Touch("Player", "GoldStarTrigger");
        // The gold star is not counted with the silver ones.
        Assert.Equal(1, Player().GetStarCounter());
    }

    [Fact]
    public void PastTheTimeLimitTheStageTimesOutAndReplayReloadsIt()
    {
        Host.New();
        Host.Open("Stage 1");
        // A one-second limit: counting Open's frame, the stage is not out after 51 frames and is
        // out by 71.
        Player().timeLimit = 1;
        Input.axes["Vertical"] = 1;
        Host.Frames(50);
        Assert.False(LevelState.gameStoped);
        Host.Frames(20);
        Assert.True(LevelState.gameTimeOut && LevelState.gameStoped);
        Host.Frames(200);
        Assert.True(Host.Shows("timeOutTexture"));
        Host.ClickOn("replayButtonTexture");
        // Replay loads Stage 1 a second time and clears the time-out flag.
        Assert.Equal(2, Loads("Stage 1"));
        Assert.False(LevelState.gameTimeOut);
    }

    [Fact]
    public void EndStageAndCaughtEndThePlayersControl()
    {
        foreach (bool caught in new[] { false, true })
        {
            Host.New();
            Host.Open("Stage 1");
            Input.axes["Vertical"] = 1;
            Host.Frames(5);
            if (caught) Player().Caught();
            else Player().EndStage();
            Vector3 velocity = Host.Get<Rigidbody>("Player").velocity;
            Host.Frames(5);
            // Once control ends, the velocity stays as it was through the next five frames.
            Assert.Equal(velocity, Host.Get<Rigidbody>("Player").velocity);
        }
    }

    [Fact]
    public void ThePauseButtonPausesAndContinueResumes()
    {
        Host.New();
        Host.Open("Stage 1", 2);
        Host.ClickOn("pauseButtonTexture");
        Assert.True(LevelState.pause);
        Assert.Equal(0, Time.timeScale);
        // Frames still run at time scale 0, so the pause panel gets drawn.
        Host.Frames(200);
        Assert.True(Host.Shows("pauseTexture"));
        Host.ClickOn("continueButtonTexture");
        Assert.False(LevelState.pause);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EscapeAndThePauseButtonToggleAndReplayAndExitRestoreTheTimeScale()
    {
        Host.New();
        Host.Open("Stage 1", 2);
        // Releasing Escape pauses and the Pause button resumes. A second Pause press leads to the
        // panel whose Replay is clicked.
        Input.keysUp.Add(KeyCode.Escape);
        Host.Frames(1);
        Assert.Equal(0, Time.timeScale);
        Input.buttonsDown.Add("Pause");
        Host.Frames(1);
        Assert.Equal(1, Time.timeScale);
        Input.buttonsDown.Add("Pause");
        Host.Frames(200);
        Host.ClickOn("replayButtonTexture");
        Assert.Equal(2, Loads("Stage 1"));
        // Replay, and Exit below, each put the time scale back to 1.
        Assert.Equal(1, Time.timeScale);
        Input.keysUp.Add(KeyCode.Escape);
        Host.Frames(200);
        Host.ClickOn("exitButtonTexture");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheCursorShowsOnMouseMotionAndHidesAfterASecondWithout()
    {
        Host.New();
        Host.Open("Stage 1", 2);
        Assert.False(Cursor.visible);
        // Moving the mouse shows the cursor. It is still shown 55 frames on and hidden ten frames
        // after that, around the second named in the test.
        Event.current.mousePosition = new Vector2(5, 5);
        Host.Frames(55);
        Assert.True(Cursor.visible);
        Host.Frames(10);
        Assert.False(Cursor.visible);
    }
}
