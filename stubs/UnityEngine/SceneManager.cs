// Stands in for the Unity engine: scene loading, AsyncOperation and the splash screen.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Host.pendingScene = sceneName;
            Host.pendingOp = null;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return Host.pendingOp = new AsyncOperation();
        }
    }
}

namespace UnityEngine.Rendering
{
    public static class SplashScreen
    {
        /// <summary>
        /// Fixed at true, so no splash screen ever holds startup back.
        /// </summary>
        public static bool isFinished { get { return true; } }
    }
}
