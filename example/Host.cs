// The example host: registers the scene builders (Scenes/*.cs) and turns typed commands into frames,
// clicks, text and a printed view of the scene. Program.Main is a loop over standard input; tests call
// these methods directly (Engine.Reset() first for a clean engine).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Registers the builders of Loading, Home, BossSelect, Battle and MapEditor.</summary>
    public static void RegisterScenes()
    {
        SceneManager.Register("Loading", LoadingScene.Build);
        SceneManager.Register("Home", HomeScene.Build);
        SceneManager.Register("BossSelect", BossSelectScene.Build);
        SceneManager.Register("Battle", BattleScene.Build);
        SceneManager.Register("MapEditor", MapEditorScene.Build);
        SceneManager.SceneBuilt -= OnSceneBuilt;
        SceneManager.SceneBuilt += OnSceneBuilt;
    }

    /// <summary>"game" loads Loading (which goes on to Home), "editor" loads MapEditor. Returns what was printed.</summary>
    public static string Start(string mode)
    {
        return Capture(() =>
        {
            RegisterScenes();
            if (mode == "game") SceneManager.LoadScene("Loading");
            else if (mode == "editor") SceneManager.LoadScene("MapEditor");
            else { Console.WriteLine("unknown mode '" + mode + "' (use game or editor)"); return; }
            // The screen is up after its first frame (its Start methods have run).
            Engine.Step();
        });
    }

    /// <summary>Runs one command line (wait, click, rclick, type, show, item) and returns what was printed.
    /// show prints each active object under PATH that can be seen or clicked: its path, then its text,
    /// input text, slider value, sprite (or a non-white colour) and [click].</summary>
    public static string Execute(string commandLine)
    {
        return Capture(() =>
        {
            int before = s_builds;
            Run(commandLine ?? "");
            // A command that brought up a new scene also runs its first frame, as the screen would.
            if (s_builds != before && Time.time == s_builtAt) Engine.Step();
        });
    }

    static int s_builds;
    static float s_builtAt;
    static void OnSceneBuilt(string name) { s_builds++; s_builtAt = Time.time; }

    static string Capture(Action action)
    {
        var old = Console.Out;
        var sw = new StringWriter();
        Console.SetOut(sw);
        try { action(); }
        catch (Exception e) { Console.WriteLine("error: " + e); }
        finally { Console.SetOut(old); }
        return Collapse(sw.ToString());
    }

    /// <summary>Runs of one repeated line (a log written every frame) print once with their count.</summary>
    static string Collapse(string text)
    {
        var sb = new StringBuilder();
        var lines = text.Split('\n');
        int n = lines.Length - (text.EndsWith("\n") ? 1 : 0);
        for (int i = 0; i < n; )
        {
            int j = i + 1;
            while (j < n && lines[j] == lines[i]) j++;
            sb.Append(lines[i]);
            if (j - i > 1) sb.Append(" (x").Append(j - i).Append(')');
            sb.Append('\n');
            i = j;
        }
        return sb.ToString();
    }

    static void Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return;
        int sp = line.IndexOf(' ');
        string cmd = sp < 0 ? line : line.Substring(0, sp);
        string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
        switch (cmd)
        {
            case "wait":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float s) || s < 0)
                    Console.WriteLine("wait needs seconds, e.g. wait 1.5");
                else Engine.Run(s);
                break;
            case "click": Click(arg, PointerEventData.InputButton.Left); break;
            case "rclick": Click(arg, PointerEventData.InputButton.Right); break;
            case "type": Type(arg); break;
            case "show": Show(arg); break;
            case "item": Item(arg); break;
            default: Console.WriteLine("unknown command '" + cmd + "' (commands: wait, click, rclick, type, show, item)"); break;
        }
    }

    static void Click(string path, PointerEventData.InputButton button)
    {
        if (path.Length == 0) { Console.WriteLine("click needs a path"); return; }
        var go = Find(path);
        if (go == null) Console.WriteLine("no object at " + path);
        else if (!go.activeInHierarchy) Console.WriteLine("not active: " + path);
        else if (!Engine.Click(go, button)) Console.WriteLine("nothing to click at " + path);
    }

    static void Type(string arg)
    {
        // The path may hold spaces: take the longest prefix that names an input field.
        var words = arg.Split(' ');
        for (int n = words.Length; n >= 1; n--)
        {
            var path = string.Join(" ", words, 0, n);
            var go = Find(path);
            if (go == null) continue;
            var input = go.GetComponent<InputField>();
            if (input == null) { Console.WriteLine("no input field at " + path); return; }
            if (!go.activeInHierarchy) { Console.WriteLine("not active: " + path); return; }
            input.text = string.Join(" ", words, n, words.Length - n);
            return;
        }
        Console.WriteLine(arg.Length == 0 ? "type needs a path and a text" : "no object at " + words[0]);
    }

    static void Item(string arg)
    {
        GARBAGE_DATA data = null;
        if (!int.TryParse(arg, out int id) || !DICT_GARBAGE.Para.TryGetValue(id, out data))
        {
            Console.WriteLine("no garbage item " + arg);
            return;
        }
        GameSystem.EventMgr.TriggerEvent(new GameEvent((int)EventID_UI.UI_ShowItemPopUp, data));
    }

    // ---- paths ----

    /// <summary>The object at PATH (names joined by '/', from a scene root); an active one is preferred
    /// when names repeat. Null when there is none.</summary>
    public static GameObject Find(string path)
    {
        var parts = path.Trim('/').Split('/');
        GameObject inactive = null;
        foreach (var r in Engine.Roots)
        {
            if (r.name != parts[0]) continue;
            var hit = Walk(r, parts, 1, ref inactive);
            if (hit != null) return hit;
        }
        return inactive;
    }

    static GameObject Walk(GameObject go, string[] parts, int i, ref GameObject inactive)
    {
        if (i == parts.Length)
        {
            if (go.activeInHierarchy) return go;
            if (inactive == null) inactive = go;
            return null;
        }
        // "name[k]" picks the k-th child of that name (show prints repeated names so).
        string name = parts[i];
        int want = -1, open = name.LastIndexOf('[');
        if (open > 0 && name.EndsWith("]") && int.TryParse(name.Substring(open + 1, name.Length - open - 2), out int k))
        { want = k; name = name.Substring(0, open); }
        var t = go.transform;
        int seen = 0;
        for (int c = 0; c < t.childCount; c++)
        {
            var ch = t.GetChild(c).gameObject;
            if (ch.name != name) continue;
            if (want >= 0 && seen++ != want) continue;
            var hit = Walk(ch, parts, i + 1, ref inactive);
            if (hit != null) return hit;
        }
        return null;
    }

    /// <summary>An object's name in a path: "name", or "name[k]" when siblings share it.</summary>
    static string Segment(GameObject go)
    {
        var p = go.transform.parent;
        if (p == null) return go.name;
        int count = 0, index = 0;
        for (int c = 0; c < p.childCount; c++)
        {
            var ch = p.GetChild(c).gameObject;
            if (ch == go) index = count;
            if (ch.name == go.name) count++;
        }
        return count > 1 ? go.name + "[" + index + "]" : go.name;
    }

    public static string PathOf(GameObject go)
    {
        var sb = new StringBuilder(Segment(go));
        for (var t = go.transform.parent; t != null; t = t.parent) sb.Insert(0, Segment(t.gameObject) + "/");
        return sb.ToString();
    }

    // ---- show ----

    static void Show(string path)
    {
        var sb = new StringBuilder();
        if (path.Length == 0)
        {
            foreach (var r in Engine.Roots) ShowTree(r, r.name, sb);
        }
        else
        {
            var go = Find(path);
            if (go == null) { Console.WriteLine("no object at " + path); return; }
            if (!go.activeInHierarchy) { Console.WriteLine("not active: " + path); return; }
            ShowTree(go, PathOf(go), sb);
        }
        Console.Write(sb.ToString());
    }

    static void ShowTree(GameObject go, string path, StringBuilder sb)
    {
        if (!go.activeSelf) return;
        // Only what can be seen or clicked: pure holders (containers, animation players, effects) are skipped.
        var d = Describe(go);
        if (d.Length > 0 || go.GetComponent<Image>() != null) sb.Append(path).Append(d).Append('\n');
        var t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            var ch = t.GetChild(i).gameObject;
            ShowTree(ch, path + "/" + Segment(ch), sb);
        }
    }

    /// <summary>The board cell at the same place as go (a hint marker sits over its cell), if one alone is.</summary>
    static string CellUnder(GameObject go)
    {
        string hit = null;
        foreach (var cell in UnityEngine.Object.FindObjectsOfType<UICell>())
        {
            if (cell.gameObject == go || (cell.transform.position - go.transform.position).magnitude > 0.01f) continue;
            if (hit != null) return "?";
            hit = cell.name;
        }
        return hit ?? "?";
    }

    static bool Same(Color a, Color b) => a.r == b.r && a.g == b.g && a.b == b.b;

    static string ColorName(Color c)
    {
        if (Same(c, Color.red)) return "red";
        if (Same(c, Color.yellow)) return "yellow";
        return string.Format(CultureInfo.InvariantCulture, "({0:0.##},{1:0.##},{2:0.##})", c.r, c.g, c.b);
    }

    /// <summary>What the screen would show of one object: text, input text, slider value, sprite, clickable.</summary>
    public static string Describe(GameObject go)
    {
        var sb = new StringBuilder();
        var text = go.GetComponent<Text>();
        if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) sb.Append(" \"").Append(text.text).Append('"');
        var input = go.GetComponent<InputField>();
        if (input != null) sb.Append(" input=\"").Append(input.text).Append('"');
        var slider = go.GetComponent<Slider>();
        if (slider != null) sb.Append(" slider=").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture));
        var image = go.GetComponent<Image>();
        if (image != null && image.sprite != null) sb.Append(" sprite=").Append(image.sprite.name);
        else if (image != null && !Same(image.color, Color.white)) sb.Append(" color=").Append(ColorName(image.color));
        if (go.GetComponent<IPointerClickHandler>() != null) sb.Append(" [click]");
        if (go.GetComponent<UIHints>() != null) sb.Append(" over=").Append(CellUnder(go));
        return sb.ToString();
    }
}
