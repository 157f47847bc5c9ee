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
            set { m_Size = value; }
        }

        /// <summary>The world-space axis-aligned box of center ± size/2 (see Renderer.WorldBox).</summary>
        public Bounds bounds
        {
            get { return Renderer.WorldBox(transform, new Bounds(m_Center, m_Size)); }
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
        }

        public float distance
        {
            get { return m_Distance; }
        }

        public Collider collider
        {
            get { return m_Collider; }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        /// <summary>The nearest hit within maxDistance (the first collider in creation order on a tie).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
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
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            return Cast(ray, maxDistance, layerMask).ToArray();
        }

        private static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject gameObject in Engine.SceneObjects)
            {
                if (!gameObject.activeInHierarchy)
                {
                    continue;
                }
                if ((layerMask & (1 << gameObject.layer)) == 0)
                {
                    continue;
                }
                foreach (BoxCollider box in gameObject.GetComponents<BoxCollider>())
                {
                    if (!box.enabled)
                    {
                        continue;
                    }
                    Bounds worldBox = box.bounds;
                    float distance;
                    // As with the engine's box colliders, a ray that starts inside the box does not
                    // hit it (IntersectRay gives a negative distance then).
                    if (worldBox.IntersectRay(ray, out distance) && distance >= 0f && distance <= maxDistance)
                    {
                        hits.Add(new RaycastHit(ray.origin + ray.direction * distance, distance, box));
                    }
                }
            }
            return hits;
        }
    }
}
