using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unlocks a combination's block once all the combination's blocks stand near each other.
/// </summary>
public class CombinationManager : MonoBehaviour
{
    public List<BlockCombination> availableCombinations = new List<BlockCombination>();

    /// <summary>
    /// How many cells, along x and along y, a combination's block may stand from the block just
    /// placed.
    /// </summary>
    [SerializeField] private int maxDistance = 3;

    /// <summary>
    /// Checks each locked combination that holds _block (matched by saveID) against the placed
    /// blocks around _gridPosition.
    /// </summary>
    public void OnBlockPlaced(BuildingBlock _block, Vector2Int _gridPosition)
    {
        foreach (BlockCombination combination in availableCombinations)
        {
            if (combination.hasBeenUnlocked)
            {
                continue;
            }
            if (!combination.blocks.Exists(part => part.saveID == _block.saveID))
            {
                continue;
            }

            List<BuildingBlock> _placedParts = new List<BuildingBlock>();
            foreach (BuildingBlock part in combination.blocks)
            {
                BuildingBlock _placedPart = Main.BuildingBlockPlacer.AllPlacedBlocks.Find(placed =>
                    placed.saveID == part.saveID
                    && Mathf.Abs(placed.GridPos.x - _gridPosition.x) <= maxDistance
                    && Mathf.Abs(placed.GridPos.y - _gridPosition.y) <= maxDistance);
                if (_placedPart == null)
                {
                    break;
                }
                _placedParts.Add(_placedPart);
            }
            if (_placedParts.Count < combination.blocks.Count)
            {
                continue;
            }

            combination.hasBeenUnlocked = true;
            Main.ShimmerAnimator.AnimateShimmer(_placedParts);
            Main.BuildingBlockPicker.UnLockBuildingBlock(combination.unlockedBlock);
            Main.ProgressManager.SaveProgress();
        }
    }
}
