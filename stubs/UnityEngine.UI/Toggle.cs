// Stand-in for Unity UI's Toggle (UnityEngine.UI; the engine is not on this machine): an on/off value
// that raises onValueChanged when it changes. The host sets isOn as a player's click would.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged => m_OnValueChanged;

        /// <summary>
        /// The value; setting a different one raises onValueChanged with it.
        /// </summary>
        public bool isOn
        {
            get => m_IsOn;
            set => Set(value, true);
        }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        private void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value)
            {
                return;
            }
            m_IsOn = value;
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(m_IsOn);
            }
        }

        public override string Describe() => DescribeWith("isOn=" + (m_IsOn ? "true" : "false"));
    }
}
