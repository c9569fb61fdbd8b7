// Stand-in for the Unity engine's player loop. The host program drives it: it registers scenes and
// Resources prefabs, steps frames with a time delta, and reports input and physics contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> pendingDestroy = new List<(Object, double)>();
        static readonly List<(double at, Action act)> delayed = new List<(double, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<string, Func<Object>> assetBuilders = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static int building;
        static bool buildingAsset;
        internal static Scene activeScene = new Scene(-1, "", -1);
        internal static readonly Scene dontDestroyScene = new Scene(-2, "DontDestroyOnLoad", -1);
        static Scene loadingScene;
        static bool loadingNow;
        internal static (int index, AsyncOperation op)? pendingLoad;
        internal static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
        static int nextSceneHandle = 1;

        /// <summary>Called once a frame after LateUpdate (DOTween's stand-in hooks here).</summary>
        public static event Action<float, float> FrameTick;
        /// <summary>Raised by Reset, so other stand-ins can drop their state too.</summary>
        public static event Action Resetting;
        /// <summary>The host answers whatever the device would show (dialogs, share sheets).</summary>
        public static Action<string> Output = s => Console.WriteLine(s);

        internal static Scene SceneForNewObjects => buildingAsset ? default : loadingNow ? loadingScene : activeScene;

        // ---- host API ----
        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));
        public static void RegisterAsset(string path, Func<Object> build) => assetBuilders[path] = build;

        /// <summary>Builds a prefab: objects made inside are assets, not in any scene, and get no messages.</summary>
        public static GameObject BuildPrefab(Func<GameObject> build)
        {
            bool was = buildingAsset; buildingAsset = true; building++;
            try { var go = build(); return go; }
            finally { building--; buildingAsset = was; }
        }

        internal static Object LoadAsset(string path)
        {
            if (assets.TryGetValue(path, out var a)) return a;
            if (!assetBuilders.TryGetValue(path, out var f)) return null;
            bool was = buildingAsset; buildingAsset = true; building++;
            try { a = f(); } finally { building--; buildingAsset = was; }
            assets[path] = a;
            return a;
        }

        /// <summary>Clears every object, scene, prefab, coroutine, time and input (for tests).</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList()) if (!g.isAsset) DestroyNow(g);
            objects.Clear(); coroutines.Clear(); pendingDestroy.Clear(); delayed.Clear();
            scenes.Clear(); assetBuilders.Clear(); assets.Clear(); asyncLoads.Clear();
            pendingLoad = null; activeScene = new Scene(-1, "", -1);
            Resetting?.Invoke();
            Time.Reset(); Input.Reset(); PlayerPrefs.Reload();
            Application.quitRequested = false;
        }

        public static void LoadFirstScene(int index = 0) { LoadSceneNow(index); }

        /// <summary>Runs one frame of dt real seconds.</summary>
        public static void Step(float dt)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            RunStarts();
            // FixedUpdate runs exactly once per Step in this stub, whatever dt is, unlike Unity,
            // which calls it zero or more times a frame to keep pace with Time.fixedDeltaTime.
            foreach (var mb in LiveBehaviours()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "FixedUpdate", null);
            foreach (var mb in LiveBehaviours()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update", null);
            RunCoroutines(false);
            foreach (var mb in LiveBehaviours()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate", null);
            foreach (var d in delayed.Where(d => d.at <= Time.realtimeSinceStartup).ToList())
            {
                delayed.Remove(d);
                try { d.act(); } catch (Exception ex) { LogException(ex); }
            }
            FrameTick?.Invoke(Time.deltaTime, Time.unscaledDeltaTime);
            // OnGUI gets one call a frame in this stub, unlike Unity, which calls it at least once
            // for layout and once for repaint each frame, and again for input events.
            foreach (var mb in LiveBehaviours()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "OnGUI", null);
            RunCoroutines(true);
            FlushDestroy();
            foreach (var op in asyncLoads.ToList()) op.Tick();
            if (pendingLoad is var (idx, op2)) { pendingLoad = null; LoadSceneNow(idx); if (op2 != null) op2.Complete(); FlushDestroy(); }
            Input.EndFrame();
        }

        /// <summary>Runs act once that many real seconds have passed, as a device service answers later.</summary>
        internal static void After(float seconds, Action act) => delayed.Add((Time.realtimeSinceStartup + seconds, act));

        /// <summary>Sends a message to every active script, as the engine does for application events.</summary>
        public static void Broadcast(string method, params object[] args)
        {
            foreach (var mb in LiveBehaviours()) if (mb.isActiveAndEnabled) Call(mb, method, args.Length == 0 ? null : args);
        }

        /// <summary>Reports a 2D contact between two objects: trigger messages to both sides.</summary>
        public static void Contact(GameObject a, GameObject b, string phase)
        {
            var ca = a.GetComponent<Collider2D>(); var cb = b.GetComponent<Collider2D>();
            string m = "OnTrigger" + phase + "2D";
            foreach (var mb in a.GetComponents<MonoBehaviour>().ToList()) if (mb.isActiveAndEnabled) Call(mb, m, new object[] { cb });
            foreach (var mb in b.GetComponents<MonoBehaviour>().ToList()) if (mb.isActiveAndEnabled) Call(mb, m, new object[] { ca });
        }

        // ---- objects ----
        internal static void Register(GameObject g)
        {
            if (buildingAsset) g.isAsset = true;
            objects.Add(g);
        }

        /// <summary>Every object in the loaded scenes (prefab assets left out).</summary>
        public static IEnumerable<GameObject> AllObjects() => objects.Where(g => !g.destroyed && !g.isAsset).ToList();

        static List<MonoBehaviour> LiveBehaviours() =>
            objects.Where(g => !g.destroyed && !g.isAsset && g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(c => !c.destroyed).ToList();

        internal static void ComponentAdded(Component c)
        {
            if (building > 0 || c.go.isAsset || !(c is MonoBehaviour mb) || !c.go.activeInHierarchy) return;
            Awaken(mb);
        }

        static void Awaken(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Call(mb, "Awake", null);
            if (mb.enabledFlag && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, "OnEnable", null);
        }

        internal static void HierarchyActivationChanged(GameObject g, bool now)
        {
            if (g.isAsset || building > 0) return;
            foreach (var c in g.components.ToList())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                if (now)
                {
                    if (!mb.awoken) Awaken(mb);
                    else if (mb.enabledFlag) Call(mb, "OnEnable", null);
                }
                else if (mb.awoken)
                {
                    if (mb.enabledFlag) Call(mb, "OnDisable", null);
                    StopAll(mb);
                }
                if (now != g.activeInHierarchy) return;
            }
            foreach (var ch in g.transform.children.ToList())
                if (ch.gameObject.activeSelfFlag) HierarchyActivationChanged(ch.gameObject, now);
        }

        internal static void SwapToRect(GameObject g)
        {
            var old = g.transform;
            var rt = new RectTransform { go = g, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            rt.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            foreach (var ch in old.children) { ch.parentT = rt; rt.children.Add(ch); }
            g.components[0] = rt;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, (Vector3 pos, Quaternion rot)? at)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original is GameObject g ? g : original is Component c ? c.gameObject : null;
            // An Object that is neither a GameObject nor a Component comes back as the same
            // instance in this stub, unlike Unity, where Instantiate makes a copy of it, such as a
            // ScriptableObject or Material.
            if (srcRoot == null) return original;
            var map = new Dictionary<object, object>();
            building++;
            GameObject copy;
            try
            {
                copy = CopyHierarchy(srcRoot, map);
                foreach (var kv in map.ToList())
                    if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
                copy.name = srcRoot.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                if (at is var (p, r)) { copy.transform.position = p; copy.transform.rotation = r; }
            }
            finally { building--; }
            if (building == 0)
                foreach (var t in copy.transform.SelfAndDescendants(false).ToList())
                    foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                        if (t.gameObject.activeInHierarchy) Awaken(mb);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyHierarchy(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name, src.transform is RectTransform) { tag = src.tag, layer = src.layer };
            dst.isAsset = false;
            dst.activeSelfFlag = src.activeSelfFlag;
            map[src] = dst;
            var st = src.transform; var dt = dst.transform;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            if (st is RectTransform sr && dt is RectTransform dr) { dr.sizeDelta = sr.sizeDelta; }
            map[st] = dt;
            foreach (var c in src.components.Skip(1))
            {
                if (c.destroyed) continue;
                var nc = dst.AddInternal(c.GetType());
                map[c] = nc;
            }
            foreach (var ch in st.children)
            {
                var cc = CopyHierarchy(ch.gameObject, map);
                cc.transform.parentT = dt; dt.children.Add(cc.transform);
            }
            return dst;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            bool engineType = src.GetType().Assembly == typeof(Engine).Assembly;
            for (var t = src.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = engineType || f.DeclaringType.Assembly == typeof(Engine).Assembly
                        || (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), true);
                    if (!serialized || f.IsInitOnly && !engineType) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !engineType) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map, engineType));
                }
            if (src is Behaviour sb) ((Behaviour)dst).enabledFlag = sb.enabledFlag;
        }

        static object CloneValue(object v, Dictionary<object, object> map, bool engineType)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (v is Array arr)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CloneValue(arr.GetValue(i), map, engineType), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(CloneValue(e, map, engineType));
                return nl;
            }
            if (engineType && v is Events.UnityEventBase ev) return ev.CloneFor(map);
            if (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null && !(v is IEnumerable))
            {
                var n = Activator.CreateInstance(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(n, CloneValue(f.GetValue(v), map, engineType));
                return n;
            }
            // Any other reference value is shared between the original and the clone in this stub,
            // unlike Unity, whose Instantiate copies only serialized data, so a field of a type
            // Unity does not serialize keeps whatever the clone's own construction set.
            return v;
        }

        // ---- Destroy ----
        internal static void Destroy(Object o, float t)
        {
            if (!o) return;
            pendingDestroy.Add((o, Time.time + t));
        }

        static void FlushDestroy()
        {
            var due = pendingDestroy.Where(p => p.at <= Time.time).ToList();
            foreach (var p in due) { pendingDestroy.Remove(p); DestroyNow(p.obj); }
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                if (g.isAsset && !g.transform.parentT) { }
                foreach (var ch in g.transform.children.ToList()) DestroyNow(ch.gameObject);
                bool active = g.activeInHierarchy;
                foreach (var c in g.components.ToList()) DestroyComponent(c, active);
                g.transform.parentT?.children.Remove(g.transform);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Component c && !(c is Transform)) { DestroyComponent(c, c.go.activeInHierarchy); c.go.components.Remove(c); }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (active && mb.enabledFlag) Call(mb, "OnDisable", null);
                Call(mb, "OnDestroy", null);
                StopAll(mb);
            }
            c.destroyed = true;
        }

        internal static void DontDestroy(Object o)
        {
            var g = o is GameObject go ? go : (o as Component)?.gameObject;
            if (g == null) return;
            foreach (var t in g.transform.root.SelfAndDescendants(true)) t.gameObject.sceneRef = dontDestroyScene;
        }

        internal static GameObject Find(string name)
        {
            var parts = name.TrimStart('/').Split('/');
            foreach (var g in AllObjects())
            {
                if (g.name != parts[0] || !g.activeInHierarchy) continue;
                if (name.StartsWith("/") && g.transform.parentT != null) continue;
                if (parts.Length == 1) return g;
                var t = g.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methodCache.TryGetValue((t, name), out var m)) return m;
            for (var tt = t; tt != null && m == null; tt = tt.BaseType)
                m = tt.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && !x.IsGenericMethod);
            methodCache[(t, name)] = m;
            return m;
        }

        /// <summary>Calls a message method by name; exceptions are logged as the engine logs them.</summary>
        public static bool Call(MonoBehaviour mb, string name, object[] args)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] a = ps.Length == 0 ? null : ps.Select((p, i) => args != null && i < args.Length ? ConvertArg(args[i], p.ParameterType) : (p.HasDefaultValue ? p.DefaultValue : null)).ToArray();
            try
            {
                var r = m.Invoke(mb, a);
                if (r is IEnumerator e) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException ?? ex); }
            return true;
        }

        static object ConvertArg(object v, Type t)
        {
            if (v == null || t.IsInstanceOfType(v)) return v;
            try { return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture); } catch { return v; }
        }

        /// <summary>Logs an exception thrown by game code, as the engine logs it.</summary>
        public static void LogException(Exception ex) => Debug.LogException(ex);

        static void RunStarts()
        {
            foreach (var mb in LiveBehaviours())
                if (mb.awoken && !mb.started && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start", null); }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (var c in coroutines.Where(c => c.owner == mb)) c.done = true;
        }

        static void Advance(Coroutine co)
        {
            co.waitingOn = null;
            co.frame = Time.frameCount;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { LogException(ex); co.done = true; break; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; break; }
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator nested && !(cur is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                if (cur is WaitForSeconds ws) co.resumeAt = Time.time + ws.seconds;
                if (cur is WaitForSecondsRealtime wr) co.resumeAt = Time.realtimeSinceStartup + wr.waitTime;
                co.waitingOn = cur ?? Coroutine.NextFrame;
                break;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            var w = co.waitingOn;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w == Coroutine.NextFrame) return co.frame < Time.frameCount;
            if (w is WaitForSeconds) return Time.time >= co.resumeAt;
            if (w is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= co.resumeAt;
            if (w is Coroutine c) return c.done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            return co.frame < Time.frameCount;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                if (Ready(co, endOfFrame)) Advance(co);
                if (co.done) coroutines.Remove(co);
            }
        }

        // ---- scenes ----
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        internal static void LoadSceneNow(int index)
        {
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene with build index " + index + " couldn't be loaded."); return; }
            foreach (var g in objects.Where(g => !g.destroyed && !g.isAsset && g.transform.parentT == null && g.sceneRef.handle == activeScene.handle).ToList())
                DestroyNow(g);
            loadingScene = new Scene(nextSceneHandle++, scenes[index].name, index);
            activeScene = loadingScene;
            loadingNow = true; building++;
            try { scenes[index].build(); }
            catch (Exception ex) { LogException(ex); }
            finally { building--; loadingNow = false; }
            foreach (var g in objects.Where(o => o.sceneRef.handle == loadingScene.handle && !o.destroyed).ToList())
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (g.activeInHierarchy) Awaken(mb);
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        /// <summary>
        /// keepWaiting is always false in this stub, unlike Unity, where it stays true until
        /// waitTime real seconds have passed; only the Engine's resumeAt check makes a coroutine
        /// wait here, so code that polls keepWaiting itself never waits.
        /// </summary>
        public override bool keepWaiting => false;
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
}
