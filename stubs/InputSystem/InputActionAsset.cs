// Stand-in for the Input System package's InputActionAsset (the package is not on this machine):
// a scriptable object holding the game's actions by name (the asset's action maps are not modelled:
// its actions sit in one list). The host adds the actions with AddAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputActionAsset : ScriptableObject
    {
        private readonly List<InputAction> m_Actions = new List<InputAction>();

        /// <summary>Host: adds a new action with that name.</summary>
        public InputAction AddAction(string actionName)
        {
            var action = new InputAction(actionName);
            m_Actions.Add(action);
            return action;
        }

        /// <summary>The action with that name (case-insensitive), or null; throws when asked to.</summary>
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            foreach (InputAction action in m_Actions)
            {
                if (string.Equals(action.name, actionNameOrId, StringComparison.OrdinalIgnoreCase))
                {
                    return action;
                }
            }
            if (throwIfNotFound)
            {
                throw new ArgumentException("No action named '" + actionNameOrId + "' in '" + name + "'", nameof(actionNameOrId));
            }
            return null;
        }

        /// <summary>The action with that name; throws when there is none.</summary>
        public InputAction this[string actionNameOrId] => FindAction(actionNameOrId, true);

        public void Enable()
        {
            foreach (InputAction action in m_Actions)
            {
                action.Enable();
            }
        }

        public void Disable()
        {
            foreach (InputAction action in m_Actions)
            {
                action.Disable();
            }
        }
    }
}
