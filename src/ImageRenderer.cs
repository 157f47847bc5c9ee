/*
 * Holds capture settings (a save folder, an output resolution, a camera prefab and an extent limit
 * for a non-background pixel check) plus references to a block picker and block prefabs. It also
 * builds a labeled list of resolution choices in the form Odin's inspector dropdowns use.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[ExecuteInEditMode]
public class ImageRenderer : MonoBehaviour
{
    public string savePath = "Assets/CapturedImages/";
    [Tooltip("Resolution of the captured images.")]
    public int resolution = 512;

    [SerializeField] private Camera renderCameraPrefab;
    [SerializeField] private Vector2 maxExtents = new Vector2(1000, 1000); // Maximum size to perform non background pixel check
    private BuildingBlockPicker picker;
    private List<BuildingBlock> prefabs;
    private Camera captureCamera;
    private float desiredViewHeight = 5f;

    /// <summary>
    /// There are nine entries, each double the last from 16 to 4096, and each label is its own
    /// integer as text.
    /// </summary>
    private ValueDropdownList<int> ResolutionValues()
    {
        ValueDropdownList<int> valueDropdownList = new ValueDropdownList<int>();
        valueDropdownList.Add("16", 16);
        valueDropdownList.Add("32", 32);
        valueDropdownList.Add("64", 64);
        valueDropdownList.Add("128", 128);
        valueDropdownList.Add("256", 256);
        valueDropdownList.Add("512", 512);
        valueDropdownList.Add("1024", 1024);
        valueDropdownList.Add("2048", 2048);
        valueDropdownList.Add("4096", 4096);        

        return valueDropdownList;
    }
}
