using UnityEngine;

/// <summary>
/// Main looks this up; nothing uses a member of it.
/// </summary>
public class ScreenshotTaker : MonoBehaviour
{
}
