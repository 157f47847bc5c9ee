// Stand-in for the engine's serialization (the engine is not on this machine): which fields are
// serialized, the defaults its deserialisation gives them, and Instantiate's copy of a hierarchy
// with references inside the clone pointing at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialization
    {
        private const int MaxDepth = 10;

        /// <summary>
        /// Public or [SerializeField] instance fields of a serializable type, bases first; not
        /// [NonSerialized], readonly or static.
        /// </summary>
        internal static IEnumerable<FieldInfo> Fields(Type _type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = _type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || (field.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true)) continue;
                    if (IsSerializable(field.FieldType, true)) yield return field;
                }
            }
        }

        internal static bool IsSerializable(Type _type, bool _allowCollection)
        {
            if (_type.IsPrimitive || _type.IsEnum || _type == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(_type)) return true;
            if (_type.IsArray) return _allowCollection && _type.GetArrayRank() == 1 && IsSerializable(_type.GetElementType(), false);
            if (IsList(_type)) return _allowCollection && IsSerializable(_type.GetGenericArguments()[0], false);
            return IsSerializableClass(_type) || (_type.IsValueType && IsMarkedSerializable(_type) && !(_type.Namespace ?? "").StartsWith("System"));
        }

        internal static bool IsList(Type _type) => _type.IsGenericType && _type.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>
        /// A plain [Serializable] class of the game or a stand-in, copied by value.
        /// </summary>
        internal static bool IsSerializableClass(Type _type)
            => _type.IsClass && !_type.IsAbstract && IsMarkedSerializable(_type) && !typeof(Delegate).IsAssignableFrom(_type)
               && !typeof(Object).IsAssignableFrom(_type) && !(_type.Namespace ?? "").StartsWith("System");

        private static bool IsMarkedSerializable(Type _type) => (_type.Attributes & TypeAttributes.Serializable) != 0;

        internal static object Create(Type _type)
        {
            if (_type.IsArray) return Array.CreateInstance(_type.GetElementType(), 0);
            return _type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(_type, true)
                : RuntimeHelpers.GetUninitializedObject(_type);
        }

        /// <summary>
        /// As deserialisation does: lists, arrays, events and [Serializable] classes left null get
        /// new empty instances, strings get "".
        /// </summary>
        internal static void FillDefaults(object _target, int _depth = 0)
        {
            if (_depth > MaxDepth) return;
            foreach (FieldInfo field in Fields(_target.GetType()))
            {
                Type type = field.FieldType;
                object value = field.GetValue(_target);
                if (value == null)
                {
                    if (type == typeof(string)) field.SetValue(_target, "");
                    else if (type.IsArray || IsList(type) || IsSerializableClass(type)) field.SetValue(_target, value = Create(type));
                }
                if (value != null && IsSerializableClass(type)) FillDefaults(value, _depth + 1);
            }
        }

        internal static void CopyFields(object _source, object _target, Dictionary<Object, Object> _map, int _depth = 0)
        {
            foreach (FieldInfo field in Fields(_source.GetType()))
            {
                field.SetValue(_target, CopyValue(field.GetValue(_source), field.FieldType, _map, _depth));
            }
        }

        private static object CopyValue(object _value, Type _type, Dictionary<Object, Object> _map, int _depth)
        {
            switch (_value)
            {
                case null:
                    return null;
                case Object unityObject:
                    return _map.TryGetValue(unityObject, out Object mapped) ? mapped : unityObject;
                case Array array:
                    Type element = _type.GetElementType();
                    Array arrayCopy = Array.CreateInstance(element, array.Length);
                    for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(CopyValue(array.GetValue(i), element, _map, _depth), i);
                    return arrayCopy;
                case IList list when IsList(_type):
                    Type item = _type.GetGenericArguments()[0];
                    IList listCopy = (IList)Activator.CreateInstance(_type);
                    foreach (object entry in list) listCopy.Add(CopyValue(entry, item, _map, _depth));
                    return listCopy;
            }
            if (!IsSerializableClass(_value.GetType())) return _value;
            if (_depth >= MaxDepth) return null;
            object copy = Create(_value.GetType());
            CopyFields(_value, copy, _map, _depth + 1);
            return copy;
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object _original, Transform _parent, bool _worldPositionStays, (Vector3 position, Quaternion rotation)? _pose)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            // Here the copy gets its constructor and field initialisers, its copied fields and its
            // default fields, and nothing else; no message is sent to it. In the engine,
            // instantiating a ScriptableObject also calls the copy's Awake and OnEnable, so code
            // that sets state in those methods will see that state missing on copies made here.
            if (_original is ScriptableObject asset)
            {
                ScriptableObject assetCopy = (ScriptableObject)Activator.CreateInstance(asset.GetType(), true);
                map[asset] = assetCopy;
                Serialization.CopyFields(asset, assetCopy, map);
                Serialization.FillDefaults(assetCopy);
                assetCopy.name = asset.name + "(Clone)";
                return assetCopy;
            }
            GameObject root = _original as GameObject ?? ((Component)_original).gameObject;
            List<(Component source, Component copy)> pairs = new List<(Component, Component)>();
            GameObject rootCopy = CloneTree(root, map, pairs);
            foreach ((Component source, Component copy) in pairs)
            {
                Serialization.CopyFields(source, copy, map);
                Serialization.FillDefaults(copy);
            }
            rootCopy.name = root.name + "(Clone)";
            if (_pose.HasValue)
            {
                rootCopy.transform.localPosition = _pose.Value.position;
                rootCopy.transform.localRotation = _pose.Value.rotation;
            }
            if (_parent != null) rootCopy.transform.SetParent(_parent, _worldPositionStays);
            Engine.Awaken(rootCopy);
            return map[_original];
        }

        /// <summary>
        /// New objects and component instances (constructors and field initialisers run) for the
        /// whole hierarchy, without messages; the serialized fields are copied afterwards.
        /// </summary>
        private static GameObject CloneTree(GameObject _source, Dictionary<Object, Object> _map, List<(Component, Component)> _pairs)
        {
            GameObject copy = _source.transform is RectTransform
                ? new GameObject(_source.name, typeof(RectTransform))
                : new GameObject(_source.name);
            copy.layer = _source.layer;
            copy.tag = _source.tag;
            copy.SetActive(_source.activeSelf);
            _map[_source] = copy;
            foreach (Component component in _source.components)
            {
                if (component.destroyed) continue;
                Component componentCopy = component is Transform
                    ? copy.transform
                    : (Component)Activator.CreateInstance(component.GetType(), true);
                if (!(component is Transform)) copy.Attach(componentCopy);
                _map[component] = componentCopy;
                _pairs.Add((component, componentCopy));
            }
            foreach (Transform child in _source.transform.children.ToList())
            {
                GameObject childCopy = CloneTree(child.gameObject, _map, _pairs);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }
}
