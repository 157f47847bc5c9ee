// Stand-in for UnityEngine's AnimationCurve and Keyframe maths (the engine is not on this machine); written for this project, not the engine's source.
using System;

namespace UnityEngine
{
    // One key of a curve: a value at a time (tangents are kept but the stand-in interpolates linearly).
    [Serializable]
    public struct Keyframe
    {
        [SerializeField] private float m_Time;
        [SerializeField] private float m_Value;
        [SerializeField] private float m_InTangent;
        [SerializeField] private float m_OutTangent;

        public Keyframe(float time, float value)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = 0f;
            m_OutTangent = 0f;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = inTangent;
            m_OutTangent = outTangent;
        }

        public float time
        {
            get => m_Time;
            set => m_Time = value;
        }

        public float value
        {
            get => m_Value;
            set => m_Value = value;
        }

        public float inTangent
        {
            get => m_InTangent;
            set => m_InTangent = value;
        }

        public float outTangent
        {
            get => m_OutTangent;
            set => m_OutTangent = value;
        }
    }

    // A curve through keys sorted by time. Evaluate interpolates linearly between neighbouring keys and
    // holds the first / last key's value outside their range.
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Keys;

        public AnimationCurve()
        {
            m_Keys = new Keyframe[0];
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        // A copy of the keys; setting replaces them (sorted by time).
        public Keyframe[] keys
        {
            get => m_Keys == null ? new Keyframe[0] : (Keyframe[])m_Keys.Clone();
            set
            {
                Keyframe[] copy = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(copy, (a, b) => a.time.CompareTo(b.time));
                m_Keys = copy;
            }
        }

        public int length => m_Keys == null ? 0 : m_Keys.Length;

        public Keyframe this[int index] => m_Keys[index];

        // A straight line from (timeStart, valueStart) to (timeEnd, valueEnd).
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
            {
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            }
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(
                new Keyframe(timeStart, valueStart, 0f, slope),
                new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        // Adds a key keeping the keys sorted; returns its index.

        public float Evaluate(float time)
        {
            Keyframe[] k = m_Keys;
            if (k == null || k.Length == 0)
            {
                return 0f;
            }
            if (time <= k[0].time)
            {
                return k[0].value;
            }
            int last = k.Length - 1;
            if (time >= k[last].time)
            {
                return k[last].value;
            }
            for (int i = 0; i < last; i++)
            {
                Keyframe a = k[i];
                Keyframe b = k[i + 1];
                if (time <= b.time)
                {
                    float span = b.time - a.time;
                    if (span <= 0f)
                    {
                        return b.value;
                    }
                    return a.value + (b.value - a.value) * ((time - a.time) / span);
                }
            }
            return k[last].value;
        }
    }
}
