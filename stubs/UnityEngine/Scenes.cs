// Stand-in for Unity's scene management: scenes registered by build index (the host builds each in
// code), loaded at the end of the frame or over a few frames, with the sceneLoaded event.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        internal Scene(int buildIndex, string name)
        {
            this.buildIndex = buildIndex;
            this.name = name;
        }

        public int buildIndex { get; }
        public string name { get; }
    }

    public class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return Runtime.activeScene;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return Runtime.RequestSceneAsync(sceneBuildIndex);
        }

        internal static void RaiseSceneLoaded(Scene scene)
        {
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }

        internal static void ClearHandlers()
        {
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex = -1;
        internal float progressValue;
        internal bool done;

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            get { return progressValue; }
        }
    }
}
