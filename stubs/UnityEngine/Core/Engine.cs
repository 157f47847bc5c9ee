// Stand-in for the engine's player loop (the engine is not on this machine): the host's side of the
// engine. It keeps the scene's objects in creation order, loads a scene built in code, sends the
// messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) as the engine does, steps frames
// (coroutines, Invoke timers, tweens through the Frame event, end-of-frame destruction) and writes
// every printed line to one writer, the real standard output unless a test replaces it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Component> pendingStart = new List<Component>();
        private static readonly List<(Object target, float time)> pendingDestroy = new List<(Object, float)>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        private static int lastInstanceId;
        private static bool loading;

        /// <summary>
        /// Raised once a frame where the tweens advance: after Update, coroutines and Invoke timers.
        /// </summary>
        public static event Action Frame;

        /// <summary>
        /// Raised by Reset so every stand-in that keeps static state clears it.
        /// </summary>
        public static event Action Resetting;

        /// <summary>
        /// Live scene objects in creation order; prefabs and what lies under them are left out.
        /// </summary>
        public static IEnumerable<GameObject> SceneObjects => objects.Where(o => !o.destroyed && !o.IsAsset).ToList();

        internal static int NextInstanceId() => ++lastInstanceId;

        /// <summary>
        /// Where every printed line goes: the process's standard output, whatever Console.Out points
        /// at; a test may put its own writer here to read the lines.
        /// </summary>
        public static TextWriter Output = new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true, NewLine = "\n" };

        /// <summary>
        /// Writes one line to Output.
        /// </summary>
        public static void Print(string _line) => Output.WriteLine(_line);

        /// <summary>
        /// A fresh engine: the scene unloads as the engine unloads one (OnDisable, OnDestroy), the
        /// prefabs go too, and time starts again at 0.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject root in SceneObjects.Where(o => o.transform.parent is null)) DestroyNow(root);
            foreach (GameObject gameObject in objects)
            {
                gameObject.destroyed = true;
                foreach (Component component in gameObject.components) component.destroyed = true;
            }
            objects.Clear();
            pendingStart.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            Time.Reset();
            Resetting?.Invoke();
        }

        /// <summary>
        /// Runs the build, then sends Awake and OnEnable in creation order to every component of an
        /// object active in the hierarchy (objects activated meanwhile join the pass), then Start.
        /// </summary>
        public static void LoadScene(Action _build)
        {
            loading = true;
            try
            {
                _build();
                bool sent = true;
                while (sent)
                {
                    sent = false;
                    for (int i = 0; i < objects.Count; i++)
                    {
                        if (!objects[i].destroyed && !objects[i].IsAsset) sent |= WakeObject(objects[i]);
                    }
                }
            }
            finally
            {
                loading = false;
            }
            RunPendingStarts();
        }

        /// <summary>
        /// Marks an object and everything under it as a prefab: out of the scene, no messages, never found.
        /// </summary>
        public static void MakePrefab(GameObject _gameObject)
        {
            _gameObject.isPrefabRoot = true;
        }

        /// <summary>
        /// One frame of _deltaTime seconds.
        /// </summary>
        public static void Step(float _deltaTime)
        {
            Time.Advance(_deltaTime);
            RunPendingStarts();
            foreach (GameObject gameObject in SceneObjects)
            {
                foreach (Component component in gameObject.components.ToList())
                {
                    if (component is Behaviour behaviour && !component.destroyed && component.started
                        && behaviour.enabled && gameObject.activeInHierarchy)
                    {
                        Send(component, "Update");
                    }
                }
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutine.done && coroutine.lastFrame < Time.frameCount && Reached(coroutine.resumeAt))
                {
                    Resume(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var invoke in invokes.Where(i => Reached(i.time)).OrderBy(i => i.time).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.owner) Send(invoke.owner, invoke.method);
            }
            Frame?.Invoke();
            foreach (var destroy in pendingDestroy.Where(d => Reached(d.time)).ToList())
            {
                pendingDestroy.Remove(destroy);
                DestroyNow(destroy.target);
            }
            Input.EndFrame();
        }

        /// <summary>
        /// Sends OnApplicationQuit to the scene's behaviours, as the engine does when the player quits.
        /// </summary>
        public static void Quit()
        {
            foreach (GameObject gameObject in SceneObjects)
            {
                foreach (Component component in gameObject.components.ToList())
                {
                    if (component.awoken) Send(component, "OnApplicationQuit");
                }
            }
        }

        /// <summary>
        /// Whether scaled time has reached _time, allowing for the rounding of summed frame times.
        /// </summary>
        private static bool Reached(float _time) => Time.time >= _time - 0.0001f;

        internal static void Register(GameObject _gameObject)
        {
            objects.Add(_gameObject);
        }

        internal static bool IsLive(GameObject _gameObject) => !loading && !_gameObject.IsAsset && _gameObject.activeInHierarchy;

        /// <summary>
        /// Awake and OnEnable for a hierarchy made without messages (a clone), once it is in place.
        /// </summary>
        internal static void Awaken(GameObject _root)
        {
            if (!IsLive(_root)) return;
            foreach (Transform transform in Preorder(_root.transform)) WakeObject(transform.gameObject);
        }

        /// <summary>
        /// Awake (and OnEnable) for each component of an active object that has not had it, in
        /// order, until one of them deactivates the object; true when any was sent.
        /// </summary>
        private static bool WakeObject(GameObject _gameObject)
        {
            bool sent = false;
            foreach (Component component in _gameObject.components.ToList())
            {
                if (!_gameObject.activeInHierarchy) break;
                if (component.awoken || component.destroyed) continue;
                Wake(component);
                sent = true;
            }
            return sent;
        }

        internal static void ComponentAdded(Component _component)
        {
            if (IsLive(_component.gameObject)) Wake(_component);
        }

        /// <summary>
        /// Objects that become active get Awake (the first time) or OnEnable; during a load, those
        /// that had no Awake yet join the load's pass instead. Objects that become inactive get
        /// OnDisable and their coroutines stop.
        /// </summary>
        internal static void ActiveChanged(GameObject _gameObject, bool _active)
        {
            if (_gameObject.IsAsset) return;
            foreach (Transform transform in Preorder(_gameObject.transform))
            {
                GameObject current = transform.gameObject;
                if (_active && !current.activeInHierarchy) continue;
                if (_active && !loading) WakeObject(current);
                foreach (Component component in current.components.ToList())
                {
                    if (component.destroyed || !component.awoken) continue;
                    if (_active)
                    {
                        if (component is Behaviour { enabled: true } && !component.enableSent) SendEnable(component, true);
                    }
                    else
                    {
                        if (component.enableSent) SendEnable(component, false);
                        if (component is MonoBehaviour behaviour) StopCoroutines(behaviour);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour _behaviour)
        {
            if (!_behaviour.awoken || _behaviour.destroyed) return;
            if (_behaviour.enabled && _behaviour.gameObject.activeInHierarchy && !_behaviour.enableSent)
            {
                SendEnable(_behaviour, true);
            }
            else if (!_behaviour.enabled && _behaviour.enableSent)
            {
                SendEnable(_behaviour, false);
            }
        }

        private static IEnumerable<Transform> Preorder(Transform _root)
        {
            yield return _root;
            foreach (Transform child in _root.children.ToList())
            {
                foreach (Transform t in Preorder(child)) yield return t;
            }
        }

        private static void Wake(Component _component)
        {
            _component.awoken = true;
            Send(_component, "Awake");
            if (_component.destroyed) return;
            if (_component is Behaviour behaviour && behaviour.enabled && _component.gameObject.activeInHierarchy)
            {
                SendEnable(_component, true);
            }
            else if (!(_component is Behaviour))
            {
                _component.started = true;
            }
        }

        /// <summary>
        /// OnEnable or OnDisable; an enabled behaviour that has had no Start gets it before its
        /// next Update.
        /// </summary>
        private static void SendEnable(Component _component, bool _enable)
        {
            _component.enableSent = _enable;
            if (_enable && !_component.started && !pendingStart.Contains(_component)) pendingStart.Add(_component);
            Send(_component, _enable ? "OnEnable" : "OnDisable");
        }

        private static void RunPendingStarts()
        {
            while (pendingStart.Count > 0)
            {
                Component component = pendingStart[0];
                pendingStart.RemoveAt(0);
                if (component.destroyed || component.started) continue;
                if (component is Behaviour behaviour && (!behaviour.enabled || !component.gameObject.activeInHierarchy)) continue;
                component.started = true;
                object result = Send(component, "Start");
                if (result is IEnumerator routine && component is MonoBehaviour owner) StartCoroutine(owner, routine);
            }
        }

        /// <summary>
        /// Calls a message found by name on the component's type or its bases; an exception is logged
        /// and the frame goes on.
        /// </summary>
        internal static object Send(Component _component, string _message)
        {
            MethodInfo method = FindMessage(_component.GetType(), _message);
            if (method == null) return null;
            try
            {
                return method.Invoke(_component, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, _component);
                return null;
            }
        }

        private static MethodInfo FindMessage(Type _type, string _message)
        {
            if (messageCache.TryGetValue((_type, _message), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = _type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethod(_message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            messageCache[(_type, _message)] = found;
            return found;
        }

        internal static void ScheduleDestroy(Object _target, float _delay)
        {
            if (_target is null || _target.destroyed) return;
            pendingDestroy.Add((_target, Time.time + _delay));
        }

        internal static void DestroyNow(Object _target)
        {
            if (_target is null || _target.destroyed) return;
            if (_target is GameObject gameObject)
            {
                foreach (Transform transform in Preorder(gameObject.transform).Reverse())
                {
                    foreach (Component component in transform.gameObject.components.ToList()) DestroyComponent(component);
                    transform.gameObject.destroyed = true;
                }
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                objects.RemoveAll(o => o.destroyed);
            }
            else if (_target is Component component)
            {
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
            }
            else
            {
                _target.destroyed = true;
            }
        }

        private static void DestroyComponent(Component _component)
        {
            if (_component.destroyed) return;
            if (_component.enableSent) SendEnable(_component, false);
            if (_component.awoken) Send(_component, "OnDestroy");
            if (_component is MonoBehaviour behaviour) StopCoroutines(behaviour);
            invokes.RemoveAll(i => ReferenceEquals(i.owner, _component));
            _component.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour _owner, IEnumerator _routine)
        {
            Coroutine coroutine = new Coroutine(_owner, _routine);
            if (!_owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{_owner.name}' is inactive!");
                coroutine.done = true;
                return coroutine;
            }
            coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(Coroutine _coroutine)
        {
            if (_coroutine != null) _coroutine.done = true;
        }

        internal static void StopCoroutines(MonoBehaviour _owner)
        {
            foreach (Coroutine coroutine in coroutines.Where(c => ReferenceEquals(c.owner, _owner))) coroutine.done = true;
        }

        /// <summary>
        /// Runs the coroutine to its next wait: a yielded IEnumerator runs inside it first,
        /// WaitForSeconds waits on scaled time, anything else waits one frame.
        /// </summary>
        private static void Resume(Coroutine _coroutine)
        {
            _coroutine.lastFrame = Time.frameCount;
            _coroutine.resumeAt = 0f;
            while (!_coroutine.done)
            {
                IEnumerator top = _coroutine.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, _coroutine.owner);
                    _coroutine.done = true;
                    return;
                }
                if (!moved)
                {
                    _coroutine.stack.Pop();
                    if (_coroutine.stack.Count == 0) _coroutine.done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds wait:
                        _coroutine.resumeAt = Time.time + wait.seconds;
                        return;
                    case IEnumerator nested:
                        _coroutine.stack.Push(nested);
                        continue;
                    default:
                        return;
                }
            }
        }

        internal static void Invoke(MonoBehaviour _owner, string _method, float _delay)
        {
            invokes.Add((_owner, _method, Time.time + _delay));
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float _seconds)
        {
            seconds = _seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int lastFrame;
        internal float resumeAt;

        internal Coroutine(MonoBehaviour _owner, IEnumerator _routine)
        {
            owner = _owner;
            stack.Push(_routine);
        }
    }
}
