using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Tells which scene is loaded, for the progress of maps built on.
/// </summary>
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
