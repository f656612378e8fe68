// The example host: loads "Main Scene" and reads commands from standard input, one a line; after
// each it runs one frame and prints the scene's name when it changes and each active Text whose
// text changed. Engine.Log lines are printed by the engine as they are recorded.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();
    static string scene;

    public static void Main()
    {
        // Report right after Start prints the scene name and every non-empty active Text, so the
        // output opens with the loaded scene's initial state.
        Start();
        Report();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank or whitespace-only lines are skipped entirely: no command, no frame and no
            // Report.
            if (line.Trim().Length == 0) continue;
            // Any exception from a command, such as a missing argument (index out of range), an
            // unknown path or a bad number, is printed after "! " and the loop goes on; Report
            // still runs after it.
            try { Execute(line); }
            catch (Exception e) { Console.WriteLine("! " + e.Message); }
            Report();
        }
    }

    /// <summary>A fresh engine with the example's scenes, "Main Scene" loaded.</summary>
    public static void Start(string first = "Main Scene")
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene(first);
        Engine.Step();
        Engine.Step();
    }

    public static void Execute(string line)
    {
        // Splits on whitespace but keeps quoted runs together and strips their quotes, so send
        // "Main Camera" OnX 3 gives send, Main Camera, OnX and 3.
        string[] a = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
        // Each command advances one sixtieth of a second unless it is a wait, which sets its own
        // length.
        float seconds = 1 / 60f;
        switch (a[0])
        {
            case "click": Click(a[1]); break;
            case "send":
                if (a.Length > 3) Find(a[1]).SendMessage(a[2], Arg(a[3]));
                else Find(a[1]).SendMessage(a[2]);
                break;
            // The key is down for exactly one Engine.Step, then released before the Run below;
            // hold and release split this across commands.
            case "key": Engine.Press(Key(a[1])); Engine.Step(); Engine.Release(Key(a[1])); break;
            case "hold": Engine.Press(Key(a[1])); break;
            case "release": Engine.Release(Key(a[1])); break;
            case "touch": Engine.Touch(new Vector2(float.Parse(a[1], CultureInfo.InvariantCulture), float.Parse(a[2], CultureInfo.InvariantCulture))); break;
            case "set":
                GameObject g = Find(a[1]);
                // A Slider takes priority; with neither component, the Toggle lookup yields null
                // and the exception reaches Main's catch.
                if (g.GetComponent<Slider>() != null) g.GetComponent<Slider>().value = float.Parse(a[2], CultureInfo.InvariantCulture);
                else g.GetComponent<Toggle>().isOn = bool.Parse(a[2]);
                break;
            case "focus": Engine.Focus(bool.Parse(a[1])); break;
            case "wait": seconds = float.Parse(a[1], CultureInfo.InvariantCulture); break;
            // show and an unknown command return before Engine.Run, so they advance no time.
            case "show": Console.WriteLine(Show(Find(a[1]))); return;
            default: Console.WriteLine("! unknown command " + a[0]); return;
        }
        Engine.Run(seconds);
    }

    static object Arg(string s)
    {
        // Integers are tried before floats, so "3" becomes the int 3, "2.5" the float 2.5 and
        // anything else stays a string.
        if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
        return s;
    }

    /// <summary>
    /// Parsing ignores case, so "space" and "Space" name the same key; an unknown name throws
    /// ArgumentException.
    /// </summary>
    static KeyCode Key(string s) { return (KeyCode)Enum.Parse(typeof(KeyCode), s, true); }

    /// <summary>An object by its names from the root, joined by /; the root may be the player.</summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        // With duplicate root names the first in Roots order wins, scene roots before the player.
        GameObject root = Roots().FirstOrDefault(r => r.name == names[0]);
        if (root == null) throw new ArgumentException("no object " + path);
        Transform t = root.transform;
        // Each later segment descends one level by direct child name; for UI/Buttons/Play, UI is
        // found among the roots, then Buttons under it, then Play under Buttons.
        for (int i = 1; i < names.Length && t != null; i++) t = t.FindChild(names[i]);
        if (t == null) throw new ArgumentException("no object " + path);
        return t.gameObject;
    }

    /// <summary>A Button's onClick, as a tap does: only while it is active and interactable.</summary>
    public static bool Click(string path)
    {
        Button b = Find(path).GetComponent<Button>();
        // This mirrors a real tap: a Button that is missing, inactive in the hierarchy or not
        // interactable is reported and its listeners are not invoked.
        if (b == null || !b.gameObject.activeInHierarchy || !b.interactable)
        {
            Console.WriteLine(path + " is not active or not interactable");
            return false;
        }
        b.onClick.Invoke();
        return true;
    }

    static IEnumerable<GameObject> Roots()
    {
        // The Unity bool conversion drops roots that have been destroyed since the builder listed
        // them.
        IEnumerable<GameObject> roots = Scenes.Roots.Where(r => r);
        GameObject player = GameObject.FindWithTag("Player");
        // The tagged player is appended because Scenes removes player prefabs from its root list,
        // so its texts and paths are reached only this way.
        return player == null ? roots : roots.Concat(new[] { player });
    }

    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    /// <summary>
    /// Prints only differences from the shown cache; each Text's current text is stored even when
    /// nothing is printed.
    /// </summary>
    static void Report()
    {
        string now = SceneManager.GetActiveScene().name;
        if (now != scene)
        {
            Console.WriteLine("scene: " + now);
            scene = now;
            shown.Clear();
        }
        foreach (Text t in Roots().SelectMany(Texts))
        {
            // Inactive Texts are skipped without updating the cache, so on reactivation they print
            // only if their text differs from what was last printed.
            if (!t.gameObject.activeInHierarchy) continue;
            shown.TryGetValue(t, out string old);
            // A first sighting with empty text prints nothing, but a change from "x" to empty
            // prints the path followed by " = " with nothing after it.
            if (old != t.text && !(old == null && string.IsNullOrEmpty(t.text))) Console.WriteLine(Path(t.transform) + " = " + t.text);
            shown[t] = t.text;
        }
    }

    static IEnumerable<Text> Texts(GameObject g)
    {
        IEnumerable<Text> own = g.GetComponents<Text>();
        // Children are walked recursively depth-first, so a parent's own Texts come before its
        // descendants'.
        for (int i = 0; i < g.transform.childCount; i++) own = own.Concat(Texts(g.transform.GetChild(i).gameObject));
        return own;
    }

    public static string Show(GameObject g)
    {
        List<string> s = new List<string> { Path(g.transform), "active " + g.activeInHierarchy, "position " + g.transform.position, "localScale " + g.transform.localScale };
        if (g.GetComponent<Text>() != null) s.Add("text " + g.GetComponent<Text>().text);
        if (g.GetComponent<Image>() != null) s.Add("sprite " + g.GetComponent<Image>().sprite);
        if (g.GetComponent<Button>() != null) s.Add("interactable " + g.GetComponent<Button>().interactable);
        if (g.GetComponent<Slider>() != null) s.Add("value " + g.GetComponent<Slider>().value);
        if (g.GetComponent<Toggle>() != null) s.Add("isOn " + g.GetComponent<Toggle>().isOn);
        if (g.GetComponent<Animator>() != null) s.Add("state " + StateName(g.GetComponent<Animator>()));
        return string.Join("; ", s);
    }

    static readonly string[] States = { "Idle", "Open", "Close", "Move", "Move Back", "Attacks", "Jump up", "Jump down", "Jump end", "hit", "Dead", "Defend", "Changed", "Walk" };

    static string StateName(Animator a)
    {
        AnimatorStateInfo info = a.GetCurrentAnimatorStateInfo(0);
        // Layer 0's current state is tested against each name in array order; the first match is
        // returned, else "(other)".
        return States.FirstOrDefault(info.IsName) ?? "(other)";
    }
}
