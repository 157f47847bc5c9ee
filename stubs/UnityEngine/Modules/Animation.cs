// Stand-in for UnityEngine's legacy Animation component (the engine is not on this machine): looping clips with a length, states whose time runs while playing; nothing is animated; written for this project, not the engine's source.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Loop = 2
    }

    /// <summary>
    /// A clip of a given length. The engine computes length from the clip's curves; there are no
    /// curves here, so the host sets it.
    /// </summary>
    public class AnimationClip : Object
    {
        public float length { get; set; }

        /// <summary>The game's clips all loop, and clips here always do.</summary>
        public WrapMode wrapMode
        {
            set { }
        }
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

        public float length
        {
            get { return m_Clip.length; }
        }

        public float time { get; set; }

        internal bool playing { get; set; }
    }

    /// <summary>
    /// Plays clips by name. Enumerating it gives its states. A playing state's time runs on scaled
    /// time each frame and wraps at the clip's end.
    /// </summary>
    public class Animation : Behaviour, IEnumerable
    {
        [NonSerialized] private List<AnimationState> m_States = new List<AnimationState>();

        /// <summary>Adds a clip under a name.</summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            m_States.Add(new AnimationState(clip, newName));
        }

        public AnimationState this[string name]
        {
            get { return m_States.Find(state => state.name == name); }
        }

        /// <summary>Plays the named state from its current time, stopping the others.</summary>
        public void Play(string animation)
        {
            foreach (AnimationState state in m_States)
            {
                state.playing = state.name == animation;
            }
        }

        public bool isPlaying
        {
            get { return m_States.Exists(state => state.playing); }
        }

        private void Update()
        {
            foreach (AnimationState state in m_States)
            {
                if (state.playing)
                {
                    state.time = (state.time + Time.deltaTime) % state.length;
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_States.GetEnumerator();
        }

        public override string Describe()
        {
            AnimationState playing = m_States.Find(state => state.playing);
            return playing == null ? "stopped" : "playing=" + playing.name;
        }
    }
}
