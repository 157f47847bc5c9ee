using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoadManager : MonoBehaviour
{
    /// <summary>
    /// The build index of the active scene.
    /// </summary>
    public int CurrentSceneIndex
    {
        get { return SceneManager.GetActiveScene().buildIndex; }
    }
}
