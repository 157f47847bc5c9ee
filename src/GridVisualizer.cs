/*
 * Draws a unit-spaced grid of LineRenderers sized from Main.GridManager's grid array, and outlines
 * the cells a building block covers. Start creates a child "GridLines" container and the static
 * lines only when showGrid is set. Every highlight line is parented to that container too, so each
 * highlight path also checks showGrid. HighlightBlockInGrid clears old highlights, draws a
 * four-edge box per covered cell into highlightedLines, then disables the edges two boxes share so
 * only the block's outline stays visible.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class GridVisualizer : MonoBehaviour
{
    public Material gridLineMaterial;
    public Material highlightLineMaterial;
    public float lineWidth = 0.05f;
    public Color gridColor = Color.white;
    public Color highlightColor = Color.yellow;
    public float highlightLineWeight = 0.1f;
    public bool showGrid = true;
    /// <summary>
    /// Every highlight edge drawn since the last ClearHighlights; HideInternalHighlightLines
    /// compares each pair in it.
    /// </summary>
    private List<LineRenderer> highlightedLines = new();
    private Transform gridLinesParent;

    private void Start()
    {
        if(showGrid)
        {
            // All grid lines share this one material, so setting its color once tints every line
            // DrawLine creates.
            gridLineMaterial.color = gridColor; // Set the color of the grid lines
            gridLinesParent = new GameObject("GridLines").transform;
            gridLinesParent.SetParent(transform, false);
            CreateGridWithLineRenderer();
        }
    }

    void CreateGridWithLineRenderer()
    {
        var gridManager = Main.GridManager;
        if (gridManager == null || gridManager.Grid == null || gridManager.Grid.Length <= 0)
        {
            Debug.LogError("No grid or grid manager found, or grid length zero. Can't visualize grid.", this.gameObject);
            return;
        }
        
        
        float gridZ = gridManager.GridPositionZ;
        
        // Dimension 0 runs along x and dimension 1 along y: a 3×2 grid gives 4 vertical lines at x
        // = 0..3 of length 2 and 3 horizontal lines at y = 0..2 of length 3, one more line than
        // cells in each direction.
        int numRows = gridManager.Grid.GetLength(0);
        int numCols = gridManager.Grid.GetLength(1);

        // Vertical lines
        for (int x = 0; x <= numRows; x++)
        {
            Vector3 start = new Vector3(x, 0, gridZ);
            Vector3 end = new Vector3(x, numCols, gridZ);

            DrawLine(start, end);
        }

        // Horizontal lines
        for (int y = 0; y <= numCols; y++)
        {                        
            Vector3 start = new Vector3(0, y, gridZ);
            Vector3 end = new Vector3(numRows, y, gridZ);
            
            DrawLine(start, end);
        }
    }

    

    void DrawLine(Vector3 start, Vector3 end)
    {
        LineRenderer lr = new GameObject("Line").AddComponent<LineRenderer>();
        lr.transform.SetParent(gridLinesParent, false);
        lr.material = gridLineMaterial;
        lr.startWidth = lineWidth;
        lr.endWidth = lineWidth;
        lr.positionCount = 2;
        lr.SetPosition(0, start);
        lr.SetPosition(1, end);
    }

    void HighlightCell(Vector2Int _cellCoords, Color _highlightColor)
    {
        if(showGrid)
        {
            // The boxes sit 0.1 off the grid's z, so they do not share a depth with the grid
            // lines.
            var gridZ = Main.GridManager.GridPositionZ - 0.1f;

            // Define the corners of the box
            Vector3 bottomLeft = new Vector3(_cellCoords.x, _cellCoords.y, gridZ);
            Vector3 bottomRight = new Vector3(_cellCoords.x + 1, _cellCoords.y, gridZ);
            Vector3 topLeft = new Vector3(_cellCoords.x, _cellCoords.y + 1f, gridZ);
            Vector3 topRight = new Vector3(_cellCoords.x + 1, _cellCoords.y + 1f, gridZ);

            // Create a highlighted line between each corner
            DrawHighlightedLine(bottomLeft, bottomRight, _highlightColor);
            DrawHighlightedLine(bottomRight, topRight, _highlightColor);
            DrawHighlightedLine(topRight, topLeft, _highlightColor);
            DrawHighlightedLine(topLeft, bottomLeft, _highlightColor);
        }
        
    }

    LineRenderer DrawHighlightedLine(Vector3 start, Vector3 end, Color _color)
    {
        LineRenderer lr = new GameObject("HighlightedLine").AddComponent<LineRenderer>();
        lr.transform.SetParent(gridLinesParent, false);
        lr.material = highlightLineMaterial;
        lr.material.color = _color; // Set the color of the highlighted lines
        lr.startWidth = highlightLineWeight;
        lr.endWidth = highlightLineWeight;
        lr.positionCount = 2;
        
        // make sure that the lines overlap
        Vector3 direction = (end - start).normalized;
        // Each end is pushed out by half the line weight so that neighbouring edges cover the box
        // corners; with weight 0.1 the edge (0,0)→(1,0) becomes (-0.05,0)→(1.05,0).
        lr.SetPosition(0, start - direction * highlightLineWeight * 0.5f);
        lr.SetPosition(1, end + direction * highlightLineWeight * 0.5f);

        highlightedLines.Add(lr);
        return lr;
    }

    public void HighlightBlockInGrid(BuildingBlock _block, Vector2Int _blockPosInGrid)
    {
        if(showGrid)
        {
            ClearHighlights();

            foreach (GridCell blockCell in _block.cells)
            {
                // Block cells with no matching grid cell get no box.
                GridCell gridCell = Main.GridManager.GetCorrespondingGridCellFromBlockCell(blockCell, _block, _blockPosInGrid, _block.Flipped);
                if (gridCell != null)
                {
                    HighlightCell(gridCell.position, highlightColor);
                }
            }
            
            HideInternalHighlightLines();
        }
    }

    /// <summary>
    /// Two neighbouring boxes draw their shared edge in opposite directions: cell (0,0) draws
    /// (1,0)→(1,1) and cell (1,0) draws (1,1)→(1,0). After the end extension their endpoints match
    /// crosswise, so both lines are disabled. The same-direction test catches a cell drawn twice.
    /// All n(n-1)/2 pairs are checked.
    /// </summary>
    void HideInternalHighlightLines()
    {
        for (int i = 0; i < highlightedLines.Count; i++)
        {
            for (int j = i + 1; j < highlightedLines.Count; j++)
            {
                Vector3 lineAStart = highlightedLines[i].GetPosition(0);
                Vector3 lineAEnd = highlightedLines[i].GetPosition(1);
                Vector3 lineBStart = highlightedLines[j].GetPosition(0);
                Vector3 lineBEnd = highlightedLines[j].GetPosition(1);

                bool startOverlap = Overlap(lineAStart, lineBStart);
                bool endOverlap = Overlap(lineAEnd, lineBEnd);
                bool crossedOverlapA = Overlap(lineAStart, lineBEnd);
                bool crossedOverlapB = Overlap(lineAEnd, lineBStart);

                if ((startOverlap && endOverlap) || (crossedOverlapA && crossedOverlapB))
                {
                    highlightedLines[i].enabled = false;
                    highlightedLines[j].enabled = false;
                }
            }
        }
    }

    bool Overlap(Vector3 _p1, Vector3 _p2)
    {
        // Endpoints count as equal within 0.6 of the line weight, which is 0.06 units at the
        // default weight of 0.1.
        return (_p2 - _p1).magnitude <= highlightLineWeight * 0.6f;
    }

    public void ClearHighlights()
    {
        foreach (var line in highlightedLines)
        {
            // Disabled internal lines are destroyed here along with the visible ones, each with
            // its own material copy.
            Destroy(line.material);
            Destroy(line.gameObject);
        }
        // Emptying the list keeps the next overlap pass to the new block's edges only.
        highlightedLines.Clear();
    }
}
