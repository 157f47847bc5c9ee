using UnityEngine;

public class Maskable : MonoBehaviour
{
	void Awake()
	{
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();

		foreach (var meshFilter in meshFilters)
		{
			// Accessing .mesh gives each object its own mesh copy, so shared assets stay
			// untouched.
			Mesh mesh = meshFilter.mesh;
			Color[] colors = mesh.colors;

			// Ensure the mesh has color attributes
			if (colors.Length == 0)
			{
				// Meshes without colours get one per vertex, since the array assigned back must
				// match the vertex count.
				colors = new Color[mesh.vertexCount];
				for (int i = 0; i < colors.Length; i++)
				{
					colors[i] = new Color(0, 0, 0, 0);  // Default to black with no influence
				}
			}

			// Set the alpha of the mask color to 0
			for (int i = 0; i < colors.Length; i++)
			{
				Color color = colors[i];
				color.a = 0;  // Set the alpha channel to 0
				colors[i] = color;
			}

			// Apply the modified colors back to the mesh
			mesh.colors = colors;
		}
	}
}
