// Stand-in for Unity UI's LayoutGroup and GridLayoutGroup (UnityEngine.UI), and the engine's
// RectOffset (UnityEngine; the engine is not on this machine): the padding, cell size and spacing the
// game reads to work out a grid's columns. Children are not laid out; the host places them.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Distances in pixels from the left and right edges of a rectangle (the ones src reads).
    /// </summary>
    [Serializable]
    public class RectOffset
    {
        [SerializeField] private int m_Left = 0;
        [SerializeField] private int m_Right = 0;

        public int left => m_Left;

        public int right => m_Right;
    }
}

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();

        public RectOffset padding => m_Padding;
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
