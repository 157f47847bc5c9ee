/*
 * Shows two one-time tutorial popups based on play progress and closes each when the player uses
 * the control it teaches. Block-preview events count placements and trigger the checks, and input
 * events close the popups. Saved progress counters limit how many sessions a popup can appear in,
 * and local flags limit it to once per session.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    [SerializeField] private UIPopUp depthSelectionPopup;
    [SerializeField] private UIPopUp hideUIPopup;

    /// <summary>
    /// Count for this session only; it is not saved, so each session needs five more placements
    /// before the depth popup can appear.
    /// </summary>
    private int  blocksPlaced;

    private bool hasShownDepthTutorial;
    private bool hasShownHideUITutorial;

    private void Start()
    {
    }

    private void OnEnable()
    {
        Main.InputManager.OnManualDepthSelectPositiveDown.AddListener(OnManualDepthSelectPositiveDown);
        Main.InputManager.OnManualDepthSelectNegativeDown.AddListener(OnManualDepthSelectNegativeDown);
        Main.BuildingBlockPlacer.onSpawnNextBlockPreview.AddListener(OnNextBuildingBlock);
        Main.InputManager.OnHideUIDown.AddListener(OnHideUIDown);
    }
    
    private void OnDisable()
    {
        Main.InputManager.OnManualDepthSelectPositiveDown.RemoveListener(OnManualDepthSelectPositiveDown);
        Main.InputManager.OnManualDepthSelectNegativeDown.RemoveListener(OnManualDepthSelectNegativeDown);
        Main.BuildingBlockPlacer.onSpawnNextBlockPreview.RemoveListener(OnNextBuildingBlock);
        Main.InputManager.OnHideUIDown.RemoveListener(OnHideUIDown);
    }

    private void OnManualDepthSelectPositiveDown()
    {
        ClosePopupDepthTutorial();
    }

    private void OnManualDepthSelectNegativeDown()
    {
        ClosePopupDepthTutorial();
    }
    
    private void OnHideUIDown()
    {
        ClosePopupHideUITutorial();
    }

    private void ShowPopupDepthTutorial()
    {
        // The saved counter lets the depth popup appear in at most two sessions, and the local
        // flag keeps it to one showing per session; the counter is saved as soon as the popup is
        // shown.
        if (!hasShownDepthTutorial && Main.ProgressManager.Progress.hasShownDepthTutorial < 2 )
        {
            Main.ProgressManager.Progress.hasShownDepthTutorial++;
            Main.ProgressManager.SaveProgress();
            
            
            hasShownDepthTutorial = true;
            depthSelectionPopup.gameObject.SetActive(true);
            depthSelectionPopup.Show();
        }
    }
    
    private void ShowPopupHideUITutorial()
    {
        // Shown in at most one session, and never while the gamepad is the current input method.
        if (!hasShownHideUITutorial && Main.ProgressManager.Progress.hasShownHideUITutorial < 1 && Main.InputManager.CurrentInput != InputManager.InputMethod.Gamepad)
        {
            Main.ProgressManager.Progress.hasShownHideUITutorial++;
            Main.ProgressManager.SaveProgress();
            
            
            hasShownHideUITutorial = true;
            hideUIPopup.gameObject.SetActive(true);
            hideUIPopup.Show();
        }
    }


    private void ClosePopupDepthTutorial()
    {
        // Closes only a popup shown in this session and not already closing, so repeated key
        // presses do not close it twice.
        if (hasShownDepthTutorial && !depthSelectionPopup.IsClosing)
        {
            depthSelectionPopup.ClosePopUp();
        }
    }

    private void ClosePopupHideUITutorial()
    {
        if (hasShownHideUITutorial && !hideUIPopup.IsClosing)
        {
            hideUIPopup.ClosePopUp();
        }
    }
    
    private void OnNextBuildingBlock()
    {
        // Previews spawned while a menu is open are not counted.
        if (!Main.UIManager.MenuIsOpen)
        {
            blocksPlaced++;
            
            if (blocksPlaced >= 5)
            {
                ShowPopupDepthTutorial();
            }
        }
        
        // The hide-UI popup waits until the depth tutorial has been shown in some session and the
        // saved play time has reached 60.
        if (!Main.UIManager.MenuIsOpen && Main.ProgressManager.Progress.hasShownDepthTutorial >= 1 && Main.ProgressManager.Progress.timePlayed >= 60)
        {
            ShowPopupHideUITutorial();
        }
    }
}
