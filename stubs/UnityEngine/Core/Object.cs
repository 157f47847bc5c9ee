// Stand-in for UnityEngine.Object (the engine is not on this machine): names, destroyed-equals-null,
// Instantiate with serialized-field cloning, Destroy at the end of the frame, and scene finds.
using System;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string objectName = "";
        [NonSerialized] private readonly int instanceId = Engine.NextInstanceId();

        public virtual string name
        {
            get => objectName;
            set => objectName = value ?? "";
        }

        public HideFlags hideFlags { get; set; }

        public static implicit operator bool(Object _object) => !(_object is null) && !_object.destroyed;

        public static bool operator ==(Object _a, Object _b)
        {
            bool aNull = _a is null || _a.destroyed;
            bool bNull = _b is null || _b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b) => !(_a == _b);

        public override bool Equals(object _other) => ReferenceEquals(this, _other) || (_other is null && destroyed);

        public override int GetHashCode() => instanceId;

        public override string ToString() => destroyed ? "null" : $"{name} ({GetType().FullName})";

        public static Object Instantiate(Object _original) => Cloner.Instantiate(_original, null, false, null);

        public static Object Instantiate(Object _original, Transform _parent) => Instantiate(_original, _parent, false);

        public static Object Instantiate(Object _original, Transform _parent, bool _instantiateInWorldSpace)
            => Cloner.Instantiate(_original, _parent, _instantiateInWorldSpace, null);

        public static Object Instantiate(Object _original, Vector3 _position, Quaternion _rotation)
            => Cloner.Instantiate(_original, null, false, (_position, _rotation));

        public static T Instantiate<T>(T _original) where T : Object => (T)Instantiate((Object)_original);

        public static T Instantiate<T>(T _original, Transform _parent) where T : Object => (T)Instantiate((Object)_original, _parent);

        public static T Instantiate<T>(T _original, Transform _parent, bool _worldPositionStays) where T : Object
            => (T)Instantiate((Object)_original, _parent, _worldPositionStays);

        public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation) where T : Object
            => (T)Instantiate((Object)_original, _position, _rotation);

        public static void Destroy(Object _object, float _delay = 0f) => Engine.ScheduleDestroy(_object, _delay);

        public static void DestroyImmediate(Object _object) => Engine.DestroyNow(_object);

        /// <summary>
        /// Empty in this stub, so Engine.Reset unloads the target with the rest of the scene,
        /// whereas Unity moves it to a scene that outlives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object _target)
        {
        }

        /// <summary>
        /// First match in creation order among scene objects active in the hierarchy.
        /// </summary>
        public static T FindFirstObjectByType<T>() where T : Object
        {
            foreach (GameObject gameObject in Engine.SceneObjects)
            {
                if (!gameObject.activeInHierarchy) continue;
                // Only components are matched, so a search for GameObject itself gives null in
                // this stub, while Unity returns an active scene GameObject.
                foreach (Component component in gameObject.components)
                {
                    if (component is T found && !component.destroyed) return found;
                }
            }
            return null;
        }
    }

    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }
}
