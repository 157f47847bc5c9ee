/*
 * Coordinates the menu overlay, the in-game UI panels, the block picker window, the depth-of-field
 * post effect and the full-screen fades. The input manager's menu event reaches ToggleMenus, which
 * does nothing while the demo end screen, start screen or resolution dialog flag is set, and
 * otherwise calls OpenMenus or CloseMenus. Opening shows the main menu and dark background and
 * closes the in-game panels and the picker; closing reverses this. The flags menuIsOpen and
 * blockPickerWindowOpen are set by the open and close methods and read by Update, which keeps UI
 * focus on a stored button every frame. Fades run as DOTween tweens on darkBackground and
 * fadeImage.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using UnityEngine.Events;
using UnityEngine.Localization;
using System;
using UnityEngine.Rendering.Universal;
using UnityEngine.Rendering;

public class UIManager : MonoBehaviour
{
    #region public Variables

    /// <summary>
    /// The start screen counts as an open menu here, so UndoManager.Undo and Redo also refuse to
    /// run while it is showing.
    /// </summary>
    public bool MenuIsOpen => menuIsOpen || startScreenIsOpen;
    private bool menuIsOpen = false;
    /// <summary>
    /// These three flags are set from outside; while any of them is true, ToggleMenus returns
    /// without changing anything.
    /// </summary>
    public bool ResolutionConfirmDialogIsOpen = false;
    public bool demoEndScreenIsOpen = false;
    public bool startScreenIsOpen = false;
    public bool debugPrints = false;

    public float darkBackgroundFadeDuration = .3f;
    public float fadeToBlackDuration = 1f;
    public float fadeToBlackPauseTime = 1;
    private KeyCode unlockDebugTest = KeyCode.T;
    public float blockUnlockSpinnerDelay = .5f;
    public GameObject continueButton;
    /// <summary>
    /// The continue button is hidden in Awake and shown the first time CloseMenus runs; this flag
    /// keeps later calls from setting it active again.
    /// </summary>
    private bool continueButtonActivated = false;

    public Image darkBackground;
    /// <summary>
    /// The alpha the dark background has in the scene, read in Awake before it is faded out, and
    /// used as the fade-in target by EnableDarkBackground.
    /// </summary>
    float darkBackgroundOpacity; 

    public List<UIMenu> menus = new List<UIMenu>();
    public List<UIMenu> inGameUI = new List<UIMenu>();
    public UIMenu mainMenu;
    public Canvas overlayCanvas;

    public BlockUnlockSpinnerUI unlockSpinnerPrefab;
    public BuildingBlock unlockTest;

    /// <summary>
    /// Under gamepad input Update reselects this every frame; under any other input Update sets it
    /// to null.
    /// </summary>
    [HideInInspector] public Selectable controllerSelectedButton;
    /// <summary>
    /// Update keeps this in step with the building mode and selects it every frame while no menu or
    /// picker window is open.
    /// </summary>
    [HideInInspector] public Button selectedPickerButton;

    /// <summary>
    /// Invoked at the start of OpenMenus, before menuIsOpen is set, so listeners still read the
    /// menu as closed.
    /// </summary>
    [HideInInspector] public UnityEvent OnOpenMenu = new UnityEvent();

    public bool BlockPickerWindowOpen => blockPickerWindowOpen;
    private bool blockPickerWindowOpen = false;

    #endregion

    #region Serialized Private Fields

    [SerializeField] private GameObject blockPickerWindow = null;

    [SerializeField] private Image fadeImage = null;
    [SerializeField] private DisableLockedButtons lockedButtonDisabler = null;

    public LoadingVisualizer loadingVisualizer = null;

    [SerializeField] private RectTransform buttonGridContainer = null;

    [SerializeField] private Button eyedropperButton = null;
    [SerializeField] private Button randomButton = null;

    [SerializeField] private Volume postFXVolumeDOF = null;

    #endregion

    #region Private Variables

    /// <summary>
    /// Set only when the picker opens; it keeps its last value after the picker closes.
    /// </summary>
    private CellTag currentFilterTag = CellTag.Empty;
    public CellTag CurrentFilterTag => currentFilterTag;

    #endregion
    
    private void Awake()
    {
        //At the start of the game, set the alpha to zero
        darkBackgroundOpacity = darkBackground.color.a;
        // The alpha must already be stored on the previous line, because this starts a tween that
        // drives color.a to 0 and then deactivates the object.
        DisableDarkBackground();
        // The fade image is set fully transparent at once, with no tween, so the scene does not
        // start faded to black.
        fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, 0);
        continueButton.SetActive(false);
    }

    private void OnEnable()
    {
        // The listener is added here and removed in OnDisable, so a disabled manager ignores menu
        // input and re-enabling it does not register ToggleMenus twice.
        Main.InputManager.OnMenuDown.AddListener(ToggleMenus);
    }

    private void OnDisable()
    {
        Main.InputManager.OnMenuDown.RemoveListener(ToggleMenus);
    }

    private void Update()
    {
        // With gamepad input, the stored button is reselected every frame so focus stays on it.
        // Any other input type clears it.
        if (Main.InputManager.CurrentInput == InputManager.InputMethod.Gamepad)
        {
            if (controllerSelectedButton)
            {
                controllerSelectedButton.Select();
            }
        }
        else if (Main.InputManager.CurrentInput != InputManager.InputMethod.Gamepad)
        {
            if (controllerSelectedButton)
            {
                controllerSelectedButton = null;
            }
        }


        //set Eyedropper as Selected Button by default
        if (!menuIsOpen && !blockPickerWindowOpen)
        {
            // Eyedropper mode always forces the eyedropper button. Build mode replaces it with the
            // random button only when the eyedropper is the one selected, so another picker button
            // chosen earlier is kept. Any other mode leaves the selection unchanged.
            switch (Main.BuildingBlockPlacer.CurrentBuildingMode)
            {
                case BuildingBlockPlacer.Mode.Eyedropper:
                    if (selectedPickerButton != eyedropperButton)
                    {
                        selectedPickerButton = eyedropperButton;
                    }
                    break;
                case BuildingBlockPlacer.Mode.Build:
                    if (selectedPickerButton == eyedropperButton)
                    {
                        selectedPickerButton = randomButton;
                    }
                    break;
            }
        }

        if (selectedPickerButton)
        {
            if (!menuIsOpen && !blockPickerWindowOpen)
            {
                selectedPickerButton.Select();
            }
        }
    }

    public void ToggleMenus()
    {
        if (demoEndScreenIsOpen)
        {
            return;
        }

        if (startScreenIsOpen)
        {
            return;
        }

        if (ResolutionConfirmDialogIsOpen)
        {
            return;
        }

        if(debugPrints)
        {
            Debug.Log($"Toggle menus, current state: {menuIsOpen}");
        }
        
        // Only the menu flag is checked here, because the start screen case has already returned
        // above.
        if(menuIsOpen)
        {
            //closing the menu
            CloseMenus();
        }
        else
        {
            OpenMenus();
        }
    }

    public void OpenMenus()
    {
        if (demoEndScreenIsOpen)
        {
            return;
        }

        OnOpenMenu.Invoke();
        menuIsOpen = true;
        EnableDarkBackground();
        mainMenu.Open();

        foreach (var menu in inGameUI)
        {
            menu.Close();
        }

        // CloseBlockPickerWindow shows the cursor, so the gamepad check has to come after it for
        // the cursor to end up hidden.
        CloseBlockPickerWindow();

        if (Main.InputManager.CurrentInput == InputManager.InputMethod.Gamepad)
        {
            Main.CursorManager.HideCursor();
        }

    }

    /// <summary>
    /// The continue button is activated even while the demo end screen is open. In that state the
    /// menus, menuIsOpen and the in-game UI are left as they are, and only the cursor step runs.
    /// </summary>
    public void CloseMenus()
    {
        if (continueButtonActivated == false)
        {
            continueButton.SetActive(true);
            continueButtonActivated = true;
        }
        
        if (!demoEndScreenIsOpen)
        {
            menuIsOpen = false;

            DisableDepthOfField();
            DisableDarkBackground();

            // Every menu in the list is closed, which can include the main menu, and then the
            // in-game panels are reopened.
            foreach (UIMenu menu in menus)
            {
                menu.Close();
            }

            foreach (var menu in inGameUI)
            {
                menu.Open();
            }
        }

        if (Main.InputManager.CurrentInput == InputManager.InputMethod.Gamepad)
        {
            Main.CursorManager.ShowCursor();
        }
    }

    public void ToggleInGameUI()
    {
        foreach (UIMenu menu in inGameUI)
        {
            menu.Toggle();
        }
    }

    public void CloseInGameUI()
    {
        foreach (UIMenu menu in inGameUI)
        {
            menu.Close();
        }
    }

    public void OpenInGameUI()
    {
        foreach (UIMenu menu in inGameUI)
        {
            menu.Open();
        }
    }

    /// <summary>
    /// IsOpened is read after Toggle, so each branch sees the new state. The filter is applied only
    /// when the window opens. The cursor is hidden on open only under gamepad input, but it is
    /// shown on every close.
    /// </summary>
    public void ToggleBlockPickerWindow(CellTag _filterTag )
    {
        UIMenu blockPickerUI = blockPickerWindow.GetComponent<UIMenu>();

        blockPickerUI.Toggle();
        if (blockPickerUI.IsOpened)
        {
            lockedButtonDisabler.EnableFilteredButtons(_filterTag);
            currentFilterTag = _filterTag;
        }

        Main.UIManager.ToggleDepthOfField(blockPickerUI.IsOpened);

        blockPickerWindowOpen = blockPickerUI.IsOpened;

        if (blockPickerUI.IsOpened && Main.InputManager.CurrentInput == InputManager.InputMethod.Gamepad)
        {
            Main.CursorManager.HideCursor();
        }

        if (!blockPickerUI.IsOpened)
        {
            Main.CursorManager.ShowCursor();
        }
    }
    /// <summary>
    /// Operates the blockpicker window with the default filter.
    /// </summary>
    public void ToggleBlockPickerWindow()
    {
        ToggleBlockPickerWindow(CellTag.Empty);
    }

    /// <summary>
    /// This runs even when the window is already closed. UIMenu.Close skips items already at scale
    /// zero, but it still invokes OnMenuClose.
    /// </summary>
    public void CloseBlockPickerWindow()
    {
        blockPickerWindow.GetComponent<UIMenu>().Close();

        Main.UIManager.DisableDepthOfField();

        blockPickerWindowOpen = false;
        Main.CursorManager.ShowCursor();
    }
    
    public void ToggleDepthOfField(bool enable)
    {
        // TryGet returns false when the volume profile has no DepthOfField override, and then
        // nothing changes; DepthOfFieldActive reports false in that case.
        if (postFXVolumeDOF.profile.TryGet<DepthOfField>(out DepthOfField DOF))
        {
            DOF.active = enable;
        }
    }

    public void EnableDepthOfField()
    {
        if (postFXVolumeDOF.profile.TryGet<DepthOfField>(out DepthOfField DOF))
        {
            DOF.active = true;
        }
    }

    public void DisableDepthOfField()
    {
        if (postFXVolumeDOF.profile.TryGet<DepthOfField>(out DepthOfField DOF))
        {
            DOF.active = false;
        }
    }
    public bool DepthOfFieldActive
    {
        get
        {
            if (postFXVolumeDOF.profile.TryGet(out DepthOfField _DOF))
            {
                return _DOF.active;
            }
            return false;
        }

    }

    /// <summary>
    /// Killing first stops a running fade-out, whose OnComplete would otherwise deactivate the
    /// object after this call has activated it.
    /// </summary>
    public void EnableDarkBackground()
    {
        //Kills the system that was used to fade the color to 0
        DOTween.Kill(darkBackground);

        //enables the element
        darkBackground.gameObject.SetActive(true);

        //Fades the color to its original maximum value
        darkBackground.DOFade(darkBackgroundOpacity, darkBackgroundFadeDuration).OnComplete(() => darkBackground.gameObject.SetActive(true));
    }

    /// <summary>
    /// Uses the same kill as EnableDarkBackground, so a fade-in still running cannot leave the
    /// background partly visible.
    /// </summary>
    public void DisableDarkBackground()
    {
        //Kills the system that was used to fade the color to 0
        DOTween.Kill(darkBackground);

        //Fades the color to 0
        darkBackground.DOFade(0, darkBackgroundFadeDuration).OnComplete(() => darkBackground.gameObject.SetActive(false));
    }

    /// <summary>
    /// The block is captured by the closure passed to UtilityBasic.InvokeDelayed along with
    /// blockUnlockSpinnerDelay. The spinner is created as a child of the overlay canvas and shows
    /// the block's preview image.
    /// </summary>
    public void SpawnUnLockSpinner(BuildingBlock _unlockedBlock)
    {
        UtilityBasic.InvokeDelayed(blockUnlockSpinnerDelay, () =>
        {
            BlockUnlockSpinnerUI newElement = Instantiate(unlockSpinnerPrefab, overlayCanvas.transform);
            newElement.SetPreviewImage(_unlockedBlock.previewImage);
        });
    }

    /// <summary>
    /// Alpha is set to 1 at once and then tweened to 0 over _fadeDuration. Tweens already running
    /// on fadeImage are not killed.
    /// </summary>
    public void FadeFromBlack(float _fadeDuration)
    {
        Sequence fadeSequence = DOTween.Sequence();

        //Change the alpha of the fade back to 1
        fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, 1);

        //Fades the image out to transparent
        fadeSequence.Append(fadeImage.DOFade(0, _fadeDuration)).SetEase(Ease.InQuad);
    }
    
    /// <summary>
    /// With the defaults (duration 1, pause 1), the screen is black at 1s, the callback runs at 1s,
    /// the fade back runs from 2s to 3s, and the loading animation stops at 1 + 1 + 0.3 = 2.3s,
    /// which is 30% into the fade back. raycastTarget stays true for the whole sequence, so the
    /// fade image catches clicks until OnComplete clears it.
    /// </summary>
    public void FadeToBlackAndExecute(Action callbackMethod)
    {
        fadeImage.raycastTarget = true;
        loadingVisualizer.StartAnimation();
        Sequence fadeSequence = DOTween.Sequence();

        //Fade to black
        fadeSequence.Append(fadeImage.DOFade(1, fadeToBlackDuration));

        //Save and load
        fadeSequence.AppendCallback(() => callbackMethod?.Invoke());

        //One Second
        fadeSequence.AppendInterval(fadeToBlackPauseTime);

        //Fade back in
        fadeSequence.Append(fadeImage.DOFade(0, fadeToBlackDuration)).SetEase(Ease.InQuad);

        //Close Loading Visuals
        fadeSequence.InsertCallback(fadeToBlackDuration + fadeToBlackPauseTime + fadeToBlackDuration * .3f, () => loadingVisualizer.StopAnimation());

        //Disable raycast target
        fadeSequence.OnComplete(() => fadeImage.raycastTarget = false);

        fadeSequence.Play();
    }

    /// <summary>
    /// This flag also blocks OpenMenus and the closing part of CloseMenus.
    /// </summary>
    public void SetDemoMenuOpen()
    {
        demoEndScreenIsOpen = true;

    }

    public void SetDemoMenuClosed()
    {
        demoEndScreenIsOpen = false;


    }
}
