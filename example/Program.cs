// The start: registers the scenes, loads scene 0, runs frames and reads one command a line from
// standard input until its end, as a player's taps and keys.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Headless;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Program
{
    /// <summary>
    /// Registers the scenes before loading index 0, then runs one frame so the loaded scene's
    /// objects start before the first command is read.
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        Engine.LoadScene(0);
        Engine.RunFrames(1);
        string line;
        // Reading stops at the end of input. Each line runs as one command, and the loop carries
        // on after a failing one.
        while ((line = Console.ReadLine()) != null)
        {
            // Splits into at most three words, and the third keeps the rest of the line, so "click
            // OBJECT METHOD ARG" gives w[2] = "METHOD ARG".
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            // Errors print as "! message". Reflection's Invoke wraps handler exceptions, so the
            // inner one's message is shown. A missing word throws IndexOutOfRangeException and is
            // reported the same way.
            try { Run(words); }
            catch (Exception e) { Console.WriteLine("! " + (e is TargetInvocationException ? e.InnerException : e).Message); }
        }
    }

    /// <summary>
    /// Uses the invariant culture, so "0.5" parses the same under any locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static void Run(string[] w)
    {
        switch (w[0])
        {
            case "wait": Engine.RunSeconds(Number(w[1])); break;
            case "click": Click(w[1], w[2]); break;
            // Without a value the axis is set to 1, and the button stays pressed until a matching
            // release.
            case "hold": CrossPlatformInputManager.SetAxis(w[1], w.Length > 2 ? Number(w[2]) : 1); CrossPlatformInputManager.SetButtonDown(w[1]); break;
            case "release": CrossPlatformInputManager.SetAxisZero(w[1]); CrossPlatformInputManager.SetButtonUp(w[1]); break;
            case "key": Engine.KeyUp((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Engine.RunFrames(1); break;
            // The fighter defaults to 0, the first row of Scenes.Fighters.
            case "remote": Remote(w[1], w.Length > 2 ? int.Parse(w[2]) : 0); break;
            case "lan": Scenes.LanHost(string.Join(" ", w.Skip(1))); Engine.RunFrames(1); break;
            case "screen": Screen(); break;
            default: Console.WriteLine("! commands: wait S, click OBJECT METHOD [ARG], hold INPUT [V], release INPUT, key Escape, remote NAME FIGHTER, lan NAME, screen"); break;
        }
    }

    /// <summary>Calls a public handler on a component of the active object, as its button or field would.</summary>
    static void Click(string target, string rest)
    {
        var parts = rest.Split(' ', 2);
        // Picks the last live object with that name and fails when there is none.
        var go = Engine.Live().LastOrDefault(g => g.name == target) ?? throw new Exception("no active object " + target);
        foreach (var c in go.GetComponents<Component>())
            foreach (var m in c.GetType().GetMethods().Where(m => m.Name == parts[0] && m.DeclaringType.Assembly != typeof(Engine).Assembly))
            {
                var p = m.GetParameters();
                // The parameter count must match: one argument word selects one-parameter methods
                // and none selects parameterless ones. The first match across all components wins.
                if (p.Length != (parts.Length > 1 ? 1 : 0)) continue;
                // For example, rest "Pick 2" on a method Pick(int) passes 2. Any other parameter
                // type is filled by naming an object: the last one of that name from
                // Engine.Live(true) supplies its component of that type.
                object arg = p.Length == 0 ? null
                    : p[0].ParameterType == typeof(string) ? parts[1]
                    : p[0].ParameterType == typeof(int) ? int.Parse(parts[1])
                    : p[0].ParameterType == typeof(float) ? Number(parts[1])
                    : Engine.Live(true).Last(g => g.name == parts[1]).GetComponent(p[0].ParameterType);
                m.Invoke(c, p.Length == 0 ? null : new[] { arg });
                // One frame runs so the handler's effects show before the next command.
                Engine.RunFrames(1);
                return;
            }
        throw new Exception("no handler " + rest + " on " + target);
    }

    /// <summary>Another machine's player joins the running match on a second connection.</summary>
    static void Remote(string name, int fighter)
    {
        var msg = new CustomNetworkManager.NetworkMessage { chosen = fighter, PlayerName = name };
        // The message carries the fighter index and name to the network manager, with player
        // controller id 0.
        ClientScene.AddPlayer(new NetworkConnection(), 0, msg);
        Engine.RunFrames(1);
    }

    static void Screen()
    {
        Console.WriteLine("[scene " + Engine.SceneName + "]");
        foreach (var g in Engine.Live())
        {
            foreach (var c in g.GetComponents<Behaviour>())
            {
                // Disabled behaviours print nothing, such as the loading bar's hidden Text. An
                // object with several matching components prints one line for each.
                if (!c.enabled) continue;
                // Newlines are escaped so each entry stays on one line, and the colour is printed
                // only when it is not white.
                if (c is Text t && t.text != "") Console.WriteLine("  " + g.name + ": \"" + t.text.Replace("\n", "\\n") + "\"" + (t.color == Color.white ? "" : " " + t.color));
                else if (c is Image i) Console.WriteLine("  " + g.name + ": image " + i.color + (i.fillAmount < 1 ? " fill " + i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : ""));
                else if (c is Animateable) Console.WriteLine("  " + g.name + ": panel " + (g.GetComponent<Animator>().LastTrigger == "Enter" ? "shown" : "hidden"));
                else if (c is Slider s) Console.WriteLine("  " + g.name + ": slider " + s.value.ToString("0.##", CultureInfo.InvariantCulture) + "/" + s.maxValue);
                else if (c is Button b) Console.WriteLine("  " + g.name + ": button" + (b.interactable ? "" : " (disabled)"));
                else if (c is InputField f) Console.WriteLine("  " + g.name + ": field \"" + f.text + "\"");
                else if (c is CharacterMovement m) Console.WriteLine("  " + g.name + ": fighter at " + (Vector2)g.transform.position + " health " + m.Health);
                else if (c is CharacterMovementNetwork n) Console.WriteLine("  " + g.name + " " + n.id + ": fighter at " + (Vector2)g.transform.position + " health " + n.Health + " kills " + n.Kills);
            }
        }
    }
}
