// Stand-in for the Universal Render Pipeline's DepthOfField, ScriptableRendererFeature,
// ScriptableRendererData and UniversalRendererData (UnityEngine.Rendering.Universal; the pipeline is
// not on this machine): the settings the game switches are kept; nothing renders.
using System.Collections.Generic;

namespace UnityEngine.Rendering.Universal
{
    /// <summary>The depth-of-field override.</summary>
    public class DepthOfField : VolumeComponent
    {
    }

    /// <summary>An extra pass added to the renderer; it runs only while active.</summary>
    public abstract class ScriptableRendererFeature : ScriptableObject
    {
        [SerializeField] private bool m_Active = true;

        public bool isActive => m_Active;

        public void SetActive(bool active)
        {
            m_Active = active;
        }
    }

    /// <summary>A renderer's settings: its features.</summary>
    public abstract class ScriptableRendererData : ScriptableObject
    {
        [SerializeField] private List<ScriptableRendererFeature> m_RendererFeatures = new List<ScriptableRendererFeature>();

        public List<ScriptableRendererFeature> rendererFeatures => m_RendererFeatures;
    }

    /// <summary>The universal renderer's settings: features and the layers drawn as opaque.</summary>
    public class UniversalRendererData : ScriptableRendererData
    {
        [SerializeField] private LayerMask m_OpaqueLayerMask = -1;

        public LayerMask opaqueLayerMask
        {
            get => m_OpaqueLayerMask;
            set => m_OpaqueLayerMask = value;
        }
    }
}
