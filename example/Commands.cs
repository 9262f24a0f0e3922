// The player's input for the example: one typed command a line, carried out through the engine
// stand-in's host calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Commands
{
    /// <summary>
    /// Printed at start and for any unknown non-empty command; an empty or blank line runs nothing
    /// and prints nothing, since the branches below all miss it.
    /// </summary>
    public const string Help = "commands: wait S | touch NAME | move X Y | release | tap NAME | key escape | gui LABEL | offline | online | show | quit";

    /// <summary>
    /// Registers the levels and launches the game; a seed makes Random repeatable.
    /// </summary>
    public static void Launch(int? seed)
    {
        if (seed.HasValue)
        {
            UnityEngine.Random.seed = seed.Value;
        }
        Scenes.Register();
        // Set before Start, so every frame the host finishes from then on goes through Watch; the
        // extra call after Start reports what Start left open, and prints nothing new if a frame
        // already reported it, since Watch prints only differences.
        EngineHost.frameDone = Watch;
        EngineHost.Start();
        Watch();
    }

    /// <summary>
    /// Carries out one command; false once the game should stop.
    /// </summary>
    public static bool Run(string line)
    {
        // Splits into the first word and the rest, so a name or label with spaces, as in "gui Play
        // Again", stays whole.
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : string.Empty;
        string rest = words.Length > 1 ? words[1] : string.Empty;
        if (command == "wait")
        {
            // Seconds in invariant culture, e.g. "wait 1.5"; a missing or malformed number throws
            // out of Run.
            EngineHost.Wait(float.Parse(rest, CultureInfo.InvariantCulture));
        }
        else if (command == "touch" || command == "tap")
        {
            // GameObject.Find looks only at active objects by name; "tap" presses and releases at
            // once, while "touch" keeps the pointer down until "release".
            GameObject target = GameObject.Find(rest);
            if (target == null)
            {
                Console.WriteLine("> nothing active is named " + rest);
                return true;
            }
            EngineHost.Press(target);
            if (command == "tap")
            {
                EngineHost.Release();
            }
        }
        else if (command == "move")
        {
            string[] xy = rest.Split(' ');
            // Needs both coordinates, space separated, e.g. "move 1.5 -2"; one frame runs straight
            // away so the new position takes effect before the next command.
            EngineHost.MovePointer(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
            EngineHost.Frame();
        }
        else if (command == "release")
        {
            EngineHost.Release();
        }
        else if (command == "key" && rest == "escape")
        {
            // Only Escape is handled; "key" with anything else falls through to the help text.
            EngineHost.PressKey(KeyCode.Escape);
        }
        else if (command == "gui")
        {
            EngineHost.ClickGui(rest);
        }
        else if (command == "offline" || command == "online")
        {
            // Changes only the reported reachability, which CheckInternet reads; the LAN value
            // stands for any online state.
            Application.internetReachability = command == "offline" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        }
        else if (command == "show")
        {
            Show();
        }
        else if (command == "quit")
        {
            return false;
        }
        else if (command.Length > 0)
        {
            Console.WriteLine("> " + Help);
        }
        // Every command but quit keeps the loop going until the game itself has asked to quit.
        return !EngineHost.quitRequested;
    }

    static bool IsWindow(GameObject go)
    {
        // Windows are known by name alone, which is why the achievement popups are named "Popup "
        // plus their id.
        return go.name.Contains("Window") || go.name.StartsWith("Popup ");
    }

    /// <summary>
    /// The previous snapshot from Watch: "open NAME" keys with empty values and "text NAME" keys
    /// holding the mesh text.
    /// </summary>
    static Dictionary<string, string> seen = new Dictionary<string, string>();

    /// <summary>
    /// After each frame, prints the popups and windows that opened or closed and the texts in
    /// open ones that changed, as a player would see them.
    /// </summary>
    static void Watch()
    {
        Dictionary<string, string> now = new Dictionary<string, string>();
        foreach (GameObject go in EngineHost.ActiveObjects())
        {
            TextMesh mesh = go.GetComponent<TextMesh>();
            Transform window = go.transform;
            // Walks up to the nearest window, the object itself included; ends null when no
            // ancestor is a window.
            while (window != null && !IsWindow(window.gameObject))
            {
                window = window.parent;
            }
            // The object is itself a window, so any TextMesh on it is not recorded; only texts
            // below a window are.
            if (window == go.transform)
            {
                now["open " + go.name] = string.Empty;
            }
            else if (mesh != null && window != null)
            {
                // Keyed by object name, so two same-named texts under open windows keep only the
                // last one met.
                now["text " + go.name] = mesh.text;
            }
        }
        foreach (KeyValuePair<string, string> pair in now)
        {
            string before;
            // Prints entries that are new or changed, except texts that are now empty: a score
            // going from "3" to "4" prints "> text Score: 4", one cleared to "" prints nothing.
            if ((!seen.TryGetValue(pair.Key, out before) || before != pair.Value) && (pair.Key.StartsWith("open ") || pair.Value.Length > 0))
            {
                Console.WriteLine("> " + pair.Key + (pair.Value.Length > 0 ? ": " + pair.Value : string.Empty));
            }
        }
        // Only windows report closing; a text that vanishes is dropped silently.
        foreach (string key in seen.Keys)
        {
            if (key.StartsWith("open ") && !now.ContainsKey(key))
            {
                Console.WriteLine("> closed " + key.Substring(5));
            }
        }
        // Replacing rather than merging means an entry missing for one frame counts as new when it
        // returns.
        seen = now;
    }

    /// <summary>
    /// Prints the open popups and windows and every text that is showing.
    /// </summary>
    static void Show()
    {
        // Unlike Watch, lists everything showing now, including texts outside windows and GUIText
        // labels such as the FPS counter's.
        Console.WriteLine("> time " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " s, level " + Application.loadedLevel);
        foreach (GameObject go in EngineHost.ActiveObjects())
        {
            if (IsWindow(go))
            {
                Console.WriteLine("> open " + go.name);
            }
            TextMesh mesh = go.GetComponent<TextMesh>();
            GUIText gui = go.GetComponent<GUIText>();
            string text = mesh != null ? mesh.text : gui != null ? gui.text : string.Empty;
            if (text.Length > 0)
            {
                Console.WriteLine("> text " + go.name + ": " + text);
            }
        }
    }
}
