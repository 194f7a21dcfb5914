// Stand-in for the Unity engine's UnityEngine.SceneManagement, not the engine: the scene that the
// host registered under the name is built at the end of the frame.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            if (Engine.scenes.ContainsKey(sceneName)) Engine.pending = sceneName;
            else Console.Error.WriteLine($"Scene '{sceneName}' is not in the build and was not loaded.");
        }
    }
}
