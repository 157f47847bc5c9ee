// Jobs 10 to 17 (JOBS.md): paint, hide UI, undo/redo, save/load, combination, progress, replay, weather.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

/// <summary>
/// Covers painting, hiding the UI, undo and redo, save and load, combination unlocks, progress,
/// replay and weather. Each test starts from Play and asserts on scene objects, the colour manager,
/// the light, audio volumes, printed and logged lines, and JSON files in dataFolder. Placed and
/// Windmill are static so StateRulesTests can reuse them. Waits give animations and blends time to
/// run before values are read.
/// </summary>
public class StateTests : GameTest
{
    /// <summary>
    /// The placed blocks by prefab name, in placement order.
    /// </summary>
    public static string Placed => string.Join(" ", Main.BuildingBlockPlacer.AllPlacedBlocks.Select(b => b.name.Replace("(Clone)", "")));

    /// <summary>
    /// The tests treat the first available combination as the one that a House with a Tree beside
    /// it completes.
    /// </summary>
    public static BuildingBlock Windmill => Main.CombinationManager.availableCombinations[0].unlockedBlock;

    [Fact]
    public void PaintReplacesTheBrushMaterialsForGood()
    {
        Play();
        BuildingBlock house = Place("House", 10, 5);
        Run("click Paint Red");
        PointAt(10.5f, 6.5f);
        Press("PrimaryAction");
        // Moving the pointer away ends any hover preview, so the check below sees only materials
        // that stayed painted.
        PointAt(30f, 15f);
        foreach (MeshRenderer renderer in house.GetComponentsInChildren<MeshRenderer>())
        {
            // Each renderer must end with Paint Red followed by Roof, in that order.
            Assert.Equal(new[] { "Paint Red", "Roof" }, renderer.sharedMaterials.Select(m => m.name));
        }
    }

    [Fact]
    public void HideUIHidesPreviewGridAndPanelsThenShowsThem()
    {
        Play();
        Press("HideUI");
        // The one-second waits let the hide and show transitions finish before the state is read.
        Wait(1f);
        Assert.False(Find("Preview Parent").activeSelf);
        Assert.False(Find("Grid").activeSelf);
        Assert.False(Find<UIMenu>("Picker Bar").IsOpened);
        Assert.False(Find<UIMenu>("Tools Bar").IsOpened);
        Press("HideUI");
        Wait(1f);
        Assert.True(Find("Preview Parent").activeSelf);
        Assert.True(Find("Grid").activeSelf);
        Assert.True(Find<UIMenu>("Picker Bar").IsOpened);
        Assert.True(Find<UIMenu>("Tools Bar").IsOpened);
    }

    [Fact]
    public void UndoAndRedoRestoreBlocksAndPalette()
    {
        Play();
        Place("House", 10, 5);
        Run("click Rain");
        Place("Tree", 20, 5);
        Press("Undo");
        Wait(0.1f);
        Assert.Equal("House", Placed);
        // Trace: House is placed under Sun, then Rain is chosen, then Tree is placed; undoing Tree
        // restores Sun, and redoing it restores Rain.
        Assert.Equal(ColorManager.SavePalette.Sun, Main.ColorManager.activePalette);
        Press("Redo");
        Wait(0.1f);
        Assert.Equal("House Tree", Placed);
        Assert.Equal(ColorManager.SavePalette.Rain, Main.ColorManager.activePalette);
    }

    [Fact]
    public void LoadBringsBackTheSavedGameAfterTheFadeAndUndoStartsThere()
    {
        Play();
        // Flipping before placing lets the load check that the saved block keeps its Flipped flag.
        Press("FlipBlock");
        Place("House", 10, 5);
        Press("Save");
        Assert.True(File.Exists(Path.Combine(dataFolder, "save.json")));
        Place("Tree", 20, 5);
        Place("Crate", 30, 5);
        // These later changes, two blocks and the night palette, must all be discarded by the
        // load.
        Run("click Night");
        Press("Load");
        Wait(1.5f);
        Transform[] dots = Find("Loading").transform.Cast<Transform>().ToArray();
        // At 1.5 seconds at least one loading dot is still scaled up; three seconds later every
        // dot has shrunk to zero.
        Assert.Contains(dots, d => d.localScale.x > 0.5f);
        Wait(3f);
        Assert.All(dots, d => Assert.Equal(Vector3.zero, d.localScale));
        Assert.Equal("House", Placed);
        Assert.True(Main.BuildingBlockPlacer.AllPlacedBlocks[0].Flipped);
        Assert.Equal(new Vector2Int(10, 5), Main.BuildingBlockPlacer.AllPlacedBlocks[0].GridPos);
        Assert.Equal(ColorManager.SavePalette.Sun, Main.ColorManager.activePalette);
        // Intensity 1.2, checked to three decimals, goes with the restored Sun palette.
        Assert.Equal(1.2f, Main.Light.intensity, 3);
        Place("Crate", 30, 5);
        Press("Undo");
        Press("Undo");
        Wait(0.1f);
        // The history restarts at the loaded game, so the first undo removes Crate and the second
        // finds nothing earlier.
        Assert.Equal("House", Placed);
    }

    [Fact]
    public void CombinationUnlocksItsBlock()
    {
        Play();
        Place("House", 10, 5);
        Pick("Tree");
        // This point lies in cell (12, 5), two cells to the right of the house.
        PointAt(12.5f, 5.5f);
        Press("PrimaryAction");
        Wait(0.7f);
        Assert.Equal(BuildingBlock.UnlockState.Unlocked, Windmill.unlockState);
        // A spinner angle between 10 and 350 degrees shows it has started turning.
        Assert.InRange(Find("Unlock Spinner(Clone)").transform.rotation.eulerAngles.z, 10f, 350f);
        Assert.Equal("Windmill Preview", Find<UnityEngine.UI.Image>("Block Preview").sprite.texture.name);
        Transform popUp = Find("Block Unlocked PopUp(Clone)").transform;
        popUp.GetComponent<UIPopUp>().ClosePopUp();
        Wait(0.2f);
        Assert.True(popUp.localScale.x > 0.5f);
        Wait(0.5f);
        // Unity's overloaded == reports a destroyed object as null, so the pop-up has finished
        // closing within 0.7 seconds.
        Assert.True(popUp == null);
        Assert.Contains("Log: Starting Shimmer Animation", logs);
        Assert.Contains("audio: unlockSpinner", Printed);
        SavedProgress saved = JsonUtility.FromJson<SavedProgress>(File.ReadAllText(Path.Combine(dataFolder, "progress.json")));
        // The saved progress must hold block ID 6 and combination ID 1.
        Assert.Equal(new[] { 6 }, saved.unlockedBlocksIDs);
        Assert.Equal(new[] { 1 }, saved.unlockedBlockCombosIDs);
    }

    [Fact]
    public void ProgressComesBackAfterARestartAndResetLocksItAgain()
    {
        Play();
        Place("House", 10, 5);
        Place("Tree", 12, 5);
        // After Load(), both the block unlock and the combination's hasBeenUnlocked flag must
        // still be set.
        Load();
        Assert.Equal(BuildingBlock.UnlockState.Unlocked, Windmill.unlockState);
        Assert.True(Main.CombinationManager.availableCombinations[0].hasBeenUnlocked);
        Wait(5f);
        float played = Main.ProgressManager.Progress.timePlayed;
        Wait(1f);
        // Over one more second timePlayed must stay unchanged here, yet after the reset and a Menu
        // press it must grow by about one second, between 0.9 and 1.1.
        Assert.Equal(played, Main.ProgressManager.Progress.timePlayed);
        Run("click Reset Progress");
        Assert.Equal(BuildingBlock.UnlockState.Locked, Windmill.unlockState);
        Assert.False(Main.CombinationManager.availableCombinations[0].hasBeenUnlocked);
        Assert.Equal(0f, Main.ProgressManager.Progress.timePlayed);
        Press("Menu");
        Wait(1f);
        Assert.InRange(Main.ProgressManager.Progress.timePlayed, 0.9f, 1.1f);
    }

    [Fact]
    public void ReplayShowsTheBlocksOneByOneAndStopShowsThemAll()
    {
        Play();
        Place("House", 10, 5);
        Place("Tree", 20, 5);
        Place("Crate", 30, 5);
        Press("Replay");
        Wait(0.05f);
        Transform[] graphics = Main.BuildingBlockPlacer.AllPlacedBlocks.Select(b => b.transform.GetChild(0)).ToArray();
        Assert.True(graphics[0].localScale.x > 0f);
        // 0.05 seconds in, the first block's graphic is growing, the third is still at zero scale,
        // and exactly one plop has played.
        Assert.Equal(Vector3.zero, graphics[2].localScale);
        Assert.Single(Printed, "audio: replayPlop");
        Assert.True(Find("Stop Replay").activeSelf);
        Run("click Stop Replay");
        Wait(0.5f);
        // Stopping must restore every graphic to unit scale at local position (0.5, 0.5, 0).
        Assert.All(graphics, g => Assert.True(g.localScale == Vector3.one && g.localPosition == new Vector3(0.5f, 0.5f, 0f)));
        Assert.True(Find("Replay").activeSelf);
        Assert.False(Find("Stop Replay").activeSelf);
    }

    [Fact]
    public void WeatherBlendsToRainOverTheBlendTime()
    {
        Play();
        Run("click Rain");
        Wait(1f);
        // A weight between 0.4 and 0.6 after one second puts the blend about halfway; by 2.1
        // seconds it must be complete.
        Assert.InRange(Find<Volume>("Post FX B").weight, 0.4f, 0.6f);
        Wait(1.1f);
        ColorPalette rain = Main.ColorManager.colorPaletteRain;
        // Once the blend ends, the rain palette must be fully applied: light colour and intensity
        // 0.6, the wood material's base colour, the sky tint, volume weights swapped to the Rain
        // FX profile, and rain ambience replacing daytime audio.
        Assert.True(rain.directionalLightSettings.lightColor == Main.Light.color);
        Assert.Equal(0.6f, Main.Light.intensity, 3);
        ColorPalette.MaterialColorPair wood = rain.materialColors.First(m => m.MaterialName == "Wood");
        Assert.True(wood.Color == wood.Material.GetColor("_BaseColor"));
        Assert.True(rain.skyboxSkyTint == RenderSettings.skybox.GetColor("_SkyTint"));
        Assert.Equal(0f, Find<Volume>("Post FX A").weight);
        Assert.Equal(1f, Find<Volume>("Post FX B").weight);
        Assert.Equal("Rain FX", Find<Volume>("Post FX B").profile.name);
        Assert.Equal(1f, Main.AudioManager.rainAmbienceA.volume);
        Assert.Equal(0f, Main.AudioManager.dayTimeAmbienceA.volume);
    }
}
