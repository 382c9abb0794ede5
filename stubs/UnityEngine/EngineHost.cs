// Stand-in for the Unity engine's player loop: frames at about 60 a second, Awake/Start/Update,
// coroutines, Invoke, scene loading and the messages a host delivers. EngineHost is this
// stand-in's own driver for the host program (player/) and the tests; it is not a Unity type.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>
    /// Frame paces itself to about 60 a second with a Stopwatch and sets Time. It then runs work
    /// posted from other threads, sends Start and Update by reflection, fires due Invoke calls,
    /// steps coroutines and advances queued scene loads. Each coroutine keeps a stack of
    /// enumerators, so a yielded IEnumerator runs to its end before the outer one resumes. A load
    /// queued by SceneManager.LoadSceneAsync ends in LoadScene, which destroys the roots not kept
    /// across loads and runs the builder given to RegisterScene.
    /// </summary>
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int readyFrame;
        internal float resumeAt;
        internal AsyncOperation waitFor;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        internal string sceneName;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 1f / 60;
        public static int frameCount { get; internal set; }
    }

    public static class EngineHost
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        private static readonly ConcurrentQueue<Action> mainThread = new ConcurrentQueue<Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static double lastFrame;

        public static string SceneName { get; private set; }
        public static IEnumerable<GameObject> Roots => roots.ToList();

        /// <summary>True while a scene load that is allowed to activate has not activated yet.</summary>
        public static bool LoadPending => loads.Any(op => op.allowSceneActivation);

        public static void RegisterScene(string name, Action build) => builders[name] = build;

        /// <summary>Loads a scene at once: the current scene's objects are destroyed, then its builder runs.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in roots.Where(r => !r.keep).ToList()) go.DestroyNow();
            SceneName = name;
            builders[name]();
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation { sceneName = name };
            loads.Add(op);
            return op;
        }

        /// <summary>Keeps a game object out of the scene as a template for Instantiate.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            roots.Remove(go);
            MarkTemplate(go.transform);
            return go;
        }

        private static void MarkTemplate(Transform t)
        {
            t.gameObject.template = true;
            foreach (Transform c in t.children) MarkTemplate(c);
        }

        /// <summary>Every active game object of the scene and of those kept across loads, parents first.</summary>
        public static IEnumerable<GameObject> ActiveObjects()
        {
            var stack = new Stack<Transform>(roots.ToList().Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (!t.gameObject.activeSelf || t.gameObject.destroyed) continue;
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        private static List<MonoBehaviour> ActiveBehaviours() =>
            ActiveObjects().SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        private static bool Live(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>Runs one frame: main-thread work, Start, Update, Invoke, coroutines, scene loads.</summary>
        public static void Frame()
        {
            double wait = lastFrame + 1.0 / 60 - clock.Elapsed.TotalSeconds;
            if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
            double now = clock.Elapsed.TotalSeconds;
            Time.deltaTime = (float)Math.Min(now - lastFrame, 1.0 / 3);
            Time.time = (float)now;
            Time.frameCount++;
            lastFrame = now;

            while (mainThread.TryDequeue(out Action action)) action();
            List<MonoBehaviour> behaviours = ActiveBehaviours();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started && Live(b)))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.started && Live(b))) Send(b, "Update");

            foreach (var inv in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (inv.target) Send(inv.target, inv.method);
            }
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!co.owner) coroutines.Remove(co);
                else if (Time.frameCount >= co.readyFrame && Time.time >= co.resumeAt && (co.waitFor == null || co.waitFor.isDone)) Step(co);
            }
            foreach (AsyncOperation op in loads.ToList())
            {
                // Progress grows by a fixed 0.05 each frame, so a scene activates after about 18
                // frames at the earliest, not when its loading work ends as in Unity; with
                // allowSceneActivation false it waits at 0.9, as Unity does.
                op.progress = Math.Min(0.9f, op.progress + 0.05f);
                if (op.progress < 0.9f || !op.allowSceneActivation) continue;
                loads.Remove(op);
                LoadScene(op.sceneName);
                op.progress = 1;
                op.isDone = true;
            }
        }

        public static void RunFor(float seconds)
        {
            double end = clock.Elapsed.TotalSeconds + seconds;
            while (clock.Elapsed.TotalSeconds < end) Frame();
        }

        /// <summary>Runs frames until the condition holds; false when it still fails after the timeout.</summary>
        public static bool RunUntil(Func<bool> condition, float timeout = 10)
        {
            double end = clock.Elapsed.TotalSeconds + timeout;
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > end) return false;
                Frame();
            }
            return true;
        }

        /// <summary>Runs frames until no web request has been in flight for a few frames.</summary>
        public static void RunUntilIdle()
        {
            int quiet = 0;
            RunUntil(() => (quiet = UnityWebRequest.InFlight == 0 ? quiet + 1 : 0) > 3);
        }

        /// <summary>Calls a script's method by name, as Unity sends a message; an exception is logged, not thrown.</summary>
        public static object Send(Component target, string method, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), method);
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        /// <summary>Delivers an input event to every active script's OnGUI.</summary>
        public static void DeliverGUI(Event e)
        {
            Event.current = e;
            foreach (MonoBehaviour b in ActiveBehaviours()) Send(b, "OnGUI");
            Event.current = null;
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in ActiveBehaviours()) Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Destroys every object and drops all pending work, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToList()) go.DestroyNow();
            coroutines.Clear();
            invokes.Clear();
            loads.Clear();
            SceneName = null;
        }

        internal static void Post(Action action) => mainThread.Enqueue(action);

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner) => coroutines.RemoveAll(c => c.owner == owner);

        internal static void Invoke(MonoBehaviour target, string method, float delay) => invokes.Add((target, method, Time.time + delay));

        private static void Step(Coroutine co)
        {
            co.waitFor = null;
            co.resumeAt = 0;
            co.readyFrame = Time.frameCount + 1;
            try
            {
                while (co.stack.Count > 0)
                {
                    IEnumerator top = co.stack.Peek();
                    if (!top.MoveNext()) { co.stack.Pop(); continue; }
                    // A yielded Coroutine, such as the result of StartCoroutine, has no case here
                    // and only waits one frame, whereas Unity resumes the outer coroutine when the
                    // inner one has finished.
                    switch (top.Current)
                    {
                        case IEnumerator nested: co.stack.Push(nested); continue;
                        case WaitForSeconds w: co.resumeAt = Time.time + w.seconds; break;
                        case AsyncOperation op: co.waitFor = op; break;
                    }
                    return;
                }
            }
            catch (Exception e) { Debug.LogException(e); }
            coroutines.Remove(co);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineHost.LoadSceneAsync(sceneName);
    }
}
