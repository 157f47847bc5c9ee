// Stand-in for UnityEngine's physics module (the engine is not on this machine): colliders and ray casts against box colliders; written for this project, not the engine's source.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of the colliders. Like the engine's, it is a Component with its own enabled flag.
    /// </summary>
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>The world-space axis-aligned box of the collider.</summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        public override string Describe()
        {
            return m_Enabled ? null : "disabled";
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = Vector3.zero;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        /// <summary>
        /// The 8 corners of center ± size/2 taken through the transform, then their axis-aligned
        /// bounds (exact for unrotated boxes, which is how the blocks stand).
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 half = m_Size * 0.5f;
                Vector3 min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
                Vector3 max = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 local = new Vector3(
                        m_Center.x + ((i & 1) == 0 ? -half.x : half.x),
                        m_Center.y + ((i & 2) == 0 ? -half.y : half.y),
                        m_Center.z + ((i & 4) == 0 ? -half.z : half.z));
                    Vector3 world = transform.TransformPoint(local);
                    min = Vector3.Min(min, world);
                    max = Vector3.Max(max, world);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        public override string Describe()
        {
            string line = "size=" + m_Size;
            if (m_Center != Vector3.zero)
            {
                line += " center=" + m_Center;
            }
            return enabled ? line : "disabled " + line;
        }
    }

    public struct RaycastHit
    {
        private Vector3 m_Point;
        private float m_Distance;
        private Collider m_Collider;

        internal RaycastHit(Vector3 point, float distance, Collider collider)
        {
            m_Point = point;
            m_Distance = distance;
            m_Collider = collider;
        }

        public Vector3 point
        {
            get { return m_Point; }
            set { m_Point = value; }
        }

        public float distance
        {
            get { return m_Distance; }
            set { m_Distance = value; }
        }

        public Collider collider
        {
            get { return m_Collider; }
        }

        public Transform transform
        {
            get { return m_Collider != null ? m_Collider.transform : null; }
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        /// <summary>The nearest hit within maxDistance (the first collider in creation order on a tie).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (RaycastHit hit in Cast(ray, maxDistance, layerMask))
            {
                if (!found || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        /// <summary>Every hit within maxDistance, in the scene's creation order.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray, maxDistance, layerMask).ToArray();
        }

        private static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 direction = ray.direction.normalized;
            if (direction == Vector3.zero)
            {
                return hits;
            }
            Vector3 origin = ray.origin;
            Ray unitRay = new Ray(origin, direction);

            foreach (GameObject gameObject in Engine.SceneObjects)
            {
                if (gameObject == null || !gameObject.activeInHierarchy)
                {
                    continue;
                }
                if ((layerMask & (1 << gameObject.layer)) == 0)
                {
                    continue;
                }
                foreach (BoxCollider box in gameObject.GetComponents<BoxCollider>())
                {
                    if (box == null || !box.enabled)
                    {
                        continue;
                    }
                    Bounds worldBox = box.bounds;
                    float distance;
                    // As with the engine's box colliders, a ray that starts inside the box does not
                    // hit it (IntersectRay gives a negative distance then).
                    if (worldBox.IntersectRay(unitRay, out distance) && distance >= 0f && distance <= maxDistance)
                    {
                        hits.Add(new RaycastHit(origin + direction * distance, distance, box));
                    }
                }
            }
            return hits;
        }
    }
}
