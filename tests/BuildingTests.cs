// Jobs 1 to 9 of JOBS.md: intro, pause menu, next block, picking, placing, depth, flip, destroy, eyedropper.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

public class BuildingTests : GameTest
{
    [Fact]
    public void FourthClickClosesTheIntroAtOnceAndOpensTheMainMenu()
    {
        Wait(0.5f);
        // Three clicks keep the intro and logo open and do not open the main menu.
        for (int i = 0; i < 3; i++) Press("PrimaryAction");
        Wait(0.1f);
        Assert.True(Main.UIManager.startScreenIsOpen);
        Assert.True(Find<UIMenu>("Logo").IsOpened);
        Assert.False(Main.UIManager.mainMenu.IsOpened);
        Press("PrimaryAction");
        // The fourth click must close the intro and also deactivate the Start Screen object.
        Wait(0.5f);
        Assert.False(Main.UIManager.startScreenIsOpen);
        Assert.True(Main.UIManager.mainMenu.IsOpened);
        Assert.False(Find("Start Screen").activeSelf);
    }

    [Fact]
    public void MenuKeyOpensThePauseMenuAndContinueClosesIt()
    {
        Play();
        Press("Menu");
        Wait(1f);
        Assert.True(Main.UIManager.MenuIsOpen);
        // An open menu shows Continue at full scale, a background at 0.6 alpha, and the Random
        // button scaled to zero.
        Assert.Equal(Vector3.one, Find("Continue").transform.localScale);
        Assert.Equal(0.6f, Find<Image>("Dark Background").color.a, 3);
        Assert.Equal(Vector3.zero, Find("Random").transform.localScale);
        Run("click Continue");
        Wait(1f);
        Assert.False(Main.UIManager.MenuIsOpen);
        // Continue reverses the menu: Continue scales to zero, the background is deactivated and
        // Random returns to full scale.
        Assert.Equal(Vector3.zero, Find("Continue").transform.localScale);
        Assert.False(Find("Dark Background").activeSelf);
        Assert.Equal(Vector3.one, Find("Random").transform.localScale);
    }

    [Fact]
    public void NextBlockDrawsEveryUnlockedBlockOnceFromTheBag()
    {
        Play();
        List<string> drawn = new List<string> { Preview.name };
        for (int i = 0; i < 4; i++)
        {
            Press("SecondaryAction");
            Wait(0.1f);
            drawn.Add(Preview.name);
        }
        // The first preview plus four draws gives five names. The names are sorted and have
        // "(Clone)" removed, so only which blocks were drawn is checked, not their order. Locked
        // Windmill must not appear.
        Assert.Equal(new[] { "Crate", "House", "Lantern", "Tower", "Tree" }, drawn.Select(n => n.Replace("(Clone)", "")).OrderBy(n => n));
    }

    [Fact]
    public void CategoryWindowDisablesLockedBlocksAndItsButtonPicksTheBlock()
    {
        Play();
        Find<Volume>("Post FX Depth Of Field").profile.TryGet(out DepthOfField depthOfField);
        // Depth of field is switched on before the window opens so the test can check that picking
        // a block turns it off.
        depthOfField.active = true;
        Run("hover Houses");
        Press("SecondaryAction");
        Run("unhover Houses");
        Wait(1f);
        Assert.True(Main.UIManager.BlockPickerWindowOpen);
        Assert.True(depthOfField.active);
        // Crate's pick button is inactive in the Houses window. Windmill's button is shown but
        // cannot be clicked.
        Assert.False(Find("Pick Crate").activeSelf);
        Assert.True(Find<Button>("Pick Tower").interactable);
        Assert.False(Find<Button>("Pick Windmill").interactable);
        Run("click Pick Tower");
        Wait(0.1f);
        Assert.False(Main.UIManager.BlockPickerWindowOpen || depthOfField.active);
        Assert.Equal("Tower(Clone)", Preview.name);
        Run("click Houses");
        // After the pick, Houses cycles only between House and Tower.
        for (int i = 0; i < 4; i++)
        {
            Wait(0.1f);
            Assert.Contains(Preview.name, new[] { "House(Clone)", "Tower(Clone)" });
            Press("SecondaryAction");
        }
    }

    [Fact]
    public void ClickPlacesACopyAtTheSnappedCellWithEffectsAndAnUndoStep()
    {
        Play();
        Pick("House");
        PointAt(10.8f, 5.7f);
        Press("PrimaryAction");
        Wait(0.1f);
        BuildingBlock placed = Assert.Single(Main.BuildingBlockPlacer.AllPlacedBlocks);
        // The pointer at (10.8, 5.7) snaps the House to (10.25, 5.25, 0).
        Assert.Equal(new Vector3(10.25f, 5.25f, 0f), placed.transform.position);
        Assert.NotEqual(Vector3.zero, Find("Main Camera").transform.localPosition);
        Assert.Single(All("Placement Particles Med(Clone)"));
        Assert.Contains("audio: placeBlockMed", Printed);
        // Eight highlight lines are enabled after placement.
        Assert.Equal(8, All("HighlightedLine").Count(l => l.GetComponent<LineRenderer>().enabled));
        Press("Undo");
        Wait(0.1f);
        // Undo removes the placed copy from AllPlacedBlocks.
        Assert.Empty(Main.BuildingBlockPlacer.AllPlacedBlocks);
    }

    [Fact]
    public void DepthKeyMovesThePreviewOneStepAndClosesTheDepthTutorial()
    {
        Play();
        for (int i = 0; i < 4; i++) Press("SecondaryAction");
        Pick("House");
        PointAt(10f, 5f);
        Assert.True(Find("Depth Tutorial").activeSelf);
        Press("ManualDepthSelect", "1");
        Wait(1f);
        // One depth step moves the House from the wall to z 0.4.
        Assert.Equal(0.4f, Preview.transform.position.z, 4);
        // All returns nothing, so the tutorial object is destroyed, not just hidden.
        Assert.Empty(All("Depth Tutorial"));
    }

    [Fact]
    public void FlipMirrorsThePreviewAndThePlacedCopy()
    {
        Play();
        Pick("Tree");
        Press("FlipBlock");
        Wait(0.1f);
        Assert.True(Find("Flip Icon").activeSelf);
        Assert.True(Preview.Flipped);
        BuildingBlock placed = Place("Tree", 10, 5);
        Assert.True(placed.Flipped);
        // The second mesh in the flipped Tree is mirrored to x 9.5.
        Assert.Equal(9.5f, placed.GetComponentsInChildren<MeshRenderer>()[1].transform.position.x, 4);
    }

    [Fact]
    public void DestroyModeTintsThePointedBlockAndClickRemovesIt()
    {
        Play();
        BuildingBlock house = Place("House", 10, 5);
        Press("DestroyMode");
        PointAt(10.5f, 6.5f);
        Assert.Equal("Cursor Destruction", Cursor.texture.name);
        // Pointing at the block in destroy mode swaps its first material for "Not Placeable".
        Assert.Equal("Not Placeable", house.GetComponentInChildren<MeshRenderer>().sharedMaterials[0].name);
        Press("PrimaryAction");
        Wait(0.1f);
        Assert.True(house == null);
        Assert.Empty(Main.BuildingBlockPlacer.AllPlacedBlocks);
        Press("Undo");
        Wait(0.1f);
        // Undo brings the destroyed block back.
        Assert.Single(Main.BuildingBlockPlacer.AllPlacedBlocks);
    }

    [Fact]
    public void EyedropperPicksThePointedBlockAsThePreview()
    {
        Play();
        BuildingBlock tower = Place("Tower", 10, 5);
        Pick("Crate");
        Press("Eyedropper");
        PointAt(10.5f, 6.5f);
        Assert.Equal("Cursor Eyedropper", Cursor.texture.name);
        Assert.Equal("Eyedropper Focus", tower.GetComponentInChildren<MeshRenderer>().sharedMaterials[0].name);
        Press("PrimaryAction");
        Wait(0.1f);
        // After the eyedropper picks a block, the placer returns to Build mode.
        Assert.Equal(BuildingBlockPlacer.Mode.Build, Main.BuildingBlockPlacer.CurrentBuildingMode);
        Assert.Equal("Tower(Clone)", Preview.name);
    }
}
