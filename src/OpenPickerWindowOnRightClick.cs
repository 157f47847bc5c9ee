/*
 * Tracks whether the pointer is over this object and, on the input manager's secondary action
 * while hovered, toggles the block picker window for its filter tag and closes the in-game UI.
 * OpenWindow does the same without needing hover and is what the gamepad navigator calls.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OpenPickerWindowOnRightClick : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    bool focused;

    [SerializeField]
    public CellTag filterTag;

    public void OnPointerEnter(PointerEventData eventData)
    {
        focused = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        focused = false;
    }

    private void OnEnable()
    {
        Main.InputManager.OnSecondaryActionDown.AddListener(OnSecondaryActionDown);
    }

    private void OnDisable()
    {
        Main.InputManager.OnSecondaryActionDown.RemoveListener(OnSecondaryActionDown);
    }

    void OnSecondaryActionDown()
    {
        if (focused)
        {
            Main.UIManager.ToggleBlockPickerWindow(filterTag);
            Main.UIManager.CloseInGameUI();
        }
    }

    public void OpenWindow()
    {
        Main.UIManager.ToggleBlockPickerWindow(filterTag);
        Main.UIManager.CloseInGameUI();
    }
}
