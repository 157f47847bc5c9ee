// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (the engine is not on this
// machine): the lookups through the owning GameObject, enabled state, coroutines and Invoke.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectRef;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal bool enableSent;

        public GameObject gameObject => gameObjectRef;

        public Transform transform => gameObjectRef.transform;

        public override string name
        {
            get => gameObjectRef is null ? base.name : gameObjectRef.name;
            set { if (gameObjectRef is null) base.name = value; else gameObjectRef.name = value; }
        }

        public string tag
        {
            get => gameObjectRef.tag;
            set => gameObjectRef.tag = value;
        }

        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();

        public T[] GetComponents<T>() => gameObjectRef.GetComponents<T>();

        public T GetComponentInChildren<T>(bool _includeInactive = false) => gameObjectRef.GetComponentInChildren<T>(_includeInactive);

        public T[] GetComponentsInChildren<T>(bool _includeInactive = false) => gameObjectRef.GetComponentsInChildren<T>(_includeInactive);

        /// <summary>
        /// One short line for the host's show command; null when there is nothing to show.
        /// </summary>
        public virtual string Describe() => null;
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && gameObjectRef.activeInHierarchy && awoken;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator _routine) => Engine.StartCoroutine(this, _routine);

        public void StopCoroutine(Coroutine _routine) => Engine.StopCoroutine(_routine);

        public void Invoke(string _methodName, float _time) => Engine.Invoke(this, _methodName, _time);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type _type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(_type, true);
            Serialization.FillDefaults(instance);
            return instance;
        }
    }
}
