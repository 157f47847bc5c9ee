using System.Collections.Generic;

/// <summary>
/// A set of blocks that, placed near each other, unlocks another block.
/// </summary>
[System.Serializable]
public class BlockCombination
{
    public int ID;
    public bool hasBeenUnlocked;
    /// <summary>
    /// The block prefabs that make the combination; placed copies are matched by saveID.
    /// </summary>
    public List<BuildingBlock> blocks = new List<BuildingBlock>();
    /// <summary>
    /// The block prefab it unlocks, one of the picker's unlockableBuildingBlocks.
    /// </summary>
    public BuildingBlock unlockedBlock;
}
