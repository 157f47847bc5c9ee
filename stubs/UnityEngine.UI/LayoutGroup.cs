// Stand-in for Unity UI's LayoutGroup and GridLayoutGroup (UnityEngine.UI), and the engine's
// RectOffset (UnityEngine; the engine is not on this machine): the padding, cell size and spacing the
// game reads to work out a grid's columns. Children are not laid out; the host places them.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Distances in pixels from the four edges of a rectangle.
    /// </summary>
    [Serializable]
    public class RectOffset
    {
        [SerializeField] private int m_Left;
        [SerializeField] private int m_Right;
        [SerializeField] private int m_Top;
        [SerializeField] private int m_Bottom;

        public RectOffset()
        {
        }

        public RectOffset(int left, int right, int top, int bottom)
        {
            m_Left = left;
            m_Right = right;
            m_Top = top;
            m_Bottom = bottom;
        }

        public int left
        {
            get => m_Left;
            set => m_Left = value;
        }

        public int right
        {
            get => m_Right;
            set => m_Right = value;
        }

        public int top
        {
            get => m_Top;
            set => m_Top = value;
        }

        public int bottom
        {
            get => m_Bottom;
            set => m_Bottom = value;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();

        public RectOffset padding
        {
            get => m_Padding;
            set => m_Padding = value;
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] protected Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;

        public Vector2 cellSize
        {
            get => m_CellSize;
            set => m_CellSize = value;
        }

        public Vector2 spacing
        {
            get => m_Spacing;
            set => m_Spacing = value;
        }
    }
}
