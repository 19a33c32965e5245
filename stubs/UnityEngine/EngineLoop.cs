// The engine stand-in's player loop: steps frames on simulated time (a fixed delta, never the
// wall clock), sends the lifecycle messages, runs coroutines, invokes, physics, animators,
// destroys and scene loads. The host and the tests drive it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Seconds of one frame before Time.timeScale.</summary>
        public const float FrameSeconds = 0.02f;
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        /// <summary>Every Debug line, error and exception; the host prints them.</summary>
        public static event Action<string> Logged;
        /// <summary>Errors and exceptions logged since the last Reset.</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>Builds a scene's root objects by its name; the host fills it.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>Set when the game asks the phone to quit.</summary>
        public static bool QuitRequested;
        internal static readonly List<Action<float>> componentSteps = new List<Action<float>>();

        /// <summary>Starts a fresh run: no objects, time zero, this data folder.</summary>
        public static void Reset(string persistentDataPath)
        {
            foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            roots.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            Coroutines.Clear();
            Errors.Clear();
            Resources.ClearCache();
            Time.Reset();
            Input.Clear();
            SceneManager.Reset();
            Application.persistentDataPathValue = persistentDataPath;
            QuitRequested = false;
        }

        internal static void Log(string line, bool error)
        {
            if (error) Errors.Add(line);
            Logged?.Invoke(line);
        }

        public static IEnumerable<GameObject> Roots() => roots.ToArray();
        /// <summary>Bumped whenever objects appear, move, change activation or go: the cache below is rebuilt then.</summary>
        internal static int version;
        static int cachedVersion = -1;
        static List<GameObject> cachedObjects = new List<GameObject>();

        public static IEnumerable<GameObject> AllObjects()
        {
            if (cachedVersion == version) return cachedObjects;
            var list = new List<GameObject>();
            foreach (GameObject r in roots) Walk(r.transform, list);
            cachedObjects = list;
            cachedVersion = version;
            return list;
        }
        static void Walk(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform c in t.children) Walk(c, list);
        }
        internal static bool IsRegistered(GameObject go) => go.inScene;

        /// <summary>Puts a new object (or copy) into the scene and wakes its active part.</summary>
        internal static void Register(GameObject go)
        {
            version++;
            if (go.transform.parent == null && !roots.Contains(go))
            {
                go.inScene = true;
                roots.Add(go);
            }
            foreach (GameObject g in go.ActiveTree())
                foreach (Component c in g.components.ToArray()) Awaken(c);
        }

        internal static void ParentChanged(GameObject go, bool wasRoot)
        {
            version++;
            if (wasRoot) roots.Remove(go);
            if (go.transform.parent == null && !go.isTemplate && !go.destroyed)
            {
                go.inScene = true;
                roots.Add(go);
            }
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake", null);
            }
            if (mb.enabled && !mb.live && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.live = true;
                Messages.Send(mb, "OnEnable", null);
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            Coroutines.Stop(mb, c => true);
            if (!mb.live) return;
            mb.live = false;
            Messages.Send(mb, "OnDisable", null);
        }

        internal static void ActivationChanged(List<GameObject> before, List<GameObject> after)
        {
            version++;
            foreach (GameObject g in before.Except(after))
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) Sleep(mb);
            foreach (GameObject g in after.Except(before))
                foreach (Component c in g.components.ToArray()) Awaken(c);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (obj.destroyQueued) return;
            if (delay <= 0) obj.destroyQueued = true;
            destroyQueue.Add((obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            version++;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb) { Sleep(mb); if (mb.awoken) Messages.Send(mb, "OnDestroy", null); }
                foreach (Component c in go.components) c.destroyed = true;
                go.transform.Detach();
                roots.Remove(go);
                go.destroyed = true;
                CancelInvoke(null, null);
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb) { Sleep(mb); if (mb.awoken) Messages.Send(mb, "OnDestroy", null); }
                comp.gameObject.components.Remove(comp);
                comp.destroyed = true;
            }
            else obj.destroyed = true;
        }

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at, rate;
        }
        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float rate)
            => invokes.Add(new Invocation { owner = mb, method = method, at = Time.time + delay, rate = rate });
        internal static void CancelInvoke(MonoBehaviour mb, string method)
            => invokes.RemoveAll(i => i.owner.destroyed || i.owner == (object)mb && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour mb, string method)
            => invokes.Any(i => i.owner == (object)mb && i.method == method);

        static List<MonoBehaviour> LiveScripts() =>
            AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        static void Call(List<MonoBehaviour> scripts, string message)
        {
            foreach (MonoBehaviour mb in scripts)
                if (mb.live && mb.started && !mb.destroyed) Messages.Send(mb, message, null);
        }

        /// <summary>One frame of Unity's player loop.</summary>
        public static void Step()
        {
            Time.Advance(FrameSeconds);
            foreach (MonoBehaviour mb in LiveScripts())
                if (mb.live && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    Messages.Send(mb, "Start", null);
                }
            List<MonoBehaviour> scripts = LiveScripts();
            if (Time.timeScale > 0)
            {
                // Runs exactly one FixedUpdate and one physics step per frame, both on the frame's
                // delta, whereas Unity runs as many fixed steps of Time.fixedDeltaTime as the
                // elapsed time needs, which can be none or several.
                Call(scripts, "FixedUpdate");
                Physics.Step(Time.deltaTime);
                Coroutines.Resume(Coroutines.Phase.Fixed);
            }
            Call(scripts, "Update");
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.at) continue;
                if (i.rate < 0) invokes.Remove(i); else i.at += Math.Max(i.rate, FrameSeconds);
                if (i.owner.gameObject.activeInHierarchy) Messages.Send(i.owner, i.method, null);
            }
            Coroutines.Resume(Coroutines.Phase.Update);
            foreach (Action<float> step in componentSteps.ToArray()) step(Time.deltaTime);
            Call(LiveScripts(), "LateUpdate");
            Coroutines.Resume(Coroutines.Phase.EndOfFrame);
            foreach (var (obj, at) in destroyQueue.ToArray())
                if (at <= Time.time) { destroyQueue.Remove((obj, at)); DestroyNow(obj); }
            SceneManager.FinishLoads();
            Input.Clear();
        }

        /// <summary>Steps frames for this many seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.CeilToInt(seconds / FrameSeconds - 1e-4f);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>Steps frames until the condition holds or the seconds run out; says whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            int frames = Mathf.CeilToInt(seconds / FrameSeconds);
            for (int i = 0; i < frames; i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        /// <summary>Destroys every root not kept by DontDestroyOnLoad, then builds the named scene.</summary>
        internal static void SwapScene(string sceneName)
        {
            foreach (GameObject root in roots.ToArray())
                if (!root.keptOnLoad) DestroyNow(root);
            Log("[scene] " + sceneName, false);
            if (Scenes.TryGetValue(sceneName, out Action build)) build();
            else Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
        }
    }
}
