using UnityEngine;

/// <summary>
/// Set on a block's child, it replaces the bounds measured from the block's renderers.
/// </summary>
public class CustomIconBounds : MonoBehaviour
{
    [SerializeField] private Bounds customBounds;

    public Bounds CustomBounds
    {
        get { return customBounds; }
    }
}
