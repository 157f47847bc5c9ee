// Stand-in for UnityEngine's Transform and RectTransform (the engine is not on this machine): a
// position/rotation/scale hierarchy with world and local spaces; a RectTransform's anchored
// position is its local x and y, and its rect is its size around the pivot.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        [SerializeField] private Vector3 m_LocalPosition = Vector3.zero;
        [SerializeField] private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;
        [NonSerialized] private Transform parentRef;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        internal void CopyFrom(Transform _other)
        {
            m_LocalPosition = _other.m_LocalPosition;
            m_LocalRotation = _other.m_LocalRotation;
            m_LocalScale = _other.m_LocalScale;
            parentRef = _other.parentRef;
            if (parentRef is not null) parentRef.children[parentRef.children.IndexOf(_other)] = this;
            children.AddRange(_other.children);
            foreach (Transform child in children) child.parentRef = this;
        }

        public Vector3 localPosition
        {
            get => m_LocalPosition;
            set => m_LocalPosition = value;
        }

        public Quaternion localRotation
        {
            get => m_LocalRotation;
            set => m_LocalRotation = value;
        }

        public Vector3 localScale
        {
            get => m_LocalScale;
            set => m_LocalScale = value;
        }

        public Vector3 position
        {
            get => parentRef is null ? m_LocalPosition : parentRef.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = parentRef is null ? value : parentRef.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentRef is null ? m_LocalRotation : parentRef.rotation * m_LocalRotation;
            set => m_LocalRotation = parentRef is null ? value : Quaternion.Inverse(parentRef.rotation) * value;
        }

        /// <summary>
        /// Here the world scale is the local scales multiplied axis by axis, and rotation is
        /// ignored. The engine derives lossyScale from the world matrix, so results differ when a
        /// rotated child sits under a parent with non-uniform scale.
        /// </summary>
        public Vector3 lossyScale => parentRef is null ? m_LocalScale : Vector3.Scale(parentRef.lossyScale, m_LocalScale);

        public Transform parent
        {
            get => parentRef;
            set => SetParent(value, true);
        }

        public int childCount => children.Count;

        public Transform GetChild(int _index) => children[_index];

        public void SetParent(Transform _parent)
        {
            SetParent(_parent, true);
        }

        public void SetParent(Transform _parent, bool _worldPositionStays)
        {
            if (ReferenceEquals(_parent, parentRef)) return;
            bool wasActive = gameObject.activeInHierarchy;
            bool wasAsset = gameObject.IsAsset;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            parentRef?.children.Remove(this);
            parentRef = _parent;
            parentRef?.children.Add(this);
            if (_worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = parentRef is null ? Vector3.one : parentRef.lossyScale;
                m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            if (!gameObject.IsAsset && (wasAsset || wasActive != gameObject.activeInHierarchy))
            {
                Engine.ActiveChanged(gameObject, gameObject.activeInHierarchy);
            }
        }

        private static float Divide(float _value, float _by) => _by == 0f ? 0f : _value / _by;

        public void SetSiblingIndex(int _index)
        {
            if (parentRef is null) return;
            parentRef.children.Remove(this);
            parentRef.children.Insert(Math.Clamp(_index, 0, parentRef.children.Count), this);
        }

        public bool IsChildOf(Transform _parent)
        {
            for (Transform t = this; t is not null; t = t.parentRef)
            {
                if (ReferenceEquals(t, _parent)) return true;
            }
            return false;
        }

        public Vector3 TransformPoint(Vector3 _point)
        {
            Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, _point);
            return parentRef is null ? local : parentRef.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 _point)
        {
            Vector3 local = parentRef is null ? _point : parentRef.InverseTransformPoint(_point);
            Vector3 unrotated = Quaternion.Inverse(m_LocalRotation) * (local - m_LocalPosition);
            return new Vector3(Divide(unrotated.x, m_LocalScale.x), Divide(unrotated.y, m_LocalScale.y), Divide(unrotated.z, m_LocalScale.z));
        }

        public void Translate(Vector3 _translation, Space _relativeTo)
        {
            position += _relativeTo == Space.World ? _translation : rotation * _translation;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// Here anchors do not exist, and the anchored position is simply the local x and y. In the
        /// engine it is the pivot's offset from the anchor reference point, so it equals the local
        /// x and y only when that point lies at the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta
        {
            get => m_SizeDelta;
            set => m_SizeDelta = value;
        }

        public Vector2 pivot
        {
            get => m_Pivot;
            set => m_Pivot = value;
        }

        /// <summary>
        /// This stub has no anchors, so the rect's size is always sizeDelta. In the engine,
        /// sizeDelta is added to the anchors' span across the parent, and the two agree only when
        /// the anchors coincide.
        /// </summary>
        public Rect rect => new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);

        /// <summary>
        /// Bottom left, top left, top right, bottom right, in world space.
        /// </summary>
        public void GetWorldCorners(Vector3[] _corners)
        {
            Rect r = rect;
            _corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            _corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            _corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            _corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }
    }
}
