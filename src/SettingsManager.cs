/*
 * Drives the game's settings screen and pushes stored settings into the running game. Each UI
 * callback writes one field of Settings.CurrentSettings and calls its Apply. ApplyAllSettings
 * reads those fields and sets the screen, frame rate, camera, cursor, replay interval, audio
 * mixer, block picker, locale and pixelation renderer state. SetUIElementsToSettingsValues goes
 * the other way and sets the widgets without firing their callbacks. Volumes are stored in
 * decibels and shown on the sliders as linear amounts. The locale map is built in Awake, before
 * the first Apply, which Start puts off by one frame.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering.Universal;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SettingsManager : MonoBehaviour
{

    /// <summary>
    /// Scene objects that ApplyAllSettings writes settings into; each one has to be assigned,
    /// because ApplyAllSettings uses them without null checks.
    /// </summary>
    [SerializeField] private CameraController cameraController;
    [SerializeField] private ReplayManager replayManager;
    [SerializeField] private AudioMixer masterMixer;
    [SerializeField] private BuildingBlockPicker blockPicker;
    /// <summary>
    /// Started by SetResolution each time a resolution is picked; RevertToPreviousResolution is the
    /// way back to the size stored before that pick.
    /// </summary>
    [SerializeField] private ResolutionConfirmDialog resolutionConfirmDialog;

    /// <summary>
    /// Render pipeline data changed by ApplyAllSettings: a feature is turned on or off by name, and
    /// the opaque layer mask is swapped between the two masks below depending on the pixelation
    /// setting.
    /// </summary>
    [SerializeField] public UniversalRendererData rendererData;
    [SerializeField] public LayerMask opaqueLayerMaskPixelation;
    [SerializeField] public LayerMask opaqueLayerMaskNoPixelation;

    [Header("Settings Panel UI Elements")]
    [SerializeField] private Slider cameraMoveSpeedSlider;
    [SerializeField] private Slider replaySpeedSlider;
    [SerializeField] private Slider musicVolumeSlider;
    [SerializeField] private Slider gameplayVolumeSlider;
    [SerializeField] private Slider uIVolumeSlider;
    [SerializeField] private Slider ambienceVolumeSlider;
    [SerializeField] private Slider cameraZoomSpeedSlider;
    [SerializeField] private Slider gamepadCursorSensitivitySlider;
    [SerializeField] private Toggle limitedBlockSetToggle;
    [SerializeField] private TMP_Dropdown languageSelector;
    [SerializeField] private TMP_Dropdown resolutionSelector;
    [SerializeField] private Toggle fullscreenToggle;
    [SerializeField] private Toggle pixelationToggle;
    [SerializeField] private Toggle cameraDragToggle;

    //App settings
    [SerializeField] private int targetFPS = 60;

    //Localization
    public List<LocaleMapEntry> LocaleMapEntries = new List<LocaleMapEntry>();
    /// <summary>
    /// Maps dropdown option text to locale identifier; filled once in Awake from LocaleMapEntries
    /// and read by SetLocale and SetUIElementsToSettingsValues.
    /// </summary>
    private Dictionary<string, string> localeMap;

    //Window and resolution eading
    Resolution previousResolution;

    /// <summary>
    /// One inspector row that pairs the text shown in the language dropdown with the locale
    /// identifier saved in the settings.
    /// </summary>
    [System.Serializable]
    public class LocaleMapEntry
    {
        public string DropdownValue;
        public string LocaleIdentifier;
    }

    #region Start
    /// <summary>
    /// The map is built here so it exists before this object's Start and before any later dropdown
    /// callback reads it.
    /// </summary>
    private void Awake()
    {
        InitializeLocaleMap();
    }

    private void Start()
    {
        // Uses the serialized default until the delayed Apply runs; ApplyAllSettings later
        // replaces it with the frame rate stored in the settings.
        Application.targetFrameRate = targetFPS;
        
        StartCoroutine(InitializeOneFrameDelayed());
    }

    private IEnumerator InitializeOneFrameDelayed()
    {
        //wait one frame to make sure all managers are active in scene
        yield return null;
        // Runs one frame after Start, so objects that are set up in their own Start are ready when
        // settings are applied.
        Settings.CurrentSettings.Apply();
    }
    #endregion
    /// <summary>
    /// If two entries share the same dropdown text, only the first one is kept; checking with
    /// ContainsKey stops Add from throwing on the duplicate key.
    /// </summary>
    private void InitializeLocaleMap()
    {
        localeMap = new Dictionary<string, string>();

        foreach (var entry in LocaleMapEntries)
        {
            if (!localeMap.ContainsKey(entry.DropdownValue))
            {
                localeMap.Add(entry.DropdownValue, entry.LocaleIdentifier);
            }
        }
    }

    #region Setter Functions
    /// <summary>
    /// Reads a "W x H" option from the dropdown and stores it as the current resolution. Example:
    /// "1920 x 1080" splits on 'x' into "1920 " and " 1080", which are trimmed and parsed to 1920
    /// and 1080. When the dropdown has no options, nothing is stored and the countdown does not
    /// start.
    /// </summary>
    public void SetResolution(TMP_Dropdown dropdown)
    {

        //is there any options present in the dropdown menu
        if(dropdown.options.Count <= 0)
        {
            // Passing the dropdown's GameObject as context makes clicking the log entry select it
            // in the editor.
            Debug.LogError("No Resolution Options.", dropdown.gameObject);
            return;
        }

        // The resolution in use before the change is stored first, so RevertToPreviousResolution
        // can return to it when the confirm dialog's countdown runs out. Screen.width and height
        // are the window's size; currentResolution is the desktop's in windowed mode.
        previousResolution = new Resolution { width = Screen.width, height = Screen.height };
        // The countdown starts before the option text is parsed, so it also runs when the parse
        // fails below.
        resolutionConfirmDialog.StartCountdown();

        string value = dropdown.options[dropdown.value].text;
        // Splits only on a lowercase 'x'; any other separator leaves a single part and ends in the
        // format error below.
        string[] dimensions = value.Split('x'); // Split by 'x'

        if (dimensions.Length == 2)
        {
            if (int.TryParse(dimensions[0].Trim(), out int width) && int.TryParse(dimensions[1].Trim(), out int height))
            {
                // Only width and height are set, so the refresh rate of the stored resolution
                // keeps its default.
                Settings.CurrentSettings.resolution = new Resolution { width = width, height = height };
                
                Settings.CurrentSettings.Apply();
                Debug.Log(string.Format("Setting Resolution to: {0} x {1}. Selected Option from dropdown = {2}, dimensions = {3} x {4}. New Screen Resolution = {5}.", width, height, value, dimensions[0], dimensions[1], Screen.currentResolution));
            }
            else
            {
                Debug.LogError("Failed to parse resolution dimensions from dropdown value.");
            }
        }
        else
        {
            Debug.LogError("Invalid resolution format in dropdown value.");
        }

    }

    /// <summary>
    /// Puts the dropdown back on the option whose text matches the stored size and applies it
    /// through SetResolution. That call stores the current window size as the new previous size and
    /// starts the countdown again.
    /// </summary>
    public void RevertToPreviousResolution()
    {

        string previousResolutionString = string.Format("{0} x {1}", previousResolution.width, previousResolution.height);

        // The text built above must match the option text exactly, including the spaces around
        // 'x'; FindIndex returns -1 when nothing matches.
        int indexOfPreviousResolutionOption = resolutionSelector.options.FindIndex(option => option.text.Equals(previousResolutionString));
        // Setting the value without notify keeps the dropdown's change callback from firing, so
        // SetResolution runs once, through the explicit call below.
        resolutionSelector.SetValueWithoutNotify(indexOfPreviousResolutionOption);
        Debug.Log("Setting resolution to: " + resolutionSelector.value.ToString());

        resolutionSelector.RefreshShownValue();

        SetResolution(resolutionSelector);
    
    }

    public void SetFullScreen(bool value)
    {
        Settings.CurrentSettings.fullscreen = value;
        Settings.CurrentSettings.Apply();
    }

    public void SetPixelation(bool value)
    {
        Settings.CurrentSettings.pixelation = value;
        Settings.CurrentSettings.Apply();
    }
    public void SetCameraSpeed(float value)
    {
        Settings.CurrentSettings.cameraMoveSpeed = value;
        Settings.CurrentSettings.Apply();
    }

    public void SetReplaySpeed(float value)
    {
        Settings.CurrentSettings.replaySpeed = value;
        Settings.CurrentSettings.Apply();
    }

    public void SetGamepadCursorSensitivity(float value)
    {
        Settings.CurrentSettings.gamepadCursorSensitivity = value;
        Settings.CurrentSettings.Apply();
    }

    /// <summary>
    /// Turns the slider's linear amount into decibels for the mixer: 1 gives 0 dB and 0.5 gives
    /// about -6.02 dB. A value of 0 gives negative infinity, because Log10(0) is negative infinity.
    /// </summary>
    public void SetMusicVolume(float value)
    {
        Settings.CurrentSettings.musicVolume = Mathf.Log10(value) * 20;
        Settings.CurrentSettings.Apply();
    }

    /// <summary>
    /// Same linear-to-decibel conversion as SetMusicVolume, stored for the gameplay mixer group.
    /// </summary>
    public void SetGameplaVolume(float value)
    {
        Settings.CurrentSettings.gameplayVolume = Mathf.Log10(value) * 20;
        Settings.CurrentSettings.Apply();
    }

    public void SetUIVolume(float value)
    {
        Settings.CurrentSettings.uIVolume = Mathf.Log10(value) * 20;
        Settings.CurrentSettings.Apply();
    }

    public void SetAmbienceVolume(float value)
    {
        Settings.CurrentSettings.ambienceVolume = Mathf.Log10(value) * 20;
        Settings.CurrentSettings.Apply();
    }
    
    public void SetCameraZoomSpeed(float value)
    {
        Settings.CurrentSettings.cameraZoomSpeed = value;
        Settings.CurrentSettings.Apply();
    }

    public void ToggleLimitedBlockSet(bool value)
    {
        Settings.CurrentSettings.limitedBlockSet = value;
        Settings.CurrentSettings.Apply();
    }

    public void ToggleDragCamera(bool value)
    {
        Settings.CurrentSettings.canDragCamera = value;
        Settings.CurrentSettings.Apply();
    }
    /// <summary>
    /// Text with no entry in localeMap leaves the language unchanged and does not call Apply.
    /// </summary>
    public void SetLocale(TMP_Dropdown dropdown)
    {
        string selectedValue = dropdown.options[dropdown.value].text;
        if (localeMap.TryGetValue(selectedValue, out var localeIdentifier))
        {
            Settings.CurrentSettings.language = localeIdentifier;
            Settings.CurrentSettings.Apply();
        }
    }

    /// <summary>
    /// Reset runs before Apply, so the defaults are what gets applied; DeleteAll clears every
    /// PlayerPrefs key the game has, not only the settings keys.
    /// </summary>
    public void ResetSettings()
    {
        Settings.CurrentSettings.Reset();
        // delete all player prefs
        PlayerPrefs.DeleteAll();
        Settings.CurrentSettings.Apply();
    }

    public void ApplyAllSettings()
    {
        // Resolution is a struct, so this is a copy; the fallback below changes only what is
        // passed to the screen, not the stored setting. Example: 800 x 400 fails the height check,
        // the screen is set to 1920 x 1080, and the stored value stays 800 x 400.
        Resolution resolution = Settings.CurrentSettings.resolution;
        //prevent resolutions smaller than 640 x 480
        if( resolution.width < 640 || resolution.height < 480)
        {
            Debug.Log("Max Res was smaller than 640 x 480. Setting to fallback (1920 x 1080)");
            resolution.width = 1920;
            resolution.height = 1080;
        }

        Screen.SetResolution(resolution.width, resolution.height, Settings.CurrentSettings.fullscreen);
        Debug.Log($"Setting Resolution from SettingsManager.ApplyAllSettings. Resolution = {Settings.CurrentSettings.resolution.width} x {Settings.CurrentSettings.resolution.height}, actuale resolution is: {Screen.currentResolution}");
        
        Application.targetFrameRate = Settings.CurrentSettings.targetFrameRate;
        cameraController.moveSpeed = Settings.CurrentSettings.cameraMoveSpeed;
        cameraController.zoomSpeed = Settings.CurrentSettings.cameraZoomSpeed;

        // Scales cursor speed by the stored width, not by the fallback width. Example: sensitivity
        // 1 at width 1920 gives 1 * 1920 / 2000 = 0.96.
        Main.InputManager.virtualMouse.cursorSpeed = Settings.CurrentSettings.gamepadCursorSensitivity * (Settings.CurrentSettings.resolution.width / 2000f);
        replayManager.interval = Settings.CurrentSettings.replaySpeed;
        // These names must match parameters exposed on the mixer; the values are in decibels, as
        // the volume setters store them.
        masterMixer.SetFloat("volumeMusic", Settings.CurrentSettings.musicVolume);
        masterMixer.SetFloat("volumeGameplay", Settings.CurrentSettings.gameplayVolume);
        masterMixer.SetFloat("volumeUI", Settings.CurrentSettings.uIVolume);
        masterMixer.SetFloat("volumeAmbience", Settings.CurrentSettings.ambienceVolume);

        blockPicker.LimitBlockSet = Settings.CurrentSettings.limitedBlockSet;
        // Looks up the locale by the identifier stored in the settings.
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.GetLocale(Settings.CurrentSettings.language);

        // Finds the renderer feature by its asset name and toggles only the first match; if no
        // feature has that name, no feature is changed.
        foreach (var feature in rendererData.rendererFeatures)
        {
            if (feature.name == "PixelateLayer") // Ensure this is the name of your render feature
            {
                feature.SetActive(Settings.CurrentSettings.pixelation);
                break;
            }
        }

        // Picks the opaque layer mask that goes with the pixelation setting, so the opaque pass
        // draws a different set of layers when pixelation is on.
        rendererData.opaqueLayerMask = Settings.CurrentSettings.pixelation ? opaqueLayerMaskPixelation : opaqueLayerMaskNoPixelation;

    }

    /// <summary>
    /// Sets every widget from the settings through the WithoutNotify calls, so no setter runs and
    /// Apply is not triggered again.
    /// </summary>
    public void SetUIElementsToSettingsValues()
    {
        //resolution
        string currentResolutionString = Settings.CurrentSettings.resolution.width.ToString() + " x " + Settings.CurrentSettings.resolution.height.ToString();
        // Finds the option whose text matches the stored size exactly; with no match, FindIndex
        // returns -1.
        int indexOfCurrentResolution = resolutionSelector.options.FindIndex(option => option.text.Equals(currentResolutionString));
        resolutionSelector.SetValueWithoutNotify(indexOfCurrentResolution);

        //bool values
        fullscreenToggle.SetIsOnWithoutNotify(Settings.CurrentSettings.fullscreen);
        pixelationToggle.SetIsOnWithoutNotify(Settings.CurrentSettings.pixelation);

        //floats
        cameraMoveSpeedSlider.SetValueWithoutNotify(Settings.CurrentSettings.cameraMoveSpeed);
        cameraZoomSpeedSlider.SetValueWithoutNotify(Settings.CurrentSettings.cameraZoomSpeed);
        gamepadCursorSensitivitySlider.SetValueWithoutNotify(Settings.CurrentSettings.gamepadCursorSensitivity);
        cameraDragToggle.SetIsOnWithoutNotify(Settings.CurrentSettings.canDragCamera);
        replaySpeedSlider.SetValueWithoutNotify(Settings.CurrentSettings.replaySpeed);
        // Inverse of the setters' decibel conversion: -6.02 dB becomes 10^(-0.301), about 0.5, and
        // 0 dB becomes 1.
        musicVolumeSlider.SetValueWithoutNotify(Mathf.Pow(10, Settings.CurrentSettings.musicVolume / 20));
        gameplayVolumeSlider.SetValueWithoutNotify(Mathf.Pow(10, Settings.CurrentSettings.gameplayVolume / 20));
        uIVolumeSlider.SetValueWithoutNotify(Mathf.Pow(10, Settings.CurrentSettings.uIVolume / 20));
        ambienceVolumeSlider.SetValueWithoutNotify(Mathf.Pow(10, Settings.CurrentSettings.ambienceVolume / 20));
        limitedBlockSetToggle.SetIsOnWithoutNotify(Settings.CurrentSettings.limitedBlockSet);

        // Reverse lookup from the stored identifier to its dropdown text. If no entry matches,
        // FirstOrDefault returns a pair with a null key, no option matches it, and the index
        // passed in is -1.
        languageSelector.SetValueWithoutNotify(languageSelector.options.FindIndex(option => option.text == localeMap.FirstOrDefault(x => x.Value == Settings.CurrentSettings.language).Key));
    }
    #endregion
}

/// <summary>
/// Holds a resolution as plain fields, refresh rate included, with implicit conversions to and from
/// Unity's Resolution.
/// </summary>
[System.Serializable]
public class SerializableResolution
{
    public int width;
    public int height;
    public uint refreshRateNumerator;
    public uint refreshRateDenominator;

    public SerializableResolution(int width, int height, uint refreshRateNumerator, uint refreshRateDenominator)
    {
        this.width = width;
        this.height = height;
        this.refreshRateNumerator = refreshRateNumerator;
        this.refreshRateDenominator = refreshRateDenominator;
    }

    // Implicit conversion from SerializableResolution to Resolution
    public static implicit operator Resolution(SerializableResolution serializableResolution)
    {
        // Rebuilds the refresh rate from numerator and denominator, so a full round trip keeps it.
        return new Resolution
        {
            width = serializableResolution.width,
            height = serializableResolution.height,
            refreshRateRatio = new RefreshRate
            {
                numerator = serializableResolution.refreshRateNumerator,
                denominator = serializableResolution.refreshRateDenominator
            }
        };
    }

    // Implicit conversion from Resolution to SerializableResolution
    public static implicit operator SerializableResolution(Resolution resolution)
    {
        // Copies the refresh rate ratio out as two unsigned integers, alongside width and height.
        return new SerializableResolution(
            resolution.width,
            resolution.height,
            resolution.refreshRateRatio.numerator,
            resolution.refreshRateRatio.denominator
        );
    }
}
