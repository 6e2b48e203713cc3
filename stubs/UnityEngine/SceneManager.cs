// Stand-in for Unity's scene loading: there are no scene files, so the host registers a builder
// that makes a scene's objects in code; LoadScene clears the old scene, builds and wakes the new one.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Stand-in only: builds the named scene's objects.</summary>
        public static Action<string> sceneBuilder;

        public static void LoadScene(string sceneName)
        {
            EngineLoop.Reset();
            EngineLoop.Building = true;
            try { sceneBuilder(sceneName); }
            finally { EngineLoop.FinishBuilding(); }
        }
    }
}
