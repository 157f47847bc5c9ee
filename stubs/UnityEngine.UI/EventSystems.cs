// Stand-in for Unity's UI event system (UnityEngine.EventSystems; the engine is not on this machine):
// the event system that keeps the selected object and sends select/deselect to it, the event data
// and the handler interfaces. Pointer events are delivered by the host, so nothing raycasts here.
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
        protected readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        /// <summary>
        /// Screen pixel of the pointer, (0,0) at the bottom left.
        /// </summary>
        public Vector2 position { get; set; }
    }

    /// <summary>
    /// Base of the UI components, as in the engine.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        // Enabled event systems of the scene in the order they were enabled; the first is current.
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        // Used by current while the scene holds no enabled event system, so selection still works.
        // It belongs to no GameObject: it is never found, shown or sent messages.
        private static EventSystem s_Fallback;

        [NonSerialized] private GameObject m_CurrentSelected;
        [NonSerialized] private bool m_SelectionGuard;

        static EventSystem()
        {
            Engine.Resetting += ClearState;
        }

        private static void ClearState()
        {
            s_EventSystems.Clear();
            s_Fallback = null;
        }

        /// <summary>
        /// The first enabled event system in the scene, or the fallback when there is none.
        /// </summary>
        public static EventSystem current
        {
            get
            {
                if (s_EventSystems.Count > 0)
                {
                    return s_EventSystems[0];
                }
                if (s_Fallback is null)
                {
                    s_Fallback = new EventSystem();
                }
                return s_Fallback;
            }
        }

        /// <summary>
        /// The selected object, or null (a destroyed one reads as null).
        /// </summary>
        public GameObject currentSelectedGameObject => m_CurrentSelected;

        /// <summary>
        /// True while a selection change is sending its deselect/select events.
        /// </summary>
        public bool alreadySelecting => m_SelectionGuard;

        /// <summary>
        /// Makes the object the selected one: IDeselectHandler.OnDeselect goes to the previous
        /// object's components, then ISelectHandler.OnSelect to the new one's. Selecting the
        /// object that is already selected does nothing.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + (selected ? selected.name : "null") + " while already selecting an object.");
                return;
            }
            if (m_CurrentSelected == selected)
            {
                return;
            }
            m_SelectionGuard = true;
            try
            {
                BaseEventData eventData = new BaseEventData(this);
                GameObject previous = m_CurrentSelected;
                if (previous != null)
                {
                    Execute<IDeselectHandler>(previous, handler => handler.OnDeselect(eventData));
                }
                m_CurrentSelected = selected;
                if (selected != null)
                {
                    Execute<ISelectHandler>(selected, handler => handler.OnSelect(eventData));
                }
            }
            finally
            {
                m_SelectionGuard = false;
            }
        }

        /// <summary>
        /// Calls the handler on each component of the object (not its children) that implements
        /// it, skipping disabled behaviours and inactive objects, as the engine's event execution
        /// does; an exception in one handler is logged and the others still run.
        /// </summary>
        internal static void Execute<T>(GameObject target, Action<T> call) where T : class, IEventSystemHandler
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
                    call(handler);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }

        private void OnEnable()
        {
            if (!s_EventSystems.Contains(this))
            {
                s_EventSystems.Add(this);
            }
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
