// Stand-in for the Input System package's devices: InputDevice, Mouse, Keyboard and Gamepad (the
// package is not on this machine). Each kind has one device, made once; Mouse.current is the system
// mouse unless a virtual mouse is current, which Engine.Resetting undoes. The mouse reads the one
// pointer of the old Input API: position is Input.mousePosition, delta is Input.mousePositionDelta
// (this frame's movement), and writing the position (InputState.Change) moves that pointer through
// Input.SetMouse.
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    /// <summary>An input device; it prints as its name.</summary>
    public class InputDevice : InputControl
    {
        protected InputDevice(string name)
            : base(name)
        {
        }

        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>A pointer device. Mouse.current is the system mouse unless a virtual mouse is on.</summary>
    public class Mouse : InputDevice
    {
        // The machine's own mouse.
        private static readonly Mouse s_System = new Mouse("Mouse");
        // A virtual mouse made current, or null.
        private static Mouse s_Current;

        private readonly Vector2Control m_Position;
        private readonly Vector2Control m_Delta;

        static Mouse()
        {
            Engine.Resetting += () => s_Current = null;
        }

        protected Mouse(string name)
            : base(name)
        {
            m_Position = new Vector2Control("position", this,
                () => (Vector2)Input.mousePosition,
                p => Input.SetMouse(p));
            m_Delta = new Vector2Control("delta", this,
                () => (Vector2)Input.mousePositionDelta,
                null);
        }

        /// <summary>The mouse in use: the system mouse, or a virtual mouse while one is enabled.</summary>
        public static Mouse current => s_Current ?? s_System;

        public Vector2Control position => m_Position;

        public Vector2Control delta => m_Delta;

        /// <summary>Makes this mouse the current one (the engine's MakeCurrent).</summary>
        public void MakeCurrent()
        {
            s_Current = this;
        }

        /// <summary>A further mouse device, e.g. the one a VirtualMouseInput adds.</summary>
        internal static Mouse CreateVirtual(string name)
        {
            return new Mouse(name);
        }

        /// <summary>A removed device stops being current; the system mouse takes over.</summary>
        internal static void Remove(Mouse mouse)
        {
            if (s_Current == mouse)
            {
                s_Current = null;
            }
        }
    }

    /// <summary>The keyboard.</summary>
    public class Keyboard : InputDevice
    {
        protected Keyboard(string name)
            : base(name)
        {
        }

        public static Keyboard current { get; } = new Keyboard("Keyboard");
    }

    /// <summary>The gamepad.</summary>
    public class Gamepad : InputDevice
    {
        protected Gamepad(string name)
            : base(name)
        {
        }

        public static Gamepad current { get; } = new Gamepad("Gamepad");
    }
}
