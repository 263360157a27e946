// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager (LoadScene, UnloadSceneAsync,
// GetActiveScene, the scene events), Scene, LoadSceneMode; and UnityEngine.AsyncOperation. Loads and unloads are
// queued and done at the start of the next frame (see Engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AsyncOperation : YieldInstruction { }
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
    }

    public static partial class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => new Scene(Engine.activeScene);

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
            => Engine.sceneOps.Add((true, sceneName, -1, mode));
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
            => Engine.sceneOps.Add((true, null, sceneBuildIndex, mode));

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            Engine.sceneOps.Add((false, null, sceneBuildIndex, LoadSceneMode.Single));
            // This operation is a new object that is not tied to the queued unload in this stub,
            // unlike Unity, where the returned operation follows that unload.
            return new AsyncOperation();
        }

        internal static void RaiseLoaded(Scene s, LoadSceneMode mode) => sceneLoaded?.Invoke(s, mode);
        internal static void RaiseUnloaded(Scene s) => sceneUnloaded?.Invoke(s);
        internal static void RaiseActiveChanged(Scene a, Scene b) => activeSceneChanged?.Invoke(a, b);
        internal static void ClearEvents() { sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }
    }
}
