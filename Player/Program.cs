// The start: does the host's part. It builds the scene's root objects, runs one second of frames,
// then runs the commands that the README lists from standard input, one frame after each, and
// quits the game at the end of input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using StubHost;
using UnityEngine;

public static class Program
{
    static void Main()
    {
        BuildScene();
        // A second of frames runs before the first command is read, so the scene's components get
        // their first frames before any input.
        Host.RunSeconds(1);
        string line;
        // Reading stops at end of input or as soon as a command has asked the game to quit; blank
        // lines are skipped and cost no frame.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Run(line.Trim());
            // Each command is followed by one frame, so its effects show before the next line;
            // none follows a quit.
            if (!Host.QuitRequested) Host.Frame();
        }
        if (!Host.QuitRequested) Host.Quit();
    }

    public static void BuildScene()
    {
        // The MainCamera tag is what Camera.main looks for.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        var startUp = new GameObject("StartUp");
        startUp.AddComponent<StartUp>();
        startUp.AddComponent<InitGame>();
        startUp.AddComponent<TALDELOR>();
        new GameObject("Sound").AddComponent<SoundPlay>();
        // UI is the root layer; GAME, carrying MineGameControl, and SDK sit under it, each sized
        // to the screen.
        var ui = Layer("UI", null);
        Layer("GAME", ui).AddComponent<MineGameControl>();
        Layer("SDK", ui);
        new GameObject("Player");
        new GameObject("LevelContainer");
        new GameObject("GameBg");
    }

    static GameObject Layer(string name, GameObject parent)
    {
        // The cast below needs this transform to be a RectTransform; any other Transform throws
        // InvalidCastException.
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        return go;
    }

    static void Run(string line)
    {
        var args = Split(line);
        string command = args[0];
        GameObject target = null;
        if (new[] { "tap", "hold", "release", "drag" }.Contains(command))
        {
            // tap, hold and release join all remaining words into the path, so tap /UI/Start
            // Button targets "/UI/Start Button"; drag takes only the second word as path and the
            // third as distance.
            string path = command == "tap" || command == "hold" || command == "release" ? string.Join(" ", args.Skip(1)) : args.ElementAtOrDefault(1);
            target = path == null ? null : Resolve(path);
            if (target == null)
            {
                // Nothing runs for a missing or inactive target, though Main still advances a
                // frame.
                Console.WriteLine("no active object " + path);
                return;
            }
        }
        switch (command)
        {
            case "tap": Host.Tap(target); break;
            case "hold": Host.Hold(target); break;
            case "release": Host.Release(target); break;
            // Numbers parse with the invariant culture, so 1.5 always uses a point; a missing or
            // bad number throws, and nothing catches it.
            case "drag": Host.Drag(target, float.Parse(args[2], CultureInfo.InvariantCulture)); break;
            // Key names ignore case, so key escape sends KeyCode.Escape.
            case "key": Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), args[1], true)); break;
            case "wait": Host.RunSeconds(float.Parse(args[1], CultureInfo.InvariantCulture)); break;
            case "focus": Host.Focus(); break;
            case "quit": Host.Quit(); break;
            case "screen": PrintScreen(); break;
            default: Console.WriteLine("unknown command " + command); break;
        }
    }

    /// <summary>As GameObject.Find; in an absolute path, a segment Name#N takes the Nth child of that name.</summary>
    static GameObject Resolve(string path)
    {
        // Relative paths and paths without # go to GameObject.Find unchanged.
        if (!path.StartsWith("/") || !path.Contains("#")) return GameObject.Find(path);
        string[] parts = path.Split('/');
        // parts[0] is the empty text before the first slash: /UI/list/item#2 finds root UI, then
        // its first child list, then that one's second child named item.
        Transform t = GameObject.Find("/" + parts[1])?.transform;
        foreach (string part in parts.Skip(2))
        {
            if (t == null) break;
            string[] nameIndex = part.Split('#');
            // A segment without # takes the first match; #0 gives no object, and a non-number
            // after # throws FormatException.
            int n = nameIndex.Length > 1 ? int.Parse(nameIndex[1]) : 1;
            // Only direct children are searched, in sibling order.
            t = t.Cast<Transform>().Where(c => c.gameObject.name == nameIndex[0]).ElementAtOrDefault(n - 1);
        }
        // A missing segment or an inactive result counts as not found.
        return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
    }

    static void PrintScreen()
    {
        Console.WriteLine("--- screen");
        Console.Write(Host.Describe(GameObject.Find("/UI")));
        foreach (Transform hero in GameObject.Find("/Player").transform)
        {
            // Only active direct children of /Player are listed, with world positions.
            if (hero.gameObject.activeInHierarchy) Console.WriteLine("hero " + hero.gameObject.name + " at " + hero.position);
        }
        Console.WriteLine("---");
    }

    /// <summary>Words split by spaces; a double-quoted word may hold spaces.</summary>
    static List<string> Split(string line)
    {
        var words = new List<string>();
        var word = new System.Text.StringBuilder();
        bool quoted = false;
        foreach (char c in line)
        {
            // Quote marks toggle quoting and are dropped, so drag "a b" 3 gives the words a b and
            // 3.
            if (c == '"') quoted = !quoted;
            else if (c == ' ' && !quoted)
            {
                // Runs of spaces give no empty words, and a quoted "" adds nothing.
                if (word.Length > 0) words.Add(word.ToString());
                word.Clear();
            }
            else word.Append(c);
        }
        // An unclosed quote keeps the rest of the line in the last word.
        if (word.Length > 0) words.Add(word.ToString());
        return words;
    }
}
