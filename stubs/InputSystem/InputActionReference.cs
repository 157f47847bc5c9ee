// Stand-in for the Input System package's InputActionReference and InputActionProperty (the package
// is not on this machine): a reference is a scriptable object pointing at one action (made by
// InputActionReference.Create); a property holds an action.
using System;

namespace UnityEngine.InputSystem
{
    /// <summary>An asset that points at one action.</summary>
    public class InputActionReference : ScriptableObject
    {
        private InputAction m_Action;

        public InputAction action => m_Action;

        /// <summary>A new reference to the action, named after it.</summary>
        public static InputActionReference Create(InputAction action)
        {
            var reference = CreateInstance<InputActionReference>();
            reference.m_Action = action;
            reference.name = action.name;
            return reference;
        }
    }

    /// <summary>A serialized field that holds an action.</summary>
    [Serializable]
    public struct InputActionProperty
    {
        [SerializeField] private InputAction m_Action;

        public InputActionProperty(InputAction action)
        {
            m_Action = action;
        }

        public InputAction action => m_Action;
    }
}
