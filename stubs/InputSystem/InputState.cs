// Stand-in for the Input System package's LowLevel.InputState (the package is not on this
// machine): Change puts a new state into a control at once. For a mouse's position this moves the
// pointer that both input APIs read (Input.SetMouse).
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem.LowLevel
{
    public static class InputState
    {
        /// <summary>Writes a Vector2 state into a control (a mouse position moves the pointer).</summary>
        public static void Change(Vector2Control control, Vector2 state)
        {
            control.WriteValue(state);
        }
    }
}
