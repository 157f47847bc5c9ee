// Stand-in for the Input System package's PlayerInput component (the package is not on this
// machine): it owns the actions asset (enabled with the component), knows the current and default
// control schemes, and raises onControlsChanged when the scheme switches. The host switches schemes
// with SwitchCurrentControlScheme (there are no real devices to detect) and wires the action
// events and onControlsChanged to the game's handlers, as the editor's "Invoke Unity Events" does.
using System;

namespace UnityEngine.InputSystem
{
    public class PlayerInput : MonoBehaviour
    {
        [SerializeField] private InputActionAsset m_Actions;
        [SerializeField] private string m_DefaultControlScheme;

        private string m_CurrentControlScheme;
        private bool m_InputActive;

        /// <summary>Raised after the control scheme changes.</summary>
        public event Action<PlayerInput> onControlsChanged;

        /// <summary>The actions asset; enabled while the component is.</summary>
        public InputActionAsset actions
        {
            get => m_Actions;
            set
            {
                if (m_Actions == value)
                {
                    return;
                }
                if (m_InputActive && m_Actions != null)
                {
                    m_Actions.Disable();
                }
                m_Actions = value;
                if (m_InputActive && m_Actions != null)
                {
                    m_Actions.Enable();
                }
            }
        }

        /// <summary>The scheme picked when the component is enabled with none chosen yet.</summary>
        public string defaultControlScheme
        {
            get => m_DefaultControlScheme;
            set => m_DefaultControlScheme = value;
        }

        /// <summary>The scheme in use (null until one is picked).</summary>
        public string currentControlScheme
        {
            get
            {
                if (m_CurrentControlScheme == null && !string.IsNullOrEmpty(m_DefaultControlScheme))
                {
                    m_CurrentControlScheme = m_DefaultControlScheme;
                }
                return m_CurrentControlScheme;
            }
        }

        /// <summary>
        /// Switches to the named scheme and raises onControlsChanged when it differs from the
        /// current one. Returns false for a null or empty name.
        /// </summary>
        public bool SwitchCurrentControlScheme(string controlScheme, params InputDevice[] devices)
        {
            if (string.IsNullOrEmpty(controlScheme))
            {
                return false;
            }
            if (controlScheme == currentControlScheme)
            {
                return true;
            }
            m_CurrentControlScheme = controlScheme;
            onControlsChanged?.Invoke(this);
            return true;
        }

        private void ActivateInput()
        {
            m_InputActive = true;
            if (m_Actions != null)
            {
                m_Actions.Enable();
            }
        }

        private void DeactivateInput()
        {
            m_InputActive = false;
            if (m_Actions != null)
            {
                m_Actions.Disable();
            }
        }

        private void OnEnable()
        {
            // Picks the default scheme when none is chosen yet.
            _ = currentControlScheme;
            ActivateInput();
        }

        private void OnDisable()
        {
            DeactivateInput();
        }

        public override string Describe()
        {
            return "currentControlScheme=\"" + currentControlScheme + "\"";
        }
    }
}
