using UnityEngine;

/// <summary>
/// The building grid: cell (x, y) covers world x to x + 1 and y to y + 1 on the plane at
/// GridPositionZ.
/// </summary>
public class GridManager : MonoBehaviour
{
    [SerializeField] private int gridWidth = 100;
    [SerializeField] private int gridHeight = 50;
    [SerializeField] private float gridPositionZ = 0f;

    private GridCell[,] grid;

    /// <summary>
    /// The depth of the building plane.
    /// </summary>
    public float GridPositionZ
    {
        get { return gridPositionZ; }
    }

    /// <summary>
    /// Indexed [x, y]: the first dimension is the width, the second the height.
    /// </summary>
    public GridCell[,] Grid
    {
        get { return grid; }
    }

    private void Awake()
    {
        grid = new GridCell[gridWidth, gridHeight];
        for (int x = 0; x < gridWidth; x++)
        {
            for (int y = 0; y < gridHeight; y++)
            {
                grid[x, y] = new GridCell { position = new Vector2Int(x, y) };
            }
        }
    }

    /// <summary>
    /// Rounds x and y to the nearest 1/_subdivision of a cell (halves to even); z is kept.
    /// </summary>
    public Vector3 SnapPositionToGrid(Vector3 _position, int _subdivision)
    {
        float _x = Mathf.RoundToInt(_position.x * _subdivision) / (float)_subdivision;
        float _y = Mathf.RoundToInt(_position.y * _subdivision) / (float)_subdivision;
        return new Vector3(_x, _y, _position.z);
    }

    /// <summary>
    /// The grid cell under one of a block's cells, with the cell's x offset mirrored when the block
    /// is flipped; null when that cell lies outside the grid.
    /// </summary>
    public GridCell GetCorrespondingGridCellFromBlockCell(GridCell _blockCell, BuildingBlock _block, Vector2Int _blockPos, bool _flipped)
    {
        Vector2Int _offset = _blockCell.position;
        if (_flipped)
        {
            _offset.x = -_offset.x;
        }

        Vector2Int _cellPos = _blockPos + _offset;
        if (_cellPos.x < 0 || _cellPos.y < 0 || _cellPos.x >= grid.GetLength(0) || _cellPos.y >= grid.GetLength(1))
        {
            return null;
        }
        return grid[_cellPos.x, _cellPos.y];
    }
}
