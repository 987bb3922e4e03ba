// Stand-in for the engine's scene module (UnityEngine.SceneManagement). There are no scene files: a scene starts
// empty. LoadScene is carried out by EngineLoop at the end of the frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal Scene(int index) { buildIndex = index; }
        public int buildIndex { get; }

        // The scene's root objects, in order (objects kept by DontDestroyOnLoad are not in it).
        public GameObject[] GetRootGameObjects() => EngineLoop.objects.Where(g => g.transform.parentT == null && !g.kept).ToArray();
    }

    public static class SceneManager
    {
        static int active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => EngineLoop.sceneToLoad = sceneBuildIndex;

        public static Scene GetActiveScene() => new Scene(active);

        internal static void Loaded(int index)
        {
            active = index;
            if (sceneLoaded == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
                try { handler(new Scene(index), LoadSceneMode.Single); }
                catch (Exception e) { EngineLoop.Report(e); }
        }

        internal static void Reset()
        {
            active = 0;
            sceneLoaded = null;
        }
    }
}
