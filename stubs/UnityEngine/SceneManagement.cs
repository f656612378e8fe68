// Stand-in for UnityEngine.SceneManagement: scenes are made by builders the host registers
// (Engine.AddScene) and load at the end of the frame. See README.md.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Engine.sceneName }; }

        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.pendingScene = sceneName;
            Engine.pendingOperation = new AsyncOperation { progress = 0.9f };
            return Engine.pendingOperation;
        }
    }
}
