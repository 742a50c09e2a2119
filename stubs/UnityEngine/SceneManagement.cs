// Stand-in for the Unity engine's scene loading. The scenes themselves are laid out by whoever
// handles sceneLoaded; their objects wake once it returns, as a loaded scene's do.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        #region 变量
        private static Scene activeScene;
        internal static bool loading;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        #endregion

        #region 方法
        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        /// <summary>
        /// Destroys what DontDestroyOnLoad did not keep, then lays the named scene out.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject gameObject in GameObject.all.ToList())
            {
                if (gameObject && gameObject.transform.parent == null && !gameObject.keep)
                    Object.DestroyImmediate(gameObject);
            }
            activeScene = new Scene { name = sceneName };
            loading = true;
            try
            {
                if (sceneLoaded != null)
                    sceneLoaded(activeScene, LoadSceneMode.Single);
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject gameObject in GameObject.all.ToList())
            {
                if (gameObject && gameObject.transform.parent == null)
                    gameObject.Wake();
            }
        }
        #endregion
    }
}
