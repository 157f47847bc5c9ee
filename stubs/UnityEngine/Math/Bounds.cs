// Stand-in for UnityEngine's Bounds maths (the engine is not on this machine); written for this project, not the engine's source.
using System;

namespace UnityEngine
{
    // An axis-aligned box: a centre and half its size (extents).
    [Serializable]
    public struct Bounds
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        public Vector3 center => m_Center;

        public Vector3 size => m_Extents * 2f;

        public Vector3 min => m_Center - m_Extents;

        public Vector3 max => m_Center + m_Extents;

        private void SetMinMax(Vector3 min, Vector3 max)
        {
            m_Extents = (max - min) * 0.5f;
            m_Center = min + m_Extents;
        }

        // Grows the box to include the point.
        public void Encapsulate(Vector3 point)
        {
            SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
        }

        // Grows the box to include the other box.
        public void Encapsulate(Bounds bounds)
        {
            Encapsulate(bounds.min);
            Encapsulate(bounds.max);
        }

        // Slab test. True when the ray (a half line from its origin) meets the box. distance is the
        // distance along the ray where it enters the box; it is negative (the distance back to the entry
        // face) when the origin is inside the box. distance is 0 when there is no hit.
        public bool IntersectRay(Ray ray, out float distance)
        {
            Vector3 o = ray.origin;
            Vector3 d = ray.direction;
            Vector3 lo = min;
            Vector3 hi = max;
            double tEnter = double.NegativeInfinity;
            double tExit = double.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                double oi = o[i];
                double di = d[i];
                if (Math.Abs(di) < 1e-12)
                {
                    // Parallel to this slab: must already be between its planes.
                    if (oi < lo[i] || oi > hi[i])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                double t1 = (lo[i] - oi) / di;
                double t2 = (hi[i] - oi) / di;
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                }
                if (t1 > tEnter)
                {
                    tEnter = t1;
                }
                if (t2 < tExit)
                {
                    tExit = t2;
                }
                if (tEnter > tExit)
                {
                    distance = 0f;
                    return false;
                }
            }
            if (tExit < 0.0)
            {
                // The box is behind the ray.
                distance = 0f;
                return false;
            }
            distance = (float)tEnter;
            return true;
        }
    }
}
