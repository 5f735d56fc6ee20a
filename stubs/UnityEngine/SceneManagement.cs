// Stand-in for UnityEngine.SceneManagement: scenes are the builders the host registered, loaded at the
// end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }


    public static class SceneManager
    {
        internal static Scene active;
        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(Engine.SceneName(sceneBuildIndex)); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var load = new Engine.SceneLoad { scene = sceneName };
            Engine.asyncLoads.Add(load);
            return load;
        }
    }
}
