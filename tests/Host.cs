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

    /// <summary>Clicks the middle of the last thing drawn with that texture name or text.</summary>
    public static void ClickOn(string drawn)
    {
        Rect r = Drawn(drawn);
        Click(r.x + r.width / 2, r.y + r.height / 2);
    }

    public static Rect Drawn(string drawn)
    {
        return GUI.draws.FindLast(d => d.text == drawn).rect;
    }

    public static bool Shows(string drawn)
    {
        return GUI.draws.Exists(d => d.text == drawn);
    }

    public static GameObject Find(string name)
    {
        return Engine.scene.Find(g => g.name == name);
    }

    public static void Touch(string a, string b)
    {
        Engine.Touch(Find(a), Find(b));
        Frames(1);
    }
}
