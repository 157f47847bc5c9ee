// Stand-in for Unity UI's Slider (UnityEngine.UI; the engine is not on this machine): a value kept
// within minValue..maxValue that raises onValueChanged when it changes. The host sets value as a
// player's drag would.
using System;
using System.Globalization;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_MinValue = 0f;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged => m_OnValueChanged;

        /// <summary>
        /// The lower end. Changing it clamps the value again (raising onValueChanged if that moves it).
        /// </summary>
        public float minValue
        {
            get => m_MinValue;
            set
            {
                if (m_MinValue == value)
                {
                    return;
                }
                m_MinValue = value;
                Set(m_Value, true);
            }
        }

        /// <summary>
        /// The upper end. Changing it clamps the value again (raising onValueChanged if that moves it).
        /// </summary>
        public float maxValue
        {
            get => m_MaxValue;
            set
            {
                if (m_MaxValue == value)
                {
                    return;
                }
                m_MaxValue = value;
                Set(m_Value, true);
            }
        }

        /// <summary>
        /// The value, clamped to minValue..maxValue; a change raises onValueChanged with the new value.
        /// </summary>
        public float value
        {
            get => m_Value;
            set => Set(value, true);
        }

        public void SetValueWithoutNotify(float input) => Set(input, false);

        private void Set(float input, bool sendCallback)
        {
            float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(newValue);
            }
        }

        public override string Describe()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            return DescribeWith("value=" + m_Value.ToString("0.###", c) + " range=" + m_MinValue.ToString("0.###", c) + ".." + m_MaxValue.ToString("0.###", c));
        }
    }
}
