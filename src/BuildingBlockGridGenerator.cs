/*
 * Holds inspector references for a block button grid (picker, button prefab, parent and padding)
 * and defines no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;


[ExecuteInEditMode]
public class BuildingBlockGridGenerator : MonoBehaviour
{
    public BuildingBlockPicker picker;
    [SerializeField] private GameObject buttonPrefab;

    [SerializeField, Tooltip("Parent transform for the generated grid.")]
    private Transform gridParent;

    private float padding = 10f;
}
