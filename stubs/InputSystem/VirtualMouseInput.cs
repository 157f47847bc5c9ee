// Stand-in for the Input System package's UI.VirtualMouseInput (the package is not on this
// machine): while enabled it adds a virtual mouse device that becomes Mouse.current (disabling it
// removes the device and the system mouse is current again), and each frame it moves the pointer by
// the stick action's value times cursorSpeed pixels per second. The virtual mouse shares the one
// screen pointer (as the component's hardware-cursor mode does), so its position is the pointer that
// Input.mousePosition reads. The button actions are held for the game to enable and disable; clicks
// reach the UI through the host's commands.
using UnityEngine.InputSystem.LowLevel;

namespace UnityEngine.InputSystem.UI
{
    public class VirtualMouseInput : MonoBehaviour
    {
        /// <summary>Pointer speed in pixels per second at full stick.</summary>
        [SerializeField] private float m_CursorSpeed = 400f;
        [SerializeField] private InputActionProperty m_StickAction;
        [SerializeField] private InputActionProperty m_LeftButtonAction;
        [SerializeField] private InputActionProperty m_RightButtonAction;

        private Mouse m_VirtualMouse;

        public float cursorSpeed
        {
            get => m_CursorSpeed;
            set => m_CursorSpeed = value;
        }

        public InputActionProperty stickAction
        {
            get => m_StickAction;
            set => m_StickAction = value;
        }

        public InputActionProperty leftButtonAction
        {
            get => m_LeftButtonAction;
            set => m_LeftButtonAction = value;
        }

        public InputActionProperty rightButtonAction
        {
            get => m_RightButtonAction;
            set => m_RightButtonAction = value;
        }

        private void OnEnable()
        {
            m_VirtualMouse = Mouse.CreateVirtual("VirtualMouse");
            m_VirtualMouse.MakeCurrent();
        }

        private void OnDisable()
        {
            Mouse.Remove(m_VirtualMouse);
        }

        private void Update()
        {
            Vector2 input = m_StickAction.action.ReadValue<Vector2>();
            if (input.x == 0f && input.y == 0f)
            {
                return;
            }
            Vector2 position = m_VirtualMouse.position.ReadValue();
            Vector2 moved = position + input * (m_CursorSpeed * Time.unscaledDeltaTime);
            moved.x = Mathf.Clamp(moved.x, 0f, Screen.width);
            moved.y = Mathf.Clamp(moved.y, 0f, Screen.height);
            InputState.Change(m_VirtualMouse.position, moved);
        }

        public override string Describe()
        {
            return "enabled=" + (enabled ? "True" : "False") + " cursorSpeed="
                + m_CursorSpeed.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
