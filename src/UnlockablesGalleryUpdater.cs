using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Rebuilds the gallery with one button for every block that is not locked, then tints the buttons
/// by unlock state.
/// </summary>
public class UnlockablesGalleryUpdater : MonoBehaviour
{
    public BuildingBlockPicker picker;
    [SerializeField] private GameObject buttonPrefab;
    [SerializeField] private Color lockedImageColor;

    /// <summary>
    /// Updates the Unlockables Gallery Window
    /// </summary>
    public void UpdateGallery()
    {   
        //Find Grid Layout that holds the buttons
        GameObject buttonHolderParent = GetComponentInChildren<GridLayoutGroup>().gameObject;

        //Delete all the buttons
        for (int i = 0; buttonHolderParent.transform.childCount > 0 && i < 10000; i++)
        {
            DestroyImmediate(buttonHolderParent.transform.GetChild(0).gameObject);
        }

        foreach (BuildingBlock block in picker.BuildingBlocks)
        {
            //Checks whether its supposed to generate a button or not (e.g. if its locked) dont generate or when its unlocked do generate :)
            if (block.unlockState != BuildingBlock.UnlockState.Locked)
            {
                //Instantiate button
                GameObject newGalleryItemObj = Instantiate(buttonPrefab, buttonHolderParent.transform);
                newGalleryItemObj.name = "Button For " + block.previewImage.name;

                //Find Image
                Image childImage = null;

                // The last child Image named exactly "Image" wins. If none has that name, the
                // prefab sprite is kept.
                foreach (Image image in newGalleryItemObj.GetComponentsInChildren<Image>())
                {
                    if (image.gameObject.name == "Image")
                    {
                        childImage = image;
                    }
                }

                //Put Image in Image component
                if (childImage != null)
                {
                    // A new sprite covering the whole preview texture, with a centred pivot, is
                    // created on every update.
                    childImage.sprite = Sprite.Create(block.previewImage, new Rect(0.0f, 0.0f, block.previewImage.width, block.previewImage.height), new Vector2(0.5f, 0.5f));
                }

                //Add the BlockReference Script to the Reference so the Ui Manger knows what block it references. 
                BuildingBlockReference referenceScript = newGalleryItemObj.GetComponent<BuildingBlockReference>();

                if (referenceScript != null)
                {
                    referenceScript.referencedBlock = block;
                }
            }
        }

    }

    public void SetUnlockedStatus()
    {
        // Tints the first Image under each reference. Unlock states other than Locked and Unlocked
        // keep their current colour.
        foreach (BuildingBlockReference buttons in GetComponentsInChildren<BuildingBlockReference>().ToList())
        {
            switch (buttons.referencedBlock.unlockState)
            {
                case BuildingBlock.UnlockState.Locked:
                    buttons.GetComponentInChildren<Image>().color = lockedImageColor;
                    break;
                case BuildingBlock.UnlockState.Unlocked:
                    buttons.GetComponentInChildren<Image>().color = Color.white;
                    break;
            }

        }
    }
}
