// The start: loads TitleScene and plays the game from the terminal, one command a line. Game
// time runs only on commands, at the engine's fixed frame step. After each command it prints what
// changed on screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Program
{
    const string Help = "commands: Component.Method [arg] | type Component.field text | wait seconds | tap x y | " +
        "drag x1 y1 x2 y2 | key Escape | pause | resume | list | get Component.member | help | exit";

    public static void Main()
    {
        Player player = new Player(Console.Out);
        player.Start();
        Console.Out.WriteLine(Help);
        string line;
        // The loop ends on "exit", when the game asks to quit, or when input runs out and ReadLine
        // returns null. "help" reprints the list without running a frame.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "exit") break;
            if (line.Trim() == "help") { Console.Out.WriteLine(Help); continue; }
            player.Run(line);
        }
    }
}

/// <summary>Runs the host's part: the scene table, commands, and what changed on screen.</summary>
public class Player
{
    readonly TextWriter output;
    /// <summary>
    /// Last screen snapshot from Screen(), keyed "name shown", "name text", "name fill" or "name
    /// button". Each Report compares against it and then replaces it.
    /// </summary>
    Dictionary<string, string> shown = new Dictionary<string, string>();

    public Player(TextWriter output) { this.output = output; }

    public void Start(string scene = "TitleScene")
    {
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene(scene);
        // With false, the report prints the load's events and stores a baseline. The first
        // command's diff then lists only what that command changed.
        Report(false);
    }

    public void Run(string line)
    {
        // Empty entries are dropped, so extra spaces between words still parse, and a blank line
        // does nothing.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Remembers how many events existed before the command, so the scene check after the
        // switch looks only at events this command added.
        int events = Engine.Events.Count;
        try
        {
            switch (words[0])
            {
                // Runs about seconds / FrameTime frames. "wait 0" runs none.
                case "wait": Wait(Number(words[1])); break;
                case "tap":
                    // A tap takes two frames: one pressed and held, then one released at the same
                    // point.
                    Finger(Number(words[1]), Number(words[2]), true, true, false);
                    Finger(Number(words[1]), Number(words[2]), false, false, true);
                    break;
                case "drag": Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4])); break;
                case "key":
                    // An unknown key name makes Enum.Parse throw ArgumentException, which the
                    // filtered catch reports as bad input.
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    Engine.Step();
                    break;
                case "pause": Engine.Pause(true); Engine.Step(); break;
                case "resume": Engine.Pause(false); Engine.Step(); break;
                // "list" and "get" return before Report. No frame passes, and any pending events
                // wait for the next report.
                case "list": List(); return;
                case "get":
                    Member(words[1], out object owner, out MemberInfo m);
                    output.WriteLine(Show(Value(owner, m)));
                    return;
                case "type":
                    Member(words[1], out object o, out MemberInfo field);
                    ((Text)Value(o, field)).text = line.Trim().Substring(line.Trim().IndexOf(words[1]) + words[1].Length).Trim();
                    Engine.Step();
                    break;
                // Any other first word is read as Component.Method, with the following words as
                // its arguments.
                default: Press(words); break;
            }
        }
        catch (UnknownException e)
        {
            output.WriteLine(e.Message);
            return;
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is InvalidCastException)
        {
            output.WriteLine("bad input: " + line.Trim() + " (" + e.Message + ")");
            return;
        }
        // A scene loaded by the command runs its Start before its first frame shows.
        if (Engine.Events.Skip(events).Any(e => e.StartsWith("scene: "))) Engine.Step();
        // Prints the events and then only the screen entries that changed.
        Report(true);
    }

    class UnknownException : Exception { public UnknownException(string m) : base(m) { } }

    /// <summary>
    /// Parses with the invariant culture, so "0.5" means one half under every system locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public void Wait(float seconds)
    {
        for (float t = 0; t < seconds && !Engine.QuitRequested; t += Engine.FrameTime) Engine.Step();
    }

    static void Finger(float x, float y, bool pressed, bool holding, bool released)
    {
        // Command coordinates are world units. Camera.main turns them into the screen position
        // that Input expects.
        Input.SetMouse(Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)), pressed, holding, released);
        Engine.Step();
    }

    static void Drag(float x1, float y1, float x2, float y2)
    {
        Finger(x1, y1, true, true, false);
        // A drag takes 12 frames: press, ten evenly spaced held moves, then release. For "drag 0 0
        // 1 0", x goes 0.1, 0.2, up to 1.0, so the last move already sits on the end point.
        for (int i = 1; i <= 10; i++) Finger(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10, false, true, false);
        Finger(x2, y2, false, false, true);
    }

    /// <summary>A button press: Component.Method with an int, bool or string argument.</summary>
    void Press(string[] words)
    {
        string[] parts = words[0].Split('.');
        if (parts.Length != 2) throw new UnknownException("unknown command: " + words[0] + " (type help)");
        Component target = Component(parts[0]);
        MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == words.Length - 1);
        if (method == null) throw new UnknownException("unknown method: " + words[0]);
        // Each word is converted to its parameter's type: "true" becomes a bool, "3" an int, and
        // strings pass unchanged.
        object[] args = method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        object result = method.Invoke(target, args);
        // Calling an iterator method runs none of its body, so an IEnumerator result is started as
        // a coroutine on the target.
        if (result is IEnumerator routine) ((MonoBehaviour)target).StartCoroutine(routine);
        Engine.Step();
    }

    static Component Component(string name)
    {
        // Takes the first component in scene order whose type name matches. Other components of
        // the same type are never reached.
        Component c = Engine.SceneObjects.SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(x => x.GetType().Name == name);
        if (c == null) throw new UnknownException("unknown component: " + name + " (not in scene " + Engine.ActiveScene + ")");
        return c;
    }

    static void Member(string path, out object owner, out MemberInfo member)
    {
        string[] parts = path.Split('.');
        if (parts.Length != 2) throw new UnknownException("unknown member: " + path);
        owner = Component(parts[0]);
        // GetMember can also return methods and other members. Only the first field or property is
        // kept, public or not, static or instance.
        member = owner.GetType().GetMember(parts[1], BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(m => m is FieldInfo || m is PropertyInfo);
        if (member == null) throw new UnknownException("unknown member: " + path);
    }

    static object Value(object owner, MemberInfo m)
    {
        return m is FieldInfo f ? f.GetValue(owner) : ((PropertyInfo)m).GetValue(owner);
    }

    static string Show(object value)
    {
        // Formats Text as quoted text, a GameObject with its own active flag, and collections
        // element by element. Strings are excluded from the collection case because they enumerate
        // as chars.
        if (value is Text t) return "\"" + t.text + "\"";
        if (value is GameObject g) return g.name + (g.activeSelf ? " (shown)" : " (hidden)");
        if (value is IEnumerable list && !(value is string)) return "[" + string.Join(", ", list.Cast<object>().Select(Show)) + "]";
        return value == null ? "null" : value.ToString();
    }

    void List()
    {
        // Lists only active objects that carry a Collider2D, the ones a tap can hit.
        foreach (GameObject g in Engine.SceneObjects.Where(g => g.activeInHierarchy && g.GetComponent<Collider2D>() != null))
        {
            Vector3 p = g.transform.position;
            // Draw order: the sprite renderer on the object or, for a dove, on its children.
            SpriteRenderer sprite = g.GetComponentInChildren<SpriteRenderer>();
            output.WriteLine(g.name + " " + g.tag + " at " + p.x.ToString("0.00", CultureInfo.InvariantCulture) + " " + p.y.ToString("0.00", CultureInfo.InvariantCulture) +
                (sprite != null ? " order " + sprite.sortingOrder : ""));
        }
    }

    /// <summary>What the screen shows: texts, gauge fills, objects shown, buttons enabled. Clones' own texts
    /// (the feather popups over every dove) are left out.</summary>
    static Dictionary<string, string> Screen()
    {
        Dictionary<string, string> screen = new Dictionary<string, string>();
        foreach (GameObject g in Engine.SceneObjects)
        {
            // Objects under a "(Clone)" ancestor are skipped unless they have a collider. Cloned
            // doves stay listed, while their popups and children do not.
            if (g.GetComponent<Collider2D>() == null && Clone(g)) continue;
            string key = g.name;
            // Repeated names get #2, #3 in scene order. Three objects named "Dove1(Clone)" become
            // "Dove1(Clone)", "Dove1(Clone)#2" and "Dove1(Clone)#3", so entries pair up across
            // reports by position.
            for (int n = 2; screen.ContainsKey(key + " shown"); n++) key = g.name + "#" + n;
            screen[key + " shown"] = g.activeInHierarchy.ToString();
            Text text = g.GetComponent<Text>();
            // Newlines are replaced so each text prints on one output line.
            if (text != null) screen[key + " text"] = text.text.Replace("\n", " / ");
            Image image = g.GetComponent<Image>();
            if (image != null) screen[key + " fill"] = image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
            Button button = g.GetComponent<Button>();
            if (button != null) screen[key + " button"] = button.interactable ? "enabled" : "disabled";
        }
        return screen;
    }

    static bool Clone(GameObject g)
    {
        for (Transform t = g.transform; t != null; t = t.parent)
            if (t.gameObject.name.EndsWith("(Clone)")) return true;
        return false;
    }

    public void Report(bool diff)
    {
        Dictionary<string, string> now = Screen();
        // After a scene load the old scene's objects are gone as a whole: not listed one by one.
        bool loaded = Engine.Events.Exists(e => e.StartsWith("scene: "));
        // Events are printed once and then cleared, so the next report starts empty.
        foreach (string e in Engine.Events) output.WriteLine(e);
        Engine.Events.Clear();
        if (diff)
        {
            foreach (KeyValuePair<string, string> kv in now)
            {
                // A key that is new since the last report leaves before as null.
                shown.TryGetValue(kv.Key, out string before);
                if (before == kv.Value) continue;
                // Strips the last word (shown, text, fill or button). Object names that contain
                // spaces survive this.
                string name = kv.Key.Substring(0, kv.Key.LastIndexOf(' '));
                // A new text prints only if it is non-empty and its name has no "[". Names like
                // "Trophy.troText[3]" are the per-element placeholders Scenes makes for arrays.
                if (kv.Key.EndsWith(" text")) { if (before != null || (kv.Value != "" && !name.Contains("["))) output.WriteLine("text " + name + ": " + kv.Value); }
                else if (kv.Key.EndsWith(" button")) { if (before != null) output.WriteLine("button " + name + " " + kv.Value); }
                else if (kv.Key.EndsWith(" fill")) { if (before != null) output.WriteLine("fill " + name + ": " + kv.Value); }
                else if (before != null) output.WriteLine((kv.Value == "True" ? "shown " : "hidden ") + name);
                else if (kv.Value == "True" && name.Contains("(Clone)")) output.WriteLine("appeared " + name);
            }
            // An entry that was shown and has vanished prints as gone. Substring drops the six
            // characters of " shown".
            foreach (string gone in shown.Keys.Where(k => !loaded && k.EndsWith(" shown") && !now.ContainsKey(k) && shown[k] == "True"))
                output.WriteLine("gone " + gone.Substring(0, gone.Length - 6));
        }
        // This snapshot becomes the baseline for the next diff.
        shown = now;
    }
}
