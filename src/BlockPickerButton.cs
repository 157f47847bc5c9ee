using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on a picker Button; a click sets how the next block is picked (or toggles the eyedropper)
/// and makes the button the picker bar's selected one.
/// </summary>
public class BlockPickerButton : MonoBehaviour
{
    public BuildingBlockPicker.SelectMethod targetSelectMethod;
    public bool isEyeDropper;
    /// <summary>
    /// The block picked with SpecificBlock.
    /// </summary>
    public BuildingBlock block;
    /// <summary>
    /// The category drawn from with FilterByTag.
    /// </summary>
    public CellTag filterTag;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        if (isEyeDropper)
        {
            Main.BuildingBlockPlacer.ToggleEyeDropperMode();
        }
        else
        {
            switch (targetSelectMethod)
            {
                case BuildingBlockPicker.SelectMethod.BagDraw:
                    Main.BuildingBlockPicker.SetBagDraw();
                    Main.BuildingBlockPlacer.SpawnNextBlockPreview(false);
                    break;
                case BuildingBlockPicker.SelectMethod.FilterByTag:
                    Main.BuildingBlockPicker.SetTagFilter(filterTag);
                    Main.BuildingBlockPlacer.SpawnNextBlockPreview(false);
                    break;
                case BuildingBlockPicker.SelectMethod.SpecificBlock:
                    // SetSpecificBlock spawns the new preview itself.
                    Main.BuildingBlockPicker.SetSpecificBlock(block);
                    break;
            }
        }
        ClickButton();
    }

    /// <summary>
    /// Only selects the button; the gamepad navigator calls this alone for single-block buttons so
    /// that moving onto one does not pick its block.
    /// </summary>
    public void ClickButton()
    {
        Main.UIManager.selectedPickerButton = GetComponent<Button>();
    }
}
