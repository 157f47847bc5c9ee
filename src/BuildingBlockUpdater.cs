/*
 * Holds inspector-assigned references to the image renderer, grid generator, picker, save manager,
 * menus, locked-button disabler, combination manager, gallery updater and gamepad navigators.
 * ExecuteInEditMode makes Unity run this component's callbacks in the editor as well as in play
 * mode.
 */
using System.Collections.Generic;
using UnityEngine;
using MultiKeyList = System.Collections.Generic.List<UnityEngine.KeyCode[]>;

[ExecuteInEditMode]
public class BuildingBlockUpdater : MonoBehaviour
{
    [SerializeField]
    ImageRenderer imageRenderer;
    [SerializeField]
    BuildingBlockGridGenerator buildingBlockGridGenerator;
    [SerializeField]
    BuildingBlockPicker buildingBlockPicker;
    [SerializeField]
    SaveGameManager saveGameManager;
    [SerializeField]
    UIMenu gridMenuComponent;
    [SerializeField]
    DisableLockedButtons lockedButtonDisabler;
    [SerializeField]
    CombinationManager combinationManager;
    [SerializeField]
    UnlockablesGalleryUpdater unlockablesGalleryUpdater;
    [SerializeField]
    UIMenu unlockableGalleryMenuComponent;
    [SerializeField]
    MenuGamepadNavigator navigatorUnlockables;
    [SerializeField]
    MenuGamepadNavigator pickerButtonGridNavigator;
}
