using System.Collections.Generic;

/// <summary>
/// What the player has achieved across sessions; a new one is empty.
/// </summary>
[System.Serializable]
public class SavedProgress
{
    public List<int> unlockedBlocksIDs = new List<int>();
    public List<int> unlockedBlockCombosIDs = new List<int>();
    /// <summary>
    /// Build indices of the scenes the player has placed blocks on.
    /// </summary>
    public List<int> mapsBuiltOn = new List<int>();
    /// <summary>
    /// Seconds played outside menus.
    /// </summary>
    public float timePlayed;
    /// <summary>
    /// How many sessions have shown the depth tutorial pop-up.
    /// </summary>
    public int hasShownDepthTutorial;
    /// <summary>
    /// How many sessions have shown the hide-UI tutorial pop-up.
    /// </summary>
    public int hasShownHideUITutorial;
}
