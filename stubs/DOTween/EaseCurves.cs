// Stand-in for DOTween's easing functions (DOTween is not on this machine): the standard curves,
// written from their formulas, mapping a 0..1 time to an eased 0..1 progress.
using System;

namespace DG.Tweening.Core
{
    internal static class EaseCurves
    {
        /// <summary>Back's overshoot (and Elastic's amplitude) unless SetEase gives one.</summary>
        internal const float DefaultOvershoot = 1.70158f;
        private const double TwoPi = Math.PI * 2.0;

        /// <summary>
        /// Eased progress at _time (0..1). _overshootOrAmplitude is Back's overshoot or Elastic's
        /// amplitude and _period Elastic's period (as a fraction of the duration; 0 means 0.3).
        /// The tween resolves Unset before it gets here.
        /// </summary>
        internal static double Evaluate(Ease _ease, double _time, double _overshootOrAmplitude, double _period)
        {
            double t = _time;
            double overshoot = _overshootOrAmplitude;
            switch (_ease)
            {
                case Ease.Linear:
                    return t;

                case Ease.InSine:
                    return 1.0 - Math.Cos(t * Math.PI / 2.0);

                case Ease.InQuad:
                    return t * t;
                case Ease.InOutQuad:
                    if (t < 0.5)
                    {
                        return 2.0 * t * t;
                    }
                    return -2.0 * t * t + 4.0 * t - 1.0;

                case Ease.InBack:
                    return t * t * ((overshoot + 1.0) * t - overshoot);
                case Ease.OutBack:
                {
                    double u = t - 1.0;
                    return u * u * ((overshoot + 1.0) * u + overshoot) + 1.0;
                }

                case Ease.OutElastic:
                    return OutElastic(t, _overshootOrAmplitude, _period);

                case Ease.OutQuad:
                default:
                    // OutQuad, as DOTween eases anything it has no curve for.
                    return -t * (t - 2.0);
            }
        }

        private static double OutElastic(double _t, double _amplitude, double _period)
        {
            if (_t <= 0.0)
            {
                return 0.0;
            }
            if (_t >= 1.0)
            {
                return 1.0;
            }
            double period = _period > 0.0 ? _period : 0.3;
            double amplitude = _amplitude;
            // Phase shift so that the wave starts at 0: with an amplitude below 1 the amplitude is
            // 1 and the wave starts a quarter period in.
            double shift;
            if (amplitude < 1.0)
            {
                amplitude = 1.0;
                shift = period / 4.0;
            }
            else
            {
                shift = period / TwoPi * Math.Asin(1.0 / amplitude);
            }
            return amplitude * Math.Pow(2.0, -10.0 * _t) * Math.Sin((_t - shift) * TwoPi / period) + 1.0;
        }
    }
}
