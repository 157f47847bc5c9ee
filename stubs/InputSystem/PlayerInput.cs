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

        /// <summary>Raised after the control scheme changes.</summary>
        public event Action<PlayerInput> onControlsChanged;

        /// <summary>The actions asset; enabled while the component is.</summary>
        public InputActionAsset actions
        {
            set => m_Actions = value;
        }

        /// <summary>The scheme in use until another one is switched to.</summary>
        public string defaultControlScheme
        {
            get => m_DefaultControlScheme;
            set => m_DefaultControlScheme = value;
        }

        /// <summary>
        /// The scheme in use: the one last switched to, else the default (so it is right already
        /// when a component on the same object reads it in its Awake, before this one's).
        /// </summary>
        public string currentControlScheme => m_CurrentControlScheme ?? m_DefaultControlScheme;

        /// <summary>Switches to the named scheme and raises onControlsChanged when it differs from the current one.</summary>
        public void SwitchCurrentControlScheme(string controlScheme)
        {
            if (controlScheme == currentControlScheme)
            {
                return;
            }
            m_CurrentControlScheme = controlScheme;
            onControlsChanged(this);
        }

        private void OnEnable()
        {
            m_Actions.Enable();
        }

        private void OnDisable()
        {
            m_Actions.Disable();
        }

        public override string Describe()
        {
            return "currentControlScheme=\"" + currentControlScheme + "\"";
        }
    }
}
