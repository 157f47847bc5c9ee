// Stand-in for the Input System package's InputAction, InputActionPhase and InputAction.CallbackContext
// (the package is not on this machine). Nothing polls a real device: the host raises an action with
// Press / Release from a device, and the action calls its started / performed / canceled listeners
// with a context that carries the phase, the value, the device's control and the duration.
using System;

namespace UnityEngine.InputSystem
{
    /// <summary>The phase a callback reports.</summary>
    public enum InputActionPhase
    {
        Started,
        Performed,
        Canceled
    }

    /// <summary>
    /// A named input action. While enabled, the host's Press / Release call the listeners of the
    /// matching phase; a disabled action ignores input. Disabling an action that is in progress
    /// cancels it first, as the engine does.
    /// </summary>
    public class InputAction
    {
        private readonly string m_Name;
        private bool m_Enabled;
        // The value of the press in progress (a float or a Vector2); null at rest.
        private object m_Value;
        private InputControl m_Control;
        private double m_StartTime;

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public InputAction(string name)
        {
            m_Name = name;
        }

        public string name => m_Name;

        // Between Press and Release.
        private bool inProgress => m_Value != null;

        public void Enable()
        {
            m_Enabled = true;
        }

        public void Disable()
        {
            if (inProgress)
            {
                Raise(InputActionPhase.Canceled, null, m_Control);
            }
            m_Enabled = false;
        }

        /// <summary>The action's current value: default while it is not in progress.</summary>
        public TValue ReadValue<TValue>() where TValue : struct
        {
            return Read<TValue>(m_Value);
        }

        // ---- host side ----

        /// <summary>
        /// Host: the device's control for this action is actuated with <paramref name="value"/>
        /// (a float or a Vector2; null means a button, value 1). An action at rest goes started then
        /// performed; one already in progress is performed again with the new value. Returns false
        /// when the action is disabled.
        /// </summary>
        public bool Press(object value, InputDevice device)
        {
            if (!m_Enabled)
            {
                return false;
            }
            object v = value ?? 1f;
            InputControl control = device.GetChildControl(m_Name);
            if (!inProgress)
            {
                Raise(InputActionPhase.Started, v, control);
            }
            Raise(InputActionPhase.Performed, v, control);
            return true;
        }

        /// <summary>Host: the device's control goes back to rest; an action in progress is canceled.</summary>
        public void Release(InputDevice device)
        {
            if (inProgress)
            {
                Raise(InputActionPhase.Canceled, null, device.GetChildControl(m_Name));
            }
        }

        /// <summary>
        /// Calls the listeners of one phase. Started records the start time that
        /// CallbackContext.duration counts from; Canceled (with a null value) returns the action to rest.
        /// </summary>
        private void Raise(InputActionPhase phase, object value, InputControl control)
        {
            double now = Time.realtimeSinceStartup;
            if (phase == InputActionPhase.Started)
            {
                m_StartTime = now;
            }
            m_Value = value;
            m_Control = control;

            var context = new CallbackContext(phase, value, control, m_StartTime, now);
            Action<CallbackContext> listeners = phase == InputActionPhase.Started ? started
                : phase == InputActionPhase.Performed ? performed : canceled;
            // As the Input System does, an exception in one callback is logged and the others still run.
            foreach (Action<CallbackContext> listener in listeners?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                try
                {
                    listener(context);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static TValue Read<TValue>(object value) where TValue : struct
        {
            return value == null ? default : (TValue)value;
        }

        /// <summary>What a listener receives: the phase, value, control and timing of one callback.</summary>
        public struct CallbackContext
        {
            private readonly InputActionPhase m_Phase;
            private readonly object m_Value;
            private readonly InputControl m_Control;
            private readonly double m_StartTime;
            private readonly double m_Time;

            internal CallbackContext(InputActionPhase phase, object value, InputControl control, double startTime, double time)
            {
                m_Phase = phase;
                m_Value = value;
                m_Control = control;
                m_StartTime = startTime;
                m_Time = time;
            }

            public bool started => m_Phase == InputActionPhase.Started;

            public bool performed => m_Phase == InputActionPhase.Performed;

            public bool canceled => m_Phase == InputActionPhase.Canceled;

            public InputControl control => m_Control;

            /// <summary>Seconds since the action started (0 in the started callback itself).</summary>
            public double duration => m_Time - m_StartTime;

            /// <summary>The value carried by this callback; default (0 / zero) when canceled.</summary>
            public TValue ReadValue<TValue>() where TValue : struct
            {
                return Read<TValue>(m_Value);
            }
        }
    }
}
