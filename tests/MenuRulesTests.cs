// Rules under the menus: resolution labels and the fallback list, the guards on toggling the menus,
// gamepad navigation wrapping or clamping at the ends, no locked block picked with the pad.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class MenuRulesTests : GameTest
{
    /// <summary>
    /// With no arguments, the resolutions the screen already reports are kept. Each tuple becomes a
    /// resolution whose refresh rate is rate / 1, for example (1280, 720, 144) becomes 144/1 Hz.
    /// </summary>
    private static TMP_Dropdown Populate(params (int width, int height, uint rate)[] _reported)
    {
        if (_reported.Length > 0)
        {
            Screen.resolutions = _reported.Select(r => new Resolution { width = r.width, height = r.height, refreshRateRatio = new RefreshRate { numerator = r.rate, denominator = 1 } }).ToArray();
        }
        Find<ResolutionDropdownPopulator>("Settings Content").PopulateDropdown();
        return Find<TMP_Dropdown>("Resolution");
    }

    [Theory]
    [InlineData("Native", "Invalid resolution format in dropdown value.")]
    [InlineData("1280 x 720 @ 60Hz", "Failed to parse resolution dimensions from dropdown value.")]
    public void ResolutionLabelsOtherThanWidthByHeightAreLoggedAndIgnored(string _label, string _error)
    {
        Wait(5f);
        Run("click Settings");
        // The odd label is added as an extra option, so the set command below can select it.
        Find<TMP_Dropdown>("Resolution").AddOptions(new List<string> { _label });
        // Spaces are removed for the set command; "1280 x 720 @ 60Hz" becomes "1280x720@60Hz".
        Run("set Resolution " + _label.Replace(" ", ""));
        Assert.Contains("Error: " + _error, logs);
        // After the error is logged, both the saved setting and the screen must still be 1920
        // wide.
        Assert.Equal((1920, 1920), (Settings.CurrentSettings.resolution.width, Screen.width));
    }

    [Fact]
    public void OneReportedResolutionGivesTheFixedListWith1920By1080Selected()
    {
        Screen.SetResolution(1280, 720, true);
        TMP_Dropdown dropdown = Populate();
        // With a single reported mode, the dropdown falls back to these twelve sizes, largest
        // first.
        Assert.Equal(new[] { "3840 x 2160", "2560 x 1440", "1920 x 1080", "1600 x 900", "1366 x 768", "1280 x 720", "1024 x 576",
            "960 x 540", "854 x 480", "800 x 450", "720 x 405", "640 x 360" }, dropdown.options.Select(o => o.text));
        // 1920 x 1080 is selected at index 2, even though the screen is currently set to 1280 x
        // 720.
        Assert.Equal(2, dropdown.value);
    }

    [Fact]
    public void SeveralReportedResolutionsShowEachSizeOnceWith1920By1080AddedAndTheCurrentSelected()
    {
        Screen.SetResolution(1280, 720, true);
        TMP_Dropdown dropdown = Populate((1280, 720, 60), (1280, 720, 144), (2560, 1440, 60));
        // The two refresh rates of 1280 x 720 collapse into one entry, and 1920 x 1080 is added
        // although it was not reported. The entries are sorted largest first.
        Assert.Equal(new[] { "2560 x 1440", "1920 x 1080", "1280 x 720" }, dropdown.options.Select(o => o.text));
        // Index 2 is 1280 x 720, the current size.
        Assert.Equal(2, dropdown.value);
    }

    [Theory]
    [InlineData("start screen")]
    [InlineData("resolution dialog")]
    [InlineData("demo end screen")]
    public void MenuKeyDoesNothingWhileAnotherScreenIsUp(string _screen)
    {
        switch (_screen)
        {
            case "start screen":
                // At 0.5 s the start screen is still shown.
                Wait(0.5f);
                break;
            case "resolution dialog":
                Wait(5f);
                Run("click Settings");
                // Changing the resolution brings up the dialog that asks for confirmation.
                Run("set Resolution 1280x720");
                break;
            default:
                Play();
                Main.UIManager.SetDemoMenuOpen();
                break;
        }
        UIMenu pickerBar = Find<UIMenu>("Picker Bar");
        (bool, bool) before = (Main.UIManager.mainMenu.IsOpened, pickerBar.IsOpened);
        Press("Menu");
        Wait(0.2f);
        Assert.Equal(before, (Main.UIManager.mainMenu.IsOpened, pickerBar.IsOpened));
    }

    [Fact]
    public void VerticalAndHorizontalMenusWrapAround()
    {
        Run("scheme Gamepad");
        Wait(5f);
        Press("DirectionalInputUI", "0 1");
        Wait(0.1f);
        // One step up must land on Open Log, so the vertical main menu wraps around its end.
        Assert.Equal("Open Log", EventSystem.current.currentSelectedGameObject.name);
        Run("click Gallery");
        Wait(1f);
        Press("DirectionalInputUI", "-1 0");
        Wait(0.1f);
        // In the horizontal gallery, one step left must wrap to Gallery Back.
        Assert.Equal("Gallery Back", EventSystem.current.currentSelectedGameObject.name);
    }

    [Fact]
    public void PickerGridStopsAtTheFirstCellAndThePadPicksNoLockedBlock()
    {
        Run("scheme Gamepad");
        Play();
        // Lantern is locked directly so that the pad can later reach a block that may not be
        // picked.
        Main.BuildingBlockPicker.BuildingBlocks.First(b => b.name == "Lantern").unlockState = BuildingBlock.UnlockState.Locked;
        for (int i = 0; i < 4; i++) Press("DirectionalInputUI", "1 0");
        Press("OpenPickerWindow");
        Wait(1f);
        Press("PrimaryAction");
        Press("DirectionalInputUI", "1 0");
        Press("DirectionalInputUI", "-1 0");
        Wait(0.1f);
        // Right then left must come back to Pick Crate, so the grid stops at its first cell
        // instead of wrapping.
        Assert.Equal("Pick Crate", EventSystem.current.currentSelectedGameObject.name);
        Press("DirectionalInputUI", "1 0");
        Press("PrimaryAction");
        Wait(0.1f);
        Assert.True(Main.UIManager.BlockPickerWindowOpen);
        Assert.NotEqual("Lantern(Clone)", Preview.name);
        // Confirming on a locked cell must keep the window open, put no Lantern in the preview and
        // log no exception.
        Assert.DoesNotContain(logs, l => l.StartsWith("Exception"));
    }
}
