/*
 * Stand-in for Unity's UI, scene management and Unity Ads namespaces: only what the game's scripts
 * name. Nothing is drawn; an Image keeps its sprite and colour so that a host can tell what it shows.
 */
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool preserveAspect { get; set; }
    }

    public class Slider : Behaviour
    {
        public float value { get; set; }
    }

    public class Shadow : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The scene is rebuilt, as the host registered it, at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Host.sceneToLoad = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Host.sceneName };
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>The scripts only name this namespace; nothing in it is called.</summary>
    public static class Advertisement { }
}
