/*
 * Main registers the scenes, loads the first one, then reads commands until input ends or
 * Engine.log holds quit. Run turns each command into input state plus Engine.Frame calls, or
 * prints engine state with Find and Describe. PrintLog runs after the load and after every
 * command, echoing whatever the engine logged in between.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: plays Unity's part for the game's scripts. Registers the scenes, loads the one named
/// by the arguments or else "MainMenu", then runs frames on the commands read from standard input,
/// one a line, and prints each scene loaded, URL opened, Social UI shown and the quit.
/// </summary>
public static class Program
{
    private static int logShown;

    public static void Main(string[] args)
    {
        // With the invariant culture, float.Parse expects a dot decimal point and vectors and
        // rects print with dots, whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        // The arguments are joined with spaces, so a scene name such as Stage 3 can be passed as
        // two unquoted arguments.
        string first = args.Length > 0 ? string.Join(" ", args) : "MainMenu";
        if (!Engine.Load(first))
        {
            Console.WriteLine("no scene " + first);
            return;
        }
        PrintLog();
        string line;
        // The quit check comes before ReadLine, so no further line is read once a frame has logged
        // quit.
        while (!Engine.log.Contains("quit") && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                // rest keeps the spaces inside the argument text, so "load Stage 12" loads "Stage
                // 12".
                Run(words, line.Trim().Substring(words[0].Length).Trim());
            }
            catch (FormatException)
            {
                // A non-number for frames, mouse, click or axis fails in Parse before that command
                // runs any frame.
                Console.WriteLine("bad number in: " + line);
            }
            catch (IndexOutOfRangeException)
            {
                Console.WriteLine("missing argument in: " + line);
            }
            PrintLog();
        }
    }

    private static void Run(string[] words, string rest)
    {
        switch (words[0])
        {
        case "frames":
            // No count means one frame, and the loop stops at the frame that logs quit.
            int count = words.Length > 1 ? int.Parse(words[1]) : 1;
            for (int i = 0; i < count && !Engine.log.Contains("quit"); i++) Engine.Frame();
            break;
        case "mouse":
        case "click":
            Event.current.mousePosition = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
            // click sets a release that Input.EndFrame clears after the next frame, so GUI.Button
            // sees it in that one frame only. mouse only moves the pointer, which also feeds the
            // Mouse X and Mouse Y axes.
            Input.mouseUp = words[0] == "click";
            Engine.Frame();
            break;
        case "key":
            KeyCode key;
            if (!Enum.TryParse(words[1], out key))
            {
                Console.WriteLine("unknown key " + words[1]);
                break;
            }
            // Press and release go in two frames because EndFrame empties both sets after each
            // frame: GetKeyDown holds in the first and GetKeyUp in the second.
            Input.keysDown.Add(key);
            Engine.Frame();
            Input.keysUp.Add(key);
            Engine.Frame();
            break;
        case "button":
            Input.buttonsDown.Add(words[1]);
            Engine.Frame();
            break;
        case "axis":
            // No frame runs here, and the value stays until changed, so "axis Vertical 1" then
            // "frames 60" is read in all 60 frames.
            Input.axes[words[1]] = float.Parse(words[2]);
            break;
        case "touch":
            GameObject a = Find(words[1]);
            GameObject b = Find(words[2]);
            if (a == null || b == null) break;
            // The OnTriggerEnter handlers run between frames, and the next frame carries out any
            // destroy or scene load they asked for.
            Engine.Touch(a, b);
            Engine.Frame();
            break;
        case "screen":
            // Only the draws from the last frame's OnGUI are listed, since GUI.NewFrame clears the
            // list each frame.
            foreach (GUI.Drawn drawn in GUI.draws) Console.WriteLine(drawn);
            break;
        case "objects":
            foreach (GameObject g in Engine.scene) Console.WriteLine(Describe(g));
            break;
        case "prefs":
            foreach (var pref in PlayerPrefs.stored) Console.WriteLine(pref.Key + " = " + pref.Value);
            break;
        case "load":
            if (!Engine.Load(rest)) Console.WriteLine("no scene " + rest);
            break;
        default:
            Console.WriteLine("unknown command " + words[0]);
            break;
        }
    }

    private static GameObject Find(string name)
    {
        GameObject found = Engine.scene.Find(g => g.name == name);
        if (found == null) Console.WriteLine("no object " + name);
        return found;
    }

    /// <summary>Name, tag, position, and the state that the engine keeps for its components.</summary>
    private static string Describe(GameObject g)
    {
        string text = g.name + " [" + g.tag + "] " + g.transform.position;
        foreach (Component c in g.components)
        {
            if (c is AudioSource audio) text += audio.isPlaying ? " audio playing" : " audio stopped";
            if (c is Animator animator)
            {
                foreach (var pair in animator.bools) text += " " + pair.Key + "=" + pair.Value;
            }
            if (c is Renderer renderer) text += " texture " + renderer.material.mainTexture.name + " offset " + renderer.material.mainTextureOffset;
            if (c is Rigidbody body && body.isKinematic) text += " kinematic";
        }
        return text;
    }

    private static void PrintLog()
    {
        // logShown is a cursor into Engine.log, so each entry is printed once.
        for (; logShown < Engine.log.Count; logShown++) Console.WriteLine(Engine.log[logShown]);
    }
}
