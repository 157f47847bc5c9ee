// Stand-in for UnityEngine's Canvas and RectTransformUtility (the engine is not on this machine): screen points mapped into a rect's local space; written for this project, not the engine's source.
using System;

namespace UnityEngine
{
    /// <summary>The root of a UI. The game's canvases are screen-space overlay: worldCamera is null.</summary>
    public class Canvas : Behaviour
    {
        public Camera worldCamera
        {
            get { return null; }
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Where a screen point falls in the rect's plane, in the rect's local space (relative to its
        /// pivot). cam is the canvas's worldCamera, null for screen-space overlay, the only kind here:
        /// world space is screen pixels. False when the ray misses the plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Ray ray = new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward);

            Vector3 normal = rect.rotation * Vector3.back;
            Vector3 direction = ray.direction;
            float denominator = Vector3.Dot(normal, direction);
            if (Math.Abs(denominator) < 1e-6f)
            {
                return false;
            }
            float enter = Vector3.Dot(normal, rect.position - ray.origin) / denominator;
            if (enter < 0f)
            {
                return false;
            }
            Vector3 world = ray.origin + direction * enter;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
