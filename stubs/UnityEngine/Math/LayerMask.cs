// Stand-in for UnityEngine's LayerMask (the engine is not on this machine); written for this project, not the engine's source.
using System;

namespace UnityEngine
{
    // A bit mask of layers: bit n set means layer n is included.
    [Serializable]
    public struct LayerMask
    {
        [SerializeField] private int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }
    }
}
