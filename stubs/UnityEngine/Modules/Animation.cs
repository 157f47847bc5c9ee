// Stand-in for UnityEngine's legacy Animation component (the engine is not on this machine): clips with a length, states whose time runs while playing; nothing is animated; written for this project, not the engine's source.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    /// <summary>
    /// A clip of a given length. The engine computes length from the clip's curves; there are no
    /// curves here, so the host sets it.
    /// </summary>
    public class AnimationClip : Object
    {
        private float m_Length;

        public float length
        {
            get { return m_Length; }
            set { m_Length = Math.Max(0f, value); }
        }

        public WrapMode wrapMode { get; set; }
    }

    /// <summary>One clip's playback in an Animation: its name, length and current time.</summary>
    public class AnimationState
    {
        private readonly AnimationClip m_Clip;
        private readonly string m_Name;

        internal AnimationState(AnimationClip clip, string name)
        {
            m_Clip = clip;
            m_Name = name;
        }

        public string name
        {
            get { return m_Name; }
        }

        public AnimationClip clip
        {
            get { return m_Clip; }
        }

        public float length
        {
            get { return m_Clip != null ? m_Clip.length : 0f; }
        }

        public float time { get; set; }

        internal bool playing { get; set; }
    }

    /// <summary>
    /// Plays clips by name. Enumerating it gives its states. A playing state's time runs on scaled
    /// time each frame; a looping clip wraps, any other stops at its end and rewinds.
    /// </summary>
    public class Animation : Behaviour, IEnumerable
    {
        [SerializeField] private AnimationClip[] m_Clips = new AnimationClip[0];
        [SerializeField] private string[] m_ClipNames = new string[0];
        [NonSerialized] private List<AnimationState> m_States;

        private List<AnimationState> States
        {
            get
            {
                if (m_States == null)
                {
                    m_States = new List<AnimationState>();
                    int count = Math.Min(m_Clips == null ? 0 : m_Clips.Length, m_ClipNames == null ? 0 : m_ClipNames.Length);
                    for (int i = 0; i < count; i++)
                    {
                        m_States.Add(new AnimationState(m_Clips[i], m_ClipNames[i]));
                    }
                }
                return m_States;
            }
        }

        /// <summary>Adds a clip under a name (replacing a state of the same name).</summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            List<AnimationState> states = States;
            List<AnimationClip> clips = new List<AnimationClip>(m_Clips ?? new AnimationClip[0]);
            List<string> names = new List<string>(m_ClipNames ?? new string[0]);
            int index = names.IndexOf(newName);
            if (index >= 0 && index < clips.Count)
            {
                clips[index] = clip;
                states[index] = new AnimationState(clip, newName);
            }
            else
            {
                clips.Add(clip);
                names.Add(newName);
                states.Add(new AnimationState(clip, newName));
            }
            m_Clips = clips.ToArray();
            m_ClipNames = names.ToArray();
        }

        public AnimationState this[string name]
        {
            get { return States.Find(state => state.name == name); }
        }

        /// <summary>Plays the named state from its current time, stopping the others.</summary>
        public bool Play(string animation)
        {
            AnimationState target = this[animation];
            if (target == null)
            {
                Debug.LogWarning("The AnimationState '" + animation + "' could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState state in States)
            {
                state.playing = state == target;
            }
            return true;
        }

        public bool isPlaying
        {
            get { return States.Exists(state => state.playing); }
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.playing;
        }

        private void Update()
        {
            foreach (AnimationState state in States)
            {
                if (!state.playing)
                {
                    continue;
                }
                state.time += Time.deltaTime;
                float length = state.length;
                if (state.time < length)
                {
                    continue;
                }
                WrapMode mode = state.clip != null ? state.clip.wrapMode : WrapMode.Default;
                if (mode == WrapMode.Loop && length > 0f)
                {
                    state.time %= length;
                }
                else if (mode == WrapMode.ClampForever)
                {
                    state.time = length;
                }
                else
                {
                    state.playing = false;
                    state.time = 0f;
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(States).GetEnumerator();
        }

        public override string Describe()
        {
            AnimationState playing = States.Find(state => state.playing);
            return playing == null ? "stopped" : "playing=" + playing.name;
        }
    }
}
