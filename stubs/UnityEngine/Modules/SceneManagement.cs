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
        public const string DefaultName = "Game";

        private readonly bool m_Valid;

        internal Scene(bool valid)
        {
            m_Valid = valid;
        }

        public int buildIndex
        {
            get { return m_Valid ? 0 : -1; }
        }

        public string name
        {
            get { return m_Valid ? DefaultName : null; }
        }

        public bool isLoaded
        {
            get { return m_Valid; }
        }

        public bool IsValid()
        {
            return m_Valid;
        }

        /// <summary>The scene's objects that have no parent, in creation order.</summary>
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            if (!m_Valid)
            {
                return roots.ToArray();
            }
            foreach (GameObject gameObject in Engine.SceneObjects)
            {
                if (gameObject != null && gameObject.transform.parent == null)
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
            if (index != 0)
            {
                throw new System.ArgumentException("Invalid scene index " + index + ": there is 1 loaded scene.");
            }
            return new Scene(true);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(true);
        }
    }
}
