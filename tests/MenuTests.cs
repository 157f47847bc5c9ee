// Jobs 18 to 24 of JOBS.md: settings (with the language, job 28), resolution, reset settings, camera, gamepad, tooltips, tutorials.
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.InputSystem.UI;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    public static float MixerVolume(string _parameter)
    {
        // The mixer is a private field of SettingsManager, so it is read by reflection.
        AudioMixer mixer = (AudioMixer)typeof(SettingsManager).GetField("masterMixer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Main.SettingsManager);
        mixer.GetFloat(_parameter, out float value);
        return value;
    }

    [Fact]
    public void SettingsReachTheirSystemsAndComeBackOnTheNextStart()
    {
        Wait(5f);
        Run("click Settings");
        foreach (string command in new[] { "CameraSpeed 12", "ZoomSpeed 2", "ReplaySpeed 0.2", "MusicVolume 0.1", "CursorSensitivity 500",
                     "LimitedBlockSet 1", "DragCamera 1", "Fullscreen 0", "Pixelation 0", "Language Deutsch" })
        {
            Run("set " + command);
        }
        Assert.Equal((12f, 2f, 0.2f), (Main.CameraController.moveSpeed, Main.CameraController.zoomSpeed, Find<ReplayManager>("Game Managers").interval));
        // A music slider value of 0.1 must reach the mixer as -20.
        Assert.Equal(-20f, MixerVolume("volumeMusic"), 3);
        // A sensitivity of 500 is expected to give a cursor speed of 480.
        Assert.Equal(480f, Find<VirtualMouseInput>("Virtual Mouse").cursorSpeed, 3);
        Assert.True(Main.BuildingBlockPicker.LimitBlockSet && Settings.CurrentSettings.canDragCamera && !Screen.fullScreen);
        Assert.Equal("de", LocalizationSettings.SelectedLocale.Identifier.Code);
        Assert.Equal(("Title Font de", -2f), (Find<TextMeshProUGUI>("Title").font.name, Find<TextMeshProUGUI>("Title").characterSpacing));
        Assert.False(Main.SettingsManager.rendererData.rendererFeatures.Single(f => f.name == "PixelateLayer").isActive);
        // -1 has every bit set, so with pixelation off all layers are expected to be in the opaque
        // mask.
        Assert.Equal(-1, (int)Main.SettingsManager.rendererData.opaqueLayerMask);
        // The settings are expected to be saved under the "Settings" key in the data folder's
        // playerprefs.json.
        Assert.Contains("\"Settings\"", File.ReadAllText(Path.Combine(dataFolder, "playerprefs.json")));
        // Load restarts on the same data folder, so the values below must come back from the saved
        // prefs.
        Load();
        Wait(5f);
        Run("click Settings");
        Wait(1f);
        // Language index 1 is the Deutsch option set above.
        Assert.Equal((12f, 0.1f, 1), (Find<Slider>("CameraSpeed").value, Find<Slider>("MusicVolume").value, Find<TMP_Dropdown>("Language").value));
        Assert.Equal(-20f, MixerVolume("volumeMusic"), 3);
    }

    [Fact]
    public void ResolutionStaysWhenConfirmedAndGoesBackOtherwise()
    {
        Wait(5f);
        Run("click Settings");
        Run("set Resolution 1280x720");
        // A new resolution is applied at once, before it is confirmed.
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
        Wait(1f);
        Run("click Confirm Resolution");
        Wait(11f);
        // Once confirmed, the size still holds 11 s later.
        Assert.Equal(1280, Screen.width);
        Run("set Resolution 1600x900");
        Press("Menu");
        // The Menu key cancels the unconfirmed change straight away.
        Assert.Equal(1280, Screen.width);
        Run("set Resolution 1600x900");
        Wait(9.5f);
        // Without confirmation, the new size still holds at 9.5 s.
        Assert.Equal(1600, Screen.width);
        Wait(1f);
        // By 10.5 s the resolution has gone back to 1280, so the timeout lies between those two
        // times.
        Assert.Equal(1280, Screen.width);
        Wait(11f);
        Assert.Equal(1280, Screen.width);
    }

    [Fact]
    public void ResetSettingsBringsBackTheDefaults()
    {
        Wait(5f);
        Run("click Settings");
        Run("set CameraSpeed 12");
        Run("set MusicVolume 0.1");
        Run("set Pixelation 0");
        Run("set Language Deutsch");
        Run("set Resolution 1280x720");
        Wait(1f);
        Run("click Confirm Resolution");
        // The frame rate is changed directly and a foreign pref key is added, so the reset can be
        // seen to undo both.
        Settings.CurrentSettings.targetFrameRate = 30;
        PlayerPrefs.SetInt("Other", 1);
        Wait(1.5f);
        Run("click Reset Settings");
        // The reset wipes every player pref, including keys unrelated to the settings.
        Assert.False(PlayerPrefs.HasKey("Other"));
        // Comparing the JSON of both objects checks every serialised field against a new Settings.
        Assert.Equal(JsonUtility.ToJson(new Settings()), JsonUtility.ToJson(Settings.CurrentSettings));
        Assert.Equal((5f, 1f, true), (Find<Slider>("CameraSpeed").value, Find<Slider>("MusicVolume").value, Find<Toggle>("Pixelation").isOn));
        // A music slider value of 1 must reach the mixer as 0.
        Assert.Equal((5f, 0f, 60), (Main.CameraController.moveSpeed, MixerVolume("volumeMusic"), Application.targetFrameRate));
        Assert.Equal(("en", 0, 1920), (LocalizationSettings.SelectedLocale.Identifier.Code, Find<TMP_Dropdown>("Language").value, Screen.width));
        Load();
        // The defaults must still be there after a restart, so the reset also saved them.
        Assert.Equal(JsonUtility.ToJson(new Settings()), JsonUtility.ToJson(Settings.CurrentSettings));
    }

    [Fact]
    public void CameraMovesZoomsAndDragsWithinItsBoundaries()
    {
        Play();
        Run("press DirectionalInput 1 0");
        Wait(8f);
        Run("release DirectionalInput");
        // Eight seconds of holding right must stop at x = 45, the boundary.
        Assert.Equal(45f, Main.CameraController.transform.position.x, 3);
        Run("press CameraZoom 1");
        Wait(2f);
        Run("release CameraZoom");
        // Zooming in must stop at z = -8, and the pixelation height is set to 200 there.
        Assert.Equal(-8f, Main.CameraController.transform.position.z, 3);
        Assert.Equal(200, Main.CameraController.pixelizeRenderFeature._settings._maxResHeight);
        Run("set DragCamera 1");
        Run("mouse 960 540");
        Run("press PrimaryAction");
        // Ten mouse moves, from 950 to 1400 in steps of 50, are made one 1/60 s frame apart.
        for (int x = 950; x <= 1400; x += 50)
        {
            Run($"mouse {x} 540");
            Wait(1f / 60f);
        }
        Run("release PrimaryAction");
        // Dragging the mouse right must move the camera left, below x = 42.
        Assert.True(Main.CameraController.transform.position.x < 42f);
        PointAt(30f, 5f);
        Press("PrimaryAction");
        Wait(0.05f);
        // Only the click after the drag places a block; the drag itself places none.
        Assert.Single(Main.BuildingBlockPlacer.AllPlacedBlocks);
        // Checked only 0.05 s after the placement, while the camera object is still offset by the
        // shake.
        Assert.NotEqual(Vector3.zero, Main.CameraController.cameraObject.localPosition);
    }

    [Fact]
    public void GamepadCentresTheCursorAndWorksTheMenus()
    {
        Run("scheme Gamepad");
        Assert.True(Find<VirtualMouseInput>("Virtual Mouse").enabled);
        // Switching to the gamepad scheme centres the cursor at (960, 540).
        Assert.Equal(new Vector3(960f, 540f, 0f), Input.mousePosition);
        Run("press DirectionalInputCursor 1 0");
        Wait(1f);
        Run("release DirectionalInputCursor");
        // One second of holding right must move the cursor 384 pixels, to x = 1344.
        Assert.Equal(1344f, Input.mousePosition.x, 0);
        Wait(4f);
        Press("DirectionalInputUI", "0 -1");
        Press("PrimaryAction");
        Wait(1f);
        // Down and confirm on the main menu opens the gallery, with its grid starting at 0.
        Assert.True(Find<UIMenu>("Unlockables Gallery").IsOpened);
        Assert.Equal(0f, ((RectTransform)Find("Gallery Grid").transform).anchoredPosition.x);
        Press("Cancel");
        Wait(1f);
        Press("PrimaryAction");
        Wait(1f);
        Press("DirectionalInputUI", "0 1");
        Press("DirectionalInputUI", "1 0");
        // Up then right on the next menu raises the camera speed to 6.9.
        Assert.Equal(6.9f, Main.CameraController.moveSpeed, 3);
        for (int i = 0; i < 8; i++) Press("DirectionalInputUI", "0 -1");
        Press("PrimaryAction");
        // Eight steps down reach the limited-block-set toggle, and confirming switches it on.
        Assert.True(Main.BuildingBlockPicker.LimitBlockSet);
        for (int i = 0; i < 4; i++) Press("DirectionalInputUI", "0 -1");
        Press("PrimaryAction");
        Press("DirectionalInputUI", "0 -1");
        Press("PrimaryAction");
        // Four more steps down open the language dropdown, and one more step picks German.
        Assert.Equal("de", LocalizationSettings.SelectedLocale.Identifier.Code);
    }

    [Fact]
    public void TooltipShowsAfterTheDelayAndGoesOnExit()
    {
        Play();
        Run("mouse 300 200");
        Run("hover Houses");
        Wait(0.6f);
        // At 0.6 s of hovering there must be no tooltip yet.
        Assert.Empty(All("Tooltip(Clone)"));
        Wait(0.2f);
        GameObject tooltip = Find("Tooltip(Clone)");
        Assert.Equal("Houses: right-click for all", tooltip.GetComponentInChildren<TMP_Text>().text);
        Assert.Equal(Vector2.zero, ((RectTransform)tooltip.transform).pivot);
        // The tooltip's corner sits at the mouse position (300, 200) plus (10, -10), which gives
        // (310, 190).
        Assert.Equal(new Vector2(310f, 190f), ((RectTransform)tooltip.transform).anchoredPosition);
        Run("unhover Houses");
        Wait(0.5f);
        // Half a second after leaving, every tooltip clone must be gone.
        Assert.Empty(All("Tooltip(Clone)"));
    }

    [Fact]
    public void TutorialsPopUpAfterFivePreviewsAndAfterAMinuteOfPlayEvenIfClosedBefore()
    {
        Play();
        Press("ManualDepthSelect", "1");
        Wait(0.5f);
        for (int i = 0; i < 3; i++) Press("SecondaryAction");
        // Three right-clicks are not enough to show the depth tutorial.
        Assert.False(Find("Depth Tutorial").activeSelf);
        Press("SecondaryAction");
        // The fourth right-click shows it.
        Assert.True(Find("Depth Tutorial").activeSelf);
        Press("SecondaryAction");
        // The Hide UI tutorial is not yet due.
        Assert.False(Find("Hide UI Tutorial").activeSelf);
        string path = Path.Combine(dataFolder, "progress.json");
        SavedProgress progress = JsonUtility.FromJson<SavedProgress>(File.ReadAllText(path));
        Assert.Equal(1, progress.hasShownDepthTutorial);
        // The saved play time is set just under a minute, so the next session crosses 60 s during
        // Play's wait.
        progress.timePlayed = 59.5f;
        File.WriteAllText(path, JsonUtility.ToJson(progress));
        Load();
        Play();
        Press("HideUI");
        // Pressing Hide UI twice toggles the UI away and back before the tutorial is expected.
        Press("HideUI");
        Wait(1f);
        Press("SecondaryAction");
        // The Hide UI tutorial must still show after a minute of play, even though Hide UI was
        // used before.
        Assert.True(Find("Hide UI Tutorial").activeSelf);
        // The shown flag is written to progress.json at once.
        Assert.Equal(1, JsonUtility.FromJson<SavedProgress>(File.ReadAllText(path)).hasShownHideUITutorial);
    }
}
