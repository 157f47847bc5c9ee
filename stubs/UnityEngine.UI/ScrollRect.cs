// Stand-in for Unity UI's ScrollRect (UnityEngine.UI; the engine is not on this machine): the scroll
// position, 0..1 on each axis (vertical 1 is the top), kept as set. When the content is larger than
// the viewport along an axis, the content is moved to show that part, as the engine scrolls it.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private Vector2 m_NormalizedPosition;

        /// <summary>
        /// The scrolled object, holding the items.
        /// </summary>
        public RectTransform content
        {
            get => m_Content;
            set => m_Content = value;
        }

        /// <summary>
        /// The visible area; when none is set, the scroll rect's own RectTransform.
        /// </summary>
        public RectTransform viewport
        {
            set => m_Viewport = value;
        }

        public Vector2 normalizedPosition
        {
            get => m_NormalizedPosition;
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        public float verticalNormalizedPosition
        {
            get => m_NormalizedPosition.y;
            set => SetNormalizedPosition(value, 1);
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            // A position that is not a number (such as 0/0 from an empty scroll range) is ignored,
            // as the engine ignores the move it would give.
            if (float.IsNaN(value))
            {
                return;
            }
            value = Mathf.Clamp01(value);
            if (axis == 0)
            {
                m_NormalizedPosition = new Vector2(value, m_NormalizedPosition.y);
            }
            else
            {
                m_NormalizedPosition = new Vector2(m_NormalizedPosition.x, value);
            }
            MoveContent(value, axis);
        }

        /// <summary>
        /// Places the content so that position 0 puts its lower (left) edge on the viewport's and
        /// position 1 its upper (right) edge on the viewport's.
        /// </summary>
        private void MoveContent(float value, int axis)
        {
            RectTransform view = m_Viewport != null ? m_Viewport : transform as RectTransform;
            if (m_Content == null || view == null || m_Content == view)
            {
                return;
            }
            Vector3[] corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            float contentMin = float.PositiveInfinity;
            float contentMax = float.NegativeInfinity;
            foreach (Vector3 corner in corners)
            {
                Vector3 local = view.InverseTransformPoint(corner);
                float coordinate = axis == 0 ? local.x : local.y;
                contentMin = Mathf.Min(contentMin, coordinate);
                contentMax = Mathf.Max(contentMax, coordinate);
            }
            Rect viewRect = view.rect;
            float viewMin = axis == 0 ? viewRect.xMin : viewRect.yMin;
            float viewSize = axis == 0 ? viewRect.width : viewRect.height;
            float hiddenLength = (contentMax - contentMin) - viewSize;
            if (hiddenLength <= 0f)
            {
                return;
            }
            float offset = (viewMin - value * hiddenLength) - contentMin;
            if (Mathf.Abs(offset) < 0.001f)
            {
                return;
            }
            Vector3 step = axis == 0 ? new Vector3(offset, 0f, 0f) : new Vector3(0f, offset, 0f);
            m_Content.position += view.TransformPoint(step) - view.TransformPoint(Vector3.zero);
        }

        public override string Describe()
        {
            return "normalizedPosition=" + m_NormalizedPosition.ToString("0.###");
        }
    }
}
