// Stand-in for Unity's scene management (UnityEngine.SceneManagement): LoadScene destroys the current
// scene's objects at the end of the frame and asks the host to build the named scene (Engine.RegisterScene).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Only the by-name, single-mode overload exists here; Unity also loads by build index or
        /// additively.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
    }
}
