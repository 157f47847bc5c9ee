/*
 * Holds a reference to one BuildingBlock, assigned in the inspector.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.Events;

public class BuildingBlockReference : MonoBehaviour
{
    public BuildingBlock referencedBlock;
}
