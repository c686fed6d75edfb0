// Stand-in for UnityEngine.SceneManagement: SceneManager.LoadScene (at the end of the frame) and GetActiveScene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.s_strScene };
        public static void LoadScene(string strName) => Engine.s_strPendingScene = strName;
    }
}
