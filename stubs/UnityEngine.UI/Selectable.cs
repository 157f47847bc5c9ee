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
                EventSystem eventSystem = EventSystem.current;
                if (!m_Interactable && eventSystem != null && eventSystem.currentSelectedGameObject == gameObject)
                {
                    eventSystem.SetSelectedGameObject(null);
                }
            }
        }

        /// <summary>
        /// Makes this object the event system's selection (deselecting the previous one); nothing
        /// happens when it already is selected.
        /// </summary>
        public virtual void Select()
        {
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem == null || eventSystem.alreadySelecting)
            {
                return;
            }
            eventSystem.SetSelectedGameObject(gameObject);
        }

        protected string InteractableSuffix() => m_Interactable ? "" : " (not interactable)";
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => m_OnClick;
            set => m_OnClick = value;
        }

        public override string Describe() => "interactable=" + (interactable ? "true" : "false");
    }
}
