// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager (LoadScene, UnloadSceneAsync,
// GetActiveScene, the scene events), Scene, LoadSceneMode; and UnityEngine.AsyncOperation. Loads and unloads are
// queued and done at the start of the next frame (see Engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress => isDone ? 1 : 0;
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        internal void Done() { isDone = true; completed?.Invoke(this); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public partial struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name => data?.name;
        public int buildIndex => data?.buildIndex ?? -1;
        public bool isLoaded => data != null && data.loaded;
        public bool IsValid() => data != null;
        public GameObject[] GetRootGameObjects()
        {
            var list = new List<GameObject>();
            foreach (var go in Engine.objects) if (!go.destroyed && go.sceneData == data && go.transform.parentT == null) list.Add(go);
            return list.ToArray();
        }
        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public override bool Equals(object o) => o is Scene s && s.data == data;
        public override int GetHashCode() => data?.GetHashCode() ?? 0;
    }

    public static partial class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static int sceneCount => Engine.scenes.Count;
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
            => Engine.sceneOps.Add((true, sceneName, -1, mode, null));
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
            => Engine.sceneOps.Add((true, null, sceneBuildIndex, mode, null));

        public static AsyncOperation UnloadSceneAsync(string sceneName) => Unload(sceneName, -1);
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => Unload(null, sceneBuildIndex);
        public static AsyncOperation UnloadSceneAsync(Scene scene) => Unload(scene.name, scene.buildIndex);
        static AsyncOperation Unload(string name, int index)
        {
            var op = new AsyncOperation();
            Engine.sceneOps.Add((false, name, index, LoadSceneMode.Single, op));
            return op;
        }

        internal static void RaiseLoaded(Scene s, LoadSceneMode mode) => sceneLoaded?.Invoke(s, mode);
        internal static void RaiseUnloaded(Scene s) => sceneUnloaded?.Invoke(s);
        internal static void RaiseActiveChanged(Scene a, Scene b) => activeSceneChanged?.Invoke(a, b);
        internal static void ClearEvents() { sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }
    }
}
