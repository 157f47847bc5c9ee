// Stand-in for UnityEngine's Rect maths (the engine is not on this machine); written for this project, not the engine's source.
using System;

namespace UnityEngine
{
    // A 2D rectangle from a position (its minimum corner) and a size.
    [Serializable]
    public struct Rect
    {
        [SerializeField] private float m_XMin;
        [SerializeField] private float m_YMin;
        [SerializeField] private float m_Width;
        [SerializeField] private float m_Height;

        public Rect(float x, float y, float width, float height)
        {
            m_XMin = x;
            m_YMin = y;
            m_Width = width;
            m_Height = height;
        }

        public float width => m_Width;

        public float height => m_Height;

        public float xMin => m_XMin;

        public float yMin => m_YMin;

        public float xMax => m_XMin + m_Width;

        public float yMax => m_YMin + m_Height;
    }
}
