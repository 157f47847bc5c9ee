// The engine's part for a player: loads the game's scene, then reads one command per line from
// standard input and turns it into input, frames or a look at the scene. Time passes only on
// `wait`, 1/60 s a frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public static class Program
{
    public const float FrameTime = 1f / 60f;

    private static readonly List<GameObject> hovered = new List<GameObject>();

    public static void Main()
    {
        GameScene.Load();
        string line;
        while ((line = System.Console.In.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            try
            {
                Run(line);
            }
            catch (CommandException e)
            {
                Engine.Print("error: " + e.Message);
            }
            catch (Exception e)
            {
                // A fault in the game's code that the command reached is logged, as the engine
                // logs one in an event handler, and the run goes on.
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }
        Engine.Quit();
    }

    /// <summary>
    /// A command that can't be run: unknown, with a missing or wrong argument or name.
    /// </summary>
    public class CommandException : Exception
    {
        public CommandException(string _message) : base(_message)
        {
        }
    }

    /// <summary>
    /// Runs one command; one that can't be run throws a CommandException.
    /// </summary>
    public static void Run(string _line)
    {
        string[] words = _line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string Word(int _index) => _index < words.Length ? words[_index] : throw new CommandException($"'{words[0]}' misses an argument");
        string rest = _line.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "wait":
                Wait(Number(Word(1)));
                break;
            case "mouse":
                Input.SetMouse(new Vector2(Number(Word(1)), Number(Word(2))));
                break;
            case "press":
                object value = words.Length > 3 ? new Vector2(Number(words[2]), Number(words[3])) : words.Length > 2 ? Number(words[2]) : null;
                if (!Action(Word(1)).Press(value, Device())) throw new CommandException($"action '{words[1]}' is disabled");
                break;
            case "release":
                Action(Word(1)).Release(Device());
                break;
            case "scheme":
                GameScene.PlayerInput.SwitchCurrentControlScheme(rest);
                break;
            case "key":
                Input.PressKey(Enum.TryParse(Word(1), true, out KeyCode key) ? key : throw new CommandException($"no key '{words[1]}'"));
                break;
            case "hover":
                Hover(Find(rest));
                break;
            case "unhover":
                Find(rest);
                Hover(null);
                break;
            case "click":
                Click(Find(rest));
                break;
            case "set":
                Word(2);
                SetControl(Find(string.Join(' ', words[1..^1])), words[^1]);
                break;
            case "call":
                // The object's name may hold spaces: the longest run of words that names an object.
                int nameEnd = Enumerable.Range(2, Math.Max(0, words.Length - 3)).Reverse()
                    .FirstOrDefault(i => Engine.SceneObjects.Any(o => o.name == string.Join(' ', words[1..i])), 2);
                Call(Find(string.Join(' ', words[1..nameEnd])), Word(nameEnd), Word(nameEnd + 1), words[(nameEnd + 2)..]);
                break;
            case "show":
                Show(rest.Length == 0 ? null : Find(rest));
                break;
            default:
                throw new CommandException($"unknown command '{words[0]}'");
        }
    }

    public static void Wait(float _seconds)
    {
        for (int i = 0; i < Mathf.RoundToInt(_seconds / FrameTime); i++)
        {
            Engine.Step(FrameTime);
        }
    }

    private static float Number(string _text)
        => float.TryParse(_text, NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? number : throw new CommandException($"'{_text}' is no number");

    private static InputAction Action(string _name) => GameScene.Actions.FindAction(_name) ?? throw new CommandException($"no action '{_name}'");

    private static InputDevice Device() => GameScene.PlayerInput.currentControlScheme == "Gamepad" ? Gamepad.current : Mouse.current;

    /// <summary>
    /// The first scene object of that name, active ones first.
    /// </summary>
    public static GameObject Find(string _name)
    {
        List<GameObject> objects = Engine.SceneObjects.Where(o => o.name == _name).ToList();
        return objects.FirstOrDefault(o => o.activeInHierarchy) ?? objects.FirstOrDefault() ?? throw new CommandException($"no object '{_name}'");
    }

    /// <summary>
    /// The pointer moves onto _target (or off everything): objects it leaves get exit, objects it
    /// enters get enter, parents included, as the event system sends them.
    /// </summary>
    public static void Hover(GameObject _target)
    {
        List<GameObject> chain = new List<GameObject>();
        for (Transform t = _target ? _target.transform : null; t != null; t = t.parent) chain.Add(t.gameObject);
        PointerEventData data = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
        foreach (GameObject left in hovered.Except(chain))
        {
            ExecuteEvents.Execute<IPointerExitHandler>(left, data, (h, d) => h.OnPointerExit((PointerEventData)d));
        }
        foreach (GameObject entered in chain.Except(hovered).Reverse())
        {
            ExecuteEvents.Execute<IPointerEnterHandler>(entered, data, (h, d) => h.OnPointerEnter((PointerEventData)d));
        }
        hovered.Clear();
        hovered.AddRange(chain);
    }

    /// <summary>
    /// Clicks _target where a pointer could land on it: active, and scaled to 0 neither itself nor
    /// through a parent. A button that is not interactable takes the click and does nothing.
    /// </summary>
    public static void Click(GameObject _target)
    {
        Button button = _target.GetComponent<Button>() ?? throw new CommandException($"'{_target.name}' is no button");
        for (Transform t = _target.transform; t != null; t = t.parent)
        {
            if (!t.gameObject.activeSelf || t.localScale.x == 0f || t.localScale.y == 0f) throw new CommandException($"no pointer can reach '{_target.name}'");
        }
        Hover(_target);
        if (button.interactable && button.isActiveAndEnabled) button.onClick.Invoke();
        Hover(null);
    }

    /// <summary>
    /// Sets a toggle, slider or dropdown as a player would, raising its event.
    /// </summary>
    public static void SetControl(GameObject _target, string _value)
    {
        if (_target.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = _value == "1" || _value == "true";
        else if (_target.GetComponent<Slider>() is Slider slider) slider.value = Number(_value);
        else if (_target.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown)
        {
            int index = dropdown.options.FindIndex(o => o.text.Replace(" ", "") == _value);
            dropdown.value = index >= 0 ? index : (int)Number(_value);
        }
        else throw new CommandException($"'{_target.name}' is no toggle, slider or dropdown");
    }

    /// <summary>
    /// Calls a method as the inspector's button would: on the named component, or on the asset of
    /// that type that one of the object's components holds.
    /// </summary>
    public static object Call(GameObject _target, string _component, string _method, string[] _args)
    {
        object target = _target.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == _component)
            ?? _target.GetComponents<Component>().SelectMany(c => c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => f.FieldType.Name == _component).Select(f => f.GetValue(c))).FirstOrDefault(v => v != null)
            ?? throw new CommandException($"no component '{_component}' on '{_target.name}'");
        MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(m => m.Name == _method && m.GetParameters().Length == _args.Length)
            ?? throw new CommandException($"no method '{_method}' with {_args.Length} arguments on '{_component}'");
        object[] values;
        try
        {
            values = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
                ? Enum.Parse(p.ParameterType, _args[i]) : Convert.ChangeType(_args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException)
        {
            throw new CommandException($"wrong arguments for '{_method}': {e.Message}");
        }
        object result = method.Invoke(target, values);
        Engine.Print($"{_component}.{_method} -> {result ?? "done"}");
        return result;
    }

    /// <summary>
    /// Prints the active hierarchy (or _root's) with each object's position, scale and components.
    /// </summary>
    public static void Show(GameObject _root)
    {
        IEnumerable<Transform> roots = _root ? new[] { _root.transform } : Engine.SceneObjects.Where(o => o.transform.parent == null).Select(o => o.transform);
        foreach (Transform root in roots) Show(root, 0);
    }

    private static void Show(Transform _transform, int _depth)
    {
        if (!_transform.gameObject.activeInHierarchy) return;
        string components = string.Join("", _transform.GetComponents<Component>().Skip(1)
            .Select(c => " [" + c.GetType().Name + (c.Describe() is string d ? " " + d : "") + "]"));
        Engine.Print($"{new string(' ', _depth * 2)}{_transform.name} pos={_transform.position} scale={_transform.localScale}{components}");
        foreach (Transform child in _transform) Show(child, _depth + 1);
    }
}
