// Stand-in for UnityEngine's terrain (the engine is not on this machine): a heightmap, detail prototypes and layers kept as values; nothing is drawn; written for this project, not the engine's source.
using System;

namespace UnityEngine
{
    public class Terrain : Behaviour
    {
        [SerializeField] private TerrainData m_TerrainData;

        public TerrainData terrainData
        {
            get { return m_TerrainData; }
            set { m_TerrainData = value; }
        }

        public override string Describe()
        {
            return "data=" + m_TerrainData.name;
        }
    }

    /// <summary>A kind of grass or detail mesh on a terrain, with its two tints.</summary>
    public class DetailPrototype
    {
        private Color m_DryColor;

        public DetailPrototype()
        {
            healthyColor = new Color(67f / 255f, 249f / 255f, 42f / 255f, 1f);
            dryColor = new Color(205f / 255f, 188f / 255f, 26f / 255f, 1f);
        }

        public DetailPrototype(DetailPrototype other)
        {
            healthyColor = other.healthyColor;
            m_DryColor = other.m_DryColor;
        }

        public Color healthyColor { get; set; }

        public Color dryColor
        {
            set { m_DryColor = value; }
        }
    }

    /// <summary>A painted surface layer of a terrain; diffuseRemapMax tints it.</summary>
    public class TerrainLayer : Object
    {
        public Vector4 diffuseRemapMax { get; set; } = new Vector4(1f, 1f, 1f, 1f);
    }

    /// <summary>
    /// A terrain's data. Heights are normalized 0..1 of size.y, in a square grid of
    /// heightmapResolution samples, indexed [y, x] as the engine's arrays are. detailPrototypes
    /// and terrainLayers hand out copies of their arrays (prototypes copied too, as they come from
    /// the engine's native side); setting them stores copies.
    /// </summary>
    public class TerrainData : Object
    {
        private int m_Resolution = 33;
        private float[,] m_Heights = new float[33, 33];
        private Vector3 m_Size = new Vector3(1000f, 600f, 1000f);
        private DetailPrototype[] m_DetailPrototypes = new DetailPrototype[0];
        private TerrainLayer[] m_TerrainLayers = new TerrainLayer[0];

        /// <summary>Samples per side; setting it clears the heights.</summary>
        public int heightmapResolution
        {
            get { return m_Resolution; }
            set
            {
                m_Resolution = value;
                m_Heights = new float[value, value];
            }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        /// <summary>Heights of a block of samples, as [row (y), column (x)].</summary>
        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            float[,] heights = new float[height, width];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    heights[y, x] = m_Heights[yBase + y, xBase + x];
                }
            }
            return heights;
        }

        /// <summary>Writes a block of heights ([row (y), column (x)]), each clamped to 0..1.</summary>
        public void SetHeights(int xBase, int yBase, float[,] heights)
        {
            int height = heights.GetLength(0);
            int width = heights.GetLength(1);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    m_Heights[yBase + y, xBase + x] = Math.Min(1f, Math.Max(0f, heights[y, x]));
                }
            }
        }

        public DetailPrototype[] detailPrototypes
        {
            get { return CopyPrototypes(m_DetailPrototypes); }
            set { m_DetailPrototypes = CopyPrototypes(value); }
        }

        public TerrainLayer[] terrainLayers
        {
            get { return (TerrainLayer[])m_TerrainLayers.Clone(); }
            set { m_TerrainLayers = (TerrainLayer[])value.Clone(); }
        }

        private static DetailPrototype[] CopyPrototypes(DetailPrototype[] source)
        {
            DetailPrototype[] copy = new DetailPrototype[source.Length];
            for (int i = 0; i < source.Length; i++)
            {
                copy[i] = new DetailPrototype(source[i]);
            }
            return copy;
        }
    }
}
