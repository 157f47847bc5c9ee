// Stand-in for Unity UI's Selectable and Button (UnityEngine.UI; the engine is not on this machine):
// interactable state, selection through the event system, and the button's click event. Clicks are
// delivered by the host, which invokes onClick.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        /// <summary>
        /// Whether the control accepts input. Turning it off while it is selected clears the
        /// selection, as the engine does.
        /// </summary>
        public bool interactable
        {
            get => m_Interactable;
            set
            {
                if (m_Interactable == value)
                {
                    return;
                }
                m_Interactable = value;
                if (!m_Interactable && EventSystem.current.currentSelectedGameObject == gameObject)
                {
                    EventSystem.current.SetSelectedGameObject(null);
                }
            }
        }

        /// <summary>
        /// Makes this object the event system's selection (deselecting the previous one); nothing
        /// happens when it already is selected.
        /// </summary>
        public virtual void Select()
        {
            EventSystem.current.SetSelectedGameObject(gameObject);
        }

        /// <summary>
        /// A control's Describe line: its own part (null for none), then "(not interactable)"
        /// while it is off.
        /// </summary>
        protected string DescribeWith(string line)
        {
            if (m_Interactable)
            {
                return line;
            }
            return line == null ? "(not interactable)" : line + " (not interactable)";
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => m_OnClick;

        public override string Describe() => DescribeWith(null);
    }
}
