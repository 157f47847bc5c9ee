using System.Collections.Generic;

/// <summary>
/// A snapshot of the game: the placed blocks and the active palette. Used for saves and undo steps.
/// </summary>
[System.Serializable]
public class SaveData
{
    public List<SavedBuildingBlock> blocks = new List<SavedBuildingBlock>();
    public ColorManager.SavePalette palette;

    /// <summary>
    /// Takes the snapshot of the game as it stands. JsonUtility.FromJson runs this too, then
    /// overwrites the fields with the saved ones.
    /// </summary>
    public SaveData()
    {
        foreach (BuildingBlock block in Main.BuildingBlockPlacer.AllPlacedBlocks)
        {
            blocks.Add(new SavedBuildingBlock
            {
                blockID = block.saveID,
                position = block.transform.position,
                flipped = block.Flipped
            });
        }
        palette = Main.ColorManager.activePalette;
    }
}
