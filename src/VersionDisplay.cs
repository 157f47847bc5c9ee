using UnityEngine;
using TMPro;

public class VersionDisplay : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI versionText;

    /// <summary>
    /// Application.version is the version set in Player Settings. If versionText is unassigned,
    /// this logs an error and leaves the text untouched.
    /// </summary>
    void Awake()
    {
        // Ensure the versionText reference is set
        if (versionText == null)
        {
            Debug.LogError("Please assign the versionText field in the inspector!");
            return;
        }

        // Fetch version from the project's settings and set the text
        versionText.text = Application.version;
    }
}
