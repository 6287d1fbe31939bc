/*
 * Checks the game's pieces one at a time. Each test loads Stage 1 or FreeEffect, or builds a small
 * scene through Host.Scene, then feeds in contacts, clicks and input axes. It runs frames so timed
 * behaviour can play out, then reads positions, flags, components and Engine.log. Host.Touch runs
 * one frame after each contact, so an assertion right after a touch sees that frame's outcome. The
 * LevelState and GooglePlayManager tests work on static state alone and skip Host.New.
 */
using UnityEngine;
using Xunit;

public class PieceTests
{
    [Fact]
    public void TheGateOpensOnceOnTheGoldStarThenWinsAndLiftsThePlayer()
    {
        Host.New();
        Host.Open("Stage 1", 2);
        // Before the gold star is taken, touching the gate does not end the stage.
        Host.Touch("Player", "Gate");
        Assert.False(LevelState.gameStoped);
        Host.Touch("Player", "GoldStarTrigger");
        // A second, direct Open must not open the gate again: Assert.Single below allows only one
        // effect clone.
        Host.Get<GateControl>("Gate").Open();
        Assert.Equal("openTexture", Host.Get<Renderer>("Gate").material.mainTexture.name);
        GameObject effect = Assert.Single(Engine.scene, g => g.name == "GateOpenEffect(Clone)");
        Assert.Equal(new Vector3(0, 2, 20), effect.transform.position);
        Host.Touch("Player", "Gate");
        Host.Frames(60);
        Assert.True(LevelState.gameStoped && LevelState.gameWon);
        // After the win the player is made kinematic and is lifted above y 5 within sixty frames.
        Assert.True(Host.Get<Rigidbody>("Player").isKinematic);
        Assert.True(Host.Find("Player").transform.position.y > 5);
        // A grab by the ghost after the win leaves the win in place.
        Host.Touch("Ghost", "Player");
        Assert.True(LevelState.gameWon);
    }

    [Fact]
    public void TheGhostWaitsThenChasesAndItsGrabLosesTheStageAfterTwoSeconds()
    {
        Host.New();
        Host.Open("Stage 1", 30);
        Transform ghost = Host.Find("Ghost").transform;
        Transform player = Host.Find("Player").transform;
        // Thirty frames without input leave the ghost at its start.
        Assert.Equal(new Vector3(-10, 0, 15), ghost.position);
        Input.axes["Vertical"] = 1;
        Host.Frames(60);
        Assert.True(Vector3.Distance(ghost.position, new Vector3(-10, 0, 15)) > 3);
        // Volume falls with distance d as 1 − d / 20, checked to three places. For example, 5
        // units away gives 0.75.
        Assert.Equal(1 - Vector3.Distance(ghost.position, player.position) / 20, Host.Get<AudioSource>("Ghost").volume, 3);

        Host.Touch("Ghost", "Player");
        Assert.True(Host.Get<Animator>("Ghost").bools["grab"]);
        Assert.Equal("yell", Host.Get<AudioSource>("Ghost").clip.name);
        Host.Frames(100);
        Assert.False(LevelState.gameStoped);
        // The loss must come after the grab frame plus 100 more, and within 30 further frames: a
        // window around the two seconds named in the test.
        Host.Frames(30);
        Assert.True(LevelState.gameStoped && !LevelState.gameWon);
        Host.Frames(200);
        Assert.True(Host.Shows("levelFailedTexture"));
        Host.ClickOn("exitButtonTexture");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void APlayersTouchCollectsAStarAndOtherTouchesDoNothing()
    {
        Host.New();
        Host.Open("Stage 1", 2);
        // A star touched by anything but the player stays in place and plays no sound.
        Host.Touch("Ghost", "SilverStar1Trigger");
        Assert.NotNull(Host.Find("SilverStar1Trigger"));
        Assert.False(Host.Get<AudioSource>("SilverStar1").isPlaying);
        Host.Touch("Player", "SilverStar1Trigger");
        Assert.True(Host.Get<AudioSource>("SilverStar1").isPlaying);
        Assert.Null(Host.Find("SilverStar1Trigger"));
        Assert.Null(Host.Find("SilverStar1Model"));
        Assert.NotNull(Host.Find("SilverStar1DismissEffect(Clone)"));
        Assert.NotNull(Host.Find("SilverStar1RemoveEffect(Clone)"));
    }

    [Fact]
    public void HardLevelKeepsOnlyTheObjectsOfTheChosenMode()
    {
        foreach (bool hard in new[] { false, true })
        {
            Host.New();
            LevelState.isHard = hard;
            Host.Scene("Stage", () =>
            {
                // HardOnly keeps HardLevel's default isHard, which the assertions treat as
                // hard-only. NormalOnly clears it.
                Scenes.Add<HardLevel>(Scenes.Make("HardOnly", Vector3.zero));
                Scenes.Add<HardLevel>(Scenes.Make("NormalOnly", Vector3.zero)).isHard = false;
            });
            Engine.Load("Stage");
            Host.Frames(1);
            Assert.Null(Host.Find(hard ? "NormalOnly" : "HardOnly"));
            // The object that stays loses its HardLevel component as well.
            Assert.Null(Host.Get<HardLevel>(hard ? "HardOnly" : "NormalOnly"));
        }
    }

    [Fact]
    public void AHoveringPickupBobsThreeTenthsOfAUnitAndTurns()
    {
        Host.New();
        Host.Scene("Stage", () => Scenes.Add<HoverObject>(Scenes.Make("Star", new Vector3(0, 1, 0))));
        Engine.Load("Stage");
        Host.Frames(1);
        Transform star = Host.Find("Star").transform;
        Quaternion first = star.rotation;
        // Low starts at the placed height of 1 and high at 0. The asserted 0.7 and 1.0 show that
        // the bob runs down from the placed height by 0.3.
        float low = 1, high = 0;
        for (int i = 0; i < 150; i++)
        {
            Host.Frames(1);
            low = Mathf.Min(low, star.position.y);
            high = System.Math.Max(high, star.position.y);
        }
        Assert.Equal(0.7f, low, 4);
        Assert.Equal(1.0f, high, 4);
        // Compares the raw quaternion fields, so any turn at all passes.
        Assert.NotEqual(first.q, star.rotation.q);
    }

    [Fact]
    public void ResetClearsTheRoundsFlagsButKeepsTheMode()
    {
        // Instance hands back the same object each time.
        Assert.Same(LevelState.Instance, LevelState.Instance);
        LevelState.isHard = true;
        LevelState.gameStarted = LevelState.gameStoped = LevelState.gameTimeOut = LevelState.gameWon = LevelState.pause = true;
        LevelState.Reset();
        Assert.True(LevelState.isHard);
        Assert.False(LevelState.gameStarted || LevelState.gameStoped || LevelState.gameTimeOut || LevelState.gameWon || LevelState.pause);
    }

    [Fact]
    public void InitBuildsTheIdTablesAndCanRunTwice()
    {
        GooglePlayManager.Init();
        GooglePlayManager.Init();
        Assert.Equal(5, GooglePlayManager.achivements.Count);
        // 54 is 27 stages in each of two modes. These keys have no space, unlike PlayerPrefs keys
        // such as Stage 1_hard.
        Assert.Equal(54, GooglePlayManager.leaderboards.Count);
        Assert.Equal("LEADERBOARD_ID_STAGE27_HARD", GooglePlayManager.leaderboards["Stage27_hard"]);
    }

    [Fact]
    public void EachDemoButtonSpawnsItsEffectAtTheOrigin()
    {
        Host.New();
        Host.Open("FreeEffect");
        for (int i = 1; i <= 7; i++) Host.ClickOn("Type0" + i);
        for (int i = 1; i <= 7; i++) Assert.Equal(Vector3.zero, Host.Find("Type0" + i + "(Clone)").transform.position);
        // Nine objects: the seven clones and two others.
        Assert.Equal(9, Engine.scene.Count);
    }

    [Fact]
    public void AScrollingTextureOffsetIsTimeTimesSpeed()
    {
        Host.New();
        Host.Open("FreeEffect");
        Host.ClickOn("Type03");
        Host.Frames(30);
        Vector2 offset = Host.Get<Renderer>("Type03(Clone)").material.mainTextureOffset;
        // Both axes scroll at 0.5 per second; for example, at Time.time 2 the offset is (1, 1).
        Assert.Equal(new Vector2(Time.time * 0.5f, Time.time * 0.5f), offset);
    }
}
