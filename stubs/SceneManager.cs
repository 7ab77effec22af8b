// Stand-in for the Unity engine's scene management and UI.
namespace UnityEngine.UI { }

namespace UnityEngine.SceneManagement
{
    public record struct Scene(string name);

    public static class SceneManager
    {
        // The start hands in how a scene is built, as the engine reads its file.
        public static System.Action<string> builder;
        internal static string active, next;
        public static Scene GetActiveScene() => new(active);
        // Takes effect at the next frame (Engine.Step).
        public static void LoadScene(string sceneName) => next = sceneName;
    }
}
