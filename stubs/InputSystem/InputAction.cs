// Stand-in for the Input System package's InputAction, InputActionPhase and InputAction.CallbackContext
// (the package is not on this machine). Nothing polls a real device: the host raises an action with
// Press / Release (or Raise with an explicit phase), and the action calls its started / performed /
// canceled listeners with a context that carries the phase, the value, the device and the duration.
using System;
using System.Globalization;

namespace UnityEngine.InputSystem
{
    /// <summary>Where an action is in its press / release cycle.</summary>
    public enum InputActionPhase
    {
        Disabled,
        Waiting,
        Started,
        Performed,
        Canceled
    }

    /// <summary>
    /// A named input action. While enabled, the host's Raise / Press / Release call the listeners of
    /// the matching phase; a disabled action ignores input. Disabling an action that is in progress
    /// cancels it first, as the engine does.
    /// </summary>
    public class InputAction
    {
        private string m_Name;
        private bool m_Enabled;
        private InputActionPhase m_Phase = InputActionPhase.Disabled;
        private object m_Value;
        private InputControl m_Control;
        private double m_StartTime;

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public InputAction()
            : this(null)
        {
        }

        public InputAction(string name)
        {
            m_Name = name ?? "";
        }

        public string name => m_Name;

        public bool enabled => m_Enabled;

        public InputActionPhase phase => m_Phase;

        /// <summary>True while the action is started or performed (between Press and Release).</summary>
        public bool inProgress => m_Phase == InputActionPhase.Started || m_Phase == InputActionPhase.Performed;

        public void Enable()
        {
            if (m_Enabled)
            {
                return;
            }
            m_Enabled = true;
            m_Phase = InputActionPhase.Waiting;
        }

        public void Disable()
        {
            if (!m_Enabled)
            {
                return;
            }
            if (inProgress)
            {
                Raise(InputActionPhase.Canceled, null, m_Control);
            }
            m_Enabled = false;
            m_Phase = InputActionPhase.Disabled;
            m_Value = null;
        }

        /// <summary>The raw value of the press in progress (null at rest).</summary>
        internal object valueObject => inProgress ? m_Value : null;

        /// <summary>The action's current value: default while it is not in progress.</summary>
        public TValue ReadValue<TValue>() where TValue : struct
        {
            return inProgress ? ConvertValue<TValue>(m_Value, this) : default;
        }

        // ---- host side ----

        /// <summary>
        /// Host: the control is actuated with <paramref name="value"/> (null means a button, value 1).
        /// An action at rest goes started then performed; one already in progress is performed
        /// again with the new value. Returns false when the action is disabled.
        /// </summary>
        public bool Press(object value = null, InputDevice device = null)
        {
            if (!m_Enabled)
            {
                return false;
            }
            object v = value ?? 1f;
            InputControl control = ControlOf(device);
            if (!inProgress)
            {
                Raise(InputActionPhase.Started, v, control);
            }
            Raise(InputActionPhase.Performed, v, control);
            return true;
        }

        /// <summary>Host: the control goes back to rest; an action in progress is canceled.</summary>
        public bool Release(InputDevice device = null)
        {
            if (!m_Enabled || !inProgress)
            {
                return false;
            }
            Raise(InputActionPhase.Canceled, null, device == null ? m_Control : ControlOf(device));
            return true;
        }

        /// <summary>
        /// Host: raises one phase with a value from a device (null device: Keyboard.current).
        /// Started records the start time that CallbackContext.duration counts from; Canceled
        /// returns the action to rest. Ignored (false) while the action is disabled.
        /// </summary>
        public bool Raise(InputActionPhase phase, object value, InputDevice device)
        {
            return Raise(phase, value, ControlOf(device));
        }

        /// <summary>Host: as Raise(phase, value, device), from a given control.</summary>
        public bool Raise(InputActionPhase phase, object value, InputControl control)
        {
            if (!m_Enabled)
            {
                return false;
            }
            if (control == null)
            {
                control = ControlOf(null);
            }
            double now = InputTime.Now;
            if (phase == InputActionPhase.Started || (phase == InputActionPhase.Performed && !inProgress))
            {
                m_StartTime = now;
            }
            m_Phase = phase;
            m_Value = phase == InputActionPhase.Canceled ? null : value;
            m_Control = control;

            var context = new CallbackContext(this, phase, m_Value, control, m_StartTime, now);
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
            if (phase == InputActionPhase.Canceled && m_Enabled)
            {
                m_Phase = InputActionPhase.Waiting;
            }
            return true;
        }

        private InputControl ControlOf(InputDevice device)
        {
            InputDevice d = device ?? Keyboard.current;
            return d.GetChildControl(m_Name.Length > 0 ? m_Name : "control");
        }

        public override string ToString()
        {
            return m_Name;
        }

        internal static TValue ConvertValue<TValue>(object value, InputAction action) where TValue : struct
        {
            if (value == null)
            {
                return default;
            }
            if (value is TValue direct)
            {
                return direct;
            }
            if (value is IConvertible && (typeof(TValue) == typeof(float) || typeof(TValue) == typeof(double) || typeof(TValue) == typeof(int)))
            {
                return (TValue)Convert.ChangeType(value, typeof(TValue), CultureInfo.InvariantCulture);
            }
            throw new InvalidOperationException(
                "Cannot read value of type '" + typeof(TValue).Name + "' from action '" + action?.name
                + "' holding a value of type '" + value.GetType().Name + "'");
        }

        /// <summary>What a listener receives: the phase, value, control and timing of one callback.</summary>
        public struct CallbackContext
        {
            private readonly InputAction m_Action;
            private readonly InputActionPhase m_Phase;
            private readonly object m_Value;
            private readonly InputControl m_Control;
            private readonly double m_StartTime;
            private readonly double m_Time;

            internal CallbackContext(InputAction action, InputActionPhase phase, object value, InputControl control, double startTime, double time)
            {
                m_Action = action;
                m_Phase = phase;
                m_Value = value;
                m_Control = control;
                m_StartTime = startTime;
                m_Time = time;
            }

            public InputAction action => m_Action;

            public InputActionPhase phase => m_Phase;

            public bool started => m_Phase == InputActionPhase.Started;

            public bool performed => m_Phase == InputActionPhase.Performed;

            public bool canceled => m_Phase == InputActionPhase.Canceled;

            public InputControl control => m_Control;

            /// <summary>Seconds since the action started (0 in the started callback itself).</summary>
            public double duration => m_Time - m_StartTime;

            /// <summary>The value carried by this callback; default (0 / zero) when canceled.</summary>
            public TValue ReadValue<TValue>() where TValue : struct
            {
                return ConvertValue<TValue>(m_Value, m_Action);
            }

            public override string ToString()
            {
                return "{ action=" + m_Action?.name + " phase=" + m_Phase + " control=" + m_Control + " }";
            }
        }
    }

    /// <summary>The clock input timestamps are taken from.</summary>
    internal static class InputTime
    {
        internal static double Now => Time.realtimeSinceStartup;
    }
}
