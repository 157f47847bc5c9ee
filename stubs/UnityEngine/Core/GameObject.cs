// Stand-in for UnityEngine.GameObject (the engine is not on this machine): components, active state
// and the component lookups, with the engine's messages sent as the engine sends them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefabRoot;
        private bool activeSelfValue = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string _name) : this(_name, Array.Empty<Type>())
        {
        }

        public GameObject(string _name, params Type[] _components)
        {
            name = _name;
            bool rect = _components.Contains(typeof(RectTransform));
            Attach(rect ? new RectTransform() : new Transform());
            Engine.Register(this);
            foreach (Type type in _components)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponent(type);
            }
        }

        /// <summary>
        /// The transform comes back even after the object is destroyed, where Unity throws a
        /// MissingReferenceException on a destroyed GameObject.
        /// </summary>
        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        /// <summary>
        /// Any int is kept as the layer in this stub, while Unity refuses a value outside 0 to 31
        /// and logs an error.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
        /// defined in the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy => activeSelfValue && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// True for an object kept out of the scene as a prefab, or anything under one.
        /// </summary>
        internal bool IsAsset
        {
            get
            {
                for (Transform t = transform; t is not null; t = t.parent)
                {
                    if (t.gameObject.isPrefabRoot) return true;
                }
                return false;
            }
        }

        public void SetActive(bool _value)
        {
            if (activeSelfValue == _value) return;
            bool wasActive = activeInHierarchy;
            activeSelfValue = _value;
            if (wasActive != activeInHierarchy) Engine.ActiveChanged(this, activeInHierarchy);
        }

        internal void Attach(Component _component)
        {
            _component.gameObjectRef = this;
            components.Add(_component);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type _type)
        {
            foreach (RequireComponent require in _type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null) AddComponent(require.m_Type0);
            }
            if (_type == typeof(RectTransform))
            {
                return transform as RectTransform ?? ReplaceTransform();
            }
            Component component = (Component)Activator.CreateInstance(_type, true);
            Attach(component);
            Serialization.FillDefaults(component);
            Engine.ComponentAdded(component);
            return component;
        }

        private RectTransform ReplaceTransform()
        {
            Transform old = transform;
            RectTransform rect = new RectTransform();
            rect.gameObjectRef = this;
            rect.CopyFrom(old);
            components[0] = rect;
            old.destroyed = true;
            return rect;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        public Component GetComponent(Type _type) => components.FirstOrDefault(c => !c.destroyed && _type.IsInstanceOfType(c));

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool _includeInactive = false) => GetComponentsInChildren<T>(_includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool _includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(transform, _includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(Transform _transform, bool _includeInactive, List<T> _found)
        {
            if (!_includeInactive && !_transform.gameObject.activeInHierarchy) return;
            _found.AddRange(_transform.gameObject.GetComponents<T>());
            foreach (Transform child in _transform.children.ToList())
            {
                Collect(child, _includeInactive, _found);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }
}
