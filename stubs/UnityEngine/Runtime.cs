// Stand-in for UnityEngine's static services: Time, Input, PlayerPrefs (kept in a file under
// persistentDataPath), Application, Debug, Screen, Resources, and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            // Moves only when the host steps a frame, whereas Unity's realtimeSinceStartup follows
            // the wall clock, even within one frame.
            realtimeSinceStartup += dt;
        }
        internal static void Reset() { timeScale = 1; fixedDeltaTime = 0.02f; deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0; frameCount = 0; }
    }

    public enum KeyCode { Escape = 27 }
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Input state set by the host before each frame.</summary>
    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, bool press)> queuedKeys = new List<(KeyCode, bool)>();
        static readonly List<(int button, bool press)> queuedButtons = new List<(int, bool)>();
        public static Vector3 mousePosition;
        public static List<Touch> touches = new List<Touch>();
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int i) => touches[i];

        public static bool GetMouseButton(int b) => held[b];
        public static bool GetMouseButtonDown(int b) => down[b];
        public static bool GetMouseButtonUp(int b) => up[b];
        public static bool GetKey(KeyCode k) => keysHeld.Contains(k);
        /// <summary>
        /// Names are matched case-insensitively against this enum's members, and an unknown name
        /// gives false, whereas Unity throws an ArgumentException.
        /// </summary>
        public static bool GetKey(string name) => Enum.TryParse(name, true, out KeyCode k) && GetKey(k);
        public static bool GetKeyDown(KeyCode k) => keysDown.Contains(k);
        /// <summary>Always 0: the host moves no axis.</summary>
        public static float GetAxis(string name) => 0f;

        // host side
        public static void SetMouseButton(int b, bool pressed) => queuedButtons.Add((b, pressed));
        public static void SetKey(KeyCode k, bool pressed) => queuedKeys.Add((k, pressed));

        internal static void BeginFrame()
        {
            foreach (var (b, p) in queuedButtons)
            {
                if (p && !held[b]) down[b] = true;
                if (!p && held[b]) up[b] = true;
                held[b] = p;
            }
            queuedButtons.Clear();
            foreach (var (k, p) in queuedKeys)
            {
                if (p && keysHeld.Add(k)) keysDown.Add(k);
                if (!p) keysHeld.Remove(k);
            }
            queuedKeys.Clear();
        }
        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) { down[i] = false; up[i] = false; }
            keysDown.Clear();
        }
        internal static void Reset()
        {
            EndFrame();
            for (int i = 0; i < 3; i++) held[i] = false;
            keysHeld.Clear(); touches.Clear(); queuedKeys.Clear(); queuedButtons.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                return values;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");

        public static int GetInt(string key, int def = 0) => Values.TryGetValue("i:" + key, out var v) && int.TryParse(v, out var r) ? r : def;
        public static float GetFloat(string key, float def = 0f) => Values.TryGetValue("f:" + key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var r) ? r : def;
        public static string GetString(string key, string def = "") => Values.TryGetValue("s:" + key, out var v) ? v : def;
        public static void SetInt(string key, int v) { Remove(key); Values["i:" + key] = v.ToString(); }
        public static void SetFloat(string key, float v) { Remove(key); Values["f:" + key] = v.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
        public static void SetString(string key, string v) { Remove(key); Values["s:" + key] = v ?? ""; }
        public static bool HasKey(string key) => Values.ContainsKey("i:" + key) || Values.ContainsKey("f:" + key) || Values.ContainsKey("s:" + key);
        public static void DeleteAll() => Values.Clear();
        static void Remove(string key) { Values.Remove("i:" + key); Values.Remove("f:" + key); Values.Remove("s:" + key); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(kv => Escape(kv.Key) + "\t" + Escape(kv.Value)));
        }

        /// <summary>Forgets what is in memory; the next read loads the file again.</summary>
        internal static void Reload() => values = null;
        /// <summary>For the host: every key with its value, as "key=value".</summary>
        public static IEnumerable<string> Dump() => Values.OrderBy(k => k.Key.Substring(2)).Select(kv => kv.Key.Substring(2) + "=" + kv.Value);
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }
    // Every language: the device may report any of them, and the game falls back for those it does not name.
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static bool isEditor = false;
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");
        public static readonly List<string> OpenedUrls = new List<string>();
        internal static bool quitRequested;
        /// <summary>True once the game called Quit.</summary>
        public static bool HasQuit => quitRequested;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string msg, string trace, LogType type) => logMessageReceived?.Invoke(msg, trace, type);

        /// <summary>
        /// Records the URL and prints it instead of handing it to the device as Unity does.
        /// </summary>
        public static void OpenURL(string url) { OpenedUrls.Add(url); Engine.Output("[device] open URL " + url); }
        public static void Quit()
        {
            if (quitRequested) return;
            quitRequested = true;
            Engine.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            Engine.Output("[device] application quit");
        }

        [Obsolete("Use SceneManager.LoadSceneAsync")]
        public static AsyncOperation LoadLevelAsync(string name) => SceneManagement.SceneManager.LoadSceneAsync(name);
    }

    public static class Debug
    {
        static void Write(object m, LogType t)
        {
            string s = m?.ToString() ?? "Null";
            Engine.Output(t == LogType.Log ? s : "[" + t + "] " + s);
            // logMessageReceived always gets an empty stack trace here, where Unity passes the
            // calling stack.
            Application.RaiseLog(s, "", t);
        }
        public static void Log(object m) => Write(m, LogType.Log);
        public static void LogFormat(string f, params object[] a) => Write(string.Format(f, a), LogType.Log);
        public static void LogWarning(object m) => Write(m, LogType.Warning);
        public static void LogError(object m) => Write(m, LogType.Error);
        public static void LogException(Exception e) => Write(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace, LogType.Exception);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values that the host may assign, while Unity's width and height are read-only and
        /// report the real display.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.LoadAsset(path);
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute(int lines = 3) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

    public class ScriptableObject : Object { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int handle;
        public string name { get; }
        public int buildIndex { get; }
        internal Scene(int handle, string name, int index) { this.handle = handle; this.name = name; buildIndex = index; }
        public override string ToString() => name;
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Engine.scenes.Count;
        public static Scene GetActiveScene() => Engine.activeScene;

        public static void LoadScene(string name) => LoadScene(Index(name));
        public static void LoadScene(int index) { if (index >= 0) Engine.pendingLoad = (index, null); }
        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(Index(name));
        public static AsyncOperation LoadSceneAsync(int index)
        {
            var op = new AsyncOperation(index);
            if (index >= 0) Engine.asyncLoads.Add(op); else op.Complete();
            return op;
        }
        static int Index(string name)
        {
            int i = Engine.SceneIndex(name);
            if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return i;
        }
    }
}

namespace UnityEngine
{
    /// <summary>A scene load in the background: ready (progress 0.9) one frame after it starts, then
    /// activated at the end of the first frame in which allowSceneActivation is true.</summary>
    public class AsyncOperation : YieldInstruction
    {
        readonly int sceneIndex;
        int frames;
        public bool allowSceneActivation = true;
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        internal AsyncOperation(int index) { sceneIndex = index; }
        internal void Tick()
        {
            if (isDone) return;
            frames++;
            progress = 0.9f;
            if (allowSceneActivation && frames > 1 && Engine.pendingLoad == null)
            {
                Engine.asyncLoads.Remove(this);
                Engine.pendingLoad = (sceneIndex, this);
            }
        }
        internal void Complete()
        {
            Engine.asyncLoads.Remove(this);
            progress = 1f; isDone = true;
        }
    }
}
