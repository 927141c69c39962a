// Stand-in for the Unity engine (not the engine): scene loading over EngineHost's build list.
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    /// <summary>A load takes effect at the start of the next frame; a name not in the build list loads nothing.</summary>
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseLoaded(Scene scene)
        {
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? new System.Delegate[0])
            {
                try { handler(scene, LoadSceneMode.Single); }
                catch (System.Exception e) { EngineHost.LogException(e); }
            }
        }
        internal static void Forget() => sceneLoaded = null;

        public static int sceneCountInBuildSettings => EngineHost.buildList.Count;
        public static Scene GetActiveScene() => EngineHost.activeScene;
        public static Scene GetSceneByName(string name) => EngineHost.activeScene.name == name ? EngineHost.activeScene : new Scene { buildIndex = -1 };

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        /// <summary>
        /// mode is ignored and the load always replaces the scene, unlike Unity, which can also
        /// load additively.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(IndexOf(sceneName));
        public static void LoadScene(int sceneBuildIndex) => EngineHost.RequestLoad(new AsyncOperation { sceneIndex = sceneBuildIndex, progress = 0.9f, allowSceneActivation = true });

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation { sceneIndex = IndexOf(sceneName), allowSceneActivation = true };
            return EngineHost.RequestLoad(operation) ? operation : null;
        }

        static int IndexOf(string name)
        {
            int index = EngineHost.buildList.FindIndex(s => s.name == name);
            if (index < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the build list");
            return index;
        }
    }
}
