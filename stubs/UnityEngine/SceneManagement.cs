// Stand-in for UnityEngine.SceneManagement: LoadScene clears the scene when the next frame begins
// and raises sceneLoaded, which the host answers by building that scene. It is not Unity's code.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;
        static string pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { pending = sceneName; }

        internal static void LoadPending()
        {
            if (pending == null) return;
            active = new Scene { name = pending };
            pending = null;
            foreach (var root in GameObject.all.Where(g => g.transform.parent == null).ToArray()) Object.DestroyImmediate(root);
            EngineLoop.coroutines.Clear();
            EngineLoop.destroyQueue.Clear();
            if (sceneLoaded != null) sceneLoaded(active, LoadSceneMode.Single);
        }
    }
}
