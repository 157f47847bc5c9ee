// Stand-in for UnityEngine.SceneManagement (the engine is not on this machine): the one scene the host builds, build index 0, whose root objects are the scene's objects without a parent; written for this project, not the engine's source.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// The scene. There is always exactly one (as at run time in the engine), the one the host
    /// builds with Engine.LoadScene.
    /// </summary>
    public struct Scene
    {
        public int buildIndex
        {
            get { return 0; }
        }

        public bool isLoaded
        {
            get { return true; }
        }

        /// <summary>The scene's objects that have no parent, in creation order.</summary>
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject gameObject in Engine.SceneObjects)
            {
                if (gameObject.transform.parent == null)
                {
                    roots.Add(gameObject);
                }
            }
            return roots.ToArray();
        }
    }

    public static class SceneManager
    {
        public static int sceneCount
        {
            get { return 1; }
        }

        public static Scene GetSceneAt(int index)
        {
            return new Scene();
        }

        public static Scene GetActiveScene()
        {
            return new Scene();
        }
    }
}
