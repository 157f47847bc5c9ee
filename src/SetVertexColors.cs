using UnityEngine;
using UnityEngine.Rendering.Universal;

/// <summary>
/// Sets one colour channel of every child mesh's vertex colours to targetvalue at Start, leaving
/// the other channels as they are.
/// </summary>
public class SetVertexColors : MonoBehaviour
{
    [SerializeField]
    private ChannelTarget channelTarget = ChannelTarget.green;

    [SerializeField]
    private float targetvalue;

    private enum ChannelTarget
    {
        red,
        green,
        blue
    }

    // Start is called before the first frame update
    private void Start()
    {
        //Fetch all the mesh filters on the children of this gameobject
        MeshFilter[] meshFilters = this.GetComponentsInChildren<MeshFilter>();
        //Loop over the mesh filters
        foreach (MeshFilter meshFilter in meshFilters)
        {
            //Fetch the mesh off the mesh filter
            Mesh mesh = meshFilter.mesh;
            if (mesh != null)
            {
                //Fetch the vertex colors off the mesh
                Color[] vertexColors = mesh.colors;

                //IMPORTANT: check whether the mesh has vertex colors.  If the colors array is empty, then the mesh doesn't contain them
                //and you shouldn't attempt to manipulate them as you will get an array out of bounds exception
                if (vertexColors.Length != 0)
                {

                    //Loop over the colors in the array and apply your edits to the required channel
                    for (int i = 0; i < vertexColors.Length; i++)
                    {

                        switch (channelTarget)
                        {

                            case ChannelTarget.red:
                                vertexColors[i].r = targetvalue;
                                break;
                            case ChannelTarget.green:
                                vertexColors[i].g = targetvalue;
                                break;
                            case ChannelTarget.blue:
                                vertexColors[i].b = targetvalue;
                                break;

                        }

                    }

                }

                //Return the edited colors array to the vertexColors property of the mesh
                mesh.colors = vertexColors;

            }

        }
        
    }
}
