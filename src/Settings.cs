using UnityEngine;

/// <summary>
/// The player's settings, stored as JSON in PlayerPrefs. SettingsManager.ApplyAllSettings passes
/// them on to the screen, camera, replay, mixer, locale and renderer.
/// </summary>
[System.Serializable]
public class Settings
{
    private const string playerPrefsKey = "Settings";

    private static Settings currentSettings;

    /// <summary>
    /// Read from PlayerPrefs on first access, or the defaults when nothing is stored.
    /// </summary>
    public static Settings CurrentSettings
    {
        get
        {
            if (currentSettings == null)
            {
                if (PlayerPrefs.HasKey(playerPrefsKey))
                {
                    currentSettings = JsonUtility.FromJson<Settings>(PlayerPrefs.GetString(playerPrefsKey));
                }
                else
                {
                    currentSettings = new Settings();
                }
            }
            return currentSettings;
        }
    }

    public SerializableResolution resolution = Screen.currentResolution;
    public bool fullscreen = true;
    public bool pixelation = true;
    public float cameraMoveSpeed = 5f;
    public float cameraZoomSpeed = 1f;
    /// <summary>
    /// Seconds between two blocks of a replay.
    /// </summary>
    public float replaySpeed = 0.08f;
    /// <summary>
    /// The gamepad cursor's speed in pixels per second at full stick on a 2000-pixel-wide screen.
    /// </summary>
    public float gamepadCursorSensitivity = 400f;
    /// <summary>
    /// Mixer volumes in dB.
    /// </summary>
    public float musicVolume = 0f;
    public float gameplayVolume = 0f;
    public float uIVolume = 0f;
    public float ambienceVolume = 0f;
    public bool limitedBlockSet = false;
    public bool canDragCamera = false;
    /// <summary>
    /// A locale code, such as "en".
    /// </summary>
    public string language = "en";
    public int targetFrameRate = 60;

    /// <summary>
    /// Stores the settings in PlayerPrefs, then applies them to every system.
    /// </summary>
    public void Apply()
    {
        PlayerPrefs.SetString(playerPrefsKey, JsonUtility.ToJson(this));
        PlayerPrefs.Save();
        Main.SettingsManager.ApplyAllSettings();
    }

    /// <summary>
    /// Puts every field back to its default, taken from a new instance's field initialisers.
    /// </summary>
    public void Reset()
    {
        Settings _defaults = new Settings();
        resolution = _defaults.resolution;
        fullscreen = _defaults.fullscreen;
        pixelation = _defaults.pixelation;
        cameraMoveSpeed = _defaults.cameraMoveSpeed;
        cameraZoomSpeed = _defaults.cameraZoomSpeed;
        replaySpeed = _defaults.replaySpeed;
        gamepadCursorSensitivity = _defaults.gamepadCursorSensitivity;
        musicVolume = _defaults.musicVolume;
        gameplayVolume = _defaults.gameplayVolume;
        uIVolume = _defaults.uIVolume;
        ambienceVolume = _defaults.ambienceVolume;
        limitedBlockSet = _defaults.limitedBlockSet;
        canDragCamera = _defaults.canDragCamera;
        language = _defaults.language;
        targetFrameRate = _defaults.targetFrameRate;
    }
}
