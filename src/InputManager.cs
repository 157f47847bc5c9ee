/*
 * Turns PlayerInput action callbacks into UnityEvents for other systems, and keeps the latest
 * analog values (movement, UI navigation, cursor stick, zoom) behind read-only properties. Most
 * handlers record the producing device through LastUsedDevice, whose setter forwards it to the
 * input hints. ControlsChanged switches between gamepad and keyboard-mouse modes by toggling the
 * virtual mouse and the cursor. Update runs down the cooldown timers, repeats UI navigation while
 * a direction is held and integrates the cursor stick into gamepadCursorOffset.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using UnityEngine.InputSystem.Users;
using UnityEngine.Events;
using UnityEngine.UIElements;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.InputSystem.Controls;

public class InputManager : MonoBehaviour
{
    /// <summary>
    /// Compared by exact string equality with playerInput.currentControlScheme, so these must match
    /// the scheme names in the input actions asset.
    /// </summary>
    private string controlSchemeKeyboardMouse = "Keyboard Mouse";
    private string controlSchemeGamepad = "Gamepad";

    private PlayerInput playerInput;
    
    /// <summary>
    /// The minimum seconds between manual depth steps; OnManualDepthSelect resets
    /// depthInputCooldownTimer to this value after each step.
    /// </summary>
    [SerializeField] private float depthInputCooldown = 0.1f;

    public enum InputMethod
    {
        Gamepad,
        KeyboardMouse
    }
    
    /// <summary>
    /// Stays keyboard-mouse until ControlsChanged sees the gamepad scheme.
    /// </summary>
    private InputMethod currentInput = InputMethod.KeyboardMouse;

    /// <summary>
    /// A held UI direction waits UIInputRepeatDelay seconds before Update starts repeating it, then
    /// fires at most once per UIInputCooldown. With 0.75 and 0.1, a press at t = 0 fires once, and
    /// from t = 0.75 it fires about every 0.1 s while the stick stays past 0.05.
    /// </summary>
    [SerializeField] private float UIInputRepeatDelay = 0.75f;
    [SerializeField] private float UIInputCooldown = 0.1f;

    public bool showDebugPrints = false;
    [HideInInspector] public UnityEvent OnPrimaryActionDown;
    [HideInInspector] public UnityEvent OnPrimaryActionUp;
    [HideInInspector] public UnityEvent OnPrimaryActionHeld;  
    [HideInInspector] public UnityEvent OnSecondaryActionDown;
    [HideInInspector] public UnityEvent OnHideUIDown;
    [HideInInspector] public UnityEvent OnRegenerateColorsDown;
    [HideInInspector] public UnityEvent OnSaveDown;
    [HideInInspector] public UnityEvent OnLoadDown;
    [HideInInspector] public UnityEvent OnUndoDown;
    [HideInInspector] public UnityEvent OnRedoDown;
    [HideInInspector] public UnityEvent OnMenuDown;
    [HideInInspector] public UnityEvent OnReplayDown;
    [HideInInspector] public UnityEvent OnFlipBlockDown;
    [HideInInspector] public UnityEvent OnEyedropperDown;
    [HideInInspector] public UnityEvent OnDestroyModeDown;
    [HideInInspector] public UnityEvent OnEyedropperHoldDown;
    [HideInInspector] public UnityEvent OnEyedropperHoldUp;
    [HideInInspector] public UnityEvent OnManualDepthSelectPositiveDown;
    [HideInInspector] public UnityEvent OnManualDepthSelectNegativeDown;
    [HideInInspector] public UnityEvent OnDirectionalInputUIDown;
    [HideInInspector] public UnityEvent OnControlSchemeChanged;

    private Vector2 directionalInput;
    public Vector2 DirectionalInput { get => directionalInput; }

    private Vector2 directionalInputUI;
    public Vector2 DirectionalInputUI { get => directionalInputUI; }
    private double directionInputUIStartTime;
    
    private Vector2 directionalInputCursor;
    public Vector2 DirectionalInputCursor { get => directionalInputCursor; }
    
    private float cameraZoomInput;
    public float CameraZoomInput { get => cameraZoomInput; }

    private Vector2 mouseDelta;
    public Vector2 MouseDelta { get => mouseDelta; }

    private float depthInputCooldownTimer = 0f;
    private float UIInputCooldownTimer = 0f;
    
    public InputMethod CurrentInput { get => currentInput; }

    /// <summary>
    /// Accumulates cursor-stick input over time and is reset to zero on each ControlsChanged. A
    /// stick at (1,0) with sensitivity 1 adds about 1 unit of x per second.
    /// </summary>
    Vector2 gamepadCursorOffset = Vector2.zero;
    public Vector2 GamepadCursorOffset { get => gamepadCursorOffset; }

    public float gamepadCursorSensitivity = 1f;
    /// <summary>
    /// Seconds of primary-action duration after which OnPrimaryAction raises OnPrimaryActionHeld.
    /// </summary>
    public float timeUntilHeld = 0.5f;

    private InputDevice lastUsedDevice;
    /// <summary>
    /// Every assignment pushes the device to the input hints, even when it is the same device as
    /// before.
    /// </summary>
    private InputDevice LastUsedDevice { 
        get => lastUsedDevice; 
        set {
            lastUsedDevice = value;
            UpdateInputHints();
        } 
    }
    
    [SerializeField] public UnityEngine.InputSystem.UI.VirtualMouseInput virtualMouse;
    
    
    void Awake()
    {
        // ControlsChanged null-checks this reference, because it depends on a PlayerInput on the
        // same GameObject.
        playerInput = GetComponent<PlayerInput>();
        Debug.Log("On Start, CurrentControlScheme = " + playerInput.currentControlScheme + ", default = " + playerInput.defaultControlScheme);
    }
    
    /// <summary>
    /// Resets the cursor offset, then applies the mode for the current scheme. A scheme that
    /// matches neither name leaves currentInput unchanged, but OnControlSchemeChanged is still
    /// raised.
    /// </summary>
    public void ControlsChanged()
    {
        gamepadCursorOffset = Vector2.zero;
        
        if (playerInput != null && playerInput.currentControlScheme != null && playerInput.currentControlScheme == controlSchemeGamepad)
        {
            Debug.Log("Switched to Gamepad input.");

            currentInput = InputMethod.Gamepad;

            // The logs around the toggle record Mouse.current before and after enabling the
            // virtual mouse.
            Debug.Log($"Active Mouse Before Swtiching = {Mouse.current}");
            virtualMouse.enabled = true;
            Debug.Log($"Active Mouse = {Mouse.current}");
            
            Main.CursorManager.RefreshCursor();
            
            // RefreshCursor runs first, and then the cursor is hidden while the menu or block
            // picker is open.
            if (Main.UIManager.MenuIsOpen || Main.UIManager.BlockPickerWindowOpen) Main.CursorManager.HideCursor();
            
            // Writes straight into the current mouse's position state to center it; at 1920×1080
            // that is (960, 540).
            InputState.Change(Mouse.current.position, new Vector2(Screen.width / 2f, Screen.height / 2f));
        }
        
        
        if (playerInput != null && playerInput.currentControlScheme != null && playerInput.currentControlScheme == controlSchemeKeyboardMouse)
        {
            Debug.Log("Switched to Keyboard Mouse input.");

            currentInput = InputMethod.KeyboardMouse;

            Debug.Log($"Active Mouse Before Swtiching = {Mouse.current}");
            virtualMouse.enabled = false;
            Debug.Log($"Active Mouse = {Mouse.current}");
            
            Main.CursorManager.RefreshCursor();
            // In keyboard-mouse mode the cursor is shown even when a menu is open.
            Main.CursorManager.ShowCursor();
        }

        OnControlSchemeChanged.Invoke();
    }

    /// <summary>
    /// Only the three bound actions are switched off; the VirtualMouseInput component itself stays
    /// enabled.
    /// </summary>
    public void DisableVirtualMouse()
    {
        virtualMouse.leftButtonAction.action.Disable();
        virtualMouse.stickAction.action.Disable();
        virtualMouse.rightButtonAction.action.Disable();
    }

    public void EnableVirtualMouse()
    {
        virtualMouse.leftButtonAction.action.Enable();
        virtualMouse.stickAction.action.Enable();
        virtualMouse.rightButtonAction.action.Enable();
    }

    void UpdateInputHints()
    {
        if(LastUsedDevice != null) games.noio.InputHints.InputHints.SetUsedDevice(LastUsedDevice);
    }
    
    void Update()
    {
        // The timers keep falling below zero, and the checks use <= 0, so any negative value just
        // means ready.
        depthInputCooldownTimer -= Time.deltaTime;
        UIInputCooldownTimer -= Time.deltaTime;


        // Repeats start only after the delay since the last press began, and the cooldown then
        // spaces them.
        if(Time.time - directionInputUIStartTime >= UIInputRepeatDelay)
        {
            if(DirectionalInputUI.magnitude > 0.05f && UIInputCooldownTimer <= 0f)
            {
                OnDirectionalInputUIDown.Invoke();
                UIInputCooldownTimer = UIInputCooldown;
            }
        }

        // Integrates stick input frame by frame, scaled by deltaTime so the speed does not depend
        // on frame rate.
        gamepadCursorOffset = gamepadCursorOffset + (directionalInputCursor * Time.deltaTime * gamepadCursorSensitivity);
    }

    public void OnPrimaryAction(InputAction.CallbackContext context)
    {
        if (context.performed)
        {            
            OnPrimaryActionDown.Invoke();
            if(showDebugPrints) Debug.Log($"On Primary Action Down, control used: {context.control}");
        }

        if (context.canceled)
        {
            OnPrimaryActionUp.Invoke();
            if(showDebugPrints) Debug.Log("On Primary Action Up");
        }

        // This test is independent of the phase checks above, so a release after 0.6 s with the
        // default timeUntilHeld raises Up and then Held in the same callback.
        if(context.duration >= timeUntilHeld)
        {
            OnPrimaryActionHeld.Invoke();
            if(showDebugPrints) Debug.Log("On Primary Action Held");
        }
        
        // This reports the device straight to the hints, bypassing LastUsedDevice, so
        // lastUsedDevice is not updated here.
        games.noio.InputHints.InputHints.SetUsedDevice(context.control.device);
        
    }
    
    /// <summary>
    /// Like the button handlers below, it raises its event only on performed, but logs and records
    /// the device on every phase, including started and canceled.
    /// </summary>
    public void OnSecondaryAction(InputAction.CallbackContext context)
    {
        if (context.performed)
            OnSecondaryActionDown.Invoke();

        if(showDebugPrints) Debug.Log("On Secondary Action");
        LastUsedDevice = context.control.device;
    }

    public void OnSave(InputAction.CallbackContext context)
    {
        if (context.performed)
            OnSaveDown.Invoke();
        if(showDebugPrints) Debug.Log("On Save");
        LastUsedDevice = context.control.device;
    }    
    
    public void OnLoad(InputAction.CallbackContext context)
    {
        if (context.performed)
            OnLoadDown.Invoke();
        if(showDebugPrints) Debug.Log("On Load");
        LastUsedDevice = context.control.device;
    }
    
    public void OnUndo(InputAction.CallbackContext context)
    {
        if (context.performed)
            OnUndoDown.Invoke();
        if(showDebugPrints) Debug.Log("On Undo");
        LastUsedDevice = context.control.device;
    }
    
    public void OnRedo(InputAction.CallbackContext context)
    {
        if (context.performed)
            OnRedoDown.Invoke();
        if(showDebugPrints) Debug.Log("On Redo");
        LastUsedDevice = context.control.device;
    }

    public void OnHideUI(InputAction.CallbackContext context)
    {
        if (context.performed)
            OnHideUIDown.Invoke();
        if(showDebugPrints) Debug.Log("On Hide UI");
        LastUsedDevice = context.control.device;
    } 
    
    public void OnRegenerateColors(InputAction.CallbackContext context)
    {
        if (context.performed)
            OnRegenerateColorsDown.Invoke();
        if(showDebugPrints) Debug.Log("On Regenerate Colors");
        LastUsedDevice = context.control.device;
    }    

    public void OnDirectionalInput(InputAction.CallbackContext context)
    {
        // Stored on every phase, so the value in effect after a release is whatever the canceled
        // callback carries.
        directionalInput = context.ReadValue<Vector2>();
        
        if(showDebugPrints) Debug.Log("Directional Input = " + directionalInput);
        LastUsedDevice = context.control.device;
    }
    public void OnDirectionalInputUI(InputAction.CallbackContext context)
    {
        // When the stick is released, this value drops to zero, and that stops the repeats in
        // Update.
        directionalInputUI = context.ReadValue<Vector2>();
        
        // The first press fires at once and starts the repeat delay that Update measures; the value
        // changes of a held stick only update the direction.
        if (context.started)
        {
            OnDirectionalInputUIDown.Invoke();
            directionInputUIStartTime = Time.time;
        }
        
        if(showDebugPrints) Debug.Log("UI Directional Input = " + directionalInputUI);
        LastUsedDevice = context.control.device;
    }

    public void OnDirectionalInputCursor(InputAction.CallbackContext context)
    {
        directionalInputCursor = context.ReadValue<Vector2>();
        
        if(showDebugPrints) Debug.Log("Directional Input Cursor = " + directionalInputCursor);
        LastUsedDevice = context.control.device;
    }

    public void OnCameraZoom(InputAction.CallbackContext context)
    {
        cameraZoomInput = context.ReadValue<float>();
        
        if(showDebugPrints) Debug.Log("Camera Zoom Input = " + cameraZoomInput);
        LastUsedDevice = context.control.device;
    }
    
    /// <summary>
    /// Positive and negative steps share one cooldown. A value of 1 with the timer at or below zero
    /// raises the positive event and sets the timer to 0.1; any callback within the next 0.1 s is
    /// ignored. The device is recorded only when a step fires.
    /// </summary>
    public void OnManualDepthSelect(InputAction.CallbackContext context)
    {
        float val = context.ReadValue<float>();
        if(val > 0 && depthInputCooldownTimer <= 0f)
        {
            OnManualDepthSelectPositiveDown.Invoke();

            depthInputCooldownTimer = depthInputCooldown;
            if(showDebugPrints) Debug.Log("Manual Depth Select Positive Down");
            LastUsedDevice = context.control.device;
        }
        
        if(val < 0 && depthInputCooldownTimer <= 0f)
        {
            OnManualDepthSelectNegativeDown.Invoke();

            depthInputCooldownTimer = depthInputCooldown;
            if(showDebugPrints) Debug.Log("Manual Depth Select Negative Down");
            LastUsedDevice = context.control.device;
        }
    }

    public void OnMenu(InputAction.CallbackContext context)
    {   
        if (context.performed)
            OnMenuDown.Invoke();
        if(showDebugPrints) Debug.Log("On Menu");
        LastUsedDevice = context.control.device;
    }

    
    public void OnReplay(InputAction.CallbackContext context)
    {         
        if (context.performed)
            OnReplayDown.Invoke();
        if(showDebugPrints) Debug.Log("On Replay");
        LastUsedDevice = context.control.device;
    }    
    
    public void OnFlipBlock(InputAction.CallbackContext context)
    {         
        if (context.performed)
            OnFlipBlockDown.Invoke();
        if(showDebugPrints) Debug.Log("On Flip Block");
        LastUsedDevice = context.control.device;
    }    
    
    public void OnEyedropper(InputAction.CallbackContext context)
    {         
        if (context.performed)
            OnEyedropperDown.Invoke();
        if(showDebugPrints) Debug.Log("On Eyedropper");
        LastUsedDevice = context.control.device;
    }

    public void OnDestroyMode(InputAction.CallbackContext context)
    {
        if (context.performed)
            OnDestroyModeDown.Invoke();
        if(showDebugPrints) Debug.Log("On Destroy Mode Down");
        LastUsedDevice = context.control.device;
    }

    /// <summary>
    /// Down is raised on performed and Up on canceled, so listeners can treat the action as a
    /// press-and-hold mode.
    /// </summary>
    public void OnEyedropperHold(InputAction.CallbackContext context)
    {         
        if (context.performed)
        {
            OnEyedropperHoldDown.Invoke();
            if(showDebugPrints) Debug.Log("On Eyedropper Hold Down");
        }

        if (context.canceled)
        {
            OnEyedropperHoldUp.Invoke();
            if(showDebugPrints) Debug.Log("On Eyedropper Hold Up");
        }
        
        LastUsedDevice = context.control.device;
    }
}
