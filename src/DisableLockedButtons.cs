using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the block picker window: filters its single-block buttons by category and disables those
/// whose block is locked.
/// </summary>
public class DisableLockedButtons : MonoBehaviour
{
    /// <summary>
    /// Shows the buttons whose block carries _tag (all of them for Empty); a button is
    /// interactable only when its block is unlocked.
    /// </summary>
    public void EnableFilteredButtons(CellTag _tag)
    {
        foreach (BlockPickerButton pickerButton in GetComponentsInChildren<BlockPickerButton>(true))
        {
            if (pickerButton.targetSelectMethod != BuildingBlockPicker.SelectMethod.SpecificBlock)
            {
                continue;
            }

            BuildingBlock _block = pickerButton.block;
            pickerButton.gameObject.SetActive(_tag == CellTag.Empty || _block.categoryTags.Contains(_tag));
            pickerButton.GetComponent<Button>().interactable = _block.Unlocked;
        }
    }
}
