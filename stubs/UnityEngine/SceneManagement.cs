// Stand-in for Unity's UnityEngine.SceneManagement: the single scene whose roots the player loop holds.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name => "Main";
        public GameObject[] GetRootGameObjects() => PlayerLoop.Roots;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
    }
}
