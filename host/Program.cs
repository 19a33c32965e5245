/*
 * Runs the game headless from a text script. Main picks the data folder (the value after --data,
 * or "game-data" under local application data), sends engine log lines to the console and boots
 * the start scene. It then reads standard input one line at a time until quit, end of input or
 * EngineLoop.QuitRequested. Each line is split into words and handed to Run. Every command except
 * quit, screen and unknown ones ends by stepping the engine.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: plays the engine player's part. It builds the start scene, then reads commands from
/// standard input and steps frames on simulated time:
///   wait SECONDS | tap OBJECT METHOD [ARG] | click OBJECT | key NAME | screen | quit
/// Options: --data DIR (the persistent data folder).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int at = Array.IndexOf(args, "--data");
        // If --data is the last argument there is no value after it, so the default folder is
        // used.
        string data = at >= 0 && at + 1 < args.Length ? args[at + 1]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-data");
        Directory.CreateDirectory(data);
        // This subscribes before Boot so log lines from the start scene's first frame reach the
        // console.
        EngineLoop.Logged += Console.WriteLine;
        Scenes.Boot(data);
        string line;
        // QuitRequested is checked before each read, so a quit raised in game ends the run without
        // waiting for another input line.
        while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            try
            {
                if (!Run(words)) break;
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("? " + e.Message);
            }
        }
        return 0;
    }

    static bool Run(string[] words)
    {
        switch (words[0])
        {
            case "quit":
                return false;
            case "wait":
                // InvariantCulture makes "0.5" parse the same under any system locale.
                EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "tap":
                {
                    GameObject target = Find(words[1]);
                    // Find has already printed the miss, so the command is skipped and the script
                    // goes on.
                    if (target == null) return true;
                    // The words after METHOD are joined with single spaces into one argument: "tap
                    // Shop Buy 3 coins" sends "3 coins" to Buy. DontRequireReceiver makes a method
                    // nobody has a no-op.
                    target.SendMessage(words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null, SendMessageOptions.DontRequireReceiver);
                    EngineLoop.Step();
                    break;
                }
            case "click":
                {
                    GameObject target = Find(words[1]);
                    if (target == null) return true;
                    Collider box = target.GetComponentInChildren<Collider>();
                    Vector3 point = box != null ? box.bounds.center : target.transform.position;
                    // OrderBy sorts false before true, so Camera.main is tried first. The first
                    // camera whose culling mask includes the target's layer wins, so a UI-layer
                    // object is clicked through the UI camera.
                    Camera camera = Camera.allCameras.OrderBy(c => c != Camera.main).FirstOrDefault(c => (c.cullingMask & 1 << target.layer) != 0) ?? Camera.main;
                    Input.Click(camera.WorldToScreenPoint(point));
                    EngineLoop.Step();
                    break;
                }
            case "key":
                // Key names ignore case; an unknown name throws ArgumentException, which Main
                // reports.
                Input.PressKey(Enum.Parse<KeyCode>(words[1], true));
                EngineLoop.Step();
                break;
            case "screen":
                GameObject root = GameObject.Find("UI Root");
                if (root != null) Print(root.transform, 0);
                foreach (GameObject actor in EngineLoop.AllObjects().Where(g => g.activeInHierarchy && (g.tag == "Player" || g.tag == "Enemy" || g.tag == "Boss")))
                    Console.WriteLine(actor.tag + " " + actor.name + " at " + actor.transform.position);
                break;
            default:
                Console.WriteLine("? unknown command " + words[0]);
                break;
        }
        return true;
    }

    /// <summary>The named active object; NAME#N is the Nth active one of that name, in hierarchy order.</summary>
    static GameObject Find(string name)
    {
        string[] parts = name.Split('#');
        GameObject target = parts.Length < 2 ? GameObject.Find(name) : EngineLoop.AllObjects()
            .Where(g => g.name == parts[0] && g.activeInHierarchy).ElementAtOrDefault(int.Parse(parts[1]) - 1);
        if (target == null) Console.WriteLine("? no active object " + name);
        return target;
    }

    /// <summary>Each active element under the root, with its label text or sprite name.</summary>
    static void Print(Transform t, int depth)
    {
        // An inactive element hides its whole subtree, children included.
        if (!t.gameObject.activeInHierarchy) return;
        Console.WriteLine(new string(' ', depth * 2) + t.name + Describe(t.gameObject));
        foreach (Transform child in t) Print(child, depth + 1);
    }

    static string Describe(GameObject go)
    {
        UILabel label = go.GetComponent<UILabel>();
        if (label != null) return ": " + label.text.Replace("\n", " / ");
        UISprite sprite = go.GetComponent<UISprite>();
        return sprite != null ? " [" + sprite.spriteName + "]" : string.Empty;
    }
}
