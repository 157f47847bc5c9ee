/*
 * Owns the player's saved progress. Start loads it and syncs block unlock states and combination
 * flags to it, Update counts play time while no menu is open, and SaveProgress merges current
 * unlocks into the record before passing it to the save game manager. ResetProgress saves an empty
 * record and reloads from it.
 */
using UnityEngine;

public class ProgressManager : MonoBehaviour
{
    [SerializeField]
    private SavedProgress progress;

    /// <summary>
    /// Setting the property saves at once, which also merges the current unlocks into the new
    /// record.
    /// </summary>
    public SavedProgress Progress { get { return progress; }
        set {
            progress = value;
            SaveProgress();
        }
    }

    private void Start()
    {
        LoadProgress();
    }

    private void Update()
    {
        if (!Main.UIManager.MenuIsOpen)
        {
            // Play time grows only in memory and reaches storage on the next SaveProgress call.
            Progress.timePlayed += Time.deltaTime;
        }
    }

    public void SaveProgress()
    {
        // IDs are only ever added here, never removed, so a block that is locked again at runtime
        // keeps its ID in the record.
        foreach (BuildingBlock block in Main.BuildingBlockPicker.BuildingBlocks)
        {
            if (block.unlockState == BuildingBlock.UnlockState.Unlocked)
            {
                if (!progress.unlockedBlocksIDs.Contains(block.saveID))
                {
                    progress.unlockedBlocksIDs.Add(block.saveID);
                }
            }
        }

        foreach (BlockCombination combination in Main.CombinationManager.availableCombinations)
        {
            if (combination.hasBeenUnlocked)
            {
                if (!progress.unlockedBlockCombosIDs.Contains(combination.ID))
                {
                    progress.unlockedBlockCombosIDs.Add(combination.ID);
                }
            }
        }

        Main.SaveGameManager.SaveProgress(progress);
    }

    private void LoadProgress()
    {
        progress = Main.SaveGameManager.LoadProgress();

        // Makes each block's Locked or Unlocked state match the record in both directions; blocks
        // in any other state are left alone.
        foreach (BuildingBlock block in Main.BuildingBlockPicker.BuildingBlocks)
        {
            if (block.unlockState == BuildingBlock.UnlockState.Locked && progress.unlockedBlocksIDs.Contains(block.saveID))
            {
                block.unlockState = BuildingBlock.UnlockState.Unlocked;
            }
            if (block.unlockState == BuildingBlock.UnlockState.Unlocked && !progress.unlockedBlocksIDs.Contains(block.saveID))
            {
                block.unlockState = BuildingBlock.UnlockState.Locked;
            }
        }

        foreach (BlockCombination combination in Main.CombinationManager.availableCombinations)
        {
            if (progress.unlockedBlockCombosIDs.Contains(combination.ID))
            {
                combination.hasBeenUnlocked = true;
            }
            else
            {
                combination.hasBeenUnlocked = false;
            }
        }
    }

    public void ResetProgress()
    {
        // The empty record is saved before LoadProgress, so the reload relocks blocks and clears
        // combination flags that are missing from whatever the save manager returns.
        progress = new SavedProgress();
        Main.SaveGameManager.SaveProgress(progress);
        LoadProgress();
    }
}
