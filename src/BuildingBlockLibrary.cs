/*
 * Asset that maps integer IDs to block prefabs and searches entries linearly in both directions.
 * With duplicate IDs or blocks the first entry wins. An unknown ID logs a warning and returns
 * null, and an unknown block logs an error and returns -1.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/BuildingBlockLibrary", fileName = "BuildingBlockLibrary.asset")]
public class BuildingBlockLibrary : ScriptableObject
{
    bool canReset = false;

    [SerializeField]
    private string targetFolder = "Assets/BuildingBlocks";

    public int maxID;

    [System.Serializable]
    public class BlockEntry
    {
        public BuildingBlock block;
        public int id;
    }

    [SerializeField]
    private List<BlockEntry> entries = new List<BlockEntry>();

    public BuildingBlock GetBlockByID(int _id)
    {
        foreach (BlockEntry _entry in entries)
        {
            if (_entry.id == _id)
            {
                return _entry.block;
            }
        }
        Debug.LogWarning("No Building Block Library entry found for id: " + _id, Main.SaveGameManager);
        return null;
    }

    /// <summary>
    /// Returns the entry's stored id, not its position in the list.
    /// </summary>
    public int GetIndexByBlock(BuildingBlock _block)
    {
        foreach (BlockEntry _entry in entries)
        {
            if (_entry.block == _block)
            {
                return _entry.id;
            }
        }

        Debug.LogError("No Building Block Library entry found for block: " + _block.gameObject.name, Main.SaveGameManager);
        return -1;
    }

    /// <summary>
    /// Unity calls Reset in the editor when the asset is created or reset from the inspector. Here
    /// it only raises canReset and leaves entries and maxID intact, which only Confirm clears.
    /// </summary>
    public void Reset()
    {
        canReset = true;
    }

    private void Confirm()
    {
        maxID = 0;
        entries = new List<BlockEntry>();
        canReset = false;
    }
    private void Cancel()
    {
        canReset = false;
    }
}
