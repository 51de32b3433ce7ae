/*
 * Runs the game headless from a command script. It reads --prefs and --seed argument pairs,
 * registers five scene builders by name and index, loads Preloader and steps one frame. It then
 * reads commands from standard input, one per line, until input ends. Run turns each command into
 * input, a control action or a scene change, and then advances frames. Parse errors report "bad
 * command", any other exception prints its type and message, and the loop carries on. Player.Quit
 * runs once input ends.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using TMPro;
using UnityEngine;

/// <summary>
/// The start: registers the scenes, loads Preloader and runs frames under commands read from
/// standard input, one a line, until the input ends.
/// </summary>
static class Program
{
    /// <summary>
    /// Invariant culture is used for all parsing and printing, so "2.5" reads and prints the same
    /// on every machine locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// The last touch or move position is kept so that "up" ends the touch where it last was.
    /// </summary>
    static Vector2 touch;

    static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = Inv;
        CultureInfo.CurrentCulture = Inv;
        string prefs = "PlayerPrefs.txt";
        // Arguments are read in pairs: "--seed 7 --prefs a.txt" sets both. A trailing unpaired
        // argument is ignored, and an unknown flag is skipped together with its value.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs")
            {
                prefs = args[i + 1];
            }
            else if (args[i] == "--seed")
            {
                UnityEngine.Random.InitState(int.Parse(args[i + 1], Inv));
            }
        }
        // The prefs path is resolved against the working directory at start-up.
        Player.PrefsPath = Path.GetFullPath(prefs);
        Player.RegisterScene("Preloader", 0, Scenes.Preloader);
        Player.RegisterScene("Menu", 1, MenuScene.Build);
        Player.RegisterScene("Game", 2, GameScene.Build);
        Player.RegisterScene("Credits", 3, Scenes.Credits);
        Player.RegisterScene("Splash", 4, Scenes.Splash);
        Application.LoadLevel("Preloader");
        Player.Frame();

        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped, so a script can hold comments.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            try
            {
                Run(line);
            }
            catch (FormatException)
            {
                Console.WriteLine("bad command: " + line);
            }
            catch (IndexOutOfRangeException)
            {
                Console.WriteLine("bad command: " + line);
            }
            catch (Exception e)
            {
                Console.WriteLine("[Exception] " + e.GetType().Name + ": " + e.Message);
            }
        }
        Player.Quit();
    }

    static void Run(string line)
    {
        // Passing null separators splits on any whitespace, and removing empty entries means
        // repeated spaces add no words.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        switch (w[0])
        {
            case "wait":
                // "wait" hands a time in seconds to Player.Run and returns, so no extra frame is
                // stepped after it.
                Player.Run(float.Parse(w[1], NumberStyles.Float, Inv));
                return;
            case "touch":
            case "move":
                touch = new Vector2(float.Parse(w[1], NumberStyles.Float, Inv), float.Parse(w[2], NumberStyles.Float, Inv));
                Player.SetTouch(touch, w[0] == "touch" ? TouchPhase.Began : TouchPhase.Moved);
                break;
            case "up":
                Player.SetTouch(touch, TouchPhase.Ended);
                break;
            case "key":
                KeyCode key;
                if (!Enum.TryParse(w[1], true, out key))
                {
                    throw new FormatException();
                }
                Player.PressKey(key);
                // A key press advances two frames instead of the usual one.
                frames = 2;
                break;
            case "click":
                // Splitting into at most four parts keeps spaces inside the argument: "click
                // Player Send a b" gives the name "Player", the method "Send" and the argument "a
                // b".
                string[] c = line.Split((char[])null, 4, StringSplitOptions.RemoveEmptyEntries);
                Click(c[1], c[2], c.Length > 3 ? c[3].Trim() : null);
                break;
            case "answer":
                if (!HostControls.Answer(w[1]))
                {
                    Console.WriteLine("no dialog to answer");
                }
                break;
            case "close":
                if (!HostControls.Close())
                {
                    Console.WriteLine("nothing to close");
                }
                break;
            case "push":
                int whole;
                // A whole-number value is pushed as an int and anything else as the raw string.
                object value = int.TryParse(w[2], NumberStyles.Integer, Inv, out whole) ? (object)whole : w[2];
                HostControls.Push(w[1], value);
                break;
            case "pause":
            case "resume":
                Player.Pause(w[0] == "pause");
                break;
            case "load":
                Application.LoadLevel(w[1]);
                break;
            case "show":
                Show();
                break;
            case "prefs":
                foreach (KeyValuePair<string, object> pref in Player.Prefs)
                {
                    Console.WriteLine(pref.Key + " = " + Convert.ToString(pref.Value, Inv));
                }
                break;
            default:
                // An unknown command returns before the frame loop, so time does not advance.
                Console.WriteLine("unknown command: " + line);
                return;
        }
        for (int i = 0; i < frames; i++)
        {
            Player.Frame();
        }
    }

    /// <summary>A button press: the UI's SendMessage to the button's object.</summary>
    static void Click(string name, string method, string arg)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            // If no object has that name, an error is logged and no message is sent.
            Debug.LogError("no object named " + name);
            return;
        }
        if (arg == null)
        {
            go.SendMessage(method);
            return;
        }
        int i;
        float f;
        object value = arg;
        // The argument is tried as an int, then a float, then exactly "true" or "false"; otherwise
        // it stays a string. "3" becomes int 3, "3.5" becomes float 3.5, and "True" stays a
        // string.
        if (int.TryParse(arg, NumberStyles.Integer, Inv, out i))
        {
            value = i;
        }
        else if (float.TryParse(arg, NumberStyles.Float, Inv, out f))
        {
            value = f;
        }
        else if (arg == "true" || arg == "false")
        {
            value = arg == "true";
        }
        go.SendMessage(method, value);
    }

    static void Show()
    {
        Console.WriteLine("scene: " + Application.loadedLevelName);
        foreach (TextMeshPro text in (TextMeshPro[])UnityEngine.Object.FindObjectsOfType(typeof(TextMeshPro)))
        {
            Console.WriteLine(text.gameObject.name + ": " + text.text);
        }
        foreach (TextMeshProUGUI text in (TextMeshProUGUI[])UnityEngine.Object.FindObjectsOfType(typeof(TextMeshProUGUI)))
        {
            Console.WriteLine(text.gameObject.name + ": " + text.text);
        }
        // With no main camera, positions are measured from the origin.
        Vector3 cam = Camera.main != null ? Camera.main.transform.position : Vector3.zero;
        foreach (Collider2D c in (Collider2D[])UnityEngine.Object.FindObjectsOfType(typeof(Collider2D)))
        {
            Vector3 p = c.transform.position;
            // Positions map at 150 units per world unit around (540, 960) relative to the camera,
            // and y is not flipped. An object 1 unit right of and 1 unit above the camera prints
            // as 690,1110, and halves round away from zero.
            int x = (int)Math.Round((p.x - cam.x) * 150 + 540, MidpointRounding.AwayFromZero);
            int y = (int)Math.Round((p.y - cam.y) * 150 + 960, MidpointRounding.AwayFromZero);
            Console.WriteLine(c.gameObject.name + " @ " + x.ToString(Inv) + "," + y.ToString(Inv));
        }
    }
}
