// The pixelating render pass itself belongs to the renderer (URP), which is not rebuilt here. This
// file keeps the renderer feature and the setting that the game's scripts switch and write.
using UnityEngine.Rendering.Universal;

namespace Rendering
{
    /// <summary>
    /// Container of the pixelate renderer feature.
    /// </summary>
    public static class PixelateRendererFeature
    {
        /// <summary>
        /// The renderer feature that SettingsManager finds by the name "PixelateLayer" and switches
        /// with the pixelation setting.
        /// </summary>
        public class PixelateLayer : ScriptableRendererFeature
        {
            public Settings _settings = new Settings();

            [System.Serializable]
            public class Settings
            {
                /// <summary>
                /// Height in pixels of the pixelated image; CameraController sets it from the zoom.
                /// </summary>
                public int _maxResHeight = 400;
            }
        }
    }
}
