// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager: loading a scene swaps in the scene the driver
// registered under that name (StandIn.Engine.RegisterScene). The swap happens at the start of the next frame, or
// at once after the driver's own LoadScene call finishes waking the current scene.
using StandIn;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }
    }
}
