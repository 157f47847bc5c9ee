// Stand-in for UnityEngine's AnimationCurve and Keyframe maths (the engine is not on this machine); written for this project, not the engine's source.
using System;

namespace UnityEngine
{
    // One key of a curve: a value at a time.
    [Serializable]
    public struct Keyframe
    {
        [SerializeField] private float m_Time;
        [SerializeField] private float m_Value;

        public Keyframe(float time, float value)
        {
            m_Time = time;
            m_Value = value;
        }

        public float time => m_Time;

        public float value => m_Value;
    }

    // A curve through keys sorted by time. Evaluate interpolates linearly between neighbouring keys and
    // holds the first / last key's value outside their range.
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Keys;

        private AnimationCurve(params Keyframe[] keys)
        {
            m_Keys = keys;
        }

        // A straight line from (timeStart, valueStart) to (timeEnd, valueEnd).
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public float Evaluate(float time)
        {
            Keyframe[] k = m_Keys;
            if (time <= k[0].time)
            {
                return k[0].value;
            }
            int last = k.Length - 1;
            if (time >= k[last].time)
            {
                return k[last].value;
            }
            int i = 1;
            while (time > k[i].time)
            {
                i++;
            }
            Keyframe a = k[i - 1];
            Keyframe b = k[i];
            return a.value + (b.value - a.value) * ((time - a.time) / (b.time - a.time));
        }
    }
}
