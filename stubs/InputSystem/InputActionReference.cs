// Stand-in for the Input System package's InputActionReference and InputActionProperty (the package
// is not on this machine): a reference is a scriptable object pointing at one action (made by
// InputActionReference.Create); a property holds either an action or a reference.
using System;

namespace UnityEngine.InputSystem
{
    /// <summary>An asset that points at one action.</summary>
    public class InputActionReference : ScriptableObject
    {
        private InputAction m_Action;

        public InputAction action => m_Action;

        /// <summary>Points the reference at an action; the reference takes the action's name.</summary>
        public void Set(InputAction action)
        {
            m_Action = action;
            name = action != null ? action.name : "";
        }

        /// <summary>A new reference to the action.</summary>
        public static InputActionReference Create(InputAction action)
        {
            var reference = CreateInstance<InputActionReference>();
            reference.Set(action);
            return reference;
        }

        public static implicit operator InputAction(InputActionReference reference)
        {
            return reference?.action;
        }

        public override string ToString()
        {
            return m_Action != null ? m_Action.name : "<no action>";
        }
    }

    /// <summary>A serialized field that holds an action directly or through a reference.</summary>
    [Serializable]
    public struct InputActionProperty
    {
        [SerializeField] private InputAction m_Action;
        [SerializeField] private InputActionReference m_Reference;

        public InputActionProperty(InputAction action)
        {
            m_Action = action;
            m_Reference = null;
        }

        public InputActionProperty(InputActionReference reference)
        {
            m_Action = null;
            m_Reference = reference;
        }

        public InputAction action => m_Reference != null ? m_Reference.action : m_Action;

        public InputActionReference reference => m_Reference;
    }
}
