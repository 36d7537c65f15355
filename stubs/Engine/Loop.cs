// Stand-in for the game engine's player loop (frames, messages, coroutines, Invoke, Destroy, scene
// loading, Time, Debug, Application): plain replacement so the project's code runs here.
// Engine is the host-facing side: Step/Run drive frames, Template makes prefab templates, Click clicks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal interface ITick { void Tick(float dt); }

    public static partial class Engine
    {
        /// <summary>Fixed seconds per frame; Time.deltaTime returns it.</summary>
        public static float FrameStep = 1f / 30f;
        /// <summary>Raised once per frame after Updates, coroutines, Invokes and animations.</summary>
        public static event Action OnFrame;

        internal const double Eps = 1e-5;
        internal static readonly List<GameObject> s_roots = new List<GameObject>(), s_templates = new List<GameObject>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_invokes = new List<Invocation>();
        static readonly List<(Object obj, double at)> s_pendingDestroy = new List<(Object, double)>();
        internal static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        internal static double s_time;
        internal static int s_frame, s_busy;
        internal static bool s_building;
        internal static string s_scene = "", s_pendingScene;

        internal class Invocation { internal MonoBehaviour m_owner; internal string m_name; internal double m_at; internal int m_frame; }

        /// <summary>Scene root objects (DontDestroyOnLoad ones included), in order.</summary>
        public static IReadOnlyList<GameObject> Roots => s_roots.ToArray();

        /// <summary>A prefab template: lives outside the scene, gets no messages; so do its children.</summary>
        public static GameObject Template(string name)
        {
            var go = new GameObject(name, false) { m_templateRoot = true };
            s_templates.Add(go);
            return go;
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / FrameStep - Eps); n > 0; n--) Step();
        }

        public static void Step()
        {
            Flush();
            s_busy++;
            try
            {
                s_frame++;
                s_time += FrameStep;
                var list = new List<Component>();
                foreach (var r in s_roots.ToArray()) CollectLive(r, list);
                foreach (var c in list)
                    if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_started && !mb.m_destroyed && mb.isActiveAndEnabled)
                    { mb.m_started = true; Send(mb, "Start"); }
                // Each frame sends only Start and Update to behaviours in this step; there is no
                // FixedUpdate or LateUpdate pass here, unlike Unity's player loop.
                foreach (var c in list)
                    if (c is MonoBehaviour mb && mb.m_started && !mb.m_destroyed && mb.isActiveAndEnabled) Send(mb, "Update");
                foreach (var co in s_coroutines.ToArray())
                {
                    if (co.m_done) continue;
                    var o = co.m_owner;
                    if (o.m_destroyed || !o.gameObject.activeInHierarchy) { co.m_done = true; s_coroutines.Remove(co); continue; }
                    if ((co.m_wait != null && !co.m_wait.m_done) || (co.m_op != null && !co.m_op.isDone)) continue;
                    if (co.m_frame >= s_frame || s_time + Eps < co.m_resume) continue;
                    co.m_wait = null; co.m_op = null;
                    Advance(co);
                }
                foreach (var i in s_invokes.ToArray())
                    if (i.m_frame < s_frame && s_time + Eps >= i.m_at && s_invokes.Remove(i) && !i.m_owner.m_destroyed)
                        Send(i.m_owner, i.m_name);
                foreach (var c in list)
                    if (c is ITick t && !c.m_destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) t.Tick(FrameStep);
                if (OnFrame != null)
                    foreach (Action a in OnFrame.GetInvocationList())
                        try { a(); } catch (Exception e) { Debug.LogException(e); }
            }
            finally { s_busy--; }
            Flush();
        }

        static void CollectLive(GameObject go, List<Component> list)
        {
            if (!go.m_active) return;
            foreach (var c in go.m_comps) if (c is MonoBehaviour || c is ITick) list.Add(c);
            foreach (var ch in go.m_tr.m_children) CollectLive(ch.m_go, list);
        }

        /// <summary>Clears the scene, templates, kept objects, coroutines, pending loads and OnFrame subscribers.</summary>
        public static void Reset() => Reset(null);
        public static void Reset(int? seed)
        {
            s_busy++;
            try
            {
                foreach (var r in s_roots.ToArray()) DestroyNow(r);
                foreach (var r in s_templates.ToArray()) DestroyNow(r);
            }
            finally { s_busy--; }
            s_roots.Clear(); s_templates.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_pendingDestroy.Clear();
            s_pendingScene = null; s_building = false; s_scene = "";
            OnFrame = null;
            s_time = 0; s_frame = 0; FrameStep = 1f / 30f;
            Random.s_rng = seed.HasValue ? new System.Random(seed.Value) : new System.Random();
        }

        /// <summary>Clicks an object active in the hierarchy: its Button (if interactable, left button)
        /// or its pointer-click handlers. False if nothing there takes the click.</summary>
        public static bool Click(GameObject go, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
        {
            if (go == null || !go.activeInHierarchy) return false;
            bool takes = false;
            foreach (var c in go.m_comps)
                if (c is IPointerClickHandler && (!(c is Behaviour b) || b.isActiveAndEnabled))
                    takes |= !(c is UI.Button btn) || (btn.interactable && button == PointerEventData.InputButton.Left);
            if (!takes) return false;
            s_busy++;
            try { ExecuteEvents.Execute(go, new PointerEventData { button = button }, ExecuteEvents.pointerClickHandler); }
            finally { s_busy--; }
            Flush();
            return true;
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Method(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return s_methods[(type, name)] = m;
        }
        internal static void Send(MonoBehaviour mb, string name)
        {
            var m = Method(mb.GetType(), name);
            if (m == null) return;
            // A message method that returns IEnumerator, such as a coroutine-style Start, is only
            // called here and its result is dropped, so its body never runs. Unity starts such a
            // Start as a coroutine.
            try { m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Awaken(GameObject go)
        {
            if (s_building || go.m_destroyed || !go.activeInHierarchy || go.IsTemplate) return;
            AwakenTree(go);
        }
        static void AwakenTree(GameObject go)
        {
            foreach (var c in go.m_comps.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.m_awoken && !mb.m_destroyed) { mb.m_awoken = true; Send(mb, "Awake"); }
            }
            foreach (var ch in go.m_tr.m_children.ToArray()) if (ch.m_go.m_active) AwakenTree(ch.m_go);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = mb, m_name = name };
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }
        static void Advance(Coroutine co)
        {
            while (co.m_stack.Count > 0)
            {
                var top = co.m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); break; }
                if (co.m_done) return;
                if (!moved) { co.m_stack.Pop(); continue; }
                co.m_frame = s_frame; co.m_resume = s_time;
                switch (top.Current)
                {
                    case IEnumerator inner: co.m_stack.Push(inner); continue;
                    case WaitForSeconds w: co.m_resume = s_time + w.m_seconds; return;
                    case Coroutine c: if (!c.m_done) co.m_wait = c; return;
                    case AsyncOperation op: co.m_op = op; return;
                    default: return;
                }
            }
            co.m_done = true;
            s_coroutines.Remove(co);
        }
        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (var c in s_coroutines) if (match(c)) c.m_done = true;
            s_coroutines.RemoveAll(match);
        }
        internal static void StopInactiveCoroutines()
            => StopCoroutines(c => c.m_owner.m_destroyed || !c.m_owner.gameObject.activeInHierarchy);

        // ---- destroy and scene loading (applied when no frame or click is running) ----
        internal static void Destroy(Object obj, float t)
        {
            if (!(obj is null) && !obj.m_destroyed) s_pendingDestroy.Add((obj, s_time + t));
        }
        static void Flush()
        {
            while (s_busy == 0)
            {
                var due = new List<Object>();
                s_pendingDestroy.RemoveAll(p => { if (p.at > s_time + Eps) return false; due.Add(p.obj); return true; });
                if (due.Count > 0)
                {
                    s_busy++;
                    try { foreach (var o in due) DestroyNow(o); } finally { s_busy--; }
                }
                else if (s_pendingScene != null) { var n = s_pendingScene; s_pendingScene = null; Load(n); }
                else break;
            }
        }
        static void DestroyNow(Object o)
        {
            if (o.m_destroyed) return;
            switch (o)
            {
                case GameObject go: go.m_tr.Detach(); DestroyTree(go); break;
                case Transform _: Debug.LogError("Can't destroy Transform component."); break;
                case Component c:
                    // Only OnDestroy is sent when a component is destroyed; no OnDisable is sent
                    // here first, while Unity sends OnDisable to an enabled behaviour before
                    // OnDestroy.
                    if (c is MonoBehaviour mb && mb.m_awoken) Send(mb, "OnDestroy");
                    c.m_destroyed = true; c.m_go.m_comps.Remove(c);
                    break;
                default: o.m_destroyed = true; break;
            }
            StopInactiveCoroutines();
        }
        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.m_comps.ToArray())
                if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed) Send(mb, "OnDestroy");
            foreach (var ch in go.m_tr.m_children.ToArray()) DestroyTree(ch.m_go);
            go.m_destroyed = true;
            foreach (var c in go.m_comps) c.m_destroyed = true;
        }

        internal static void LoadScene(string name)
        {
            // Outside a frame or click, the scene is torn down and rebuilt right away, before this
            // call returns; Unity's SceneManager.LoadScene completes only in the next frame.
            if (s_busy > 0) { s_pendingScene = name; return; }
            Load(name);
            Flush();
        }
        static void Load(string name)
        {
            if (!s_builders.TryGetValue(name, out var builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            s_busy++;
            try
            {
                foreach (var r in s_roots.ToArray()) if (!r.m_dontDestroy) DestroyNow(r);
                var kept = new HashSet<GameObject>(s_roots);
                s_scene = name;
                s_building = true;
                builder();
                foreach (var r in s_roots.ToArray()) if (!kept.Contains(r)) AutoFill(r);
                foreach (var t in s_templates.ToArray()) AutoFill(t);
                s_building = false;
                foreach (var r in s_roots.ToArray()) Awaken(r);
                SceneManager.RaiseBuilt(name);
            }
            finally { s_building = false; s_busy--; }
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal string m_name;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal double m_resume;
        internal int m_frame;
        internal Coroutine m_wait;
        internal AsyncOperation m_op;
        internal bool m_done;
    }
    /// <summary>Progress of a load; the stand-in lets its owner set progress (0..1).</summary>
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; set; }
        /// <summary>
        /// isDone follows progress alone, so setting progress to 1 finishes the operation; in Unity
        /// both are read-only and set by the engine.
        /// </summary>
        public bool isDone => progress >= 1f;
    }

    public static class Time
    {
        public static float deltaTime => Engine.FrameStep;
        public static float time => (float)Engine.s_time;
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard output with a bracketed level prefix and no context object; a
        /// logged exception prints its ToString text.
        /// </summary>
        public static void Log(object message) => Console.Out.WriteLine("[Log] " + message);
        public static void LogWarning(object message) => Console.Out.WriteLine("[Warning] " + message);
        public static void LogError(object message) => Console.Out.WriteLine("[Error] " + message);
        public static void LogException(Exception exception) => Console.Out.WriteLine("[Exception] " + exception);
    }

    public static class Application
    {
        static string s_dataPath;
        /// <summary>&lt;repo&gt;/Assets: the first folder holding "Assets", walking up from the current directory, then from the program's.</summary>
        public static string dataPath => s_dataPath ??= Find(Directory.GetCurrentDirectory()) ?? Find(AppContext.BaseDirectory)
            ?? Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        static string Find(string dir)
        {
            for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return Path.Combine(d.FullName, "Assets");
            return null;
        }
        /// <summary>$GAME_SAVE_DIR if set, else &lt;LocalApplicationData&gt;/GarbageLink; created on demand.</summary>
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GarbageLink");
                Directory.CreateDirectory(p);
                return p;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Raised after a scene is built, filled and awoken, before its first frame.</summary>
        public static event Action<string> SceneBuilt;
        /// <summary>Registers the builder that makes the scene's objects (what a scene file would hold).</summary>
        public static void Register(string sceneName, Action builder) => Engine.s_builders[sceneName] = builder;
        /// <summary>Replaces the scene with a freshly built one; DontDestroyOnLoad objects stay. Inside a
        /// frame or click it happens when that ends.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.s_scene };
        internal static void RaiseBuilt(string name)
        {
            if (SceneBuilt == null) return;
            foreach (Action<string> a in SceneBuilt.GetInvocationList())
                try { a(name); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}
