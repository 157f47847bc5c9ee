/*
 * Maps original materials to replacement materials and repaints an object by swapping them on
 * every MeshRenderer beneath it. Paint works on a copy of each renderer's shared materials,
 * replaces only the slots that have a mapping, and writes the array back only when a slot changed.
 * Because shared materials are swapped, every renderer painted with the same brush shares the same
 * replacement instances.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PaintBrush", menuName = "ScriptableObjects/PaintBrush", order = 1)]
public class PaintBrush : ScriptableObject
{
    [SerializeField]
    string brushName = "Brush";

    [SerializeField]
    private string folderPath = null;

    [SerializeField]
    private Color color = Color.white;

    public List<MaterialReplacement> materialReplacements = new List<MaterialReplacement>();

    [System.Serializable]
    public class MaterialReplacement
    {
        public Material originalMaterial;
        public Material replacementMaterial;
    }

    /// <summary>
    /// Tints each complete pair's replacement by multiplying the original's _BaseColor by the brush
    /// color, component by component; for example, (1, 0.5, 0.5) times (0.5, 1, 1) gives (0.5, 0.5,
    /// 0.5).
    /// </summary>
    private void OnColorChange()
    {
        foreach (MaterialReplacement replacement in materialReplacements)
        {
            if (replacement.originalMaterial && replacement.replacementMaterial)
            {
                replacement.replacementMaterial.SetColor("_BaseColor", replacement.originalMaterial.GetColor("_BaseColor") * color);
            }
        }
    }
    /// <summary>
    /// Returns the first pair whose original matches, or null when the material has no mapping,
    /// which leaves that slot untouched.
    /// </summary>
    public Material GetReplacement(Material original)
    {
        foreach (MaterialReplacement replacement in materialReplacements)
        {
            if (replacement.originalMaterial == original)
            {
                return replacement.replacementMaterial;
            }
        }
        return null;
    }
    public void Paint(GameObject obj)
    {
        MeshRenderer[] meshRenderers = obj.GetComponentsInChildren<MeshRenderer>();

        foreach (MeshRenderer meshRenderer in meshRenderers)
        {
            Material[] materials = meshRenderer.sharedMaterials;
            bool changed = false;

            for (int i = 0; i < materials.Length; i++)
            {
                Material replacement = GetReplacement(materials[i]);
                if (replacement != null)
                {
                    materials[i] = replacement;
                    changed = true;
                }
            }
            // Renderers with no mapped material are left as they are.
            if (changed)
            {
                meshRenderer.sharedMaterials = materials;
            }
        }
    }
}
