// Stand-in for the render pipeline's Volume, VolumeProfile and VolumeComponent
// (UnityEngine.Rendering; the render pipeline is not on this machine): a volume blends a profile of
// post-processing overrides in by its weight. Nothing is drawn; the values are kept for the game and
// shown by Describe.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Rendering
{
    /// <summary>One post-processing override in a profile; inactive overrides are skipped.</summary>
    public class VolumeComponent : ScriptableObject
    {
        public bool active = true;
    }

    /// <summary>A set of overrides, at most one of each type.</summary>
    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        /// <summary>The override of exactly type T, when the profile has one.</summary>
        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            foreach (VolumeComponent c in components)
            {
                if (c.GetType() == typeof(T))
                {
                    component = (T)c;
                    return true;
                }
            }
            component = null;
            return false;
        }

        /// <summary>Adds a new override of type T (a profile holds one of each type).</summary>
        public T Add<T>() where T : VolumeComponent
        {
            T component = CreateInstance<T>();
            component.name = typeof(T).Name;
            components.Add(component);
            return component;
        }
    }

    /// <summary>A volume in the scene: its profile, blended in by weight (0..1).</summary>
    public class Volume : MonoBehaviour
    {
        [SerializeField] private VolumeProfile m_Profile;

        [Range(0f, 1f)]
        public float weight = 1f;

        /// <summary>The profile in use (the shared profile; no per-volume copy is made here).</summary>
        public VolumeProfile profile
        {
            get => m_Profile;
            set => m_Profile = value;
        }

        public override string Describe()
        {
            string profileName = m_Profile != null ? m_Profile.name : "none";
            return "profile=" + profileName + " weight=" + weight.ToString("0.###", CultureInfo.InvariantCulture);
        }
    }
}
