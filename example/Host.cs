// The host: does the Unity player's part. It registers the scenes and prefabs, runs frames, and turns
// command lines into what a player and the device do, printing the game's log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public const float FrameTime = 1f / 30f;
    public static readonly List<string> Log = new List<string>();
    static TextWriter echo;

    /// <summary>Resets the engine and registers every scene and prefab; nothing is loaded yet.</summary>
    public static void Setup(string dataDir, TextWriter output = null)
    {
        echo = output;
        Engine.Output = line => { Log.Add(line); echo?.WriteLine(line); };
        Application.persistentDataPath = dataDir;
        Directory.CreateDirectory(dataDir); // the player makes the app's data folder before the game runs
        NCMB.NCMBStore.Open(Path.Combine(dataDir, "NCMB.json")); // the backend's records, which outlive the app
        UnityEngine.Purchasing.UnityPurchasing.Listing = new Dictionary<string, string> { ["5hints"] = "$0.99", ["25hints"] = "$3.99", ["50hints"] = "$6.99",
            ["infinitehints"] = "$19.99", ["removeads"] = "$2.99", ["slds_unlock_all"] = "$9.99" }; // the store console's products
        Engine.Reset();
        Log.Clear();
        Application.platform = RuntimePlatform.Android;
        Application.systemLanguage = SystemLanguage.English;
        Screen.width = 1080; Screen.height = 1920;
        Time.timeScale = 1f;
        Scenes.Register();
        Prefabs.Register();
    }

    /// <summary>Loads the first scene in build order and runs one frame.</summary>
    public static void Start()
    {
        Engine.LoadFirstScene(0);
        Frames(1);
    }

    public static void Frames(int n) { for (int i = 0; i < n && !Application.HasQuit; i++) Engine.Step(FrameTime); }
    public static void Seconds(float s) => Frames(Mathf.CeilToInt(s / FrameTime - 1e-3f));

    public static string ActiveScene => SceneManager.GetActiveScene().name;

    /// <summary>An active object by name or "Parent/Child" path; with all, inactive ones too.</summary>
    public static GameObject Find(string name, bool all = false)
    {
        var g = GameObject.Find(name);
        if (g != null || !all) return g ?? Engine.AllObjects().FirstOrDefault(o => o.activeInHierarchy && PathOf(o).EndsWith("/" + name));
        return Engine.AllObjects().FirstOrDefault(o => o.name == name || PathOf(o).EndsWith("/" + name));
    }

    static GameObject Need(string name) => Find(name) ?? throw new ArgumentException("no active object " + name);

    static string PathOf(GameObject g) => g.transform.parent == null ? "/" + g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;

    /// <summary>Taps the named object's Button: its OnClick runs, unless a panel shown over it takes the tap.</summary>
    public static void Press(string obj)
    {
        var g = Find(obj);
        var b = g?.GetComponent<Button>();
        var cover = Engine.AllObjects().Select(o => o.GetComponent<Cover>()).FirstOrDefault(c => c != null && c.gameObject.activeInHierarchy && c.over.Contains(g));
        if (b == null) Say(g == null ? "no active object " + obj : obj + " has no button");
        else if (cover != null) Say(obj + " is under " + cover.name);
        else b.Press();
    }

    static Vector3 ToScreen(float x, float y) => Camera.main != null ? Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)) : new Vector3(x, y, 0);

    /// <summary>Press at one world point, drag in steps to another, release: one finger's swipe.</summary>
    public static void Swipe(float x1, float y1, float x2, float y2, int steps = 4)
    {
        Input.mousePosition = ToScreen(x1, y1);
        Input.touches = new List<Touch> { new Touch { position = Input.mousePosition, phase = TouchPhase.Began } };
        Input.SetMouseButton(0, true);
        Frames(1);
        for (int i = 1; i <= steps; i++)
        {
            var p = ToScreen(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
            Input.touches = new List<Touch> { new Touch { position = p, deltaPosition = (Vector2)(p - Input.mousePosition), phase = TouchPhase.Moved } };
            Input.mousePosition = p;
            Frames(1);
        }
        Input.touches = new List<Touch> { new Touch { position = Input.mousePosition, phase = TouchPhase.Ended } };
        Input.SetMouseButton(0, false);
        Frames(1);
        Input.touches = new List<Touch>();
        Frames(1);
    }

    /// <summary>A key pressed for one frame and released.</summary>
    public static void Key(KeyCode k)
    {
        Input.SetKey(k, true); Frames(1);
        Input.SetKey(k, false); Frames(1);
    }

    static void Say(string s) { Log.Add("# " + s); echo?.WriteLine("# " + s); }

    /// <summary>Runs one command line; returns false for an unknown command.</summary>
    public static bool Run(string line)
    {
        try { return Do(line); }
        catch (Exception ex)
        {
            Say("cannot run \"" + line.Trim() + "\": " + ex.Message);
            return false;
        }
    }

    static bool Do(string line)
    {
        var w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        echo?.WriteLine("> " + line.Trim());
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        switch (w[0])
        {
            case "press": if (w.Length != 2) throw new FormatException("press takes one object"); Press(w[1]); Frames(1); break;
            case "type": // type FIELD [TEXT]: the player types into a text field and ends the edit
                {
                    var f = Need(w[1]).GetComponent<InputField>();
                    f.text = string.Join(" ", w.Skip(2));
                    f.onEndEdit.Invoke(f.text); Frames(1); break;
                }
            case "slide": Need(w[1]).GetComponent<Slider>().value = F(2); Frames(1); break;
            case "swipe": Swipe(F(1), F(2), F(3), F(4)); break;
            case "pinch": // pinch x y ax ay bx by: one finger held at x y, a second lands at ax ay and moves to bx by
                {
                    Touch T(float x, float y, TouchPhase ph) => new Touch { position = ToScreen(x, y), phase = ph };
                    Input.mousePosition = ToScreen(F(1), F(2)); Input.SetMouseButton(0, true);
                    Input.touches = new List<Touch> { T(F(1), F(2), TouchPhase.Began) }; Frames(1);
                    Input.touches = new List<Touch> { T(F(1), F(2), TouchPhase.Stationary), T(F(3), F(4), TouchPhase.Began) }; Frames(1);
                    Input.touches = new List<Touch> { T(F(1), F(2), TouchPhase.Stationary), T(F(5), F(6), TouchPhase.Moved) }; Frames(1);
                    Input.touches = new List<Touch>(); Input.SetMouseButton(0, false); Frames(2);
                    break;
                }
            case "contact": Engine.Contact(Find(w[1], true), Find(w[2], true), w.Length > 3 ? char.ToUpper(w[3][0]) + w[3].Substring(1) : "Enter"); Frames(1); break;
            case "wait":
                if (w[1].EndsWith("s")) Seconds(float.Parse(w[1].TrimEnd('s'), CultureInfo.InvariantCulture)); else Frames(int.Parse(w[1]));
                break;
            case "drag": // a finger dragging a UI object (a scroll view) by DX DY screen pixels
                {
                    var g = Find(w[1]); var e = new UnityEngine.EventSystems.PointerEventData(null);
                    foreach (var h in g.GetComponents<UnityEngine.EventSystems.IBeginDragHandler>()) h.OnBeginDrag(e);
                    e.delta = e.position = new Vector2(F(2), F(3));
                    foreach (var h in g.GetComponents<UnityEngine.EventSystems.IDragHandler>()) h.OnDrag(e);
                    foreach (var h in g.GetComponents<UnityEngine.EventSystems.IEndDragHandler>()) h.OnEndDrag(e);
                    Frames(1); break;
                }
            case "back": if (DialogManager.Pending != null) { DialogManager.Answer(false); Frames(1); } else Key(KeyCode.Escape); break; // an open dialog takes the key
            case "pause": Engine.Broadcast("OnApplicationFocus", false); Engine.Broadcast("OnApplicationPause", true); Frames(1); break;
            case "resume": Engine.Broadcast("OnApplicationPause", false); Engine.Broadcast("OnApplicationFocus", true); Frames(1); break;
            case "quit": Application.Quit(); break;
            case "lang": Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), w[1], true); break;
            case "answer": DialogManager.Answer(w[1] == "yes"); Frames(1); break;
            case "clock": UnbiasedTime.Offset += TimeSpan.FromHours(double.Parse(w[1], CultureInfo.InvariantCulture)); break;
            case "nofill": if (w[1] == "mopub") MoPub.NothingReady = w.Length < 3 || w[2] != "off"; else AppLovin.NothingReady = w.Length < 3 || w[2] != "off"; break;
            case "offline": NCMB.NCMBStore.Offline = w.Length < 2 || w[1] != "off"; break;
            case "scene": Say("scene " + ActiveScene); break;
            case "prefs": foreach (var p in PlayerPrefs.Dump().Where(p => w.Length < 2 || p.StartsWith(w[1] + "="))) Say(p); break;
            case "text":
                {
                    var g = Find(w[1], true);
                    var t = g?.GetComponent<Text>()?.text ?? g?.GetComponent<TMPro.TextMeshProUGUI>()?.text;
                    Say(w[1] + (g == null ? " not found" : " text \"" + t + "\""));
                    break;
                }
            case "active": { var g = Find(w[1], true); Say(w[1] + (g == null ? " not found" : g.activeInHierarchy ? " active" : " inactive")); break; }
            case "tree": { var g = w.Length > 1 ? Find(w[1], true) : null; foreach (var r in g != null ? new[] { g } : Engine.AllObjects().Where(o => o.transform.parent == null).ToArray()) Tree(r.transform, 0); break; }
            default: Say("unknown command " + w[0]); return false;
        }
        return true;
    }

    static void Tree(Transform t, int depth)
    {
        Say(new string(' ', depth * 2) + t.name + (t.gameObject.activeSelf ? "" : " (inactive)") + " [" + string.Join(", ", t.gameObject.GetComponents<Component>().Skip(1).Select(c => c.GetType().Name)) + "]");
        foreach (Transform c in t) Tree(c, depth + 1);
    }
}
