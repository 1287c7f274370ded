// Stand-in for Unity's scene loading: a scene is the builder that the start registered under its
// name; loading one destroys the scene's objects (not those marked DontDestroyOnLoad) and builds it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pending;
        static AsyncOperation pendingOp;
        static Scene active;

        /// <summary>Stand-in hook for the start: the builder of a scene.</summary>
        public static void RegisterBuilder(string sceneName, Action build)
        {
            builders[sceneName] = build;
        }

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string name) { pending = name; pendingOp = null; }

        /// <summary>The load goes on over some frames (progress up to 0.9), then the scene is built.</summary>
        public static AsyncOperation LoadSceneAsync(string name)
        {
            pending = name;
            pendingOp = new AsyncOperation();
            return pendingOp;
        }

        /// <summary>Stand-in hook: builds a scene at once (the start's first scene, tests).</summary>
        public static void Load(string name)
        {
            if (!builders.TryGetValue(name, out var build)) throw new ArgumentException("Scene '" + name + "' is not registered.");
            foreach (var go in Engine.Objects.ToArray())
                if (go && go.transform.parent == null && !go.dontDestroyOnLoad) Engine.DestroyNow(go);
            active = new Scene { name = name };
            build();
        }

        internal static bool LoadPending => pending != null && pendingOp == null;

        // Unity loads a scene asked for in one frame at the start of the next.
        internal static void BeginFrame()
        {
            if (pending == null) return;
            if (pendingOp != null && pendingOp.progress < 0.9f) { pendingOp.progress = Math.Min(0.9f, pendingOp.progress + 0.1f); return; }
            if (pendingOp != null && !pendingOp.allowSceneActivation) return;
            string name = pending;
            var op = pendingOp;
            pending = null; pendingOp = null;
            Load(name);
            if (op != null) { op.progress = 1f; op.isDone = true; }
        }

        internal static void Reset() { pending = null; pendingOp = null; active = default; }
    }
}
