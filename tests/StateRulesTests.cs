// Rules under jobs 12 to 17: undo/redo bounds and cut redo steps, loading without a save file,
// combination distance and once-only unlocks, the start of a weather blend.
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Checks edge cases of the state rules by driving the game with placements, button presses and
/// waits, then reading back the placed blocks, the log, the saved progress file, the fade image and
/// the colour manager. Each test starts with Play and compares against the shared Placed string, so
/// expected values are prefab names joined by spaces in placement order. Short waits follow undo
/// and redo presses before anything is asserted.
/// </summary>
public class StateRulesTests : GameTest
{
    /// <summary>
    /// Borrowed from StateTests so both classes compare against the same name format.
    /// </summary>
    private static string Placed => StateTests.Placed;

    [Fact]
    public void UndoStopsAtTheBaselineAndRedoAtTheNewestStep()
    {
        Play();
        Place("House", 10, 5);
        Press("Undo");
        // With one placement, the second undo has no step left and must leave the scene empty
        // rather than fail.
        Press("Undo");
        Wait(0.1f);
        Assert.Equal("", Placed);
        Press("Redo");
        // Likewise the second redo runs past the newest step and must keep just House.
        Press("Redo");
        Wait(0.1f);
        Assert.Equal("House", Placed);
    }

    [Fact]
    public void UndoAndRedoDoNothingWhileAMenuIsOpen()
    {
        Play();
        Place("House", 10, 5);
        Press("Menu");
        Press("Undo");
        Wait(0.1f);
        Assert.Equal("House", Placed);
        // Trace: undo is ignored while the menu is open, so House stays; with the menu closed the
        // undo works, and the reopened menu blocks the redo, leaving the scene empty.
        Press("Menu");
        Press("Undo");
        Press("Menu");
        Press("Redo");
        Wait(0.1f);
        Assert.Equal("", Placed);
    }

    [Fact]
    public void ANewStepCutsTheRedoSteps()
    {
        Play();
        Place("House", 10, 5);
        Place("Tree", 20, 5);
        Press("Undo");
        Place("Crate", 30, 5);
        // Undo removed Tree and placing Crate discarded that redo step, so this redo changes
        // nothing and the next undo removes only Crate.
        Press("Redo");
        Wait(0.1f);
        Assert.Equal("House Crate", Placed);
        Press("Undo");
        Wait(0.1f);
        Assert.Equal("House", Placed);
    }

    [Fact]
    public void LoadWithoutASaveFileWarnsAndChangesNothing()
    {
        Play();
        Place("House", 10, 5);
        Press("Load");
        Wait(1f);
        Assert.Contains(logs, l => l.StartsWith("Warning: No save file to load"));
        Assert.Equal("House", Placed);
        // An alpha of zero on Fade shows no load transition was started.
        Assert.Equal(0f, Find<Image>("Fade").color.a);
        // The undo history must survive the failed load.
        Press("Undo");
        Wait(0.1f);
        Assert.Equal("", Placed);
    }

    [Theory]
    [InlineData(13, 8, true)]
    [InlineData(14, 5, false)]
    [InlineData(10, 1, false)]
    public void CombinationPartsUnlockOnlyWithinMaxDistance(int _treeX, int _treeY, bool _unlocks)
    {
        Play();
        Place("House", 10, 5);
        Place("Tree", _treeX, _treeY);
        Assert.Equal(_unlocks, StateTests.Windmill.Unlocked);
        // The && stops the read when progress.json is missing, so a missing file counts as no
        // unlock.
        Assert.Equal(_unlocks, File.Exists(Path.Combine(dataFolder, "progress.json"))
            && JsonUtility.FromJson<SavedProgress>(File.ReadAllText(Path.Combine(dataFolder, "progress.json"))).unlockedBlockCombosIDs.Contains(1));
    }

    [Fact]
    public void ACombinationUnlocksOnlyOnce()
    {
        Play();
        Place("House", 10, 5);
        Place("Tree", 12, 5);
        Wait(5f);
        // A second tree beside the same house must not trigger the unlock again: one shimmer log,
        // and no pop-up or spinner left after the first ones have had five seconds.
        Place("Tree", 8, 5);
        Assert.Single(logs, l => l == "Log: Starting Shimmer Animation");
        Assert.Empty(All("Block Unlocked PopUp(Clone)"));
        Assert.Empty(All("Unlock Spinner(Clone)"));
    }

    [Fact]
    public void AWeatherBlendStartsFromTheFireflyColourOnScreen()
    {
        Play();
        SharedVariable fireflies = Find<SharedVariableListener>("Fireflies").variable;
        Assert.True(Color.yellow == fireflies.ColorValue);
        // Clears the night palette's first shared-variable setting before the switch, so the
        // firefly value must still sit on the line from yellow to cyan at the current blendFactor,
        // halfway between them at 0.5.
        Main.ColorManager.colorPaletteNight.sharedVariableSettings[0].sharedVariable = null;
        Run("click Night");
        Wait(1f);
        Assert.True(Main.ColorManager.blendFactor > 0f);
        // The last argument is only the failure message, showing the actual colour.
        Assert.True(Color.Lerp(Color.yellow, Color.cyan, Main.ColorManager.blendFactor) == fireflies.ColorValue, fireflies.ColorValue.ToString());
    }
}
