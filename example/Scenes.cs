using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's scenes in build order, each built from plain objects with blank placeholder art (a
/// texture named after the field it fills) and the inspector links that a scene would hold.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.levels.Add(new KeyValuePair<string, Action>("MainMenu", MainMenu));
        Engine.levels.Add(new KeyValuePair<string, Action>("LoadLevel", LoadLevel));
        for (int i = 1; i <= 27; i++)
        {
            Engine.levels.Add(new KeyValuePair<string, Action>("Stage " + i, Stage));
        }
        Engine.levels.Add(new KeyValuePair<string, Action>("FreeEffect", FreeEffect));
    }

    /// <summary>A new object; a prefab, for an inspector field, stays out of the scene.</summary>
    public static GameObject Make(string name, Vector3 position, string tag = "Untagged", Transform parent = null, bool inScene = true)
    {
        GameObject g = new GameObject(name, inScene);
        g.tag = tag;
        g.transform.position = position;
        g.transform.parent = parent;
        return g;
    }

    /// <summary>Adds a component and fills its empty art fields with placeholders named after them.</summary>
    public static T Add<T>(GameObject g) where T : Component, new()
    {
        T c = g.AddComponent<T>();
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            if (field.GetValue(c) != null) continue;
            if (field.FieldType == typeof(Texture)) field.SetValue(c, new Texture(field.Name, 256, 64));
            else if (field.FieldType == typeof(Texture2D)) field.SetValue(c, new Texture2D(field.Name, 32, 32));
            else if (field.FieldType == typeof(GUIStyle)) field.SetValue(c, new GUIStyle { fontSize = 40 });
            else if (field.FieldType == typeof(AudioClip)) field.SetValue(c, new AudioClip { name = field.Name });
        }
        return c;
    }

    private static void MainCamera()
    {
        Add<Camera>(Make("MainCamera", new Vector3(0, 10, -10), "MainCamera"));
    }

    private static void MainMenu()
    {
        MainCamera();
        GameObject menu = Make("MainMenu", Vector3.zero);
        Add<AudioSource>(menu);
        Add<MainMenu>(menu);
    }

    private static void LoadLevel()
    {
        MainCamera();
        Add<LoadNextLevel>(Make("LoadLevel", Vector3.zero));
    }

    /// <summary>
    /// The layout that every stage shares. The hard-only objects come first, so that their
    /// HardLevel has removed them from the scene before GameManager counts the silver stars.
    /// </summary>
    private static void Stage()
    {
        MainCamera();
        Star("SilverStar4", "silver_star", new Vector3(-4, 0.5f, 10), true);
        Ghost("HardGhost", new Vector3(10, 0, 15), true);
        for (int i = 1; i <= 3; i++)
        {
            Star("SilverStar" + i, "silver_star", new Vector3(3 * i - 6, 0.5f, 5), false);
        }
        Star("GoldStar", "gold_star", new Vector3(0, 0.5f, 15), false);

        GameObject gate = Make("Gate", new Vector3(0, 0, 20));
        Add<Renderer>(gate).material.mainTexture = new Texture("closedTexture", 256, 256);
        Add<AudioSource>(gate);
        Add<Collider>(gate);
        Make("GateEffectPoint", new Vector3(0, 2, 20), "Untagged", gate.transform);
        GateControl gateControl = Add<GateControl>(gate);
        gateControl.openEffect = Make("GateOpenEffect", Vector3.zero, "Untagged", null, false).transform;

        Ghost("Ghost", new Vector3(-10, 0, 15), false);

        GameObject player = Make("Player", new Vector3(0, 0.5f, 0), "Player");
        Add<Rigidbody>(player);
        Add<Collider>(player);
        PlayerControl playerControl = Add<PlayerControl>(player);
        playerControl.gate = gateControl;

        Add<GameManager>(Make("GameManager", Vector3.zero)).player = playerControl;
    }

    /// <summary>A star: a parent with the pickup sound, holding the trigger and the hovering star that it removes.</summary>
    private static void Star(string name, string tag, Vector3 position, bool hardOnly)
    {
        GameObject holder = Make(name, position);
        Add<AudioSource>(holder);
        if (hardOnly) Add<HardLevel>(holder);
        GameObject trigger = Make(name + "Trigger", position, tag, holder.transform);
        Add<Collider>(trigger);
        CollectibleTrigger collectible = Add<CollectibleTrigger>(trigger);
        collectible.objectToRemove = Make(name + "Model", position, "Untagged", holder.transform);
        Add<HoverObject>(collectible.objectToRemove);
        collectible.dismissEffect = Make(name + "DismissEffect", Vector3.zero, "Untagged", null, false).transform;
        collectible.removeEffect = Make(name + "RemoveEffect", Vector3.zero, "Untagged", null, false).transform;
    }

    private static void Ghost(string name, Vector3 position, bool hardOnly)
    {
        GameObject ghost = Make(name, position);
        if (hardOnly) Add<HardLevel>(ghost);
        Add<NavMeshAgent>(ghost);
        Add<AudioSource>(ghost);
        Add<Animator>(ghost);
        Add<Collider>(ghost);
        Add<GhostControl>(ghost);
    }

    private static void FreeEffect()
    {
        MainCamera();
        FreeEffectMain menu = Add<FreeEffectMain>(Make("FreeEffect", Vector3.zero));
        for (int i = 1; i <= 7; i++)
        {
            GameObject effect = Make("Type0" + i, Vector3.zero, "Untagged", null, false);
            Add<Renderer>(effect).material.mainTexture = new Texture("Type0" + i, 128, 128);
            Add<ScrollUV>(effect);
            Add<FreeEffectOperate>(effect);
            typeof(FreeEffectMain).GetField("Type0" + i).SetValue(menu, effect);
        }
    }
}
