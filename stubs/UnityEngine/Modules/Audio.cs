// Stand-in for UnityEngine's audio (the engine is not on this machine): silent clips with a length, sources that print "audio: <clip name>" for each clip started (the speaker's stand-in), and a mixer that keeps its values; written for this project, not the engine's source.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>A silent clip: a name and a length.</summary>
    public class AudioClip : Object
    {
        private float m_Length;

        private AudioClip()
        {
        }

        /// <summary>Makes a clip of lengthSamples samples per channel at frequency Hz (all silence here).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Length = lengthSamples / (float)frequency;
            return clip;
        }

        /// <summary>Length in seconds.</summary>
        public float length
        {
            get { return m_Length; }
        }
    }

    /// <summary>
    /// Plays clips. Each clip started (Play, PlayOneShot, play on awake) prints one line
    /// "audio: &lt;clip name&gt;". isPlaying is true from Play until the clip's length has passed
    /// (a looping source keeps playing); PlayOneShot does not change it. Audio runs on real time,
    /// so time scale does not slow it. Disabling the source stops it; enabling it plays its clip
    /// again when playOnAwake is set.
    /// </summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_PlayOnAwake = true;
        [NonSerialized] private bool m_Playing;
        [NonSerialized] private float m_StartTime;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        /// <summary>0..1.</summary>
        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Math.Min(1f, Math.Max(0f, value)); }
        }

        /// <summary>Kept; nothing sounds here, so it changes nothing.</summary>
        public float pitch
        {
            set { m_Pitch = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public bool isPlaying
        {
            get { return m_Playing && (m_Loop || Time.unscaledTime - m_StartTime < m_Clip.length); }
        }

        public void Play()
        {
            if (Sound(m_Clip))
            {
                m_Playing = true;
                m_StartTime = Time.unscaledTime;
            }
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Sound(clip);
        }

        /// <summary>Prints the clip started; false (with the engine's warning) when the source is disabled.</summary>
        private bool Sound(AudioClip clip)
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return false;
            }
            Engine.Print("audio: " + clip.name);
            return true;
        }

        private void OnEnable()
        {
            if (m_PlayOnAwake && m_Clip != null)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            m_Playing = false;
        }

        public override string Describe()
        {
            string line = "clip=" + (m_Clip != null ? m_Clip.name : "None") + " volume=" + m_Volume.ToString("0.###", CultureInfo.InvariantCulture);
            if (m_Loop)
            {
                line += " loop";
            }
            if (isPlaying)
            {
                line += " playing";
            }
            return line;
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>A mixer asset: exposed parameters (in dB for volumes) kept by name.</summary>
    public class AudioMixer : ScriptableObject
    {
        [NonSerialized] private Dictionary<string, float> m_Values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            m_Values[name] = value;
            return true;
        }

        /// <summary>False (and 0) for a parameter never set.</summary>
        public bool GetFloat(string name, out float value)
        {
            return m_Values.TryGetValue(name, out value);
        }
    }
}
