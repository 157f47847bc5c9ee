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
        foreach (BlockCombination _combination in availableCombinations)
        {
            if (_combination.hasBeenUnlocked)
            {
                continue;
            }
            if (!_combination.blocks.Exists(_part => _part.saveID == _block.saveID))
            {
                continue;
            }

            List<BuildingBlock> _placedParts = new List<BuildingBlock>();
            foreach (BuildingBlock _part in _combination.blocks)
            {
                BuildingBlock _placedPart = Main.BuildingBlockPlacer.AllPlacedBlocks.Find(_placed =>
                    _placed.saveID == _part.saveID
                    && Mathf.Abs(_placed.GridPos.x - _gridPosition.x) <= maxDistance
                    && Mathf.Abs(_placed.GridPos.y - _gridPosition.y) <= maxDistance);
                if (_placedPart == null)
                {
                    break;
                }
                _placedParts.Add(_placedPart);
            }
            if (_placedParts.Count < _combination.blocks.Count)
            {
                continue;
            }

            _combination.hasBeenUnlocked = true;
            Main.ShimmerAnimator.AnimateShimmer(_placedParts);
            Main.BuildingBlockPicker.UnLockBuildingBlock(_combination.unlockedBlock);
            Main.ProgressManager.SaveProgress();
        }
    }
}
