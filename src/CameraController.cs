/*
 * Moves a camera rig in the XY plane from directional input and mouse drags, zooms it along z, and
 * shakes a child camera object. Each Update reads input, moves the rig above the ground found by a
 * downward raycast and zooms it. While the primary action is held it also drags the rig, and every
 * movement path ends in ApplyPositionBoundaries. Zoom depth sets the pixelation render feature's
 * resolution height through SetPixelation. Shakes only offset cameraObject's local position, so
 * they never disturb the rig's clamped position, and TeleportToPosition makes the next Update skip
 * all input handling.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;
using Rendering;
using Inputs;

public class CameraController : MonoBehaviour
{
    public PixelateRendererFeature.PixelateLayer pixelizeRenderFeature;
    public float moveSpeed = 5f;
    public float mouseMoveSpeed = 1f;
    public float moveSmoothness = 0.3f;
    public float zoomSpeed = 1f;
    /// <summary>
    /// Either order works because ClampZ and SetPixelation sort the pair; with the defaults z stays
    /// within -10 to -5.
    /// </summary>
    public Vector2 minMaxZoom = new Vector2(-5, -10);
    public Vector2 minMaxPosX = new Vector2(-200, 200);
    public float maxPosY = 100f;
    public AnimationCurve pixelationCurve = AnimationCurve.Linear(0, 0, 1, 1);
    /// <summary>
    /// y is used at the lowest zoom z and x at the highest; see SetPixelation.
    /// </summary>
    public Vector2Int minMaxPixelHeight = new Vector2Int(200, 400);
    public Vector3 startPos = Vector3.zero;
    public float minDistanceFromGround = 1f;
    public float minHeightSmoothing = 0.1f;
    public bool debugPrints = false;
    public Transform cameraObject;
    public float dragThreshold = 0.1f;
    Vector2 totalDragDistance = Vector2.zero;
    public LayerMask groundCastLayerMask;
    private Vector2 currentMovementInput;
    private Vector3 currentMovement;
    private float smoothedMinHeight;
    private Coroutine currentCamShake;

    private float ZoomSpeed
    {
        // With the default zoomSpeed of 1 this zooms 20 units per second at full input.
        get { return zoomSpeed * 20; }
    }
    /// <summary>
    /// True once the drag accumulated since the last primary press, in world units, exceeds
    /// dragThreshold; DragCamera moves the rig only after that, so small jitter during a click does
    /// not pan.
    /// </summary>
    public bool MouseWasDragged { get { return totalDragDistance.magnitude > dragThreshold; } }
    private float minHeight;
    /// <summary>
    /// Set by TeleportToPosition and cleared at the end of each Update, so the Update after a
    /// teleport skips input, movement and zoom.
    /// </summary>
    private bool hasTeleportedThisFrame = false;
    private Vector3 velocity = Vector3.zero;

    private Vector3 camObjectOriginalPos;
        private bool primaryActionHeld = false;

    private void OnPrimaryActionDown()
    {
        primaryActionHeld = true;
        // Resetting here makes MouseWasDragged measure only the current press.
        totalDragDistance = Vector2.zero;
    }
    
    private void OnPrimaryActionUp()
    {
        primaryActionHeld = false;
    }
    private void Start()
    {
        // Captured once as the rest position that every shake offsets from and returns to.
        camObjectOriginalPos = cameraObject.localPosition;
        transform.position = new Vector3(startPos.x, startPos.y, startPos.z);
        SetPixelation();
        smoothedMinHeight = transform.position.z;
    }
    private void OnEnable()
    {
        Main.InputManager.OnPrimaryActionDown.AddListener(OnPrimaryActionDown);
        Main.InputManager.OnPrimaryActionUp.AddListener(OnPrimaryActionUp);
    }
    private void OnDisable()
    {
        Main.InputManager.OnPrimaryActionDown.RemoveListener(OnPrimaryActionDown);
        Main.InputManager.OnPrimaryActionUp.RemoveListener(OnPrimaryActionUp);
    }
    private void Update()
    {
        if (!hasTeleportedThisFrame)
        {
            ProcessInput();
            Move();
            ZoomCamera();

            if (primaryActionHeld)
            {
                if (!Main.UIManager.MenuIsOpen)
                {
                    // Dragging is allowed when the setting permits it or when no building preview
                    // is active.
                    if (Settings.CurrentSettings.canDragCamera || !Main.BuildingBlockPlacer.PreviewEnabled)
                    {
                        DragCamera();
                    }
                }
            }
        }


        hasTeleportedThisFrame = false;
    }


    private void ZoomCamera()
    {
        if (Main.InputManager.CameraZoomInput != 0 && !Main.UIManager.BlockPickerWindowOpen && !Main.UIManager.MenuIsOpen)
        {
            // Example: z = -8, input 1, ZoomSpeed 20 and deltaTime 0.02 give -7.6 before clamping.
            float newValue = transform.position.z + ZoomSpeed * Main.InputManager.CameraZoomInput * Time.deltaTime;
            newValue = ClampZ(newValue);
            transform.position = new Vector3(transform.position.x, transform.position.y, newValue);


            SetPixelation();
        }

    }

    private float ClampZ(float _inputValue)
    {
        float min = Mathf.Min(minMaxZoom.x, minMaxZoom.y);
        float max = Mathf.Max(minMaxZoom.x, minMaxZoom.y);

        return Mathf.Clamp(_inputValue, min, max);
    }

    public void ApplyPositionBoundaries()
    {
        float x = Mathf.Clamp(transform.position.x, minMaxPosX.x, minMaxPosX.y);
        float y = Mathf.Clamp(transform.position.y, float.NegativeInfinity, maxPosY);

        transform.position = new Vector3(x, y, transform.position.z);
    }

    private void SetPixelation()
    {
        float min = Mathf.Min(minMaxZoom.x, minMaxZoom.y);
        float max = Mathf.Max(minMaxZoom.x, minMaxZoom.y);

        // InverseLerp maps z to 0 at the lowest bound and 1 at the highest, the curve reshapes
        // that, and Lerp runs from minMaxPixelHeight.y down to x. With defaults and a linear
        // curve, z = -7.5 gives 300; the cast truncates.
        int pixelationHeight = (int)Mathf.Lerp(minMaxPixelHeight.y, minMaxPixelHeight.x, pixelationCurve.Evaluate(Mathf.InverseLerp(min, max, transform.position.z)));

        pixelizeRenderFeature._settings._maxResHeight = pixelationHeight;

    }

    private void ProcessInput()
    {
        if (!Main.UIManager.MenuIsOpen && !Main.UIManager.BlockPickerWindowOpen)
        {
            currentMovementInput = Main.InputManager.DirectionalInput;
            Vector3 movement3D = new Vector3(currentMovementInput.x, currentMovementInput.y, 0f);
            // Caps diagonal input: (1, 1) has magnitude about 1.41 and becomes about (0.71, 0.71),
            // so diagonals are not faster.
            if (movement3D.magnitude > 1)
            {
                movement3D = movement3D.normalized;
            }
            // velocity carries the damping state between frames.
            currentMovement = Vector3.SmoothDamp(currentMovement, movement3D, ref velocity, moveSmoothness);
        }
        else
        {
            currentMovement = Vector3.zero;
        }
    }

    private void Move()
    {
        RaycastHit hit;
        // Casts from 10 units above the rig down 100 units on the ground layers. If nothing is
        // hit, hit keeps its default point at the origin, so minHeight becomes just
        // minDistanceFromGround.
        Physics.Raycast(transform.position + Vector3.up * 10, Vector3.down, out hit, 100, groundCastLayerMask);
        minHeight = hit.point.y + minDistanceFromGround;

        if (debugPrints)
        {
            Debug.Log("min height = " + minHeight.ToString());
        }
        transform.Translate(currentMovement * moveSpeed * Time.deltaTime, Space.World);
        // Keeps y at least minHeight and never below 1; ApplyPositionBoundaries runs after, so
        // maxPosY wins if the two conflict.
        transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, Mathf.Max(1, minHeight), float.PositiveInfinity), transform.position.z);
        ApplyPositionBoundaries();
    }

    private void DragCamera()
    {
        Vector2 mouseMoveDelta = UnityEngine.InputSystem.Mouse.current.delta.ReadValue() * mouseMoveSpeed;

        Vector3 mouseInputAmountXY;
        float orthographicSizeAbs = Mathf.Abs(Camera.main.transform.position.z);
        // Visible view height at the main camera's distance d = |z| is 2·d·tan(fov/2). Example: z
        // = -10 and a 60° field of view give about 11.5 units, and at 16:9 the width is about
        // 20.5.
        float camHeight = orthographicSizeAbs * 2f * Mathf.Tan(Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad);
        float camWidth = camHeight * Camera.main.aspect;
        // Converts the pixel delta into world units at that distance; negating it moves the rig
        // opposite the cursor, so the scene follows the cursor.
        mouseInputAmountXY = new Vector3(mouseMoveDelta.x / Screen.width * camWidth, mouseMoveDelta.y / Screen.height * camHeight, 0);
        mouseInputAmountXY = -mouseInputAmountXY;

        if (MouseWasDragged && !Main.UIManager.MenuIsOpen && !Main.UIManager.BlockPickerWindowOpen)
        {
            transform.position += mouseInputAmountXY;
            transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, Mathf.Max(1, minHeight), float.PositiveInfinity), transform.position.z);
        }
        ApplyPositionBoundaries();
        // Accumulated even before the threshold is crossed, which is what lets MouseWasDragged
        // become true.
        totalDragDistance += UtilityBasic.V3toV2(mouseInputAmountXY);
    }

    public void CameraShake(CamShake camShakeDetails)
    {
        CameraShake(camShakeDetails.frequency, camShakeDetails.strength, camShakeDetails.duration, camShakeDetails.fallofDuration);
    }
    public void CameraShake(float frequency, float strength, float duration, float falloffDuration)
    {
        // Non-positive frequency, strength or duration is ignored and leaves any running shake
        // alone.
        if (frequency <= 0 || strength <= 0 || duration <= 0) return;
        if (currentCamShake != null)
        {
            // The running shake is stopped and the object reset first, so offsets never stack.
            StopCoroutine(currentCamShake);
            cameraObject.localPosition = camObjectOriginalPos;
        }


        currentCamShake = StartCoroutine(CamShake(frequency, strength, duration, falloffDuration));
    }

    private IEnumerator CamShake(float frequency, float strength, float duration, float falloffDuration)
    {
        float elapsed = 0f;

        float randomStart = UnityEngine.Random.Range(0f, 100f);

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            // Full strength until the last falloffDuration seconds, then a linear fade to zero.
            // Example: duration 1 and falloff 0.5 give fade 1 at 0.25 s, 0.5 at 0.75 s and 0 at 1
            // s.
            float fade = Mathf.Clamp01(1f - (elapsed - (duration - falloffDuration)) / falloffDuration);
            float currentStrength = strength * fade;

            // PerlinNoise returns about 0 to 1, remapped to -1 to 1. X and Y sample rows one apart
            // from a random start, so they move independently, and frequency sets how fast the
            // noise is scanned.
            float offsetX = Mathf.PerlinNoise(randomStart, Time.time * frequency) * 2f - 1f;
            float offsetY = Mathf.PerlinNoise(randomStart + 1f, Time.time * frequency) * 2f - 1f;

            offsetX *= currentStrength;
            offsetY *= currentStrength;
            cameraObject.localPosition = new Vector3(
                camObjectOriginalPos.x + offsetX,
                camObjectOriginalPos.y + offsetY,
                camObjectOriginalPos.z
            );

            yield return null;
        }

        cameraObject.localPosition = camObjectOriginalPos;
    }
    public void TeleportToPosition(Vector3 _position)
    {
        // Skips the ground and boundary clamps; they apply again when Move next runs.
        transform.position = _position;
        hasTeleportedThisFrame = true;
    }

}
/// <summary>
/// Serializable bundle of shake settings for the CameraShake overload that takes it.
/// </summary>
[Serializable]
public class CamShake
{
    public float frequency = 10f;
    public float strength = 0.5f;
    public float duration = 1f;
    public float fallofDuration = 0.5f;

}
