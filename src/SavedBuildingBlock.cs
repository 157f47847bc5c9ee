using UnityEngine;

/// <summary>
/// A placed block in a save: the block's saveID, its world position and whether it is flipped.
/// </summary>
[System.Serializable]
public class SavedBuildingBlock
{
    public int blockID;
    public Vector3 position;
    public bool flipped;
}
