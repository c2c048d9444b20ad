using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using WelreNo;

/// <summary>
/// The engine's part: builds the scene asked for, runs frames, feeds typed input and prints what the GUI drew.
/// Commands, one a line: frames N, mouse X Y, click X Y [left|right], drag X1 Y1 X2 Y2, key NAME, hold NAME,
/// release NAME, scroll N (the mouse wheel for one frame), screen, units, load SCENE. Coordinates are GUI pixels from the top-left corner.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Run(Console.In, Console.Out, args.Length > 0 ? args[0] : "MainMenu");
        return 0;
    }

    public static void Run(TextReader input, TextWriter output, string scene)
    {
        Scenes.Start(scene);
        bool any = false;
        string line;
        while (!Engine.quitRequested && (line = input.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            any = true;
            string error = Command(line, output);
            if (error != null) output.WriteLine("? " + error);
        }
        if (!any)
        {
            Engine.Frames(10);
            PrintScreen(output);
        }
        if (Engine.quitRequested) output.WriteLine("[quit]");
    }

    /// <summary>Runs one command; returns an error message, or null.</summary>
    public static string Command(string line, TextWriter output)
    {
        string[] w = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        int loads = Engine.levelLoads;
        try
        {
            switch (w[0])
            {
                case "frames": Engine.Frames(int.Parse(w[1])); break;
                case "mouse": Input.SetMouse(F(w[1]), F(w[2])); Engine.Frame(); break;
                case "click":
                    int b = w.Length > 3 && w[3] == "right" ? 1 : 0;
                    Input.SetMouse(F(w[1]), F(w[2]));
                    Input.SetMouseButton(b, true); Engine.Frame();
                    Input.SetMouseButton(b, false); Engine.Frame();
                    break;
                case "drag":
                    Input.SetMouse(F(w[1]), F(w[2]));
                    Input.SetMouseButton(0, true); Engine.Frame();
                    Input.SetMouse(F(w[3]), F(w[4])); Engine.Frame();
                    Input.SetMouseButton(0, false); Engine.Frame();
                    break;
                case "key": Input.SetKey(Key(w[1]), true); Engine.Frame(); Input.SetKey(Key(w[1]), false); Engine.Frame(); break;
                case "hold": Input.SetKey(Key(w[1]), true); break;
                case "release": Input.SetKey(Key(w[1]), false); break;
                case "scroll": Input.SetScroll(F(w[1])); Engine.Frame(); break;
                case "screen": PrintScreen(output); break;
                case "units": PrintUnits(output); break;
                case "load": Engine.LoadLevel(w[1]); break;
                default: return "unknown command: " + w[0];
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            return "bad command: " + line.Trim();
        }
        if (Engine.levelLoads != loads) output.WriteLine("[scene " + Engine.loadedLevelName + "]");
        return null;
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
    static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

    /// <summary>Prints what OnGUI drew in the last frame, one thing a line.</summary>
    public static void PrintScreen(TextWriter output)
    {
        foreach (GUIDraw d in GUI.drawn)
        {
            Rect r = d.rect;
            string what = d.text != null && d.text.Length > 0 ? "\"" + d.text.Replace("\n", "\\n") + "\"" : "";
            if (d.texture != null) what += (what.Length > 0 ? " " : "") + "<" + d.texture + ">";
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0,-13} {1} at {2:0},{3:0} size {4:0}x{5:0}{6}{7}",
                d.kind, what, r.x, r.y, r.width, r.height, d.value != null ? " " + d.value : "", d.enabled ? "" : " (disabled)")
                + (d.color.a < 1f ? string.Format(CultureInfo.InvariantCulture, " alpha {0:0.00}", d.color.a) : ""));
        }
    }

    /// <summary>Prints each unit: name, team, position, points, states and first order.</summary>
    public static void PrintUnits(TextWriter output)
    {
        foreach (Unit u in UnityEngine.Object.FindObjectsOfType(typeof(Unit)).Cast<Unit>())
        {
            Vector3 p = u.transform.position;
            string points = u.defendHandler == null ? "" : string.Join(" ", u.defendHandler.pointsQuantifiers.Select(q => q.value.ToString("0.#", CultureInfo.InvariantCulture) + "/" + ((float)q.maxValue).ToString("0.#", CultureInfo.InvariantCulture)));
            string order = u.orders != null && u.orders.Count > 0 ? u.orders[0].type.ToString() : "none";
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} team {1} at {2:0.0},{3:0.0},{4:0.0} points {5} states {6} order {7}",
                u.name, u.team, p.x, p.y, p.z, points, u.states, order));
        }
    }
}
