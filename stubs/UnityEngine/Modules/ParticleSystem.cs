// Stand-in for UnityEngine's ParticleSystem (the engine is not on this machine): keeps the start colour and emission rate that the module structs write; no particles are simulated; written for this project, not the engine's source.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] private MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);
        [SerializeField] private MinMaxCurve m_RateOverTime = new MinMaxCurve(10f);

        /// <summary>The main module. It is a view of this system: writes through it reach the system.</summary>
        public MainModule main
        {
            get { return new MainModule(this); }
        }

        /// <summary>The emission module, a view of this system like main.</summary>
        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public override string Describe()
        {
            return "startColor=" + m_StartColor.color + " rate=" + m_RateOverTime.constant.ToString("0.###", CultureInfo.InvariantCulture);
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public MinMaxGradient startColor
            {
                get { return m_System.m_StartColor; }
                set { m_System.m_StartColor = value; }
            }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system)
            {
                m_System = system;
            }

            public MinMaxCurve rateOverTime
            {
                get { return m_System.m_RateOverTime; }
                set { m_System.m_RateOverTime = value; }
            }
        }

        /// <summary>A colour value of a module (the constant-colour form).</summary>
        [Serializable]
        public struct MinMaxGradient
        {
            [SerializeField] private Color m_Color;

            public MinMaxGradient(Color color)
            {
                m_Color = color;
            }

            public Color color
            {
                get { return m_Color; }
            }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }

        /// <summary>A number value of a module (the constant form).</summary>
        [Serializable]
        public struct MinMaxCurve
        {
            [SerializeField] private float m_Constant;

            public MinMaxCurve(float constant)
            {
                m_Constant = constant;
            }

            public float constant
            {
                get { return m_Constant; }
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }
    }
}
