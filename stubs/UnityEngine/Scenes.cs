// Stand-in for Unity's engine (not Unity's code): SceneManagement (Scene, SceneManager, LoadSceneMode) and the UnityAction delegates.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        static int _handles;
        internal readonly int handle = ++_handles, index;
        internal readonly string name;
        internal bool loaded;
        internal SceneData(string name, int index) { this.name = name; this.index = index; }
    }

    // A handle: isLoaded is read live from the scene it stands for.
    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData d;
        internal Scene(SceneData d) => this.d = d;

        public string name => d?.name;
        public int buildIndex => d?.index ?? -1;
        public bool isLoaded => d != null && d.loaded;
        public int handle => d?.handle ?? 0;

        public static bool operator ==(Scene a, Scene b) => a.d == b.d;
        public static bool operator !=(Scene a, Scene b) => a.d != b.d;
        public bool Equals(Scene o) => d == o.d;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void ClearInternal() => sceneLoaded = null;
        internal static void Raise(Scene s, LoadSceneMode m)
        {
            foreach (var h in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
                try { ((UnityAction<Scene, LoadSceneMode>)h)(s, m); } catch (Exception e) { Debug.LogError(e); }
        }

        // Carried out at the end of the frame; the scene exists (not loaded) from now on.
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Engine.builders.TryGetValue(sceneBuildIndex, out var b)) { Debug.LogError($"Scene with build index {sceneBuildIndex} couldn't be loaded because it has not been registered"); return; }
            Engine.loads.Add((new SceneData(b.name, sceneBuildIndex), mode));
        }
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var e = Engine.builders.Where(x => x.Value.name == sceneName).Select(x => (int?)x.Key).FirstOrDefault();
            if (e == null) Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been registered");
            else LoadScene(e.Value, mode);
        }

        public static Scene CreateScene(string sceneName)
        {
            var s = new SceneData(sceneName, -1) { loaded = true };
            Engine.scenes.Add(s);
            return new Scene(s);
        }
        /// <summary>
        /// This stub moves any object that is not a prefab, whether it is a root or a child, and
        /// checks no scene. Unity moves only root objects and rejects a child or an invalid scene
        /// with an error.
        /// </summary>
        public static void MoveGameObjectToScene(GameObject go, Scene scene) { if (!go.prefab) go.scene_ = scene.d; }
        public static Scene GetActiveScene() => new Scene(Engine.active);
        // Loaded scenes first, then scenes requested but not yet loaded.
        public static Scene GetSceneByBuildIndex(int buildIndex) =>
            new Scene(Engine.scenes.Concat(Engine.loads.Select(l => l.s)).Append(Engine.active).FirstOrDefault(s => s != null && s.index == buildIndex));
    }
}
