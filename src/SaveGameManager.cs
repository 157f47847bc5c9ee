using System.IO;
using UnityEngine;

/// <summary>
/// Saves and loads the game (save.json) on the Save and Load actions, and stores the progress
/// (progress.json), both as JSON in Application.persistentDataPath.
/// </summary>
public class SaveGameManager : MonoBehaviour
{
    public enum Mode { Save, Load }

    /// <summary>
    /// Maps the saved block IDs back to block prefabs.
    /// </summary>
    public BuildingBlockLibrary buildingBlockLibrary;

    private Mode currentMode;

    /// <summary>
    /// The mode of the last save or load request.
    /// </summary>
    public Mode CurrentMode
    {
        get { return currentMode; }
    }

    private string SaveFilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "save.json"); }
    }

    private string ProgressFilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "progress.json"); }
    }

    private void OnEnable()
    {
        Main.InputManager.OnSaveDown.AddListener(OnSaveDown);
        Main.InputManager.OnLoadDown.AddListener(OnLoadDown);
    }

    private void OnDisable()
    {
        Main.InputManager.OnSaveDown.RemoveListener(OnSaveDown);
        Main.InputManager.OnLoadDown.RemoveListener(OnLoadDown);
    }

    public void SaveProgress(SavedProgress _progress)
    {
        File.WriteAllText(ProgressFilePath, JsonUtility.ToJson(_progress));
    }

    /// <summary>
    /// A new, empty SavedProgress when no progress has been saved yet.
    /// </summary>
    public SavedProgress LoadProgress()
    {
        if (!File.Exists(ProgressFilePath))
        {
            return new SavedProgress();
        }
        return JsonUtility.FromJson<SavedProgress>(File.ReadAllText(ProgressFilePath));
    }

    /// <summary>
    /// Replaces the placed blocks with the snapshot's blocks and blends at once to its palette.
    /// </summary>
    public void ApplyUndoSaveData(SaveData _saveData)
    {
        Main.BuildingBlockPlacer.ClearAllBlocks();
        foreach (SavedBuildingBlock savedBlock in _saveData.blocks)
        {
            Main.BuildingBlockPlacer.RecreateSavedBlock(savedBlock);
        }
        Main.ColorManager.ApplySavePalette(_saveData.palette);
    }

    private void OnSaveDown()
    {
        currentMode = Mode.Save;
        File.WriteAllText(SaveFilePath, JsonUtility.ToJson(new SaveData()));
        Main.AudioManager.PlayGameSaved();
    }

    /// <summary>
    /// The saved game is applied behind a fade to black, and undo then starts over from it.
    /// </summary>
    private void OnLoadDown()
    {
        currentMode = Mode.Load;
        if (!File.Exists(SaveFilePath))
        {
            Debug.LogWarning("No save file to load at " + SaveFilePath, this);
            return;
        }

        SaveData _saveData = JsonUtility.FromJson<SaveData>(File.ReadAllText(SaveFilePath));
        Main.UIManager.FadeToBlackAndExecute(() =>
        {
            ApplyUndoSaveData(_saveData);
            Main.UndoManager.ClearUndoHistory();
        });
    }
}
