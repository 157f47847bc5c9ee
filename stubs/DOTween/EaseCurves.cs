// Stand-in for DOTween's easing functions (DOTween is not on this machine): the standard curves,
// written from their formulas, mapping a 0..1 time to an eased 0..1 progress.
using System;

namespace DG.Tweening.Core
{
    internal static class EaseCurves
    {
        internal const float DefaultOvershoot = 1.70158f;
        private const float HalfPi = (float)(Math.PI / 2.0);
        private const float Pi = (float)Math.PI;
        private const float TwoPi = (float)(Math.PI * 2.0);

        /// <summary>
        /// Eased progress at _time (0..1). _overshootOrAmplitude is Back's overshoot or Elastic's
        /// amplitude and _period Elastic's period (as a fraction of the duration); NaN means the
        /// curve's default.
        /// </summary>
        internal static float Evaluate(Ease _ease, float _time, float _overshootOrAmplitude, float _period)
        {
            float t = _time;
            float overshoot = float.IsNaN(_overshootOrAmplitude) ? DefaultOvershoot : _overshootOrAmplitude;
            float amplitude = float.IsNaN(_overshootOrAmplitude) ? 1f : _overshootOrAmplitude;
            float period = float.IsNaN(_period) ? 0f : _period;

            switch (_ease)
            {
                case Ease.Linear:
                    return t;

                case Ease.InSine:
                    return 1f - MathF.Cos(t * HalfPi);
                case Ease.OutSine:
                    return MathF.Sin(t * HalfPi);
                case Ease.InOutSine:
                    return -0.5f * (MathF.Cos(Pi * t) - 1f);

                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InOutQuad:
                    if (t < 0.5f)
                    {
                        return 2f * t * t;
                    }
                    return -2f * t * t + 4f * t - 1f;

                case Ease.InBack:
                    return t * t * ((overshoot + 1f) * t - overshoot);
                case Ease.OutBack:
                {
                    float u = t - 1f;
                    return u * u * ((overshoot + 1f) * u + overshoot) + 1f;
                }
                case Ease.InOutBack:
                {
                    float s = overshoot * 1.525f;
                    float u = t * 2f;
                    if (u < 1f)
                    {
                        return 0.5f * (u * u * ((s + 1f) * u - s));
                    }
                    u -= 2f;
                    return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
                }

                case Ease.InElastic:
                    return InElastic(t, amplitude, period);
                case Ease.OutElastic:
                    return OutElastic(t, amplitude, period);
                case Ease.InOutElastic:
                    return InOutElastic(t, amplitude, period);

                default:
                    // Unset is resolved by the tween before it gets here; anything else eases as OutQuad.
                    return -t * (t - 2f);
            }
        }

        // Phase shift so that the wave starts at 0: with an amplitude below 1 the amplitude is 1 and
        // the wave starts a quarter period in.
        private static float ElasticShift(ref float _amplitude, float _period)
        {
            if (_amplitude < 1f)
            {
                _amplitude = 1f;
                return _period / 4f;
            }
            return _period / TwoPi * MathF.Asin(1f / _amplitude);
        }

        private static float OutElastic(float _t, float _amplitude, float _period)
        {
            if (_t <= 0f)
            {
                return 0f;
            }
            if (_t >= 1f)
            {
                return 1f;
            }
            float period = _period > 0f ? _period : 0.3f;
            float amplitude = _amplitude;
            float shift = ElasticShift(ref amplitude, period);
            return amplitude * MathF.Pow(2f, -10f * _t) * MathF.Sin((_t - shift) * TwoPi / period) + 1f;
        }

        private static float InElastic(float _t, float _amplitude, float _period)
        {
            if (_t <= 0f)
            {
                return 0f;
            }
            if (_t >= 1f)
            {
                return 1f;
            }
            float period = _period > 0f ? _period : 0.3f;
            float amplitude = _amplitude;
            float shift = ElasticShift(ref amplitude, period);
            float u = _t - 1f;
            return -(amplitude * MathF.Pow(2f, 10f * u) * MathF.Sin((u - shift) * TwoPi / period));
        }

        private static float InOutElastic(float _t, float _amplitude, float _period)
        {
            if (_t <= 0f)
            {
                return 0f;
            }
            if (_t >= 1f)
            {
                return 1f;
            }
            float period = _period > 0f ? _period : 0.45f;
            float amplitude = _amplitude;
            float shift = ElasticShift(ref amplitude, period);
            float u = _t * 2f - 1f;
            if (u < 0f)
            {
                return -0.5f * (amplitude * MathF.Pow(2f, 10f * u) * MathF.Sin((u - shift) * TwoPi / period));
            }
            return amplitude * MathF.Pow(2f, -10f * u) * MathF.Sin((u - shift) * TwoPi / period) * 0.5f + 1f;
        }
    }
}
