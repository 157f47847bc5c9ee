/*
 * Drives gamepad navigation for the UIMenu on the same object. While the component is enabled it
 * listens to input-system actions and turns directional input into index steps over a list of
 * RectTransform items. The newly chosen item gets focus, its button is registered with the UI
 * manager, and in block-picker menus it is also clicked. Holding a direction repeats the step from
 * Update after a delay, spaced by a cooldown. Settings menus add toggles, sliders and a dropdown
 * whose options are stepped with the same routine, and grid menus move by the column count. Scroll
 * rects are eased each frame toward the selected item, and a block-picker grid stores its scroll
 * position per filter tag on close and restores it when reopened with keyboard and mouse.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using System.Collections.Generic;

[RequireComponent(typeof(UIMenu))]
public class MenuGamepadNavigator : MonoBehaviour
{
    /// <summary>
    /// Vertical reacts to up and down, Horizontal to left and right, and Grid to both, where up and
    /// down move by one row's worth of columns.
    /// </summary>
    public enum DirectionMode
    {
        Vertical,
        Horizontal,
        Grid
    }
    /// <summary>
    /// Besides choosing the axis mapping, Grid makes Awake look up a GridLayoutGroup, makes index
    /// steps clamp at the ends instead of wrapping, and makes Update reselect the current cell
    /// every frame.
    /// </summary>
    public DirectionMode directionMode;

    /// <summary>
    /// Read only when overwriteMenuItems is set; CopyMenuItems rebuilds it from the UIMenu's own
    /// list.
    /// </summary>
    [SerializeField]
    private List<RectTransform> menuItemsOverride = new List<RectTransform>();

    /// <summary>
    /// Returned instead of menuItemsOverride when this is a save game gallery and the save manager
    /// is in load mode.
    /// </summary>
    [SerializeField]
    private List<RectTransform> menuItemsOverrideLoadScreen = new List<RectTransform>();

    [SerializeField]
    private InputActionReference directionalInputAction;
    [SerializeField]
    private InputActionReference primaryInputAction;
    [SerializeField]
    private InputActionReference closeMenuInputAction;
    [SerializeField]
    private InputActionReference openPickerWindowAction;
    /// <summary>
    /// The close action invokes this button's onClick, and in Grid mode CopyMenuItems drops any
    /// item whose first child Button is this one.
    /// </summary>
    [SerializeField]
    private Button closeButtonToMimic;

    [SerializeField]
    private bool overwriteMenuItems = false;

    /// <summary>
    /// When set, selecting an item also clicks its block picker button, the primary action no
    /// longer clicks buttons, and the open-picker action can act.
    /// </summary>
    public bool isBlockPickerButtons = false;

    /// <summary>
    /// When set, the scroll position is stored per filter tag on close and restored on a
    /// keyboard-and-mouse reopen, and the grid starts scrolled to the top.
    /// </summary>
    public bool isBlockPickerGrid = false;

    public bool isSaveGameGallery = false;
    /// <summary>
    /// Found in Awake only for a save game gallery; it is moved opposite to the step while the
    /// selection is on an interior item.
    /// </summary>
    private RectTransformMover mover;

    public bool isSettingsMenu = false;
    public ScrollRect scrollRect;
    public bool debugPrints = false;

    /// <summary>
    /// Used as a lerp factor multiplied by Time.deltaTime, so 10 at 60 frames per second closes
    /// about a sixth of the remaining gap each frame; the dropdown list uses half of it.
    /// </summary>
    public float autoScrollSpeed = 10;
    /// <summary>
    /// Distance in content units kept between the selected item and the top or bottom edge of the
    /// viewport.
    /// </summary>
    public float autoScrollPadding = 100;

    /// <summary>
    /// Keyed by UIManager.CurrentFilterTag, so each filter of the block picker grid restores its
    /// own scroll position.
    /// </summary>
    private Dictionary<CellTag, float> lastScrollPosPerFilter = new Dictionary<CellTag, float>();

    /// <summary>
    /// Falls back to 1, the top of a vertical ScrollRect, for a filter tag that has no stored
    /// position yet.
    /// </summary>
    private float LastScrollRectPos
    {
        get
        {
            if (!lastScrollPosPerFilter.ContainsKey(Main.UIManager.CurrentFilterTag))
            {
                return 1;
            }

            return lastScrollPosPerFilter[Main.UIManager.CurrentFilterTag];
        }
    }

    /// <summary>
    /// Kept so that zoom input in Update can stop a restore that is still running.
    /// </summary>
    private Coroutine autoscrollToLastGridPosRoutine;
    /// <summary>
    /// False until the first close, which stores 1 instead of the real position.
    /// </summary>
    private bool hasInitializedScrollRectPos;

    /// <summary>
    /// Resolves the active item list: the UIMenu's items unless overwriteMenuItems is set,
    /// otherwise an override list chosen by the gallery's save mode.
    /// </summary>
    private List<RectTransform> UIMenuItems
    {
        get
        {
            if (!overwriteMenuItems)
            {
                return uiMenu.menuItems;
            }

            if (isSaveGameGallery)
            {
                switch (Main.SaveGameManager.CurrentMode)
                {
                    case SaveGameManager.Mode.Save:
                        return menuItemsOverride; //same function as in level version since the first element is already the grid of save items
                    case SaveGameManager.Mode.Load:
                        return menuItemsOverrideLoadScreen; //basically no overrides on the load screen but ut still requires the first element to be a grid of save items
                }
            }

            // Also reached by a gallery whose save mode is neither Save nor Load.
            return menuItemsOverride;
        }
    }

    private UIMenu uiMenu;
    /// <summary>
    /// -1 means nothing is selected; a step of +1 from -1 lands on index 0, or on the first active
    /// item after it.
    /// </summary>
    private int currentIndex = -1;
    
    /// <summary>
    /// Seconds a direction must be held before it starts repeating.
    /// </summary>
    private float UIInputRepeatDelay = 0.5f;
    /// <summary>
    /// Seconds between repeated steps once repeating has begun; for example, a stick held for 0.8 s
    /// steps at the press and then at about 0.5, 0.6, 0.7 and 0.8 s.
    /// </summary>
    private float UIInputCooldown = 0.1f;
    private float UIInputCooldownTimer;
    /// <summary>
    /// Time.time of the press that started the current direction; the repeat delay is measured from
    /// it.
    /// </summary>
    private double directionInputUIStartTime;
    /// <summary>
    /// Latest stick value, updated on the started, performed and canceled phases; repeats stop once
    /// its magnitude is 0.01 or less.
    /// </summary>
    private Vector2 directionalInputUI;

    /// <summary>
    /// Rebuilds the override list from the UIMenu's items. In Grid mode it drops items without a
    /// child Button, items whose first Button is the close button, and items carrying a
    /// LayoutGroup, so only grid cells remain to step through.
    /// </summary>
    public void CopyMenuItems()
    {
        menuItemsOverride = new List<RectTransform>();

        foreach (RectTransform item in GetComponent<UIMenu>().menuItems)
        {
            if ((directionMode == DirectionMode.Grid) && (!item.GetComponentInChildren<Button>() || item.GetComponentInChildren<Button>() == closeButtonToMimic || item.GetComponent<LayoutGroup>()))
            {
                continue;
            }

            menuItemsOverride.Add(item);
        }
    }

    /// <summary>
    /// Caches components that later methods use without further lookup; uiMenu must be set here
    /// because OnEnable subscribes to it.
    /// </summary>
    private void Awake()
    {
        uiMenu = GetComponent<UIMenu>();

        if (isSaveGameGallery)
        {
            mover = GetComponentInChildren<RectTransformMover>();
        }

        if (directionMode == DirectionMode.Grid)
        {
            gridComponent = GetComponentInChildren<GridLayoutGroup>();
        }

        if (isBlockPickerGrid)
        {
            // Starts the picker grid scrolled to the top.
            scrollRect.verticalNormalizedPosition = 1;
        }
    }

    /// <summary>
    /// Enables each assigned action and subscribes to it. The directional action is hooked on all
    /// three phases so that the stored stick value also sees the release. Opening the menu resets
    /// the selection, and closing it stores the scroll position.
    /// </summary>
    private void OnEnable()
    {
        if (directionalInputAction != null)
        {
            directionalInputAction.action.Enable();
            directionalInputAction.action.started += OnDirectionalInput;
            directionalInputAction.action.performed += OnDirectionalInput;
            directionalInputAction.action.canceled += OnDirectionalInput;
        }

        if (closeMenuInputAction != null)
        {
            closeMenuInputAction.action.Enable();
            closeMenuInputAction.action.started += OnCloseMenuInput;
        }

        if (primaryInputAction != null)
        {
            primaryInputAction.action.Enable();
            primaryInputAction.action.performed += OnPrimaryDown;
        }

        if (openPickerWindowAction != null)
        {
            openPickerWindowAction.action.Enable();
            openPickerWindowAction.action.performed += OnOpenPickerWindow;
        }

        uiMenu.OnMenuOpen.AddListener(NavigateToDefaultItem);
        uiMenu.OnMenuClose.AddListener(StoreLastScrollPos);
        Main.InputManager.OnSecondaryActionDown.AddListener(OnSecondaryActionDown);
    }

    /// <summary>
    /// Undoes each subscription made in OnEnable, so a disabled navigator no longer reacts to input
    /// or menu events.
    /// </summary>
    private void OnDisable()
    {
        if (directionalInputAction != null)
        {
            directionalInputAction.action.Disable();
            directionalInputAction.action.started -= OnDirectionalInput;
            directionalInputAction.action.performed -= OnDirectionalInput;
            directionalInputAction.action.canceled -= OnDirectionalInput;
        }

        if (closeMenuInputAction != null)
        {
            closeMenuInputAction.action.Disable();
            closeMenuInputAction.action.started -= OnCloseMenuInput;
        }

        if (primaryInputAction != null)
        {
            primaryInputAction.action.Disable();
            primaryInputAction.action.performed -= OnPrimaryDown;
        }

        if (openPickerWindowAction != null)
        {
            openPickerWindowAction.action.Disable();
            openPickerWindowAction.action.performed -= OnOpenPickerWindow;
        }

        uiMenu.OnMenuOpen.RemoveListener(NavigateToDefaultItem);
        uiMenu.OnMenuClose.RemoveListener(StoreLastScrollPos);
        Main.InputManager.OnSecondaryActionDown.RemoveListener(OnSecondaryActionDown);
    }

    void OnSecondaryActionDown()
    {
    }

    /// <summary>
    /// All gamepad handling is gated on the current input method; only the zoom check for the block
    /// picker grid runs for every input method.
    /// </summary>
    private void Update()
    {     
        if (Main.InputManager.CurrentInput == InputManager.InputMethod.Gamepad)
        {
            UIInputCooldownTimer -= Time.deltaTime;

            // A held direction repeats only after the repeat delay since the press, while the
            // stick is still deflected and the cooldown has run out.
            if (Time.time - directionInputUIStartTime >= UIInputRepeatDelay && directionalInputUI.magnitude > 0.01f && UIInputCooldownTimer <= 0)
            {
                ProcessDirectionalInput(directionalInputUI);
                UIInputCooldownTimer = UIInputCooldown;
            }
            if (isSettingsMenu)
            {
                UpdateScrollToSelected();

                // While the dropdown is open, the toggle of the option being stepped to is
                // selected every frame so that its highlight follows the navigation.
                if (dropdownIsOpen && dropDownOptionToSelect)
                {
                    dropDownOptionToSelect.Select();
                }
                if (dropdownIsOpen)
                {
                    var dropdownScrollRect = dropDownComponent.GetComponentInChildren<ScrollRect>();
                    // Eases the open dropdown's list toward the position computed by
                    // UpdateDropdownToOption.
                    dropdownScrollRect.verticalNormalizedPosition = Mathf.Lerp(dropdownScrollRect.verticalNormalizedPosition, dropDownScrollPosition, (autoScrollSpeed * Time.deltaTime) * 0.5f);
                }
            }
            // Only runs once a cell has been chosen, since currentIndex is -1 before the first
            // step.
            if (uiMenu.IsOpened && directionMode == DirectionMode.Grid && currentIndex >= 0)
            {
                // Grid cells are selected again every frame, which keeps the highlight on the
                // current cell.
                UIMenuItems[currentIndex].GetComponentInChildren<Selectable>().Select();
                UpdateScrollToSelected();
            }
        }
        if (isBlockPickerGrid)
        {
            // Zoom input while the grid is open stops the running restore coroutine so that it no
            // longer overwrites the scroll position.
            if (uiMenu.IsOpened && Main.InputManager.CameraZoomInput != 0 && autoscrollToLastGridPosRoutine != null)
            {
                StopCoroutine(autoscrollToLastGridPosRoutine);
            }
        }
    }

    private void OnOpenPickerWindow(InputAction.CallbackContext context)
    {
        // Nothing is selected yet, so there is no item to open a picker for.
        if (currentIndex < 0)
        {
            return;
        }

        // Looks up the picker opener on the item under the current selection, if it has one.
        var pickerOpener = UIMenuItems[currentIndex].GetComponentInChildren<OpenPickerWindowOnRightClick>();

        if (isBlockPickerButtons && uiMenu.IsOpened && pickerOpener != null)
        {
            pickerOpener.OpenWindow();
        }

        // A specific-block button that is not the eyedropper is also clicked here, because
        // UpdateCurrentSelected does not click those when they are selected.
        if (isBlockPickerButtons && uiMenu.IsOpened)
        {
            var blockPicker = UIMenuItems[currentIndex].GetComponentInChildren<BlockPickerButton>();
            if (blockPicker != null && blockPicker.targetSelectMethod == BuildingBlockPicker.SelectMethod.SpecificBlock && !blockPicker.isEyeDropper)
            {
                blockPicker.GetComponentInChildren<Button>().onClick.Invoke();
            }
        }
    }

    private void OnPrimaryDown(InputAction.CallbackContext context)
    {
        if (uiMenu.IsOpened && debugPrints)
        {
            Debug.Log("Primary Down " + gameObject.name, gameObject);
        }

        if (Main.InputManager.CurrentInput == InputManager.InputMethod.Gamepad)
        {
            // Block picker buttons are skipped here because selecting them already clicks them in
            // UpdateCurrentSelected.
            if (uiMenu.IsOpened && !isBlockPickerButtons && currentIndex >= 0)
            {
                Button selectedButton = UIMenuItems[currentIndex].GetComponentInChildren<Button>();
                if (selectedButton && selectedButton.interactable)
                {
                    if (debugPrints)
                    {
                        Debug.Log("Clicking Button " + selectedButton.gameObject.name + " from " + gameObject.name, selectedButton.gameObject);
                    }

                    selectedButton.onClick.Invoke();
                }
            }

            // In settings menus the primary action toggles a Toggle and opens or closes a dropdown
            // on the current item.
            if (uiMenu.IsOpened && isSettingsMenu)
            {
                Toggle selectedToggle = UIMenuItems[currentIndex].GetComponentInChildren<Toggle>();

                if (selectedToggle)
                {
                    selectedToggle.isOn = !selectedToggle.isOn;
                }

                // Stored in a field because NavigateToNextItem, OnCloseMenuInput and Update all
                // act on the dropdown that was opened here.
                dropDownComponent = UIMenuItems[currentIndex].GetComponentInChildren<TMP_Dropdown>();
                if (dropDownComponent)
                {
                    if (debugPrints)
                    {
                        Debug.Log("Dropdown Found");
                    }
                    if (!dropdownIsOpen)
                    {
                        // Opening copies the dropdown's value into currentDropdownValue, which
                        // directional steps then change instead of the dropdown itself.
                        dropDownComponent.Show();
                        currentDropdownValue = dropDownComponent.value;
                        UpdateDropdownToOption(dropDownComponent.value);
                    }
                    else
                    {
                        // Closing with the primary action writes the stepped option back as the
                        // chosen value; for example, opening on 2 and stepping down twice applies
                        // 4.
                        dropDownComponent.Hide();
                        dropDownComponent.value = currentDropdownValue;
                    }
                    dropdownIsOpen = !dropdownIsOpen;
                }
            }      
        }
    }

    /// <summary>
    /// The value is stored on every phase, but only the started phase steps at once and restarts
    /// the repeat timer; later steps come from Update.
    /// </summary>
    private void OnDirectionalInput(InputAction.CallbackContext context)
    {
        if (Main.InputManager.CurrentInput == InputManager.InputMethod.Gamepad)
        {
            directionalInputUI = context.ReadValue<Vector2>();
            if (context.started)
            {
                directionInputUIStartTime = Time.time;
                ProcessDirectionalInput(directionalInputUI);
            }
        }
    }

    /// <summary>
    /// Runs when the menu opens and picks the starting selection for each kind of menu.
    /// </summary>
    private void NavigateToDefaultItem()
    {
        if (!isBlockPickerButtons && !isBlockPickerGrid)
        {
            // Resets and steps forward once, which selects the first active item; for example, if
            // item 0 is inactive, the step passes over it and lands on 1.
            currentIndex = -1;
            NavigateToNextItem(1);
        }

        // Finds the item whose button is the picker button the UI manager has selected; if none
        // matches, currentIndex keeps its previous value.
        if (isBlockPickerButtons)
        {
            for (int i = 0; i < UIMenuItems.Count; i++)
            {
                if (Main.UIManager.selectedPickerButton == UIMenuItems[i].GetComponentInChildren<Button>())
                {
                    currentIndex = i;
                }
            }
        }

        if (isBlockPickerGrid && Main.InputManager.CurrentInput == InputManager.InputMethod.Gamepad)
        {
            // Gamepad reopen moves back one so the next step lands on the previous cell; with
            // nothing selected it stays at -1.
            currentIndex = Mathf.Max(currentIndex - 1, -1);
        }

        // With keyboard and mouse the grid instead scrolls back to the position stored for the
        // current filter.
        if (isBlockPickerGrid && Main.InputManager.CurrentInput == InputManager.InputMethod.KeyboardMouse)
        {
            autoscrollToLastGridPosRoutine = StartCoroutine(ScrollToLastPos());
        }
    }

    /// <summary>
    /// Runs when the menu closes and saves the block picker grid's vertical scroll position under
    /// the current filter tag.
    /// </summary>
    private void StoreLastScrollPos()
    {
        if (scrollRect && isBlockPickerGrid)
        {
            if (!lastScrollPosPerFilter.ContainsKey(Main.UIManager.CurrentFilterTag))
            {
                lastScrollPosPerFilter.Add(Main.UIManager.CurrentFilterTag, scrollRect.verticalNormalizedPosition);
            }
            else
            {
                lastScrollPosPerFilter[Main.UIManager.CurrentFilterTag] = scrollRect.verticalNormalizedPosition;
            }

            // The very first close stores 1 instead of the real position, so the first reopen
            // returns to the top.
            if (!hasInitializedScrollRectPos)
            {
                lastScrollPosPerFilter[Main.UIManager.CurrentFilterTag] = 1;
                hasInitializedScrollRectPos = true;
            }

            Debug.Log($"Last scroll pos of {gameObject.name} = {LastScrollRectPos}");
        }
    }
    
    /// <summary>
    /// Does nothing if the scroll position is already within 0.05 of the stored one. Otherwise it
    /// lerps toward it for 1.5 s, one step per frame; for example, a gap of 0.6 at speed 10 and 60
    /// frames per second shrinks by a sixth each frame and is negligible long before the time runs
    /// out. Horizontal position is set to 0.
    /// </summary>
    private System.Collections.IEnumerator ScrollToLastPos()
    {
        if (Mathf.Abs(scrollRect.normalizedPosition.y - LastScrollRectPos) > (0.05f))
        {
            float scrollTime = 1.5f;

            while (scrollTime >= 0)
            {
                scrollRect.normalizedPosition = Vector2.Lerp(scrollRect.normalizedPosition, new Vector2(0, LastScrollRectPos), autoScrollSpeed * Time.deltaTime);
                scrollTime -= Time.deltaTime;
                yield return null;
            }
        }
    }

    /// <summary>
    /// An open settings dropdown is closed first without writing back the stepped option, so the
    /// close action discards that change; only with no dropdown open does it press the mimicked
    /// close button.
    /// </summary>
    private void OnCloseMenuInput(InputAction.CallbackContext context)
    {
        if (Main.InputManager.CurrentInput == InputManager.InputMethod.Gamepad && uiMenu.IsOpened)
        {
            if (isSettingsMenu && dropdownIsOpen)
            {
                dropDownComponent.Hide();
                dropdownIsOpen = false;
                return;
            }
            closeButtonToMimic.onClick.Invoke();
        }
    }
    /// <summary>
    /// A direction counts only when its axis is stronger than the other axis and past 0.01, so
    /// exact diagonals are ignored. In Grid mode left and right step by one, while up and down step
    /// by the column count only when the target index exists; for example, with 4 columns, pressing
    /// up at index 2 would give -2 and is ignored, while at index 6 it moves to 2.
    /// </summary>
    private void ProcessDirectionalInput(Vector2 input)
    {
        if (uiMenu.IsOpened)
        {
            switch (directionMode)
            {
                case DirectionMode.Vertical:
                    if (input.y > 0.01f && Mathf.Abs(input.x) < Mathf.Abs(input.y))
                    {
                        // Select the previous item
                        NavigateToNextItem(-1);
                    }
                    else if (input.y < -0.01f && Mathf.Abs(input.x) < Mathf.Abs(input.y))
                    {
                        // Select the next item
                        NavigateToNextItem(1);
                    }
                    break;

                case DirectionMode.Horizontal:
                    if (input.x < -0.01f && Mathf.Abs(input.y) < Mathf.Abs(input.x))
                    {
                        // Select the previous item
                        if (debugPrints) {
                            Debug.Log("Horizontal Input negative");
                        }
                        NavigateToNextItem(-1);
                    }
                    else if (input.x > 0.01f && Mathf.Abs(input.y) < Mathf.Abs(input.x))
                    {
                        // Select the next item
                        if (debugPrints) {
                            Debug.Log("Horizontal Input positive");
                        }
                        NavigateToNextItem(1);
                    }
                    break;

                case DirectionMode.Grid:
                    if (input.x < -0.01f && Mathf.Abs(input.y) < Mathf.Abs(input.x))
                    {
                        // Select the previous item
                        NavigateToNextItem(-1);
                    }
                    else if (input.x > 0.01f && Mathf.Abs(input.y) < Mathf.Abs(input.x))
                    {
                        // Select the next item
                        NavigateToNextItem(1);
                    }
                    if (input.y > 0.01f && Mathf.Abs(input.x) < Mathf.Abs(input.y))
                    {
                        //Up
                        int potentialNextIndex = currentIndex - CalculateNumberOfColumns(gridComponent);
                        if (potentialNextIndex >= 0 && potentialNextIndex < UIMenuItems.Count)
                        {
                            NavigateToNextItem(-CalculateNumberOfColumns(gridComponent));
                        }
                    }
                    else if (input.y < -0.01f && Mathf.Abs(input.x) < Mathf.Abs(input.y))
                    {
                        //Down
                        int potentialNextIndex = currentIndex + CalculateNumberOfColumns(gridComponent);

                        if (potentialNextIndex >= 0 && potentialNextIndex < UIMenuItems.Count)
                        {
                            NavigateToNextItem(CalculateNumberOfColumns(gridComponent));
                        }
                    }
                    break;
            }
            // Runs after the mode switch, so in a vertical settings menu left and right adjust a
            // slider without moving the selection.
            if (isSettingsMenu)
            {
                // Check for horizontal input for slider adjustments
                if (Mathf.Abs(input.x) > 0.01f && Mathf.Abs(input.y) < Mathf.Abs(input.x))
                {
                    Slider selectedSlider = UIMenuItems[currentIndex].GetComponentInChildren<Slider>();

                    if (selectedSlider)
                    {
                        // Each push moves a tenth of the slider's range, for example 0.1 on a 0 to
                        // 1 slider; Slider clamps the result to its range.
                        float sliderAdjustValue = (selectedSlider.maxValue - selectedSlider.minValue) / 10;

                        selectedSlider.value = selectedSlider.value + (sliderAdjustValue * Mathf.Sign(input.x));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Moves the selection by _steps items, where the sign gives the direction, and then applies
    /// the new selection through UpdateCurrentSelected.
    /// </summary>
    private void NavigateToNextItem(int _steps)
    {
        if (debugPrints) {
            Debug.Log("Navigate to Next Item, steps = " +  _steps.ToString());
        }
        if (UIMenuItems == null || UIMenuItems.Count == 0)
        {
            return;
        }
        // While a settings dropdown is open, steps change the highlighted option instead, wrapping
        // around the ends; for example, with 5 options, stepping -1 from 0 gives (-1 + 5) % 5 = 4.
        if (isSettingsMenu && dropdownIsOpen)
        {
            int newDropdownValue = currentDropdownValue + _steps;
            currentDropdownValue = Mathf.Clamp((newDropdownValue + dropDownComponent.options.Count) % dropDownComponent.options.Count, 0, dropDownComponent.options.Count - 1);
            UpdateDropdownToOption(currentDropdownValue);
            return;
        }

        // The gallery's mover is shifted using the index from before the move, and only while that
        // index is strictly between 1 and the last item.
        if (isSaveGameGallery && (currentIndex > 1) && (currentIndex < UIMenuItems.Count - 1))
        {
            if (debugPrints) {
                Debug.Log($"Navigate to Next Item currentIndex = {currentIndex} UIMenuItem.Count = {UIMenuItems.Count}");
            }
            mover.Move(-_steps);
        }

        // Splits the step into a count and a unit direction; for example, -4 gives 4 steps of -1.
        int stepsRemaining = Mathf.Abs(_steps);
        int stepDir = _steps / stepsRemaining;
        // Only active items use up a step, so inactive ones are passed over. The loop stops after
        // twice the item count, for example when every item is inactive or a clamped index keeps
        // landing on an inactive end.
        for (int i = 0; stepsRemaining > 0 && i < UIMenuItems.Count * 2; i++) //the hard limit is to avoid infinite loops
        {
            currentIndex += stepDir;
            if (debugPrints) {
                Debug.Log($"Updating currentIndex, new Index = {currentIndex}");
            }
            // Grid, settings and gallery menus stop at the first and last item, while other menus
            // wrap around from the last item to the first and back.
            if (directionMode == DirectionMode.Grid || isSettingsMenu || isSaveGameGallery)
            {
                currentIndex = Mathf.Clamp(currentIndex, 0, UIMenuItems.Count - 1);
            }
            else
            {
                if (currentIndex >= UIMenuItems.Count) currentIndex = 0;
                if (currentIndex < 0) currentIndex = UIMenuItems.Count - 1;
            }

            if (UIMenuItems[currentIndex].gameObject.activeInHierarchy) stepsRemaining--;
        }

        // Applied even if the index did not change, so a step against a clamped end re-applies the
        // current selection.
        UpdateCurrentSelected(UIMenuItems[currentIndex].gameObject);
    }

    /// <summary>
    /// Focuses the item's UIElement if it has one, records its first active child Button as the
    /// controller-selected button, and in block-picker menus leaves eyedropper mode before
    /// activating the block picker button.
    /// </summary>
    private void UpdateCurrentSelected(GameObject newSelected)
    {
        var selectedButton = newSelected.GetComponentInChildren<Button>(false);
        var focusItem = newSelected.GetComponentInChildren<UIElement>();

        if (focusItem)
        {
            focusItem.Focus();
        }

        if (selectedButton != null)
        {
            Main.UIManager.controllerSelectedButton = selectedButton;
            if (isBlockPickerButtons)
            {
                if (Main.BuildingBlockPlacer.CurrentBuildingMode == BuildingBlockPlacer.Mode.Eyedropper)
                {
                    Main.BuildingBlockPlacer.DisableEyeDropperMode();
                }

                var blockPicker = newSelected.GetComponentInChildren<BlockPickerButton>();
                if (debugPrints)
                {
                    Debug.Log("Clicking Block picker button " + blockPicker.gameObject.name + " because it is newly selected");
                }
                
                if (blockPicker.targetSelectMethod != BuildingBlockPicker.SelectMethod.SpecificBlock || blockPicker.isEyeDropper) //if this is a button that only selects a single block type, it will be too annoying if it were auto-selected
                {
                    newSelected.GetComponentInChildren<Button>().onClick.Invoke();
                }
                else
                {
                    // Specific-block buttons go through ClickButton rather than their onClick.
                    newSelected.GetComponentInChildren<BlockPickerButton>().ClickButton();
                }
            }
        }
    }
    /// <summary>
    /// Sets the scroll target and toggle to select for the given option and returns early when the
    /// dropdown has no options. The target comes from index / (count - 1), flipped because 1 is the
    /// top; for example, index 1 of 5 gives 0.25 and a target of 0.75. A single option divides by
    /// 1. It expects the shown list, since the toggles are looked up under the dropdown's
    /// ScrollRect.
    /// </summary>
    private void UpdateDropdownToOption(int index)
    {
        if (dropDownComponent.options.Count == 0)
        {
            return;
        }
        float normalizedPosition = (float)index / Mathf.Max(dropDownComponent.options.Count - 1, 1);
        dropDownScrollPosition = 1.0f - normalizedPosition;

        Toggle[] toggles = dropDownComponent.GetComponentInChildren<ScrollRect>().GetComponentsInChildren<Toggle>();

        if (index >= 0 && index < toggles.Length)
        {
            dropDownOptionToSelect = toggles[index];
        }
    }

    /// <summary>
    /// Eases the scroll rect so the selected item stays inside the viewport less the padding.
    /// Positions are converted to content units measured from the bottom, with currentScrollValue
    /// being the scrolled distance. It returns early when nothing valid is selected or the item is
    /// not under the scroll content. Called every frame, so the lerp converges over several frames.
    /// </summary>
    private void UpdateScrollToSelected()
    {
        if (currentIndex < 0 || currentIndex >= UIMenuItems.Count || !uiMenu.IsOpened)
            return;


        RectTransform selectedItem = UIMenuItems[currentIndex];
        if (selectedItem == null)
            return;

        if (!selectedItem.transform.IsChildOf(scrollRect.content))
            return;
        
        if (debugPrints) {
            Debug.Log($"Auto Scrolling on {gameObject.name}");
        }
        RectTransform thisRectTransform = scrollRect.GetComponent<RectTransform>();

        // Get the local position of the selected item relative to the content
        Vector3 selectedItemPos = thisRectTransform.localPosition - selectedItem.localPosition;

        // Calculate the visible portion of the content
        float totalContentHeight = scrollRect.content.rect.height - thisRectTransform.rect.height;

        // Calculate the position of the selected item
        float padding = autoScrollPadding;

        // Position of the selected item in the same bottom-based content units as
        // currentScrollValue.
        float itemPosition = scrollRect.content.rect.height - selectedItemPos.y;

        // For example, with 1500 content height and a 500 viewport, the scrollable range is 1000,
        // and a normalized position of 0.5 gives 500.
        float currentScrollValue = scrollRect.normalizedPosition.y * totalContentHeight;

        // Calculate the relative position within the content
        float relativeItemPosition = currentScrollValue - selectedItem.rect.height / 2f + thisRectTransform.rect.height - padding;

        // Calculate the visible range within the content
        float minRange = currentScrollValue + selectedItem.rect.height / 2f + padding;
        if (debugPrints)
        {
            Debug.Log($"above = {relativeItemPosition}, below = {minRange}, selectedPos = {itemPosition}");
        }

        // Check if the item is above the visible area
        if (itemPosition > relativeItemPosition)
        {
            float newScrollValue = itemPosition - relativeItemPosition;
            float newNormalizedScroll = (currentScrollValue + newScrollValue) / totalContentHeight;

            scrollRect.normalizedPosition = Vector2.Lerp(scrollRect.normalizedPosition, new Vector2(0, newNormalizedScroll), autoScrollSpeed * Time.deltaTime);
        }
        // Check if the item is below the visible area
        else if (itemPosition < minRange)
        {
            float newScrollValue = itemPosition - minRange;
            float newNormalizedScroll = (currentScrollValue + newScrollValue) / totalContentHeight;

            scrollRect.normalizedPosition = Vector2.Lerp(scrollRect.normalizedPosition, new Vector2(0, newNormalizedScroll), autoScrollSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Columns are measured against the width of the grid's parent, not the grid itself, and the
    /// count is 0 when there is no grid or the parent is not a RectTransform.
    /// </summary>
    public int CalculateNumberOfColumns(GridLayoutGroup gridLayout)
    {
        if (gridLayout == null)
        {
            return 0;
        }

        RectTransform gridRectTransform = gridLayout.transform.parent as RectTransform;

        if (gridRectTransform == null)
        {
            return 0;
        }

        // Get the available width within the parent RectTransform
        float totalWidth = gridRectTransform.rect.width;

        // Get the cell width and spacing from the GridLayoutGroup
        float cellWidth = gridLayout.cellSize.x;
        float spacing = gridLayout.spacing.x;

        // Account for padding if necessary
        float leftPadding = gridLayout.padding.left;
        float rightPadding = gridLayout.padding.right;

        // Calculate the number of columns
        float availableWidth = totalWidth - leftPadding - rightPadding + spacing;
        int columns = (int)(availableWidth / (cellWidth + spacing));

        return columns;
    }

    /// <summary>
    /// Set in Awake only in Grid mode, and read by CalculateNumberOfColumns when stepping
    /// vertically.
    /// </summary>
    private GridLayoutGroup gridComponent;

    /// <summary>
    /// Assigned by the primary action in settings menus; it stays as the last dropdown found until
    /// another press replaces it.
    /// </summary>
    private TMP_Dropdown dropDownComponent;
    /// <summary>
    /// Tracks only the opens and closes made by this navigator, not the dropdown's own state.
    /// </summary>
    private bool dropdownIsOpen;

    /// <summary>
    /// Option currently stepped to while the dropdown is open; it is applied only when the primary
    /// action closes the list.
    /// </summary>
    private int currentDropdownValue;
    private Toggle dropDownOptionToSelect;
    /// <summary>
    /// Normalized scroll target for the open dropdown list, where 1 is the first option.
    /// </summary>
    private float dropDownScrollPosition;
}
