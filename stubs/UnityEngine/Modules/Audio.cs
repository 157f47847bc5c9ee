// Stand-in for UnityEngine's audio (the engine is not on this machine): silent clips with a length, sources that print "audio: <clip name>" for each clip started (the speaker's stand-in), and a mixer that keeps its values; written for this project, not the engine's source.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>A silent clip: a name and a length.</summary>
    public class AudioClip : Object
    {
        private int m_Samples;
        private int m_Channels;
        private int m_Frequency;

        private AudioClip()
        {
        }

        /// <summary>Makes a clip of lengthSamples samples per channel at frequency Hz (all silence here).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples < 0)
            {
                throw new ArgumentException("Length of created clip must be larger than 0");
            }
            if (channels <= 0)
            {
                throw new ArgumentException("Number of channels in created clip must be greater than 0");
            }
            if (frequency <= 0)
            {
                throw new ArgumentException("Frequency in created clip must be greater than 0");
            }
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Samples = lengthSamples;
            clip.m_Channels = channels;
            clip.m_Frequency = frequency;
            return clip;
        }

        /// <summary>Length in seconds.</summary>
        public float length
        {
            get { return m_Frequency == 0 ? 0f : m_Samples / (float)m_Frequency; }
        }

        public int samples
        {
            get { return m_Samples; }
        }

        public int channels
        {
            get { return m_Channels; }
        }

        public int frequency
        {
            get { return m_Frequency; }
        }
    }

    /// <summary>
    /// Plays clips. Each clip started (Play, PlayOneShot, play on awake) prints one line
    /// "audio: &lt;clip name&gt;". isPlaying is true from Play until the clip's length has passed
    /// (at the source's pitch; a looping source plays until stopped); PlayOneShot does not change
    /// it. Audio runs on real time, so time scale does not slow it. Disabling the source stops it;
    /// enabling it plays its clip again when playOnAwake is set.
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

        /// <summary>-3..3.</summary>
        public float pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = Math.Min(3f, Math.Max(-3f, value)); }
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
            get
            {
                if (!m_Playing || m_Clip == null)
                {
                    return false;
                }
                if (m_Loop)
                {
                    return true;
                }
                float speed = Math.Abs(m_Pitch);
                if (speed == 0f)
                {
                    return true;
                }
                return (Time.unscaledTime - m_StartTime) * speed < m_Clip.length;
            }
        }

        public void Play()
        {
            if (m_Clip == null)
            {
                return;
            }
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            m_Playing = true;
            m_StartTime = Time.unscaledTime;
            Engine.Print("audio: " + m_Clip.name);
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            Engine.Print("audio: " + clip.name);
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

        private Dictionary<string, float> Values
        {
            get
            {
                if (m_Values == null)
                {
                    m_Values = new Dictionary<string, float>();
                }
                return m_Values;
            }
        }

        public bool SetFloat(string name, float value)
        {
            Values[name] = value;
            return true;
        }

        /// <summary>False (and 0) for a parameter never set.</summary>
        public bool GetFloat(string name, out float value)
        {
            return Values.TryGetValue(name, out value);
        }
    }
}
