// Stand-in for the Unity engine: UnityEngine.SceneManagement (scenes registered by the host, loaded on the next frame).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadSceneAsync(string sceneName) => EngineHost.QueueScene(sceneName);
    }
}
