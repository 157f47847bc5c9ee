// Stand-in for UnityEngine's rendering classes (the engine is not on this machine): shaders, materials, renderers, meshes, lights, textures and sprites keep their values and draw nothing; written for this project, not the engine's source.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// A shader is known by its name only. Shader.Find always finds one (there are no shader files
    /// here), the same object for the same name. Global vectors are kept and can be read back; global
    /// floats and textures have no reader here (no shader runs), so setting them keeps nothing.
    /// </summary>
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, Vector4> s_GlobalVectors = new Dictionary<string, Vector4>();

        static Shader()
        {
            Engine.Resetting += Clear;
        }

        private static void Clear()
        {
            s_Found.Clear();
            s_GlobalVectors.Clear();
        }

        private Shader()
        {
        }

        public static Shader Find(string name)
        {
            Shader shader;
            if (!s_Found.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                s_Found[name] = shader;
            }
            return shader;
        }

        public static void SetGlobalFloat(string name, float value)
        {
        }

        public static void SetGlobalVector(string name, Vector4 value)
        {
            s_GlobalVectors[name] = value;
        }

        public static Vector4 GetGlobalVector(string name)
        {
            Vector4 value;
            return s_GlobalVectors.TryGetValue(name, out value) ? value : Vector4.zero;
        }

        public static void SetGlobalTexture(string name, Texture value)
        {
        }
    }

    /// <summary>
    /// A material: a shader and named colour and float properties. color is "_Color". A colour
    /// never set reads as white for the main colours ("_Color", "_BaseColor", as the lit shaders
    /// declare them) and as clear black otherwise; a float never set reads 0.
    /// </summary>
    public class Material : Object
    {
        private Shader m_Shader;
        private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            m_Shader = shader;
        }

        /// <summary>A copy of source: its name, shader and every property.</summary>
        public Material(Material source)
        {
            name = source.name;
            m_Shader = source.m_Shader;
            foreach (KeyValuePair<string, Color> pair in source.m_Colors)
            {
                m_Colors[pair.Key] = pair.Value;
            }
            foreach (KeyValuePair<string, float> pair in source.m_Floats)
            {
                m_Floats[pair.Key] = pair.Value;
            }
        }

        public Shader shader
        {
            get { return m_Shader; }
        }

        public Color color
        {
            set { SetColor("_Color", value); }
        }

        public void SetColor(string name, Color value)
        {
            m_Colors[name] = value;
        }

        public Color GetColor(string name)
        {
            Color value;
            if (m_Colors.TryGetValue(name, out value))
            {
                return value;
            }
            return name == "_Color" || name == "_BaseColor" ? Color.white : new Color(0f, 0f, 0f, 0f);
        }

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return m_Floats.TryGetValue(name, out value) ? value : 0f;
        }

        /// <summary>Name and main colour ("_BaseColor" and/or "_Color", those set on it), for show lines.</summary>
        internal string DescribeShort()
        {
            Color baseColor;
            Color color;
            bool hasBase = m_Colors.TryGetValue("_BaseColor", out baseColor);
            bool hasColor = m_Colors.TryGetValue("_Color", out color);
            if (hasBase && hasColor && baseColor != color)
            {
                return name + " _BaseColor=" + baseColor + " _Color=" + color;
            }
            if (hasBase || hasColor)
            {
                return name + " " + (hasBase ? baseColor : color);
            }
            return name;
        }
    }

    /// <summary>
    /// Base of the renderers: a Component with its own enabled flag and a list of materials.
    /// Reading material / materials gives the renderer its own copies ("X (Instance)") the first
    /// time, as the engine does; the shared ones are used as they are.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        [NonSerialized] private HashSet<Material> m_Instances = new HashSet<Material>();

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        private Material OwnInstance(int index)
        {
            Material current = m_Materials[index];
            if (current == null || m_Instances.Contains(current))
            {
                return current;
            }
            Material copy = new Material(current);
            copy.name = current.name + " (Instance)";
            m_Materials[index] = copy;
            m_Instances.Add(copy);
            return copy;
        }

        /// <summary>The first material, made this renderer's own copy on first read; setting it sets the first slot.</summary>
        public Material material
        {
            get { return m_Materials.Length == 0 ? null : OwnInstance(0); }
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }
                m_Materials[0] = value;
            }
        }

        /// <summary>A new array of this renderer's own copies of its materials.</summary>
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                {
                    OwnInstance(i);
                }
                return (Material[])m_Materials.Clone();
            }
        }

        /// <summary>Get returns a copy of the array; set stores a copy.</summary>
        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])value.Clone(); }
        }

        /// <summary>
        /// World axis-aligned box: the MeshFilter's mesh bounds on the same object taken through the
        /// transform, or a unit cube when there is none.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Mesh mesh = filter != null ? filter.sharedMesh : null;
                Bounds local = mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.one);
                return WorldBox(transform, local);
            }
        }

        /// <summary>
        /// The 8 corners of a local box taken through the transform, then their axis-aligned bounds
        /// (exact for unrotated boxes, which is how the blocks stand). Box colliders use it too.
        /// </summary>
        internal static Bounds WorldBox(Transform transform, Bounds local)
        {
            Vector3 lmin = local.min;
            Vector3 lmax = local.max;
            Bounds world = new Bounds(transform.TransformPoint(lmin), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                world.Encapsulate(transform.TransformPoint(new Vector3(
                    (i & 1) == 0 ? lmin.x : lmax.x,
                    (i & 2) == 0 ? lmin.y : lmax.y,
                    (i & 4) == 0 ? lmin.z : lmax.z)));
            }
            return world;
        }

        internal string DescribeMaterials()
        {
            StringBuilder line = new StringBuilder("materials=[");
            for (int i = 0; i < m_Materials.Length; i++)
            {
                if (i > 0)
                {
                    line.Append(", ");
                }
                line.Append(m_Materials[i] != null ? m_Materials[i].DescribeShort() : "None");
            }
            line.Append(']');
            return line.ToString();
        }

        public override string Describe()
        {
            string line = DescribeMaterials();
            return m_Enabled ? line : "disabled " + line;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Holds the mesh of its object. Reading mesh gives the filter its own copy the first time.</summary>
    public class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;
        [NonSerialized] private Mesh m_Instance;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        public Mesh mesh
        {
            get
            {
                if (!ReferenceEquals(m_Mesh, m_Instance))
                {
                    Mesh copy = m_Mesh.Copy();
                    copy.name = m_Mesh.name + " Instance";
                    m_Mesh = copy;
                    m_Instance = copy;
                }
                return m_Mesh;
            }
        }

        public override string Describe()
        {
            return "mesh=" + m_Mesh.name + " vertices=" + m_Mesh.vertexCount;
        }
    }

    /// <summary>
    /// Vertex positions, colours and bounds. Mesh.Cube() is a unit cube (24 vertices, no colours)
    /// for the host's blank art.
    /// </summary>
    public class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private Color[] m_Colors = new Color[0];
        private Bounds m_Bounds;

        /// <summary>A unit cube centred on the origin, as the engine's built-in cube (24 vertices).</summary>
        public static Mesh Cube()
        {
            Mesh cube = new Mesh();
            cube.name = "Cube";
            List<Vector3> vertices = new List<Vector3>();
            for (int axis = 0; axis < 3; axis++)
            {
                for (int side = -1; side <= 1; side += 2)
                {
                    for (int corner = 0; corner < 4; corner++)
                    {
                        float u = (corner & 1) == 0 ? -0.5f : 0.5f;
                        float v = (corner & 2) == 0 ? -0.5f : 0.5f;
                        float w = side * 0.5f;
                        vertices.Add(axis == 0 ? new Vector3(w, u, v) : axis == 1 ? new Vector3(u, w, v) : new Vector3(u, v, w));
                    }
                }
            }
            cube.m_Vertices = vertices.ToArray();
            cube.m_Bounds = new Bounds(Vector3.zero, Vector3.one);
            return cube;
        }

        internal Mesh Copy()
        {
            Mesh copy = new Mesh();
            copy.name = name;
            copy.m_Vertices = (Vector3[])m_Vertices.Clone();
            copy.m_Colors = (Color[])m_Colors.Clone();
            copy.m_Bounds = m_Bounds;
            return copy;
        }

        public int vertexCount
        {
            get { return m_Vertices.Length; }
        }

        /// <summary>A copy of the vertex colours (empty when the mesh has none); setting stores a copy.</summary>
        public Color[] colors
        {
            get { return (Color[])m_Colors.Clone(); }
            set { m_Colors = (Color[])value.Clone(); }
        }

        public Bounds bounds
        {
            get { return m_Bounds; }
        }
    }

    /// <summary>A line through world-space positions.</summary>
    public class LineRenderer : Renderer
    {
        [SerializeField] private float m_StartWidth = 1f;
        [SerializeField] private float m_EndWidth = 1f;
        [SerializeField] private Vector3[] m_Positions = new Vector3[] { Vector3.zero, new Vector3(0f, 0f, 1f) };

        public float startWidth
        {
            set { m_StartWidth = value; }
        }

        public float endWidth
        {
            set { m_EndWidth = value; }
        }

        /// <summary>Setting it keeps the first positions and adds zero ones.</summary>
        public int positionCount
        {
            set { Array.Resize(ref m_Positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }

        public override string Describe()
        {
            StringBuilder line = new StringBuilder();
            if (!enabled)
            {
                line.Append("disabled ");
            }
            line.Append("positions=[");
            for (int i = 0; i < m_Positions.Length; i++)
            {
                if (i > 0)
                {
                    line.Append(", ");
                }
                line.Append(m_Positions[i]);
            }
            line.Append("] width=").Append(m_StartWidth.ToString("0.###", CultureInfo.InvariantCulture));
            if (m_EndWidth != m_StartWidth)
            {
                line.Append("..").Append(m_EndWidth.ToString("0.###", CultureInfo.InvariantCulture));
            }
            line.Append(' ').Append(DescribeMaterials());
            return line.ToString();
        }
    }

    public enum LightType
    {
        Directional = 1,
        Point = 2
    }

    public class Light : Behaviour
    {
        [SerializeField] private LightType m_Type = LightType.Point;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private float m_Intensity = 1f;

        public LightType type
        {
            set { m_Type = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public float intensity
        {
            get { return m_Intensity; }
            set { m_Intensity = value; }
        }

        public override string Describe()
        {
            return m_Type + " color=" + m_Color + " intensity=" + m_Intensity.ToString("0.###", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The scene's ambient light and skybox.</summary>
    public static class RenderSettings
    {
        private static Color s_AmbientSkyColor;
        private static Color s_AmbientEquatorColor;
        private static Color s_AmbientGroundColor;
        private static Material s_Skybox;

        static RenderSettings()
        {
            Clear();
            Engine.Resetting += Clear;
        }

        private static void Clear()
        {
            s_AmbientSkyColor = new Color(0.212f, 0.227f, 0.259f, 1f);
            s_AmbientEquatorColor = new Color(0.114f, 0.125f, 0.133f, 1f);
            s_AmbientGroundColor = new Color(0.047f, 0.043f, 0.035f, 1f);
            s_Skybox = null;
        }

        public static Color ambientSkyColor
        {
            get { return s_AmbientSkyColor; }
            set { s_AmbientSkyColor = value; }
        }

        public static Color ambientEquatorColor
        {
            get { return s_AmbientEquatorColor; }
            set { s_AmbientEquatorColor = value; }
        }

        public static Color ambientGroundColor
        {
            get { return s_AmbientGroundColor; }
            set { s_AmbientGroundColor = value; }
        }

        public static Material skybox
        {
            get { return s_Skybox; }
            set { s_Skybox = value; }
        }
    }

    /// <summary>Global illumination. Nothing is lit here, so there is nothing to recompute.</summary>
    public static class DynamicGI
    {
        public static void UpdateEnvironment()
        {
        }
    }

    public class Texture : Object
    {
        private int m_Width;
        private int m_Height;

        protected Texture(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public int width
        {
            get { return m_Width; }
        }

        public int height
        {
            get { return m_Height; }
        }
    }

    /// <summary>A blank picture of a size.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height)
        {
        }
    }

    /// <summary>A picture a camera renders into.</summary>
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : base(width, height)
        {
        }
    }

    /// <summary>A rectangle of a texture, as UI images show.</summary>
    public class Sprite : Object
    {
        private Texture2D m_Texture;

        private Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            // Named after its texture so the host's show can tell pictures apart.
            sprite.name = texture.name;
            sprite.m_Texture = texture;
            return sprite;
        }

        public Texture2D texture
        {
            get { return m_Texture; }
        }
    }

    /// <summary>Editor drawing in the scene view; there is no scene view here, so they draw nothing.</summary>
    public static class Gizmos
    {
        public static Color color
        {
            set { }
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}
