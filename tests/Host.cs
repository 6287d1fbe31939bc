using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine and the game keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the host for the tests as the example does: scenes, frames, clicks and contacts.</summary>
public static class Host
{
    /// <summary>A new run: an empty engine and fresh game flags.</summary>
    public static void New()
    {
        Engine.Reset();
        LevelState.isHard = false;
        LevelState.Reset();
    }

    /// <summary>Loads one of the example's scenes and runs frames in it.</summary>
    public static void Open(string scene, int frames = 1)
    {
        if (Engine.levels.Count == 0) Scenes.Register();
        Engine.Load(scene);
        Frames(frames);
    }

    public static void Scene(string name, Action build)
    {
        Engine.levels.Add(new KeyValuePair<string, Action>(name, build));
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
        Assert.DoesNotContain(Engine.log, entry => entry.StartsWith("exception"));
    }

    public static void Click(float x, float y)
    {
        Event.current.mousePosition = new Vector2(x, y);
        Input.mouseUp = true;
        Frames(1);
    }

    /// <summary>Clicks the middle of the last thing drawn on screen with that texture name or text.</summary>
    public static void ClickOn(string drawn)
    {
        Rect r = Drawn(drawn);
        Click(r.x + r.width / 2, r.y + r.height / 2);
    }

    /// <summary>The last rect drawn on screen with that texture name or text, or an empty rect.</summary>
    public static Rect Drawn(string drawn)
    {
        return GUI.draws.FindLast(d => d.text == drawn && d.rect.x >= 0 && d.rect.x < Screen.width && d.rect.y >= 0 && d.rect.y < Screen.height).rect;
    }

    public static bool Shows(string drawn)
    {
        return Drawn(drawn).width > 0;
    }

    public static GameObject Find(string name)
    {
        return Engine.scene.Find(g => g.name == name);
    }

    public static T Get<T>(string name) where T : Component
    {
        return Find(name).GetComponent<T>();
    }

    public static void Touch(string a, string b)
    {
        Engine.Touch(Find(a), Find(b));
        Frames(1);
    }

    /// <summary>Loads the stage, collects that many of its silver stars, opens the gate and touches it.</summary>
    public static void Win(string stage, int silverStars)
    {
        LevelState.Reset();
        Open(stage, 2);
        for (int i = 1; i <= silverStars; i++) Touch("Player", "SilverStar" + i + "Trigger");
        Touch("Player", "GoldStarTrigger");
        Touch("Player", "Gate");
        Frames(200);
    }
}
