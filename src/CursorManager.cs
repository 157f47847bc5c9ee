using UnityEngine;

/// <summary>
/// Casts the mouse into the world and sets the cursor image of each build mode. The last image set
/// is remembered so RefreshCursor can set it again after the control scheme changes.
/// </summary>
public class CursorManager : MonoBehaviour
{
    [SerializeField] private Texture2D defaultCursor;
    [SerializeField] private Vector2 defaultCursorHotspot;
    [SerializeField] private Texture2D destructionCursor;
    [SerializeField] private Vector2 destructionCursorHotspot;
    [SerializeField] private Texture2D eyeDropperCursor;
    [SerializeField] private Vector2 eyeDropperCursorHotspot;

    private Texture2D currentCursor;
    private Vector2 currentCursorHotspot;

    public Ray MouseRay
    {
        get { return Camera.main.ScreenPointToRay(Input.mousePosition); }
    }

    /// <summary>
    /// Where MouseRay meets the building plane z = GridPositionZ.
    /// </summary>
    public Vector3 MousePositionWorld
    {
        get
        {
            Ray _ray = MouseRay;
            float _distance = (Main.GridManager.GridPositionZ - _ray.origin.z) / _ray.direction.z;
            return _ray.origin + _ray.direction * _distance;
        }
    }

    public void SetDefaultCursor()
    {
        currentCursor = defaultCursor;
        currentCursorHotspot = defaultCursorHotspot;
        RefreshCursor();
    }

    public void SetDestructionCursor()
    {
        currentCursor = destructionCursor;
        currentCursorHotspot = destructionCursorHotspot;
        RefreshCursor();
    }

    public void SetEyeDropperCursor()
    {
        currentCursor = eyeDropperCursor;
        currentCursorHotspot = eyeDropperCursorHotspot;
        RefreshCursor();
    }

    public void RefreshCursor()
    {
        Cursor.SetCursor(currentCursor, currentCursorHotspot, CursorMode.Auto);
    }

    public void HideCursor()
    {
        Cursor.visible = false;
    }

    public void ShowCursor()
    {
        Cursor.visible = true;
    }
}
