/*
 * Lets the player build with blocks. Each frame, Update moves a preview block to the snapped
 * cursor position, or looks for the block under the cursor, depending on the current Mode. Input
 * and menu events are subscribed in Start and removed in OnDisable; they place the preview,
 * destroy, sample or paint the hovered block, switch modes, or hide the preview. Setting
 * CurrentMode switches preview visibility and the cursor, and setting RayCastTarget restores the
 * old target's materials and highlights the new one. Placement, destruction, replacement, clearing
 * and save loading all keep allPlacedBlocks up to date.
 */
using UnityEngine;
using MultiKeyList = System.Collections.Generic.List<UnityEngine.KeyCode[]>;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine.Events;

public class BuildingBlockPlacer : MonoBehaviour
{
    /// <summary>
    /// Backing field for CurrentMode. Writing it directly skips the setter's preview and cursor
    /// changes. The default value is Build, the first enum member, but the setter has not run for
    /// it.
    /// </summary>
    private BuildingBlockPlacer.Mode currentModeDONTMODIFY;
    /// <summary>
    /// The one live preview instance. SpawnNextBlockPreview destroys it and replaces it with a
    /// fresh clone.
    /// </summary>
    private BuildingBlock previewBlock;
    /// <summary>
    /// Created in Awake as a child of this object. Every preview is parented here, so TogglePreview
    /// can show or hide it with a single SetActive.
    /// </summary>
    private Transform previewParent;
    public LayerMask buildingBlockLayer;
    public LayerMask destroyModeLayers;
    public LayerMask depthColliderLayer;
    public GameObject placementParticlesSmall;
    public GameObject placementParticlesMed;
    public GameObject placementParticlesBig;
    public CamShake camShakeSmall;
    public CamShake camshakeMed;
    public CamShake camShakeBig;
    [SerializeField]
    private Material materialNotPlaceableUnbaked;
    [SerializeField]
    private Material materialEyedropperFocus;
    [HideInInspector]
    public bool forceFlipUsePropertyInstead;
    public GameObject forceFlipIcon;
    /// <summary>
    /// The block under the cursor in the scanning modes. Update resets it to null every frame
    /// through the property, so last frame's highlight is always restored first.
    /// </summary>
    private BuildingBlock rayCastTarget;
    /// <summary>
    /// Grid cell captured when the primary action is pressed.
    /// </summary>
    private Vector2Int gridPlacementPosition;
    /// <summary>
    /// Passed by ref to GetZPosition, which may change it. The manual depth keys step it by one,
    /// and spawning a non-repeat preview resets it to 0.
    /// </summary>
    private int currentDepthIndex;
    private PaintBrush currentPaintBrush;
    public bool debugPrints = true;
    /// <summary>
    /// Every block placed or recreated here. Destroy, replace and clear remove entries from it.
    /// </summary>
    private List<BuildingBlock> allPlacedBlocks = new List<BuildingBlock>();
    [SerializeField]
    public bool allowGridSubdivisions = true;
    /// <summary>
    /// While false, PreviewPosition parks the preview off-screen, PlaceBlock does nothing and
    /// SpawnNextBlockPreview spawns nothing.
    /// </summary>
    private bool previewEnabled = true;

    [HideInInspector]
    public UnityEvent onSpawnNextBlockPreview = new UnityEvent();
    [HideInInspector]
    public UnityEvent onPlaceBlock = new UnityEvent();
    /// <summary>
    /// Last visible snapped preview position, compared against the new one to detect movement.
    /// Parked positions are never stored here.
    /// </summary>
    private Vector3 lastPreviewPos = Vector3.zero;
    [HideInInspector]
    public UnityEvent<Vector3, Vector3> OnPreviewPosChange = new UnityEvent<Vector3, Vector3>();


    /// <summary>
    /// Destruction, Eyedropper and PaintBrush hide the preview; Build re-enables it. PaintBrush
    /// reuses the eyedropper cursor. Hidden matches no branch, so the preview flag and the cursor
    /// stay as they were.
    /// </summary>
    private BuildingBlockPlacer.Mode CurrentMode
    {
        get
        {
            return this.currentModeDONTMODIFY;
        }
        set
        {
            this.currentModeDONTMODIFY = value;
            if (this.currentModeDONTMODIFY == BuildingBlockPlacer.Mode.Destruction)
            {
                this.HidePreview();
                Main.CursorManager.SetDestructionCursor();
            }
            if (this.currentModeDONTMODIFY == BuildingBlockPlacer.Mode.Build)
            {
                this.EnablePreview();
                Main.CursorManager.SetDefaultCursor();
            }
            if (this.currentModeDONTMODIFY == BuildingBlockPlacer.Mode.Eyedropper)
            {
                this.HidePreview();
                Main.CursorManager.SetEyeDropperCursor();
            }
            if (this.currentModeDONTMODIFY == BuildingBlockPlacer.Mode.PaintBrush)
            {
                this.HidePreview();
                Main.CursorManager.SetEyeDropperCursor();
            }
        }
    }

    public BuildingBlockPlacer.Mode CurrentBuildingMode
    {
        get
        {
            return this.currentModeDONTMODIFY;
        }
    }

    public Material MaterialNotPlaceable
    {
        get
        {
            return this.materialNotPlaceableUnbaked;
        }
    }

    public List<BuildingBlock> AllPlacedBlocks
    {
        get
        {
            return this.allPlacedBlocks;
        }
    }

    /// <summary>
    /// The setter updates the icon's visibility before storing the flag.
    /// </summary>
    public bool ForceFlip
    {
        get
        {
            return this.forceFlipUsePropertyInstead;
        }
        set
        {
            this.forceFlipIcon.SetActive(value);
            this.forceFlipUsePropertyInstead = value;
        }
    }

    /// <summary>
    /// The setter restores the old target's materials, then highlights the new one by mode:
    /// MaterialNotPlaceable in Destruction, the eyedropper focus material in Eyedropper, and the
    /// current brush in PaintBrush. Build leaves the block unchanged. Assigning null only restores
    /// the old target.
    /// </summary>
    private BuildingBlock RayCastTarget
    {
        get
        {
            return this.rayCastTarget;
        }
        set
        {
            // The bool cast is Unity's object test, so a destroyed block counts as absent here.
            if ((bool)this.rayCastTarget)
            {
                this.rayCastTarget.RestoreOriginalMaterials();
            }
            this.rayCastTarget = value;
            if ((bool)this.rayCastTarget)
            {
                switch (this.CurrentBuildingMode)
                {
                    case BuildingBlockPlacer.Mode.Build:
                        break;
                    case BuildingBlockPlacer.Mode.Destruction:
                        this.rayCastTarget.ReplaceMaterials(this.MaterialNotPlaceable);
                        break;
                    case BuildingBlockPlacer.Mode.Eyedropper:
                        this.rayCastTarget.ReplaceMaterials(this.materialEyedropperFocus);
                        break;
                    case BuildingBlockPlacer.Mode.PaintBrush:
                        this.rayCastTarget.ReplaceMaterials(this.currentPaintBrush);
                        break;
                }
            }
        }
    }

    public bool PreviewEnabled
    {
        get
        {
            return this.previewEnabled;
        }
    }

    /// <summary>
    /// Only clears the flag. The preview object stays alive, and PreviewPosition sends it to (1000,
    /// 1000, 0).
    /// </summary>
    public void HidePreview()
    {
        this.previewEnabled = false;
    }

    public void EnablePreview()
    {
        this.previewEnabled = true;
    }

    public Vector3 LastPreviewPos
    {
        get
        {
            return this.lastPreviewPos;
        }
    }

    /// <summary>
    /// Returns the off-screen park position (1000, 1000, 0) when the preview is disabled, a menu is
    /// open or the pointer is over UI. In the UI case it also clears grid highlights. Otherwise it
    /// builds a grid-snapped point from the mouse and the block, highlights that cell and raises
    /// OnPreviewPosChange when the point moved.
    /// </summary>
    private Vector3 PreviewPosition(BuildingBlock _previewBlock)
    {
        if (!this.previewEnabled || Main.UIManager.MenuIsOpen)
        {
            return new Vector3(1000f, 1000f, 0f);
        }
        else if (Main.UIPointerHandler.PointerOnUI)
        {
            if (Main.GridVisualizer != null && Main.GridVisualizer.showGrid)
            {
                Main.GridVisualizer.ClearHighlights();
            }
            return new Vector3(1000f, 1000f, 0f);
        }
        else
        {
            // Mouse x and y in world space are placed on the grid's z plane before the offsets and
            // snapping are applied.
            Vector3 vector3 = new Vector3(Main.CursorManager.MousePositionWorld.x, Main.CursorManager.MousePositionWorld.y, Main.GridManager.GridPositionZ);
            vector3 += _previewBlock.VisualOffset;
            vector3 += UtilityBasic.V2toV3(Main.InputManager.GamepadCursorOffset);
            // Snapping uses the block's own subdivision, so blocks of different sizes land on
            // different step sizes.
            vector3 = Main.GridManager.SnapPositionToGrid(vector3, _previewBlock.GridSubdivision);
            // The snapped z is thrown away and replaced by the block's depth for the current
            // index, so snapping never decides depth.
            vector3.z = _previewBlock.GetZPosition(ref this.currentDepthIndex);
            // Flipping is checked on the current preview field, which can differ from
            // _previewBlock. SpawnNextBlockPreview passes the prefab here.
            this.previewBlock.CheckFlipping();
            if (Main.GridVisualizer != null && Main.GridVisualizer.showGrid)
            {
                Main.GridVisualizer.HighlightBlockInGrid(_previewBlock, UtilityBasic.V3toV2Int(vector3));   
            }
            // check if position has changed and invoke event
            if (vector3 != lastPreviewPos)
            {
                OnPreviewPosChange.Invoke(lastPreviewPos, vector3);
            }
            // Only the visible path updates lastPreviewPos, so parking the preview never fires the
            // change event.
            lastPreviewPos = vector3;
            return vector3;
        }
    }

    /// <summary>
    /// Runs before Start, so previewParent exists by the time the first preview is spawned. The
    /// icon starts hidden to match ForceFlip being false.
    /// </summary>
    private void Awake()
    {
        this.previewParent = new GameObject().transform;
        this.previewParent.gameObject.name = "Preview Parent";
        this.previewParent.parent = base.transform;
        this.forceFlipIcon.SetActive(false);
    }

    /// <summary>
    /// Each input is routed to one handler. The method ends by spawning the first preview as a
    /// fresh pick, which resets the depth index to 0.
    /// </summary>
    private void Start()
    {
        Main.InputManager.OnHideUIDown.AddListener(new UnityAction(this.OnHideUI));
        Main.InputManager.OnPrimaryActionUp.AddListener(new UnityAction(this.OnPrimaryActionUp));
        Main.InputManager.OnPrimaryActionDown.AddListener(new UnityAction(this.OnPrimaryActionDown));
        Main.InputManager.OnSecondaryActionDown.AddListener(new UnityAction(this.OnSecondaryAction));
        Main.InputManager.OnFlipBlockDown.AddListener(new UnityAction(this.OnFlipBlock));
        Main.InputManager.OnEyedropperDown.AddListener(new UnityAction(this.ToggleEyeDropperMode));
        Main.InputManager.OnDestroyModeDown.AddListener(new UnityAction(this.ToggleDestructionMode));
        Main.InputManager.OnEyedropperHoldDown.AddListener(new UnityAction(this.EnableEyeDropperMode));
        Main.InputManager.OnEyedropperHoldUp.AddListener(new UnityAction(this.DisableEyeDropperMode));
        Main.InputManager.OnManualDepthSelectPositiveDown.AddListener(new UnityAction(this.OnManualDepthSelectPositiveDown));
        Main.InputManager.OnManualDepthSelectNegativeDown.AddListener(new UnityAction(this.OnManualDepthSelectNegativeDown));
        Main.UIManager.OnOpenMenu.AddListener(new UnityAction(this.HandleOpenMenu));
        OnPreviewPosChange.AddListener(new UnityAction<Vector3, Vector3>(HandlePreviewPosChanged));
        this.SpawnNextBlockPreview(false);
    }

    /// <summary>
    /// Unsubscribes the handlers that Start added. Unity runs Start only once per object, so
    /// re-enabling this component does not subscribe them again.
    /// </summary>
    private void OnDisable()
    {
        Main.InputManager.OnHideUIDown.RemoveListener(new UnityAction(this.OnHideUI));
        Main.InputManager.OnPrimaryActionUp.RemoveListener(new UnityAction(this.OnPrimaryActionUp));
        Main.InputManager.OnPrimaryActionDown.RemoveListener(new UnityAction(this.OnPrimaryActionDown));
        Main.InputManager.OnSecondaryActionDown.RemoveListener(new UnityAction(this.OnSecondaryAction));
        Main.InputManager.OnFlipBlockDown.RemoveListener(new UnityAction(this.OnFlipBlock));
        Main.InputManager.OnEyedropperDown.RemoveListener(new UnityAction(this.ToggleEyeDropperMode));
        Main.InputManager.OnDestroyModeDown.RemoveListener(new UnityAction(this.ToggleDestructionMode));
        Main.InputManager.OnEyedropperHoldDown.RemoveListener(new UnityAction(this.EnableEyeDropperMode));
        Main.InputManager.OnEyedropperHoldUp.RemoveListener(new UnityAction(this.DisableEyeDropperMode));
        Main.InputManager.OnManualDepthSelectPositiveDown.RemoveListener(new UnityAction(this.OnManualDepthSelectPositiveDown));
        Main.InputManager.OnManualDepthSelectNegativeDown.RemoveListener(new UnityAction(this.OnManualDepthSelectNegativeDown));
        Main.UIManager.OnOpenMenu.RemoveListener(new UnityAction(this.HandleOpenMenu));
        OnPreviewPosChange.RemoveListener(new UnityAction<Vector3, Vector3>(HandlePreviewPosChanged));
    }

    /// <summary>
    /// Clearing RayCastTarget first restores last frame's highlight; the scanning modes then pick a
    /// target again. PaintBrush does not move the preview, and Hidden does nothing.
    /// </summary>
    private void Update()
    {
        this.RayCastTarget = null;
        switch (this.CurrentMode)
        {
            case BuildingBlockPlacer.Mode.Build:
                if ((bool)this.previewBlock)
                {
                    this.previewBlock.transform.position = this.PreviewPosition(this.previewBlock);
                }
                break;
            case BuildingBlockPlacer.Mode.Destruction:
                this.ScanForRaycastTarget();
                if ((bool)this.previewBlock)
                {
                    this.previewBlock.transform.position = this.PreviewPosition(this.previewBlock);
                }
                break;
            case BuildingBlockPlacer.Mode.Eyedropper:
                this.ScanForRaycastTarget();
                if ((bool)this.previewBlock)
                {
                    this.previewBlock.transform.position = this.PreviewPosition(this.previewBlock);
                }
                break;
            case BuildingBlockPlacer.Mode.PaintBrush:
                this.ScanForRaycastTarget();
                break;
        }
    }

    /// <summary>
    /// Clears the target while a menu is open or the pointer is over UI. Otherwise it raycasts up
    /// to 1000 units against destroyModeLayers.
    /// </summary>
    private void ScanForRaycastTarget()
    {
        if (Main.UIManager.MenuIsOpen || Main.UIPointerHandler.PointerOnUI)
        {
            this.RayCastTarget = null;
        }
        else
        {
            BuildingBlock buildingBlock = null;
            RaycastHit hitInfo;
            if (Physics.Raycast(Main.CursorManager.MouseRay, out hitInfo, 1000f, (int)this.destroyModeLayers))
            {
                // GetComponentInParent lets a hit on any child collider resolve to its owning
                // block.
                buildingBlock = hitInfo.collider.gameObject.GetComponentInParent<BuildingBlock>();
                // Update has just cleared the target, so this comparison succeeds for every
                // hovered block, and with debugPrints the log line repeats every frame.
                if (buildingBlock != null && this.RayCastTarget != buildingBlock)
                {
                    if (this.debugPrints)
                    {
                        Debug.Log("New Raycast Target Found:" + hitInfo.collider.gameObject.name);
                    }
                    this.RayCastTarget = buildingBlock;
                }
            }
            if (buildingBlock == null)
            {
                this.RayCastTarget = null;
            }
        }
    }

    /// <summary>
    /// Always caches the cell. Clicks fire on press only when camera dragging is off.
    /// </summary>
    private void OnPrimaryActionDown()
    {
        this.CachePlacementPosition();
        if (!Settings.CurrentSettings.canDragCamera)
        {
            this.Click();
        }
    }

    /// <summary>
    /// With camera dragging on, the click waits for release, so Click can use MouseWasDragged to
    /// ignore drags.
    /// </summary>
    private void OnPrimaryActionUp()
    {
        if (Settings.CurrentSettings.canDragCamera)
        {
            this.Click();
        }
    }

    private void CachePlacementPosition()
    {
        if ((bool)this.previewBlock)
        {
            this.gridPlacementPosition = UtilityBasic.V3toV2Int(this.PreviewPosition(this.previewBlock));
        }
    }

    private void OnManualDepthSelectPositiveDown()
    {
        this.currentDepthIndex++;
    }

    private void OnManualDepthSelectNegativeDown()
    {
        this.currentDepthIndex--;
    }

    /// <summary>
    /// Ignored while a menu or the block picker window is open. In Build, a click while the preview
    /// container is hidden only shows it again. Otherwise it places the preview and spawns a repeat
    /// of the same block.
    /// </summary>
    private void Click()
    {
        if (Main.UIManager.MenuIsOpen || Main.UIManager.BlockPickerWindowOpen)
        {
            return;
        }
        switch (this.CurrentMode)
        {
            case BuildingBlockPlacer.Mode.Build:
                if (!this.previewParent.gameObject.activeSelf)
                {
                    this.TogglePreview();
                }
                else if (!Main.UIPointerHandler.PointerOnUI)
                {
                    if (Main.CameraController.MouseWasDragged && Settings.CurrentSettings.canDragCamera)
                    {
                        break;
                    }
                    this.previewBlock.CheckFlipping();
                    // The position is recomputed now rather than taken from gridPlacementPosition.
                    // V3toV2 drops z, and PlaceBlock derives depth again.
                    this.PlaceBlock(this.previewBlock, UtilityBasic.V3toV2(this.PreviewPosition(this.previewBlock)));
                    this.SpawnNextBlockPreview(true);
                }
                break;
            case BuildingBlockPlacer.Mode.Destruction:
                this.DestroyTarget();
                break;
            case BuildingBlockPlacer.Mode.Eyedropper:
                this.PickEyeDropperTarget();
                break;
            case BuildingBlockPlacer.Mode.PaintBrush:
                this.PaintBlock();
                break;
        }
    }

    /// <summary>
    /// Plays the sound, drops the block from the list, calls its OnDestroyBlock, then registers an
    /// undo step. Nothing happens when no block is hovered.
    /// </summary>
    private void DestroyTarget()
    {
        if ((bool)this.RayCastTarget)
        {
            Main.AudioManager.PlayDestroyBlock();
            if (this.AllPlacedBlocks.Contains(this.RayCastTarget))
            {
                this.AllPlacedBlocks.Remove(this.RayCastTarget);
            }
            this.RayCastTarget.OnDestroyBlock();
            Main.UndoManager.RegisterUndoStep();
        }
    }

    /// <summary>
    /// Switches to Build before selecting the sampled block's saveID in the picker. The target
    /// stays readable because changing the mode does not clear it.
    /// </summary>
    private void PickEyeDropperTarget()
    {
        if ((bool)this.RayCastTarget && !Main.UIPointerHandler.PointerOnUI)
        {
            Main.AudioManager.PlayEyeDropperPick();
            this.SwitchMode(Mode.Build);
            Main.BuildingBlockPicker.SetSpecificBlock(this.RayCastTarget.saveID);
        }
    }

    /// <summary>
    /// UpdateOriginalMaterials runs right after the swap, before Update's clear calls
    /// RestoreOriginalMaterials on this block on the next frame.
    /// </summary>
    private void PaintBlock()
    {
        if ((bool)this.RayCastTarget)
        {
            this.RayCastTarget.ReplaceMaterials(this.currentPaintBrush);
            this.RayCastTarget.UpdateOriginalMaterials();
        }
    }

    /// <summary>
    /// Destruction and Eyedropper return to Build. In Build it skips to a new block, which resets
    /// depth, and plays a sound only while the preview is enabled. PaintBrush and Hidden ignore it.
    /// </summary>
    private void OnSecondaryAction()
    {
        switch (this.CurrentMode)
        {
            case BuildingBlockPlacer.Mode.Destruction:
                this.SwitchMode(BuildingBlockPlacer.Mode.Build);
                break;
            case BuildingBlockPlacer.Mode.Build:
                if (this.previewEnabled)
                {
                    Main.AudioManager.PlayNextBlock();
                }
                this.SpawnNextBlockPreview(false);
                break;
            case BuildingBlockPlacer.Mode.Eyedropper:
                this.SwitchMode(BuildingBlockPlacer.Mode.Build);
                break;
        }
    }

    private void OnHideUI()
    {
        Main.AudioManager.PlayClickButtonA();
        this.TogglePreview();
    }

    private void OnFlipBlock()
    {
        Main.AudioManager.PlayClickButtonB();
        this.ToggleForceFlip();
    }

    /// <summary>
    /// Flips the container's active state. The grid visualizer follows it only while showGrid is
    /// set, and the in-game UI is opened or closed to match.
    /// </summary>
    private void TogglePreview()
    {
        this.previewParent.gameObject.SetActive(!this.previewParent.gameObject.activeSelf);

        if (Main.GridVisualizer != null && Main.GridVisualizer.showGrid)
        {
            Main.GridVisualizer.gameObject.SetActive(this.previewParent.gameObject.activeSelf);
        }
        if (this.previewParent.gameObject.activeSelf)
        {
            Main.UIManager.OpenInGameUI();
        }
        else
        {
            Main.UIManager.CloseInGameUI();
        }
    }

    /// <summary>
    /// Does nothing while the preview is disabled. Exactly one band matches any soundIntensity: 2
    /// or below is small, 3 to 9 is medium, 10 or above is big (for example, 5 gives medium
    /// particles and shake). A custom sound replaces only the band's sound; particles and shake
    /// still play.
    /// </summary>
    private void PlaceBlock(BuildingBlock _block, Vector2 _gridPosition)
    {
        if (this.previewEnabled)
        {
            Vector3 position = new Vector3(_gridPosition.x, _gridPosition.y, Main.GridManager.GridPositionZ);
            // Depth comes from the current index again, not from the preview's transform.
            position.z = _block.GetZPosition(ref this.currentDepthIndex);
            int soundIntensity = _block.soundIntensity;
            if (soundIntensity <= 2)
            {
                if (!_block.overwritePlacementSound)
                {
                    Main.AudioManager.PlayPlaceBlockSmall();
                }
                Instantiate<GameObject>(this.placementParticlesSmall, _block.GetPivotPosition, Quaternion.identity);
                Main.CameraController.CameraShake(this.camShakeSmall);
            }
            if (soundIntensity > 2 && soundIntensity <= 9)
            {
                if (!_block.overwritePlacementSound)
                {
                    Main.AudioManager.PlayPlaceBlockMed();
                }
                Instantiate<GameObject>(this.placementParticlesMed, _block.GetPivotPosition, Quaternion.identity);
                Main.CameraController.CameraShake(this.camshakeMed);
            }
            if (soundIntensity > 9)
            {
                if (!_block.overwritePlacementSound)
                {
                    Main.AudioManager.PlayPlaceBlockBig();
                }
                Instantiate<GameObject>(this.placementParticlesBig, _block.GetPivotPosition, Quaternion.identity);
                Main.CameraController.CameraShake(this.camShakeBig);
            }
            if (_block.overwritePlacementSound)
            {
                _block.customPlacementSound.soundSetup.Play();
            }
            // Clones _block, which Click passes as the preview instance, at the grid position and
            // depth, then parents the clone under this object.
            BuildingBlock component = Instantiate<BuildingBlock>(_block, position, Quaternion.identity);
            component.transform.parent = base.transform;
            component.OnPlace(UtilityBasic.V3toV2Int(_gridPosition));
            this.allPlacedBlocks.Add(component);
            // The combination manager receives _block and the cell, not the new clone.
            Main.CombinationManager.OnBlockPlaced(_block, UtilityBasic.V3toV2Int(_gridPosition));
            Main.UndoManager.RegisterUndoStep();
            this.onPlaceBlock.Invoke();
        }
    }

    /// <summary>
    /// Logs and returns null if either block is null or the old one is not tracked. The undo step
    /// is registered before anything changes. The clone keeps the old world position, including z,
    /// and the old flip state. It calls OnPlace, but does not notify the combination manager or
    /// raise onPlaceBlock.
    /// </summary>
    public BuildingBlock ReplaceBlock(BuildingBlock _blockToReplace, BuildingBlock _replacementBlock)
    {
        if (_blockToReplace == null || _replacementBlock == null)
        {
            Debug.LogError("Cannot replace block: either the block to replace or the replacement block is null.");
            return null;
        }

        if (!this.AllPlacedBlocks.Contains(_blockToReplace))
        {
            Debug.LogError("The block to replace is not in the list of placed blocks.");
            return null;
        }

        Main.UndoManager.RegisterUndoStep();

        Vector3 position = _blockToReplace.transform.position;
        Vector2Int gridPosition = UtilityBasic.V3toV2Int(position);
        this.AllPlacedBlocks.Remove(_blockToReplace);
        _blockToReplace.OnDestroyBlock();
        // Unity defers Destroy until the end of the frame, so Flipped and name can still be read
        // below.
        Destroy(_blockToReplace.gameObject);

        BuildingBlock newBlockComponent = Instantiate(_replacementBlock, position, Quaternion.identity);
        if (_blockToReplace.Flipped)
        {
            newBlockComponent.Flip();
        }
        newBlockComponent.transform.parent = base.transform;
        newBlockComponent.OnPlace(gridPosition);
        this.AllPlacedBlocks.Add(newBlockComponent);

        if (debugPrints)
        {
            Debug.Log("Replaced block " + _blockToReplace.name + " with " + _replacementBlock.name);
        }
        return newBlockComponent;
    }

    /// <summary>
    /// A fresh pick resets depth and asks the picker for the next block; a repeat reuses the last
    /// picked block. While the preview is disabled only the depth reset happens. The old preview is
    /// destroyed and the new one starts at (1000, 1000, 1000) before being positioned.
    /// </summary>
    public void SpawnNextBlockPreview(bool _repeatLastBlock)
    {
        if (!_repeatLastBlock)
        {
            this.currentDepthIndex = 0;
        }
        if (this.previewEnabled)
        {
            BuildingBlock block = this.GetNextBlock(_repeatLastBlock);
            if (!(this.previewBlock == null))
            {
                Destroy(this.previewBlock.gameObject);
            }
            this.previewBlock = Instantiate<BuildingBlock>(block, Vector3.one * 1000f, Quaternion.identity);
            // Offset, subdivision and depth come from the prefab. Flipping is checked on the new
            // instance, which is already assigned.
            this.previewBlock.transform.position = this.PreviewPosition(block);
            this.previewBlock.transform.parent = this.previewParent;
            // True only for a fresh pick.
            this.previewBlock.OnPreviewInstantiate(!_repeatLastBlock);
            this.onSpawnNextBlockPreview.Invoke();
        }
    }

    public void ToggleForceFlip()
    {
        this.ForceFlip = !this.ForceFlip;
    }

    private BuildingBlock GetNextBlock(bool _repeatLastBlock)
    {
        // A repeat asks the picker for its last block again instead of advancing.
        BuildingBlock buildingBlock = (!_repeatLastBlock) ? Main.BuildingBlockPicker.GetNextBuildingBlock() : Main.BuildingBlockPicker.GetLastPickedBlockAgain();
        if (this.debugPrints)
        {
            Debug.Log("Picked next Building Block: " + buildingBlock.gameObject.name);
        }
        return buildingBlock;
    }

    /// <summary>
    /// Destroys the front entry until the list is empty. It does not call OnDestroyBlock or
    /// register an undo step.
    /// </summary>
    public void ClearAllBlocks()
    {
        while (this.allPlacedBlocks.Count > 0)
        {
            Destroy(this.allPlacedBlocks[0].gameObject);
            this.allPlacedBlocks.RemoveAt(0);
        }
    }

    /// <summary>
    /// Blocks whose saved ID is not found in the library are skipped. The position is applied as
    /// saved, without snapping, OnPlace, an undo step or combination checks. A saved flip is
    /// applied after the block is tracked.
    /// </summary>
    public void RecreateSavedBlock(SavedBuildingBlock _block)
    {
        BuildingBlock blockByID = Main.SaveGameManager.buildingBlockLibrary.GetBlockByID(_block.blockID);
        if (blockByID != null)
        {
            BuildingBlock buildingBlock = Instantiate<BuildingBlock>(blockByID);
            buildingBlock.transform.parent = base.transform;
            buildingBlock.transform.position = _block.position;
            this.allPlacedBlocks.Add(buildingBlock);
            if (_block.flipped)
            {
                buildingBlock.Flip();
            }
        }
    }

    /// <summary>
    /// From any other mode this goes to Destruction. Toggling again always returns to Build, not to
    /// the mode used before.
    /// </summary>
    public void ToggleDestructionMode()
    {
        if (this.CurrentMode == Mode.Destruction)
        {
            this.CurrentMode = Mode.Build;
        }
        else
        {
            this.CurrentMode = Mode.Destruction;
        }
    }

    /// <summary>
    /// Same pattern as ToggleDestructionMode: a second toggle always lands in Build.
    /// </summary>
    public void ToggleEyeDropperMode()
    {
        if (this.CurrentMode == Mode.Eyedropper)
        {
            this.CurrentMode = Mode.Build;
        }
        else
        {
            this.CurrentMode = Mode.Eyedropper;
        }
    }

    /// <summary>
    /// Paired with DisableEyeDropperMode for hold-to-sample: press enters Eyedropper and release
    /// returns to Build.
    /// </summary>
    public void EnableEyeDropperMode()
    {
        this.CurrentMode = Mode.Eyedropper;
    }

    /// <summary>
    /// The mode is set before the brush is stored; the setter itself never reads the brush.
    /// </summary>
    public void EnablePaintBrushMode(PaintBrush _paintBrush)
    {
        this.CurrentMode = Mode.PaintBrush;
        this.currentPaintBrush = _paintBrush;
    }

    public void EnableBuildMode()
    {
        this.CurrentMode = Mode.Build;
    }

    public void DisableEyeDropperMode()
    {
        this.CurrentMode = Mode.Build;
    }

    public void SwitchMode(BuildingBlockPlacer.Mode _targetMode)
    {
        this.CurrentMode = _targetMode;
    }

    private void HandlePreviewPosChanged(Vector3 _lastPreviewPosition, Vector3 _newPreviewPosition)
    {
    }

    /// <summary>
    /// Opening a menu forces Build mode, which re-enables the preview flag.
    /// </summary>
    private void HandleOpenMenu()
    {
        EnableBuildMode();
    }

    /// <summary>
    /// Hidden has no branch in the mode setter, Update, Click or the secondary action, so all of
    /// them do nothing for it.
    /// </summary>
    public enum Mode
    {
        Build,
        Hidden,
        Destruction,
        Eyedropper,
        PaintBrush
    }
}
