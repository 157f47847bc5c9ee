using UnityEngine;

/// <summary>
/// One cell. In a block's cells the position is an offset from the block's grid position; in the
/// grid it is the cell's own coordinates, one world unit a cell.
/// </summary>
[System.Serializable]
public class GridCell
{
    public Vector2Int position;
}
