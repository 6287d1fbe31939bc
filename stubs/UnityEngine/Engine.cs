// Stands in for the Unity engine: the frame loop, scenes, time and input, run by the host. The
// host registers its scenes, sets input, reports contacts and runs frames; what the engine shows
// beyond the screen (scene loads, URLs, Social UIs, quit, script exceptions) goes to Engine.log.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Real time of one frame.</summary>
        public const float step = 1.0f / 60.0f;

        /// <summary>Every object of the loaded scene, children included.</summary>
        public static readonly List<GameObject> scene = new List<GameObject>();
        /// <summary>The scenes in build order, each with the builder that fills it.</summary>
        public static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
        public static readonly List<string> log = new List<string>();

        internal static readonly List<Object> destroyed = new List<Object>();
        internal static string levelToLoad;
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        /// <summary>Empties the engine for a new run: no scene, no prefs, no input, time at zero.</summary>
        public static void Reset()
        {
            scene.Clear();
            levels.Clear();
            log.Clear();
            destroyed.Clear();
            started.Clear();
            levelToLoad = null;
            PlayerPrefs.stored.Clear();
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1;
            Input.axes.Clear();
            Input.EndFrame();
            Event.current.mousePosition = Vector2.zero;
            AudioListener.volume = 1;
            QualitySettings.SetQualityLevel(0);
            Cursor.visible = true;
        }

        /// <summary>Unloads the scene and runs the builder of the named one. False when no such scene is registered.</summary>
        public static bool Load(string name)
        {
            int index = levels.FindIndex(level => level.Key == name);
            if (index < 0) return false;
            scene.Clear();
            destroyed.Clear();
            started.Clear();
            Application.loadedLevel = index;
            Application.loadedLevelName = name;
            log.Add("loaded " + name);
            levels[index].Value();
            return true;
        }

        /// <summary>One frame: Start, Update, the engine's motion, LateUpdate, OnGUI, then destroys and a pending load.</summary>
        public static void Frame()
        {
            Time.realtimeSinceStartup += step;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.StartFrame();

            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour b in behaviours)
            {
                if (started.Add(b)) Send(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours) Send(b, "Update");
            foreach (GameObject g in scene.ToArray())
            {
                foreach (Component c in g.components.ToArray()) c.Move();
            }
            foreach (MonoBehaviour b in behaviours) Send(b, "LateUpdate");
            GUI.NewFrame();
            foreach (MonoBehaviour b in behaviours) Send(b, "OnGUI");

            foreach (Object o in destroyed)
            {
                if (o is GameObject g) Remove(g);
                else if (o is Component c) c.gameObject.components.Remove(c);
            }
            destroyed.Clear();
            Input.EndFrame();
            if (levelToLoad != null)
            {
                string name = levelToLoad;
                levelToLoad = null;
                if (!Load(name)) log.Add("no scene " + name);
            }
        }

        /// <summary>The host reports a contact: each side's behaviours get OnTriggerEnter with the other's Collider.</summary>
        public static void Touch(GameObject a, GameObject b)
        {
            Collider aCollider = a.GetComponent<Collider>();
            Collider bCollider = b.GetComponent<Collider>();
            foreach (Component c in a.components.ToArray()) Send(c, "OnTriggerEnter", bCollider);
            foreach (Component c in b.components.ToArray()) Send(c, "OnTriggerEnter", aCollider);
        }

        /// <summary>Calls a Unity message, a method found by name, on a behaviour. An exception is logged and the frame goes on.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            if (!(c is MonoBehaviour)) return;
            MethodInfo method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                log.Add("exception in " + c.GetType().Name + "." + message + ": " + e.InnerException.GetType().Name + " " + e.InnerException.Message);
            }
        }

        /// <summary>True while the object, or one of its parents, waits to be destroyed at the end of the frame.</summary>
        internal static bool IsDestroyed(GameObject g)
        {
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                if (destroyed.Contains(t.gameObject)) return true;
            }
            return false;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject g in scene)
            {
                foreach (Component c in g.components)
                {
                    if (c is MonoBehaviour b) found.Add(b);
                }
            }
            return found;
        }

        private static void Remove(GameObject g)
        {
            scene.Remove(g);
            g.transform.parent = null;
            foreach (Transform child in g.transform.children.ToArray()) Remove(child.gameObject);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale = 1.0f;
    }

    public enum KeyCode
    {
        Escape
    }

    /// <summary>Input is set by the host: keys, buttons and the mouse-button release for one frame, axes until changed.</summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static readonly HashSet<string> buttonsDown = new HashSet<string>();
        public static bool mouseUp;
        private static Vector2 lastMousePosition;
        private static Vector2 mouseMotion;

        /// <summary>"Mouse X" and "Mouse Y" follow Event.current.mousePosition's motion in this frame.</summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse X") return mouseMotion.x;
            if (axisName == "Mouse Y") return -mouseMotion.y;
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0.0f;
        }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        internal static void StartFrame()
        {
            Vector2 now = Event.current.mousePosition;
            mouseMotion = new Vector2(now.x - lastMousePosition.x, now.y - lastMousePosition.y);
            lastMousePosition = now;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            keysUp.Clear();
            buttonsDown.Clear();
            mouseUp = false;
        }
    }

    public class Event
    {
        public static readonly Event current = new Event();

        /// <summary>GUI pixels from the top left.</summary>
        public Vector2 mousePosition;

        /// <summary>The stand-in calls OnGUI once a frame, as its repaint pass.</summary>
        public EventType type = EventType.Repaint;
    }

    public enum EventType { Repaint }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }

        /// <summary>The load happens at the end of the frame.</summary>
        public static void LoadLevel(string name)
        {
            Engine.levelToLoad = name;
        }

        public static void LoadLevel(int index)
        {
            LoadLevel(Engine.levels[index].Key);
        }

        public static void OpenURL(string url)
        {
            Engine.log.Add("url " + url);
        }

        public static void Quit()
        {
            Engine.log.Add("quit");
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, object> stored = new SortedDictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return stored.TryGetValue(key, out value) && value is int ? (int) value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0.0f)
        {
            object value;
            return stored.TryGetValue(key, out value) && value is float ? (float) value : defaultValue;
        }

        public static void SetInt(string key, int value) { stored[key] = value; }
        public static void SetFloat(string key, float value) { stored[key] = value; }

        public static void Save()
        {
        }
    }

    public static class QualitySettings
    {
        private static int level;

        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class AudioListener
    {
        public static float volume = 1.0f;
    }

    public enum CursorMode
    {
        Auto
    }

    public static class Cursor
    {
        public static bool visible = true;

        public static void SetCursor(Texture2D cursorTexture, Vector2 hotspot, CursorMode cursorMode)
        {
        }
    }

    /// <summary>A sign-in service, not rebuilt: showing a UI is only logged.</summary>
    public static class Social
    {
        public static void ShowAchievementsUI() { Engine.log.Add("social achievements"); }
        public static void ShowLeaderboardUI() { Engine.log.Add("social leaderboards"); }
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets()
        {
        }
    }
}
