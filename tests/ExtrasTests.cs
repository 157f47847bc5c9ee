// JOBS.md rows 25-30 (gallery, Steam, console, small components, editor tools; the language is in
// MenuTests' settings test, the loading dots in StateTests' load test), then Steam, console and gallery rules.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test starts from the fresh scene and data folder that GameTest's constructor sets up. Each
/// one drives the game through host commands, timed waits and direct field changes, then asserts on
/// scene objects, Steam stats or the recorded log lines.
/// </summary>
public class ExtrasTests : GameTest
{
    /// <summary>
    /// Reads the current unlocked state of the achievement with that API name through the
    /// Steamworks achievement wrapper.
    /// </summary>
    private static bool Achieved(string _name) => new Steamworks.Data.Achievement(_name).State;

    /// <summary>
    /// The lifetime placement counter as the game reports it to Steam; the threshold tests set it
    /// directly and read it back after each placement.
    /// </summary>
    private static int PlacedStat => SteamUserStats.GetStatInt("blocks_placed_total");

    private static string ConsoleText => Find<TextMeshProUGUI>("Console Text").text;

    /// <summary>
    /// First throws if the picker holds no block of that name, so a misspelt name fails the test at
    /// once.
    /// </summary>
    private static BuildingBlock Block(string _name) => Main.BuildingBlockPicker.BuildingBlocks.First(b => b.name == _name);

    /// <summary>
    /// Yields only the direct children's names, in sibling order; Assert.Equal on the result
    /// therefore checks both the set of children and their order.
    /// </summary>
    private static IEnumerable<string> Children(string _name) => Find(_name).transform.Cast<Transform>().Select(t => t.name);

    private static void OpenGallery()
    {
        Run("click Gallery");
        // One second passes before callers inspect the grid.
        Wait(1f);
    }

    private static void AssertColor(Color _expected, Color _actual)
    {
        // Both colours are compared as four-component vectors, and the message prints the two
        // values when they differ.
        Assert.True((Vector4)_expected == (Vector4)_actual, $"expected {_expected}, got {_actual}");
    }

    // Job rows

    [Fact]
    public void GalleryShowsOneWhiteButtonPerBlockThatIsNotLocked()
    {
        // The same five seconds that Play waits to get past the intro, but the main menu stays
        // open so its Gallery button can be clicked.
        Wait(5f);
        OpenGallery();
        // Exactly five buttons in this order; Windmill, which the picker does list, gets none
        // here.
        Assert.Equal(new[] { "Crate", "House", "Tree", "Tower", "Lantern" }.Select(b => $"Button For {b} Preview"), Children("Gallery Grid"));
        // GetComponentsInChildren reaches nested Images too, so every icon and frame in the grid
        // must be pure white.
        Assert.All(Find("Gallery Grid").GetComponentsInChildren<Image>(), i => AssertColor(Color.white, i.color));
    }

    [Fact]
    public void SteamCountsPlacementsTriggersAchievementsAndWipes()
    {
        Play();
        Place("House", 10, 5);
        // One placement must leave the counter at exactly 1, so the counter is expected to start
        // at zero.
        Assert.Equal(1, PlacedStat);
        Assert.True(Achieved("BRICKLAYER"));
        Place("Tree", 12, 5);
        // The second placement, a Tree, must grant all three of these at once.
        Assert.All(new[] { "A_SECRET", "COMPLETIONIST", "WOOF" }, a => Assert.True(Achieved(a), a));
        Press("Menu");
        Wait(1f);
        // The Wipe Stats button is reached through the main menu that the Menu press opens.
        Run("click Wipe Stats");
        Assert.Equal(0, PlacedStat);
        // Wiping must both zero the counter and clear every achievement granted above.
        Assert.All(new[] { "BRICKLAYER", "A_SECRET", "COMPLETIONIST", "WOOF" }, a => Assert.False(Achieved(a), a));
    }

    [Fact]
    public void ConsoleShowsLogLinesAndPausesOnItsKey()
    {
        Wait(5f);
        Debug.Log("a line for the console");
        Wait(0.1f);
        // A plain Debug.Log line must reach the console text within 0.1 s.
        Assert.Contains("a line for the console", ConsoleText);
        Run("key F2");
        Wait(0.1f);
        // The pause and resume markers are compared literally, underscores and spelling included,
        // so any change to those strings breaks this test.
        Assert.Contains("_________ PAUSED _________", ConsoleText);
        Run("key F2");
        Wait(0.1f);
        Assert.Contains("________ UNDPAUSED _______", ConsoleText);
    }

    // Small components

    [Fact]
    public void VersionTextShowsTheApplicationVersion()
    {
        Wait(0.1f);
        Assert.Equal(Application.version, Find<TextMeshProUGUI>("Version Text").text);
    }

    [Fact]
    public void IntroTextScrollsInLetterByLetter()
    {
        const string full = "a little game about building";
        TMP_Text text = Find<TMP_Text>("A Game By Text");
        Wait(1.5f);
        // At 1.5 s only part of the text may be shown: at least one character and at most one
        // fewer than the full 29.
        Assert.InRange(text.text.Length, 1, full.Length - 1);
        // xUnit's StartsWith takes the expected prefix first, so this checks that the shown text
        // is a prefix of the full sentence.
        Assert.StartsWith(text.text, full);
        Wait(2.3f);
        // At 3.8 s in total the whole sentence must be shown.
        Assert.Equal(full, text.text);
    }

    [Fact]
    public void UnlockPopUpScalesInHoldsThenRemovesItself()
    {
        Play();
        Place("House", 10, 5);
        Place("Tree", 12, 5);
        // Single fails unless exactly one pop-up clone was spawned under Pop Ups by the Tree
        // placement that unlocked a block.
        Transform popUp = Find("Pop Ups").transform.Cast<Transform>().Single(t => t.name == "Block Unlocked PopUp(Clone)");
        // Place already waited one second, so by then the pop-up must have finished scaling in to
        // full size.
        Assert.Equal(Vector3.one, popUp.localScale);
        Wait(3f);
        // The comparison uses == rather than Assert.Null, so a pop-up destroyed through the engine
        // counts as gone even though the C# reference still exists.
        Assert.True(popUp == null);
    }

    [Fact]
    public void GalleryNextMovesTheGridOneStepUpToItsLimitAndReopeningResetsIt()
    {
        Wait(5f);
        OpenGallery();
        RectTransform grid = (RectTransform)Find("Gallery Grid").transform;
        Run("click Gallery Next");
        Wait(1f);
        // One Next moves the grid to x = 100.
        Assert.Equal(100f, grid.anchoredPosition.x, 3);
        Run("click Gallery Next");
        Wait(1f);
        // A second Next must leave the grid at 100, which is the upper limit.
        Assert.Equal(100f, grid.anchoredPosition.x, 3);
        Run("click Gallery Back");
        Wait(1f);
        OpenGallery();
        // Closing the gallery and opening it again must bring the grid back to 0.
        Assert.Equal(0f, grid.anchoredPosition.x, 3);
        Run("click Gallery Next");
        Wait(0.2f);
        // Reset is called 0.2 s into a Next move, so it must win over a movement still in
        // progress.
        Find<RectTransformMover>("Gallery Grid").ResetPosition();
        Wait(1f);
        Assert.Equal(0f, grid.anchoredPosition.x, 3);
    }

    [Fact]
    public void MaskingGlobalsFollowTheMaskingCamera()
    {
        Wait(0.1f);
        // Tiling is expected to be 1/50 = 0.02, checked to five decimals.
        Assert.Equal(1f / 50f, Shader.GetGlobalVector("_GlobalMaskTiling").x, 5);
        Find("Masking Camera").transform.position = new Vector3(10f, 5f, 0f);
        Wait(0.1f);
        Vector4 offset = Shader.GetGlobalVector("_GlobalMaskOffset");
        Assert.Equal(0.3f, offset.x, 5);
        // With the masking camera moved to (10, 5, 0), the offset must read (0.3, 0.4) after one
        // short wait.
        Assert.Equal(0.4f, offset.y, 5);
    }

    [Fact]
    public void SceneryVertexColoursGetTheGreenValueAndNoMask()
    {
        Wait(0.1f);
        Color[] colors = Find<MeshFilter>("Tree A").mesh.colors;
        Assert.NotEmpty(colors);
        // Every vertex colour of Tree A must be exactly (0, 0.5, 0, 0): green at 0.5, with red,
        // blue and alpha at zero.
        Assert.All(colors, c => AssertColor(new Color(0f, 0.5f, 0f, 0f), c));
    }

    [Fact]
    public void WeatherVariablesReachTheirParticles()
    {
        Play();
        Run("click Rain");
        Wait(3f);
        // Three seconds after Rain is chosen, the rain emission rate must be a constant 200 per
        // second.
        Assert.Equal(200f, Find<ParticleSystem>("Rain Particles").emission.rateOverTime.constant, 3);
        Run("click Night");
        Wait(3f);
        // Night must set the fireflies' start colour to cyan.
        AssertColor(Color.cyan, Find<ParticleSystem>("Fireflies").main.startColor.color);
    }

    [Fact]
    public void SceneryAnimationsStartPlayingAtRandomTimes()
    {
        Animation[] animations = { Find<Animation>("Tree A"), Find<Animation>("Tree B") };
        // These checks run with no wait, so both animations must already be playing and randomised
        // from the scene's first frame.
        Assert.All(animations, a => Assert.True(a.isPlaying));
        Assert.All(animations, a => Assert.InRange(a["Sway"].time, 0f, 2f));
        // The two start times must differ.
        Assert.NotEqual(animations[0]["Sway"].time, animations[1]["Sway"].time);
    }

    [Fact]
    public void SettingsBackgroundMatchesTheContentHeight()
    {
        RectTransform content = (RectTransform)Find("Settings Content").transform;
        // Only the height is asserted below; the width of 600 is not checked against the
        // background.
        content.sizeDelta = new Vector2(600f, 900f);
        Wait(0.1f);
        // Within 0.1 s the background height must follow the content's height of 900.
        Assert.Equal(900f, ((RectTransform)Find("Settings Background").transform).sizeDelta.y, 3);
    }

    [Fact]
    public void OpenLogWarnsWhenTheLogFolderIsMissing()
    {
        Wait(5f);
        Run("click Open Log");
        // GameTest's Record stores each entry as "Type: message", hence the "Warning: " prefix. No
        // wait follows the click, so the warning must be logged inside it.
        Assert.Contains(logs, l => l.StartsWith("Warning: Log path is either empty or does not exist"));
    }

    // Editor tools

    [Fact]
    public void CallMeasuresBlockSoundIntensityFromItsFootprint()
    {
        Play();
        BuildingBlock tree = Place("Tree", 20, 5);
        // The call command names an object, a component type on it and a method, which it invokes
        // as an editor button would.
        Run($"call {tree.name} BuildingBlock CalculateSoundIntensity");
        // The Tree placed at cell (20, 5) must measure a sound intensity of 6.
        Assert.Equal(6, tree.soundIntensity);
    }

    [Fact]
    public void CallRaisesTheTerrainByItsOffset()
    {
        TerrainData data = Find<Terrain>("Terrain").terrainData;
        float[,] before = data.GetHeights(0, 0, 33, 33);
        Run("call Terrain TerrainHeightOffset OffsetTerrainHeight");
        float[,] after = data.GetHeights(0, 0, 33, 33);
        // Each of the 33 × 33 heights must rise by exactly 1/60. The flat index is split into row
        // i / 33 and column i % 33; for example, i = 34 checks [1, 1].
        Assert.All(Enumerable.Range(0, 33 * 33), i => Assert.Equal(before[i / 33, i % 33] + 1f / 60f, after[i / 33, i % 33], 5));
    }

    [Fact]
    public void CallCopiesMenuItemsLeavingGridsOnlyTheirCells()
    {
        // Reads the private copied list by reflection, since the navigator does not expose it.
        static object Copied(string _menu) => typeof(MenuGamepadNavigator)
            .GetField("menuItemsOverride", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find<MenuGamepadNavigator>(_menu));
        Run("call Picker Bar MenuGamepadNavigator CopyMenuItems");
        Assert.Equal(Find<UIMenu>("Picker Bar").menuItems, Copied("Picker Bar"));
        // The override is emptied first, so the copy below cannot pass on leftovers.
        GameScene.Set(Find<MenuGamepadNavigator>("Block Picker Window"), "menuItemsOverride", new List<RectTransform>());
        Run("call Block Picker Window MenuGamepadNavigator CopyMenuItems");
        // For the grid window the copy must keep the menu's items in order, leaving out only Close
        // Picker.
        Assert.Equal(Find<UIMenu>("Block Picker Window").menuItems.Where(i => i.name != "Close Picker"), Copied("Block Picker Window"));
    }

    [Fact]
    public void CallFindsTheSceneryAnimations()
    {
        RandomizeAnimationStart randomStart = Find<RandomizeAnimationStart>("Scenery");
        // Emptying the array first makes the call below responsible for filling it.
        randomStart.animations = new Animation[0];
        Run("call Scenery RandomizeAnimationStart GetAnimationComponents");
        // The two trees must be found in this order.
        Assert.Equal(new[] { "Tree A", "Tree B" }, randomStart.animations.Select(a => a.name));
    }

    [Fact]
    public void CallResetEmptiesTheBlockLibraryOnConfirm()
    {
        BuildingBlockLibrary library = Main.SaveGameManager.buildingBlockLibrary;
        Run("call Game Managers BuildingBlockLibrary Reset");
        // Reset on its own must change nothing: block 2 is still House.
        Assert.Equal("House", library.GetBlockByID(2).name);
        Run("call Game Managers BuildingBlockLibrary Confirm");
        Assert.Equal(0, library.maxID);
        // Only Confirm empties the library: maxID drops to 0 and ID 2 no longer resolves.
        Assert.Null(library.GetBlockByID(2));
    }

    [Fact]
    public void CallReadsSkyboxAndTerrainValuesBackIntoThePalette()
    {
        Wait(0.1f);
        ColorPalette sun = Main.ColorManager.colorPaletteSun;
        sun.proceduralSkyboxMaterial.SetFloat("_Exposure", 3f);
        DetailPrototype[] details = sun.terrainData.detailPrototypes;
        details[1].healthyColor = Color.magenta;
        // The edited array is assigned back so the terrain data holds the magenta colour before
        // GetTerrainDetailColors reads it.
        sun.terrainData.detailPrototypes = details;
        sun.terrainData.terrainLayers[0].diffuseRemapMax = new Vector4(0.1f, 0.2f, 0.3f, 1f);
        // Each call reads one group of values from the skybox or terrain back into the sun
        // palette.
        foreach (string method in new[] { "GetSkyboxValues", "GetTerrainDetailColors", "GetTerrainLayerTints" })
        {
            Run("call Game Managers ColorPalette " + method);
        }
        Assert.Equal(3f, sun.skyboxExposure);
        AssertColor(Color.magenta, sun.terrainDetailColors[1].Color);
        AssertColor(new Color(0.1f, 0.2f, 0.3f, 1f), sun.terrainLayerTints[0].TintColor);
    }

    [Fact]
    public void CallSortsThePickerButtonsByName()
    {
        Run("call Picker Buttons SortChildren SortChildrenAlphabetically");
        // After sorting, all six picker buttons, Windmill included, must be in alphabetical order.
        Assert.Equal(new[] { "Crate", "House", "Lantern", "Tower", "Tree", "Windmill" }.Select(b => "Pick " + b), Children("Picker Buttons"));
    }

    // Rules

    [Fact]
    public void AchievementComesWithThePlacementThatReachesItsThreshold()
    {
        Play();
        // The counter is set just below 100, so the next two placements reach 99 and then 100.
        SteamUserStats.SetStat("blocks_placed_total", 98);
        Place("Crate", 10, 5);
        Assert.Equal(99, PlacedStat);
        // At 99 the achievement must still be locked.
        Assert.False(Achieved("NEW_NEIGHBOUR"));
        Place("Crate", 12, 5);
        Assert.Equal(100, PlacedStat);
        // The placement that brings the counter to 100 must grant it.
        Assert.True(Achieved("NEW_NEIGHBOUR"));
    }

    [Fact]
    public void ExplorerNeedsFourDistinctMaps()
    {
        Play();
        Main.ProgressManager.Progress = new SavedProgress { mapsBuiltOn = new List<int> { 1, 2 } };
        Place("Crate", 10, 5);
        Place("Crate", 12, 5);
        // Both placements happen on map 0, yet 0 is added only once: duplicates are not recorded.
        Assert.Equal(new[] { 1, 2, 0 }, Main.ProgressManager.Progress.mapsBuiltOn);
        // Three distinct maps are not enough.
        Assert.False(Achieved("EXPLORER"));
        Main.ProgressManager.Progress = new SavedProgress { mapsBuiltOn = new List<int> { 1, 2, 3 } };
        Place("Crate", 14, 5);
        // With {1, 2, 3} already recorded, one placement on map 0 makes four distinct maps.
        Assert.True(Achieved("EXPLORER"));
    }

    [Fact]
    public void SecretComesWithAnyUnlockCompletionistOnlyWhenNoUnlockableIsLocked()
    {
        Play();
        BuildingBlock tower = Block("Tower");
        tower.unlockState = BuildingBlock.UnlockState.Locked;
        // Tower is made an unlockable that is still locked, so a later unlock cannot complete the
        // set.
        Main.BuildingBlockPicker.unlockableBuildingBlocks.Add(tower);
        Main.BuildingBlockPicker.UnLockBuildingBlock(Block("Windmill"));
        Assert.True(Achieved("A_SECRET"));
        // A_SECRET comes with any unlock, but COMPLETIONIST must wait while Tower is still locked.
        Assert.False(Achieved("COMPLETIONIST"));
        Main.BuildingBlockPicker.UnLockBuildingBlock(tower);
        // Unlocking the last locked unlockable grants COMPLETIONIST.
        Assert.True(Achieved("COMPLETIONIST"));
    }

    [Fact]
    public void ConsoleSkipsLinesWithAFilteredPhrase()
    {
        Wait(5f);
        Debug.Log("Pointer On UI over the picker");
        Debug.Log("a line to keep");
        Wait(0.1f);
        // A line containing the filtered phrase is dropped, while the neighbouring line is kept.
        Assert.DoesNotContain("Pointer On UI", ConsoleText);
        Assert.Contains("a line to keep", ConsoleText);
    }

    [Fact]
    public void PausedConsoleDropsLogsButKeepsConsoleWrites()
    {
        Wait(5f);
        Run("key F2");
        Wait(0.1f);
        Debug.Log("logged while paused");
        // This is System.Console, not Unity's log, and it is handled differently while the console
        // is paused.
        Console.WriteLine("written while paused");
        Wait(0.1f);
        // While paused, console writes are held back rather than shown.
        Assert.DoesNotContain("written while paused", ConsoleText);
        Run("key F2");
        Wait(0.1f);
        // A log made during the pause never appears, even after resuming.
        Assert.DoesNotContain("logged while paused", ConsoleText);
        // The held console write is shown once the console resumes.
        Assert.Contains("written while paused", ConsoleText);
    }

    [Fact]
    public void GalleryTintsLockedDarkUnlockedWhiteAndLeavesAlwaysUnlocked()
    {
        Wait(5f);
        // Windmill is unlocked before the gallery opens so it gets a button to tint later.
        Block("Windmill").unlockState = BuildingBlock.UnlockState.Unlocked;
        OpenGallery();
        foreach (Image image in Find("Gallery Grid").GetComponentsInChildren<Image>())
        {
            // Painting every icon red first shows which icons SetUnlockedStatus repaints and which
            // it leaves alone.
            image.color = Color.red;
        }
        Block("Windmill").unlockState = BuildingBlock.UnlockState.Locked;
        Block("Crate").unlockState = BuildingBlock.UnlockState.Unlocked;
        Find<UnlockablesGalleryUpdater>("Unlockables Gallery").SetUnlockedStatus();
        // Reads the first Image under the block's button, which is the icon that gets tinted.
        Color Icon(string _block) => Find($"Button For {_block} Preview").GetComponentInChildren<Image>().color;
        // A locked block's icon turns dark grey (0.2, 0.2, 0.2, 1).
        AssertColor(new Color(0.2f, 0.2f, 0.2f, 1f), Icon("Windmill"));
        AssertColor(Color.white, Icon("Crate"));
        // House is left untouched, so it keeps the red painted above.
        AssertColor(Color.red, Icon("House"));
    }
}
