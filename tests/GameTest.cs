// What every test starts from: its own data folder, a fresh engine and the scene that the host
// builds, driven the way the host drives it (its commands, 1/60 s frames).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    protected readonly List<string> logs = new List<string>();
    private readonly StringWriter printed = new StringWriter();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataFolder);
        Application.logMessageReceived += Record;
        Engine.Output = printed;
        Load();
    }

    public void Dispose()
    {
        Application.logMessageReceived -= Record;
        Directory.Delete(dataFolder, true);
    }

    private void Record(string _condition, string _stackTrace, LogType _type) => logs.Add(_type + ": " + _condition);

    /// <summary>
    /// Loads the scene again on the same data folder, as starting the game again does; the
    /// settings are read again from the player prefs.
    /// </summary>
    protected static void Load()
    {
        typeof(Settings).GetField("currentSettings", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        GameScene.Load();
    }

    protected static void Run(string _command) => Program.Run(_command);

    protected static void Wait(float _seconds) => Program.Wait(_seconds);

    /// <summary>
    /// Presses and releases an input action, with a value when given ("1", "0 -1").
    /// </summary>
    protected static void Press(string _action, string _value = "")
    {
        Run($"press {_action} {_value}");
        Run($"release {_action}");
    }

    /// <summary>
    /// Past the intro, with the main menu that it opens closed again: the player can build.
    /// </summary>
    protected static void Play()
    {
        Wait(5f);
        Press("Menu");
        Wait(1f);
    }

    protected static GameObject Find(string _name) => Program.Find(_name);

    protected static T Find<T>(string _name) => Find(_name).GetComponent<T>();

    /// <summary>
    /// The lines the stand-ins printed so far, such as "audio: placeBlockMed".
    /// </summary>
    protected string[] Printed => printed.ToString().Split('\n');

    /// <summary>
    /// Moves the mouse to the screen pixel over the world point (_x, _y) on the building plane.
    /// </summary>
    protected static void PointAt(float _x, float _y)
    {
        Camera camera = Camera.main;
        Vector3 offset = new Vector3(_x, _y, Main.GridManager.GridPositionZ) - camera.transform.position;
        float tan = Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        float pixelX = (offset.x / offset.z / (tan * camera.aspect) * 0.5f + 0.5f) * Screen.width;
        float pixelY = (offset.y / offset.z / tan * 0.5f + 0.5f) * Screen.height;
        Input.SetMouse(new Vector2(pixelX, pixelY));
        Wait(0.1f);
    }

    /// <summary>
    /// Opens the picker window with a right click on the block's first category, then picks the
    /// block with its button there.
    /// </summary>
    protected static void Pick(string _block)
    {
        string category = Find<BlockPickerButton>("Pick " + _block).block.categoryTags[0].ToString();
        Run("hover " + category);
        Press("SecondaryAction");
        Run("unhover " + category);
        Wait(0.5f);
        Run("click Pick " + _block);
    }

    /// <summary>
    /// Picks the block in the picker window, then places it with its first cell on the cell
    /// (_x, _y) and waits for the camera shake to settle.
    /// </summary>
    protected static BuildingBlock Place(string _block, float _x, float _y)
    {
        Pick(_block);
        PointAt(_x + 0.5f, _y + 0.5f);
        Press("PrimaryAction");
        Wait(1f);
        return Main.BuildingBlockPlacer.AllPlacedBlocks.Last();
    }

    protected static BuildingBlock Preview => Find("Preview Parent").GetComponentInChildren<BuildingBlock>();

    /// <summary>
    /// Scene objects of that name, such as the clones of a prefab.
    /// </summary>
    protected static List<GameObject> All(string _name) => Engine.SceneObjects.Where(o => o.name == _name).ToList();
}
