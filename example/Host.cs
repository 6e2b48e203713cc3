// The host example: what the Unity player and the scene files would do. It loads a scene built in
// code, runs frames at 30 per simulated second and feeds the mouse from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using EduUtils.Interface.Events;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Host : IDisposable
{
    public const float FrameTime = 1f / 30f;

    /// <summary>Every log line and navigation the host got, in order.</summary>
    public readonly List<string> Lines = new List<string>();
    readonly Action<string> print;

    public Host(Action<string> print = null)
    {
        this.print = print ?? (line => { });
        Application.logMessageReceived += OnLog;
        NavigationEventSystem.getInstance().NavigationEvent += OnNavigation;
        SceneManager.sceneBuilder = Scenes.Build;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        NavigationEventSystem.getInstance().NavigationEvent -= OnNavigation;
    }

    void OnLog(string message, string stackTrace, LogType type) { Add((type == LogType.Error ? "ERROR " : "") + message); }

    void OnNavigation(NavigationEventParams p) { Add("Navigation: " + p.eventType + " " + p.targetType + " " + p.target); }

    void Add(string line)
    {
        Lines.Add(line);
        print(line);
    }

    public void Load(string scene)
    {
        if (!Scenes.Names.Contains(scene)) throw new ArgumentException("No scene " + scene + "; scenes: " + string.Join(", ", Scenes.Names));
        SceneManager.LoadScene(scene);
        Wait(0.1f);
    }

    public void Wait(float seconds)
    {
        int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
        for (int i = 0; i < frames; i++) EngineLoop.Step(FrameTime);
    }

    /// <summary>Active objects in scene order, the host's own helpers left out.</summary>
    public static List<GameObject> ActiveObjects()
    {
        var found = new List<GameObject>();
        foreach (var root in EngineLoop.Roots().Where(r => r.activeInHierarchy && r.name != "SoundManager" && r.name != "MouseEventProccessor"))
            found.AddRange(root.GetComponentsInChildren<Transform>().Select(t => t.gameObject));
        return found;
    }

    static bool NameIs(GameObject go, string name) { return go.name == name || go.name == name + "(Clone)"; }

    /// <summary>NAME is an object's name or a path like cards/card1; NAME#k picks the k-th match.</summary>
    public static GameObject Find(string reference)
    {
        int pick = 1;
        int hash = reference.LastIndexOf('#');
        if (hash > 0 && int.TryParse(reference.Substring(hash + 1), out pick)) reference = reference.Substring(0, hash);
        var parts = reference.Split('/');
        var matches = ActiveObjects().Where(go =>
        {
            var t = go.transform;
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || !NameIs(t.gameObject, parts[i])) return false;
            return true;
        }).ToList();
        return pick >= 1 && pick <= matches.Count ? matches[pick - 1] : null;
    }

    /// <summary>Moves the pointer over the object's collider, or its position.</summary>
    public static void PointAt(GameObject target)
    {
        var collider = target.GetComponent<Collider2D>();
        var world = collider != null && collider.enabled ? collider.bounds.center : target.transform.position;
        Input.MovePointer(Camera.main.WorldToScreenPoint(world));
    }

    public void Click(GameObject target)
    {
        PointAt(target);
        Input.SetButton(true);
        EngineLoop.Step(FrameTime);
        Input.SetButton(false);
        EngineLoop.Step(FrameTime);
    }

    public void Hover(GameObject target)
    {
        PointAt(target);
        EngineLoop.Step(FrameTime);
    }

    public string Look()
    {
        var all = ActiveObjects();
        var text = new StringBuilder();
        foreach (var go in all)
        {
            int depth = 0;
            for (var t = go.transform.parent; t != null; t = t.parent) depth++;
            var same = all.Where(o => o.name == go.name).ToList();
            text.Append(new string(' ', depth * 2)).Append(go.name);
            if (same.Count > 1) text.Append('#').Append(same.IndexOf(go) + 1);
            text.Append(' ').Append(go.transform.position);
            var sequence = go.GetComponent<ObjectSequence>();
            if (sequence != null && sequence.CurrentChild != null) text.Append(" showing ").Append(sequence.CurrentChild.name);
            var grey = go.GetComponent<_2dxFX_GrayScale>();
            if (grey != null && grey._EffectAmount > 0) text.Append(" greyed");
            text.AppendLine();
        }
        return text.ToString();
    }

    /// <summary>Runs one typed command; false for quit.</summary>
    public bool Execute(string line)
    {
        var words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
        try
        {
            switch (words[0])
            {
                case "quit": return false;
                case "look": print(Look()); break;
                case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                case "load": Load(arg); break;
                case "click":
                case "hover":
                    var target = Find(arg);
                    if (target == null) { print("No active object " + arg); break; }
                    if (words[0] == "click") Click(target); else Hover(target);
                    break;
                default: print("Commands: look, click NAME, hover NAME, wait SECONDS, load SCENE, quit"); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException) { print(e.Message); }
        return true;
    }
}
