// Rules under building: the picker's bag and tag queues, grid snapping and flipped cells, depth steps, placement effect tiers.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test except the grid-cell one calls Play() first. Tests change fields on prefabs that
/// Prefab returns, and later draws and picks in the same test read those changed values.
/// </summary>
public class BuildingRulesTests : GameTest
{
    /// <summary>
    /// Finds a prefab by exact name in the picker's BuildingBlocks list. First throws if no block
    /// has that name, so a misspelled name fails the test here.
    /// </summary>
    private static BuildingBlock Prefab(string _name) => Main.BuildingBlockPicker.BuildingBlocks.First(b => b.name == _name);

    /// <summary>
    /// A depth collider in front of the wall, its face toward the camera at _frontZ.
    /// </summary>
    private static void Ledge(float _frontZ)
    {
        // The box is 0.5 deep and centred at _frontZ + 0.25, so its near face is at _frontZ and
        // its back face at _frontZ + 0.5. For example, Ledge(1f) spans z 1 to 1.5. It covers x
        // 0..40 and y 0..20.
        GameObject ledge = new GameObject("Ledge") { layer = GameScene.DepthColliderLayer };
        ledge.transform.position = new Vector3(20f, 10f, _frontZ + 0.25f);
        ledge.AddComponent<BoxCollider>().size = new Vector3(40f, 20f, 0.5f);
    }

    /// <summary>
    /// ToList forces all _count draws to happen here, in order. Select alone is lazy and would not
    /// call GetNextBuildingBlock until the list was read.
    /// </summary>
    private static List<string> Draws(int _count) => Enumerable.Range(0, _count).Select(_ => Main.BuildingBlockPicker.GetNextBuildingBlock().name).ToList();

    [Fact]
    public void BagRoundHoldsABlockAtMostTwiceAndSkipsLockedOnes()
    {
        Play();
        BuildingBlock crate = Prefab("Crate");
        GameScene.Set(Main.BuildingBlockPicker, "limitedSet", new List<BuildingBlock> { crate, crate, crate, Prefab("Windmill"), Prefab("House") });
        Run("set LimitedBlockSet 1");
        // Crate appears three times and Windmill is locked, so one round of three draws gives two
        // Crates and one House. The third Crate copy and Windmill are both left out.
        List<string> round = Draws(3);
        Assert.Equal(2, round.Count(n => n == "Crate"));
        Assert.Equal(1, round.Count(n => n == "House"));
        // Once Windmill is unlocked in the middle of the test, it must turn up within the next
        // four draws.
        Prefab("Windmill").unlockState = BuildingBlock.UnlockState.Unlocked;
        Assert.Contains("Windmill", Draws(4));
    }

    [Fact]
    public void OnlyLockedCandidatesLeftGiveTheLockedBlock()
    {
        Play();
        GameScene.Set(Main.BuildingBlockPicker, "limitedSet", new List<BuildingBlock> { Prefab("Windmill") });
        Run("set LimitedBlockSet 1");
        // Windmill is the only candidate and it is locked, so the draw still returns it rather
        // than nothing.
        Assert.Equal(new[] { "Windmill" }, Draws(1));
    }

    [Fact]
    public void ReturningToACategoryRepeatsItsLastBlockThenGoesOnWithItsQueue()
    {
        Play();
        Run("click Houses");
        Wait(0.1f);
        string first = Preview.name;
        Run("click Nature");
        Wait(0.1f);
        // Switching categories changes the preview straight away. Nature gives Tree.
        Assert.Equal("Tree(Clone)", Preview.name);
        Run("click Houses");
        Wait(0.1f);
        Assert.Equal(first, Preview.name);
        Press("SecondaryAction");
        Wait(0.1f);
        // After the repeat, the next draw must be the Houses block that was not shown first.
        Assert.Contains(Preview.name, new[] { "House(Clone)", "Tower(Clone)" }.Except(new[] { first }));
    }

    [Fact]
    public void TurningOnTheLimitedSetRebuildsTheCategoryQueue()
    {
        Play();
        Run("click Houses");
        Run("set LimitedBlockSet 1");
        // The three draws after turning on the set must all be House, so the queue built before it
        // was turned on is not reused.
        Assert.Equal(new[] { "House", "House", "House" }, Draws(3));
    }

    [Theory]
    [InlineData("Crate", 10.375f)]
    [InlineData("Tree", 10.5f)]
    [InlineData("Tower", 10f)]
    public void SmallerBlocksSnapToFinerSubdivisions(string _block, float _x)
    {
        Play();
        Pick(_block);
        PointAt(10.85f, 5.5f);
        // The same pointer x of 10.85 gives a different snapped x for each block size. The
        // positions are compared to 4 decimals.
        Assert.Equal(_x, Preview.transform.position.x, 4);
    }

    [Fact]
    public void FlippedCellsMirrorTheirXOffsetAndCellsOffTheGridAreNone()
    {
        GridManager grid = Main.GridManager;
        BuildingBlock tower = Prefab("Tower");
        GridCell cell = tower.cells.Last();
        // The last Tower cell is offset (1, 3) from the anchor. With anchor (10, 5) it lands on
        // (11, 8). Flipping mirrors only the x offset, giving (9, 8).
        Assert.Equal(new Vector2Int(11, 8), grid.GetCorrespondingGridCellFromBlockCell(cell, tower, new Vector2Int(10, 5), false).position);
        Assert.Equal(new Vector2Int(9, 8), grid.GetCorrespondingGridCellFromBlockCell(cell, tower, new Vector2Int(10, 5), true).position);
        // Anchor x 0 flipped puts the cell at x -1, anchor x 39 unflipped puts it at x 40, and
        // anchor y 17 puts it at y 20. All three are off the grid, so the result is null.
        Assert.Null(grid.GetCorrespondingGridCellFromBlockCell(cell, tower, new Vector2Int(0, 5), true));
        Assert.Null(grid.GetCorrespondingGridCellFromBlockCell(cell, tower, new Vector2Int(39, 5), false));
        Assert.Null(grid.GetCorrespondingGridCellFromBlockCell(cell, tower, new Vector2Int(10, 17), false));
    }

    [Fact]
    public void LanternDepthStartsOnTheWallAndStepsAreClampedToThePadding()
    {
        Play();
        Pick("Lantern");
        PointAt(10f, 5f);
        // With nothing in front of the wall, the first depth is the wall at z 2.
        Assert.Equal(2f, Preview.transform.position.z, 4);
        for (int i = 0; i < 8; i++)
        {
            Press("ManualDepthSelect", "1");
            Wait(0.15f);
        }
        // Eight steps of 0.4 would reach 5.2 without a limit. The clamp stops the preview at 4.
        Assert.Equal(4f, Preview.transform.position.z, 4);
        Press("ManualDepthSelect", "-1");
        Wait(0.15f);
        // One step back from the clamp moves 0.4, from 4 to 3.6, so the step size is unchanged.
        Assert.Equal(3.6f, Preview.transform.position.z, 4);
    }

    [Fact]
    public void GapsBetweenDepthHitsAreSplitIntoEvenSteps()
    {
        Play();
        Ledge(1f);
        Pick("Lantern");
        PointAt(10f, 5f);
        List<float> depths = new List<float>();
        for (int i = 0; i < 4; i++)
        {
            depths.Add(Preview.transform.position.z);
            Press("ManualDepthSelect", "1");
            Wait(0.15f);
        }
        // The ledge hit at 1 and the wall at 2 are split into thirds. Each depth is recorded
        // before its press, so the fourth value comes after three steps. Values are rounded to 3
        // decimals for comparison.
        Assert.Equal(new[] { 1f, 1.333f, 1.667f, 2f }, depths.Select(z => Mathf.Round(z * 1000f) / 1000f));
    }

    [Fact]
    public void ADepthHitCloseBehindAnotherMergesIntoIt()
    {
        Play();
        Ledge(1.99f);
        Prefab("Lantern").depthSampleMode = BuildingBlock.DepthSampleMode.Greatest;
        Pick("Lantern");
        PointAt(10f, 5f);
        // Greatest mode alone would choose the wall at 2. The result 1.99 shows that the wall hit,
        // only 0.01 behind the ledge, was merged into it.
        Assert.Equal(1.99f, Preview.transform.position.z, 4);
    }

    [Theory]
    [InlineData(2, "Small", 0.2f)]
    [InlineData(9, "Med", 0.4f)]
    [InlineData(10, "Big", 0.8f)]
    public void SoundIntensityPicksParticlesAndShakeOfItsTier(int _intensity, string _tier, float _shakeSeconds)
    {
        Play();
        Prefab("Crate").soundIntensity = _intensity;
        Pick("Crate");
        PointAt(10f, 5f);
        Press("PrimaryAction");
        int shakingFrames = 0;
        for (int i = 0; i < 60; i++)
        {
            Wait(Program.FrameTime);
            // Counts the frames in which the camera is offset, which is taken as the camera
            // shaking.
            if (Find("Main Camera").transform.localPosition != Vector3.zero) shakingFrames++;
        }
        // Exactly one particle tier may be spawned. Intensity 2 gives Small, 9 gives Med and 10
        // gives Big.
        Assert.Equal(new[] { _tier }, new[] { "Small", "Med", "Big" }.Where(t => All($"Placement Particles {t}(Clone)").Count == 1));
        Assert.Equal(new[] { "audio: placeBlock" + _tier }, Printed.Where(l => l.StartsWith("audio: placeBlock")));
        // The bound treats 60 frames as one second of shake. For example, 0.4 s allows 22 to 24
        // shaking frames.
        Assert.InRange(shakingFrames, _shakeSeconds * 60f - 2f, _shakeSeconds * 60f);
    }
}
