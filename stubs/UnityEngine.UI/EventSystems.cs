// Stand-in for Unity's UI event system (UnityEngine.EventSystems; the engine is not on this machine):
// the event system that keeps the selected object and sends select/deselect to it, ExecuteEvents
// that delivers an event to an object's handlers, the event data and the handler interfaces.
// Pointer events are delivered by the host, so nothing raycasts here.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        private Vector2 m_Position;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        /// <summary>
        /// Screen pixel of the pointer, (0,0) at the bottom left.
        /// </summary>
        public Vector2 position
        {
            set => m_Position = value;
        }
    }

    /// <summary>
    /// Base of the UI components, as in the engine.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        /// <summary>
        /// Calls functor on each component of the target (not its children) that implements T,
        /// skipping disabled behaviours; a null (or destroyed) or inactive target gets nothing, as
        /// the engine's event execution does. An exception in one handler is logged and the others
        /// still run.
        /// </summary>
        public static void Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy)
            {
                return;
            }
            foreach (T handler in target.GetComponents<T>())
            {
                if (handler is Behaviour behaviour && !behaviour.isActiveAndEnabled)
                {
                    continue;
                }
                try
                {
                    functor(handler, eventData);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }
    }

    public class EventSystem : UIBehaviour
    {
        // Enabled event systems of the scene in the order they were enabled; the first is current.
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        [NonSerialized] private GameObject m_CurrentSelected;

        /// <summary>
        /// The first enabled event system in the scene (the host always adds one).
        /// </summary>
        public static EventSystem current => s_EventSystems[0];

        /// <summary>
        /// The selected object, or null (a destroyed one reads as null).
        /// </summary>
        public GameObject currentSelectedGameObject => m_CurrentSelected;

        /// <summary>
        /// Makes the object the selected one: IDeselectHandler.OnDeselect goes to the previous
        /// object's components, then ISelectHandler.OnSelect to the new one's. Selecting the
        /// object that is already selected does nothing.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (m_CurrentSelected == selected)
            {
                return;
            }
            BaseEventData eventData = new BaseEventData(this);
            ExecuteEvents.Execute<IDeselectHandler>(m_CurrentSelected, eventData, (handler, data) => handler.OnDeselect(data));
            m_CurrentSelected = selected;
            ExecuteEvents.Execute<ISelectHandler>(selected, eventData, (handler, data) => handler.OnSelect(data));
        }

        private void OnEnable()
        {
            s_EventSystems.Add(this);
        }

        private void OnDisable()
        {
            s_EventSystems.Remove(this);
        }

        public override string Describe()
        {
            GameObject selected = m_CurrentSelected;
            return "selected=" + (selected != null ? selected.name : "none");
        }
    }
}
