// Stand-in for the engine's script attributes (the engine is not on this machine). SerializeField
// marks a field that Instantiate and JsonUtility copy; RequireComponent makes AddComponent add the
// named components first; the rest only describe the inspector.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public class PropertyAttribute : Attribute
    {
    }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;

        public HeaderAttribute(string _header)
        {
            header = _header;
        }
    }

    public sealed class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string _tooltip)
        {
            tooltip = _tooltip;
        }
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float _min, float _max)
        {
            min = _min;
            max = _max;
        }
    }

    public sealed class ColorUsageAttribute : PropertyAttribute
    {
        public readonly bool showAlpha;
        public readonly bool hdr;

        /// <summary>
        /// Only the two-argument form exists here; Unity's ColorUsageAttribute also has a
        /// constructor taking showAlpha alone.
        /// </summary>
        public ColorUsageAttribute(bool _showAlpha, bool _hdr)
        {
            showAlpha = _showAlpha;
            hdr = _hdr;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        /// <summary>
        /// Only the one-type constructor exists in this stub, so only one component can be named
        /// per attribute; Unity's RequireComponent also has constructors taking two or three types.
        /// </summary>
        public RequireComponent(Type _requiredComponent)
        {
            m_Type0 = _requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
