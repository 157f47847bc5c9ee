// Stand-in for noio's InputHints package (not on this machine), which shows button glyphs for the
// device last used: here it remembers the device whose glyphs to show; nothing is drawn.
using UnityEngine;
using UnityEngine.InputSystem;

namespace games.noio.InputHints
{
    public static class InputHints
    {
        private static InputDevice s_UsedDevice;

        static InputHints()
        {
            Engine.Resetting += () => s_UsedDevice = null;
        }

        /// <summary>Remembers the device whose glyphs to show.</summary>
        public static void SetUsedDevice(InputDevice device)
        {
            s_UsedDevice = device;
        }
    }
}
