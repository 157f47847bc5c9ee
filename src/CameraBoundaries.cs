/*
 * On Start, it copies these limits into Main.CameraController and moves the camera to startPos;
 * both are skipped when no controller exists. In the editor, when selected, it draws the limits as
 * red gizmos.
 */
using UnityEngine;


public class CameraBoundaries : MonoBehaviour
{
    public Vector2 minMaxPosX = new Vector2(-200f, 200f);
    public float maxPosY = 200f;
    /// <summary>
    /// The two zoom ends as camera z values; by default the range runs from -5 to -15.
    /// </summary>
    public Vector2 minMaxZoom = new Vector2(-5f, -15f);
    public Vector3 startPos = new Vector3(50f, 3f, -18f);

    private void Start()
    {
        if (Main.CameraController)
        {
            SetBoundaries();
            Main.CameraController.transform.position = startPos;
        }
    }

    private void SetBoundaries()
    {
        Main.CameraController.minMaxPosX = minMaxPosX;
        Main.CameraController.maxPosY = maxPosY;
        Main.CameraController.minMaxZoom = minMaxZoom;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(1, 0, 0, 0.3f);
        Gizmos.DrawLine(new Vector3(minMaxPosX.x, 0, 0), new Vector3(minMaxPosX.x, maxPosY, 0));
        Gizmos.DrawLine(new Vector3(minMaxPosX.y, 0, 0), new Vector3(minMaxPosX.y, maxPosY, 0));
        Gizmos.DrawLine(new Vector3(minMaxPosX.x, maxPosY, 0), new Vector3(minMaxPosX.y, maxPosY, 0));
        // The cube is centred on the region. With the defaults its centre is (0, 100, -10) and its
        // size is (400, 200, -10).
        Gizmos.DrawCube(new Vector3((minMaxPosX.x + minMaxPosX.y) / 2, maxPosY / 2, (minMaxZoom.x + minMaxZoom.y) / 2), new Vector3(minMaxPosX.y - minMaxPosX.x, maxPosY, minMaxZoom.y - minMaxZoom.x));
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(startPos, 0.5f);
    }
}
