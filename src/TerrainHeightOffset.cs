/*
 * Raises or lowers an entire terrain by a fixed world-space distance. OffsetTerrainHeight reads
 * the whole heightmap, adds the same amount to every sample and writes it back.
 */
using UnityEngine;

[RequireComponent(typeof(Terrain))]
public class TerrainHeightOffset : MonoBehaviour
{
    [SerializeField] private Terrain terrain;
    [SerializeField] private float    heightOffset = 1;

    private void Reset()
    {
        terrain = GetComponent<Terrain>();
    }

    public void OffsetTerrainHeight()
    {
        if (terrain == null)
        {
            Debug.LogError("Terrain is not assigned!");
            return;
        }

        TerrainData terrainData = terrain.terrainData;
        float[,] heights = terrainData.GetHeights(0, 0, terrainData.heightmapResolution, terrainData.heightmapResolution);

        for (int x = 0; x < terrainData.heightmapResolution; x++)
        {
            for (int y = 0; y < terrainData.heightmapResolution; y++)
            {
                // Heightmap samples are normalized against the terrain's height, so the world
                // offset is divided by size.y; an offset of 1 on a terrain 600 units tall adds
                // about 0.00167.
                heights[x, y] += heightOffset / terrainData.size.y;
            }
        }

        terrainData.SetHeights(0, 0, heights);
    }
}
