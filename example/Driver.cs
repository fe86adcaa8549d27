using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part of starting the game: registers the scene builders, loads a scene and
/// turns typed commands into input and frames.
/// </summary>
public static class Driver
{
    /// <summary>Starts a run: a clean engine, the PlayerPrefs file at prefsPath, the named scene loaded.</summary>
    public static void Start(string scene, string prefsPath)
    {
        Engine.Reset();
        AdService.Shown = 0;
        PlayerPrefs.Path = prefsPath;
        MenuScenes.Register();
        GameScene.Register();
        StrScene.Register();
        Engine.LoadScene(scene);
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Runs one command line; an unknown command or name prints an error line.</summary>
    public static void Run(string line)
    {
        var a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a[0].StartsWith("#")) return;
        try
        {
            switch (a[0])
            {
                case "wait": Engine.Run(F(a[1])); return;
                case "key":
                    KeyCode key;
                    if (!Enum.TryParse(a[1].Length == 1 && char.IsDigit(a[1][0]) ? "Alpha" + a[1] : a[1], true, out key)) break;
                    Input.PressKey(key); Engine.Step(); return;
                case "button": Input.PressButton(a[1]); Engine.Step(); return;
                case "axis": Input.SetAxis(a[1], F(a[2])); return;
                case "click":
                    var b = Find(a[1], go => go.GetComponent<Button>() != null);
                    if (b == null) break;
                    b.GetComponent<Button>().onClick.Invoke(); Engine.Step(); return;
                case "press":
                case "release":
                case "drag":
                case "enddrag":
                    var target = Find(a[1], go => go.GetComponent<IEventSystemHandler>() != null);
                    if (target == null) break;
                    var data = new PointerEventData(null);
                    if (a[0] == "press") ExecuteEvents.Execute<IPointerDownHandler>(target, data, (h, d) => h.OnPointerDown((PointerEventData)d));
                    if (a[0] == "release") ExecuteEvents.Execute<IPointerUpHandler>(target, data, (h, d) => h.OnPointerUp((PointerEventData)d));
                    if (a[0] == "drag")
                    {
                        data.delta = new Vector2(F(a[2]), F(a[3]));
                        ExecuteEvents.Execute<IDragHandler>(target, data, (h, d) => h.OnDrag((PointerEventData)d));
                    }
                    if (a[0] == "enddrag") ExecuteEvents.Execute<IEndDragHandler>(target, data, (h, d) => h.OnEndDrag((PointerEventData)d));
                    Engine.Step(); return;
                case "goto":
                    var player = GameObject.FindGameObjectWithTag("Player");
                    if (player == null) break;
                    player.transform.position = new Vector3(F(a[1]), F(a[2]), F(a[3]));
                    Engine.Step(); return;
                case "look": Look(new Vector3(F(a[1]), F(a[2]), F(a[3]))); Engine.Step(); return;
                case "screen": Screen(); return;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
        }
        Engine.Print("error: cannot run '" + line.Trim() + "'");
    }

    /// <summary>NAME, or NAME#N for the Nth active object of that name; a button must be on an enabled canvas.</summary>
    static GameObject Find(string name, Func<GameObject, bool> fits)
    {
        int n = 0, hash = name.LastIndexOf('#');
        if (hash > 0) { n = int.Parse(name.Substring(hash + 1)); name = name.Substring(0, hash); }
        var found = Objects().Where(go => go.name == name && go.activeInHierarchy && fits(go) && OnEnabledCanvas(go)).ToList();
        return n < found.Count ? found[n] : null;
    }

    static IEnumerable<GameObject> Objects()
    {
        var roots = Engine.Roots();
        var list = new List<GameObject>();
        foreach (var r in roots) Walk(r.transform, list);
        return list;
    }

    static void Walk(Transform t, List<GameObject> list)
    {
        list.Add(t.gameObject);
        foreach (Transform c in t) Walk(c, list);
    }

    static bool OnEnabledCanvas(GameObject go)
    {
        for (var t = go.transform; t != null; t = t.parent)
        {
            var c = t.GetComponent<Canvas>();
            if (c != null && !c.enabled) return false;
        }
        return true;
    }

    /// <summary>Turns the player toward the point: yaw on the player, pitch on its camera.</summary>
    static void Look(Vector3 point)
    {
        var player = GameObject.FindGameObjectWithTag("Player");
        var cam = Camera.main;
        if (player == null || cam == null) throw new FormatException();
        Vector3 d = point - cam.transform.position;
        player.transform.rotation = Quaternion.Euler(0, Quaternion.LookRotation(new Vector3(d.x, 0, d.z)).eulerAngles.y, 0);
        cam.transform.rotation = Quaternion.LookRotation(d);
    }

    /// <summary>Each enabled canvas's active texts and image fills, the GUI labels and what the stand-ins recorded.</summary>
    public static void Screen()
    {
        Engine.Print("--- screen: " + Engine.CurrentScene + ", time " + Time.time.ToString("F2", CultureInfo.InvariantCulture)
            + " s, timeScale " + Time.timeScale.ToString(CultureInfo.InvariantCulture) + " ---");
        foreach (var canvas in Objects().Select(g => g.GetComponent<Canvas>()).Where(c => c != null && c.isActiveAndEnabled && OnEnabledCanvas(c.gameObject)))
        {
            Engine.Print("[" + canvas.name + "]");
            var items = new List<GameObject>();
            Walk(canvas.transform, items);
            foreach (var go in items)
            {
                if (!go.activeInHierarchy || (go != canvas.gameObject && go.GetComponent<Canvas>() != null)) continue;
                var text = go.GetComponent<Text>();
                if (text != null && text.enabled && text.text != "") Engine.Print("  " + go.name + ": " + text.text);
                var img = go.GetComponent<Image>();
                if (img != null && img.enabled && (img.fillAmount < 1f || img.sprite != null))
                    Engine.Print("  " + go.name + " [" + (img.sprite != null ? img.sprite.name + " " : "")
                        + "fill " + img.fillAmount.ToString("F2", CultureInfo.InvariantCulture)
                        + (img.color.a < 1f ? " alpha " + img.color.a.ToString("F2", CultureInfo.InvariantCulture) : "") + "]");
            }
        }
        var player = GameObject.FindGameObjectWithTag("Player");
        if (player != null) Engine.Print("player at " + player.transform.position + ", facing " + player.transform.eulerAngles.y.ToString("F0", CultureInfo.InvariantCulture));
        var animals = GameObject.FindGameObjectsWithTag("Animal");
        if (animals.Length > 0) Engine.Print("animals: " + string.Join(", ", animals.Select(a => a.name + " at " + a.transform.position)));
        foreach (var label in Engine.GuiLabels) Engine.Print("gui: " + label);
        if (AdService.Shown > 0) Engine.Print("ads shown: " + AdService.Shown);
        foreach (var url in Engine.Urls) Engine.Print("opened: " + url);
        if (Engine.Sounds.Count > 0) Engine.Print("sounds: " + string.Join(", ", Engine.Sounds));
        Engine.Sounds.Clear();
    }
}
