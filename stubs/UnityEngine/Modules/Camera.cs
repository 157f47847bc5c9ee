// Stand-in for UnityEngine's Camera, Screen and Resolution (the engine is not on this machine): a real perspective projection for screen rays and a screen whose size the game sets; written for this project, not the engine's source.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_NearClipPlane = 0.3f;
        [SerializeField] private Color m_BackgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);
        [SerializeField] private RenderTexture m_TargetTexture;

        /// <summary>
        /// The first enabled camera on an object active in the hierarchy tagged "MainCamera",
        /// in the scene's creation order; null when there is none.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject gameObject in Engine.SceneObjects)
                {
                    if (!gameObject.activeInHierarchy || gameObject.tag != "MainCamera")
                    {
                        continue;
                    }
                    foreach (Camera camera in gameObject.GetComponents<Camera>())
                    {
                        if (camera.enabled)
                        {
                            return camera;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView
        {
            get { return m_FieldOfView; }
        }

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        public Color backgroundColor
        {
            set { m_BackgroundColor = value; }
        }

        public RenderTexture targetTexture
        {
            get { return m_TargetTexture; }
            set { m_TargetTexture = value; }
        }

        public float aspect
        {
            get { return Screen.width / (float)Screen.height; }
        }

        /// <summary>
        /// The ray from the camera through a screen pixel ((0,0) is the bottom left): perspective
        /// projection with fieldOfView and aspect, from the transform's position and rotation. The
        /// origin lies on the near clip plane, as the engine's does.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float ndcX = 2f * position.x / Screen.width - 1f;
            float ndcY = 2f * position.y / Screen.height - 1f;
            float tanHalf = (float)Math.Tan(m_FieldOfView * 0.5 * Math.PI / 180.0);
            Vector3 cameraSpace = new Vector3(ndcX * tanHalf * aspect, ndcY * tanHalf, 1f);
            Quaternion rotation = transform.rotation;
            Vector3 throughNear = rotation * (cameraSpace * m_NearClipPlane);
            Vector3 origin = transform.position + throughNear;
            return new Ray(origin, (rotation * cameraSpace).normalized);
        }

        public override string Describe()
        {
            return "fov=" + m_FieldOfView.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A refresh rate as a ratio, like 60/1 or 60000/1001.</summary>
    [Serializable]
    public struct RefreshRate
    {
        public uint numerator;
        public uint denominator;

        public double value
        {
            get { return numerator / (double)denominator; }
        }

        public override string ToString()
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }

    [Serializable]
    public struct Resolution
    {
        private int m_Width;
        private int m_Height;
        private RefreshRate m_RefreshRate;

        public int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public RefreshRate refreshRateRatio
        {
            get { return m_RefreshRate; }
            set { m_RefreshRate = value; }
        }

        public override string ToString()
        {
            return m_Width + " x " + m_Height + " @ " + m_RefreshRate + "Hz";
        }
    }

    /// <summary>
    /// The game's window. Starts at 1920x1080, full screen, 60 Hz. The host may set the list of
    /// resolutions the display offers (by default only the current one).
    /// </summary>
    public static class Screen
    {
        private static int s_Width;
        private static int s_Height;
        private static bool s_FullScreen;
        private static Resolution s_Current;
        private static Resolution[] s_Resolutions;

        static Screen()
        {
            Clear();
            Engine.Resetting += Clear;
        }

        private static void Clear()
        {
            s_Width = 1920;
            s_Height = 1080;
            s_FullScreen = true;
            s_Current = new Resolution
            {
                width = 1920,
                height = 1080,
                refreshRateRatio = new RefreshRate { numerator = 60, denominator = 1 }
            };
            s_Resolutions = null;
        }

        public static int width
        {
            get { return s_Width; }
        }

        public static int height
        {
            get { return s_Height; }
        }

        public static bool fullScreen
        {
            get { return s_FullScreen; }
        }

        public static Resolution currentResolution
        {
            get { return s_Current; }
        }

        /// <summary>
        /// The resolutions the display offers; each read returns a new array. Setting it is for the
        /// host (the engine asks the display).
        /// </summary>
        public static Resolution[] resolutions
        {
            get
            {
                if (s_Resolutions == null)
                {
                    return new Resolution[] { s_Current };
                }
                return (Resolution[])s_Resolutions.Clone();
            }
            set
            {
                s_Resolutions = value;
            }
        }

        /// <summary>Sets the window size and mode; the refresh rate stays the current one.</summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
            s_FullScreen = fullscreen;
            s_Current = new Resolution
            {
                width = width,
                height = height,
                refreshRateRatio = s_Current.refreshRateRatio
            };
        }
    }
}
