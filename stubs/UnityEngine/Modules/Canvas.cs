// Stand-in for UnityEngine's Canvas and RectTransformUtility (the engine is not on this machine): screen points mapped into a rect's local space; written for this project, not the engine's source.
using System;

namespace UnityEngine
{
    /// <summary>The root of a UI. worldCamera is null for a screen-space-overlay canvas.</summary>
    public class Canvas : Behaviour
    {
        [SerializeField] private Camera m_WorldCamera;

        public Camera worldCamera
        {
            get { return m_WorldCamera; }
            set { m_WorldCamera = value; }
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Where a screen point falls in the rect's plane, in the rect's local space (relative to its
        /// pivot). With no camera (screen-space overlay) world space is screen pixels; with one, the
        /// camera's ray through the point is used. False when the ray misses the plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Ray ray = cam == null
                ? new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward)
                : cam.ScreenPointToRay(new Vector3(screenPoint.x, screenPoint.y, 0f));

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
