using UnityEngine;

/// <summary>
/// Asset wrapper so a SoundSetup can be created and assigned in the editor.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Sound Setup Container", fileName = "Sound Setup Container.asset")]
public class SoundSetupContainer : ScriptableObject
{
    /// <summary>
    /// The sound setup that you can serialize if you want.
    /// </summary>
    [SerializeField]
    public AudioManager.SoundSetup soundSetup;
    
}
