/*
 * Keeps a list of SaveData snapshots with a cursor. RegisterUndoStep drops any redo entries and
 * appends a new snapshot; Undo and Redo move the cursor and pass the chosen entry to
 * SaveGameManager.ApplyUndoSaveData, but neither runs while a menu is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;

public class UndoManager : MonoBehaviour
{
    [SerializeField] private List<SaveData> undoHistory = new List<SaveData>();
    private int currentIndex = -1;
    public bool debugPrints = false;

    public void RegisterUndoStep()
    {
        // Remove all redo steps after the current undo step
        if (currentIndex < undoHistory.Count - 1)
        {
            // Example: with history [A, B, C] at index 1 after an undo, this removes 1 entry from
            // index 2 (C), then D is appended and the index becomes 2.
            undoHistory.RemoveRange(currentIndex + 1, undoHistory.Count - currentIndex - 1);
        }

        // Add the new SaveData to the undo history
        undoHistory.Add(new SaveData());
        currentIndex = undoHistory.Count - 1;
    }

    public void Undo()
    {
        if(Main.UIManager.MenuIsOpen)
        {
            return;
        }


        // Index 0 is the baseline registered in Start or ClearUndoHistory, so undo never goes
        // below it.
        if (currentIndex > 0)
        {
            if(debugPrints)
                Debug.Log("Undo");
            currentIndex--;

            Main.SaveGameManager.ApplyUndoSaveData(undoHistory[currentIndex]);
        }
        else
        {
            if (debugPrints)
                Debug.Log("No undo step available.");
        }
    }

    public void Redo()
    {
        if (Main.UIManager.MenuIsOpen)
        {
            return;
        }

        if (currentIndex < undoHistory.Count - 1)
        {
            if (debugPrints)
                Debug.Log("Redo");
            currentIndex++;

            Main.SaveGameManager.ApplyUndoSaveData(undoHistory[currentIndex]);
        }
        else
        {
            if (debugPrints)
                Debug.Log("No redo step available.");
        }
    }

    private void Start()
    {
        RegisterUndoStep();
        Main.InputManager.OnUndoDown.AddListener(Undo);
        Main.InputManager.OnRedoDown.AddListener(Redo);
    }

    public void ClearUndoHistory()
    {
        undoHistory.Clear();
        // After Clear the stale index cannot be below Count - 1 = -1, so nothing is removed, and
        // the new entry becomes index 0.
        RegisterUndoStep();
    }

}
