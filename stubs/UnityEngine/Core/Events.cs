// Stand-in for UnityEngine.Events (the engine is not on this machine): events whose listeners run
// in order. Persistent listeners (the scene's wiring, as the inspector stores it) are serialized,
// so a cloned prefab's events call the clone's own components; runtime listeners are not copied.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 _arg0);

    public delegate void UnityAction<T0, T1>(T0 _arg0, T1 _arg1);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] private readonly List<Delegate> listeners = new List<Delegate>();

        protected void Add(Delegate _call) => listeners.Add(_call);

        protected void Remove(Delegate _call) => listeners.Remove(_call);

        /// <summary>
        /// Wires a method of a scene object the way the inspector does; the call survives Instantiate.
        /// </summary>
        protected void AddPersistent(Delegate _call)
        {
            m_PersistentCalls.Add(new PersistentCall { target = (Object)_call.Target, methodName = _call.Method.Name });
        }

        /// <summary>
        /// Runs the persistent calls, then returns the runtime listeners to run in order.
        /// </summary>
        protected List<Delegate> Prepare(params object[] _args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToList())
            {
                if (!call.target) continue;
                MethodInfo method = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .First(m => m.Name == call.methodName && m.GetParameters().Length == _args.Length);
                try
                {
                    method.Invoke(call.target, _args);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            return listeners.ToList();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction _call) => Add(_call);

        public void RemoveListener(UnityAction _call) => Remove(_call);

        public void AddPersistentListener(UnityAction _call) => AddPersistent(_call);

        public void Invoke()
        {
            foreach (UnityAction listener in Prepare()) listener();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> _call) => Add(_call);

        public void RemoveListener(UnityAction<T0> _call) => Remove(_call);

        public void Invoke(T0 _arg0)
        {
            foreach (UnityAction<T0> listener in Prepare(_arg0)) listener(_arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> _call) => Add(_call);

        public void RemoveListener(UnityAction<T0, T1> _call) => Remove(_call);

        public void Invoke(T0 _arg0, T1 _arg1)
        {
            foreach (UnityAction<T0, T1> listener in Prepare(_arg0, _arg1)) listener(_arg0, _arg1);
        }
    }
}
