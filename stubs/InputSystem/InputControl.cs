// Stand-in for the Input System package's InputControl and Controls.Vector2Control (the package is
// not on this machine): a named control that belongs to a device; a Vector2Control reads its value
// through the device that owns it.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    /// <summary>A control (button, stick, position, ...) on an input device.</summary>
    public class InputControl
    {
        private readonly string m_Name;
        private InputDevice m_Device;
        private readonly Dictionary<string, InputControl> m_Children = new Dictionary<string, InputControl>();

        protected InputControl(string name)
        {
            m_Name = name;
        }

        internal InputControl(string name, InputDevice device)
            : this(name)
        {
            m_Device = device;
        }

        public string name => m_Name;

        /// <summary>The device the control belongs to (a device is its own).</summary>
        public InputDevice device => m_Device ?? this as InputDevice;

        /// <summary>"/Device/control", or "/Device" for a device.</summary>
        public string path => ReferenceEquals(device, this) ? "/" + m_Name : "/" + device.name + "/" + m_Name;

        /// <summary>The named control of this device, made on first use (the host's stand-in for a binding).</summary>
        internal InputControl GetChildControl(string childName)
        {
            if (!m_Children.TryGetValue(childName, out InputControl control))
            {
                control = new InputControl(childName, device);
                m_Children.Add(childName, control);
            }
            return control;
        }

        public override string ToString()
        {
            return path;
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    /// <summary>A two-axis control: a mouse's position or delta.</summary>
    public class Vector2Control : InputControl
    {
        private readonly Func<Vector2> m_Read;
        private readonly Action<Vector2> m_Write;

        internal Vector2Control(string name, InputDevice device, Func<Vector2> read, Action<Vector2> write)
            : base(name, device)
        {
            m_Read = read;
            m_Write = write;
        }

        public Vector2 ReadValue()
        {
            return m_Read();
        }

        /// <summary>Puts a new state into the control (InputState.Change).</summary>
        internal void WriteValue(Vector2 value)
        {
            m_Write(value);
        }
    }
}
