// Stand-in for UnityEngine.SceneManagement: scenes are not files; loading destroys the roots not
// kept by DontDestroyOnLoad at the end of the frame, then the host's builder makes the new roots.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> finish;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object loaded;
        public Object asset => isDone ? loaded : null;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        /// <summary>
        /// Always true here, and buildIndex is never set, so it stays 0.
        /// </summary>
        public bool isLoaded => true;
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static string activeName = string.Empty;
        static string pendingName;
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        internal static float loadedAt;

        public static Scene GetActiveScene() => new Scene { name = activeName };
        public static void LoadScene(string sceneName) => pendingName = sceneName;
        /// <summary>
        /// The mode is ignored, so an Additive load replaces the scene just as Single does.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => pendingName = sceneName;

        /// <summary>Progress rises over the next frames and stops at 0.9 until allowSceneActivation.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            op.finish = () =>
            {
                if (op.progress < 0.9f) { op.progress = Math.Min(0.9f, op.progress + 0.3f); return false; }
                if (!op.allowSceneActivation) return false;
                Swap(sceneName);
                op.progress = 1;
                return true;
            };
            pending.Add(op);
            return op;
        }

        internal static void AddPending(AsyncOperation op) => pending.Add(op);

        internal static void Reset()
        {
            activeName = string.Empty;
            pendingName = null;
            pending.Clear();
            loadedAt = 0;
        }

        /// <summary>End of frame: the loads and async operations due now.</summary>
        internal static void FinishLoads()
        {
            foreach (AsyncOperation op in pending.ToArray())
                if (op.finish()) { op.isDone = true; pending.Remove(op); }
            if (pendingName != null)
            {
                string name = pendingName;
                pendingName = null;
                Swap(name);
            }
        }

        static void Swap(string sceneName)
        {
            activeName = sceneName;
            loadedAt = Time.time;
            EngineLoop.SwapScene(sceneName);
        }
    }
}
