using UnityEngine;
using Xunit;

public class StageTests
{
    /// <summary>A stage of the test's own making: a camera, the player, its gate, three silver stars and a gold star.</summary>
    private static void SmallStage()
    {
        Scenes.Add<Camera>(Scenes.Make("Camera", Vector3.zero, "MainCamera"));
        GameObject gate = Scenes.Make("Gate", new Vector3(0, 0, 20));
        Scenes.Add<Renderer>(gate);
        Scenes.Add<AudioSource>(gate);
        Scenes.Add<Collider>(gate);
        Scenes.Make("Point", new Vector3(0, 2, 20), "Untagged", gate.transform);
        GateControl gateControl = Scenes.Add<GateControl>(gate);
        gateControl.openEffect = Scenes.Make("Effect", Vector3.zero, "Untagged", null, false).transform;
        for (int i = 1; i <= 3; i++)
        {
            Scenes.Add<Collider>(Scenes.Make("Silver" + i, Vector3.zero, "silver_star"));
        }
        Scenes.Add<Collider>(Scenes.Make("Gold", Vector3.zero, "gold_star"));
        GameObject player = Scenes.Make("Player", Vector3.zero, "Player");
        Scenes.Add<Rigidbody>(player);
        Scenes.Add<Collider>(player);
        PlayerControl playerControl = Scenes.Add<PlayerControl>(player);
        playerControl.gate = gateControl;
        Scenes.Add<GameManager>(Scenes.Make("GameManager", Vector3.zero)).player = playerControl;
    }

    [Fact]
    public void ClearingAStageStoresItsRatingTimeAndUnlocksTheNext()
    {
        Host.New();
        Host.Scene("Stage 1", SmallStage);
        Engine.Load("Stage 1");
        Host.Frames(1);
        Input.axes["Vertical"] = 1;
        Host.Frames(10);
        Host.Touch("Player", "Silver1");
        Host.Touch("Player", "Silver2");
        Host.Touch("Player", "Silver3");
        Host.Touch("Player", "Gold");
        Host.Touch("Player", "Gate");
        Host.Frames(5);

        Assert.True(LevelState.gameWon);
        Assert.Equal(2, PlayerPrefs.GetInt("Stage 1"));
        Assert.True(PlayerPrefs.stored.ContainsKey("Stage 1_time"));
        Assert.Equal(-1, PlayerPrefs.GetInt("Stage 2"));
        Assert.True(Host.Shows("levelClearedTexture"));
    }
}
