// Stand-in for DOTween's shortcut methods (DOTween is not on this machine): the DO... tweens that
// src starts on transforms, rect transforms, audio sources, images and texts, and DOKill. Each
// returns a Tweener whose target is the component; start values are read when the tween starts.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Tweens localScale to endValue.</summary>
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector3Tween(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        /// <summary>Tweens localScale to endValue on every axis.</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// Punches localScale towards start + punch and lets it swing back and forth around the start
        /// with a shrinking reach, ending exactly at the start. vibrato is the number of swings per
        /// second; elasticity (0..1) is how far a swing goes past the start on the other side.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 start = Vector3.zero;
            int halfWaves = Math.Max(1, (int)MathF.Round(vibrato * duration));
            float backReach = Math.Clamp(elasticity, 0f, 1f);
            return new Tweener(target, duration,
                () => start = target.localScale,
                (progress, increments) => target.localScale = start + punch * PunchWave(progress, halfWaves, backReach));
        }

        /// <summary>Tweens the world position to endValue.</summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector3Tween(target, duration, () => target.position, v => target.position = v, endValue);
        }

        /// <summary>Tweens localPosition to endValue.</summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector3Tween(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        /// <summary>Tweens the world rotation to the Euler angles endValue, the way mode says.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion startRotation = Quaternion.identity;
            Quaternion endRotation = Quaternion.identity;
            Vector3 startEuler = Vector3.zero;
            Vector3 endEuler = Vector3.zero;
            Tweener tweener = null;
            tweener = new Tweener(target, duration,
                () =>
                {
                    startRotation = target.rotation;
                    startEuler = startRotation.eulerAngles;
                    endEuler = tweener.isRelative ? startEuler + endValue : endValue;
                    endRotation = Quaternion.Euler(endEuler);
                },
                (progress, increments) =>
                {
                    switch (mode)
                    {
                        case RotateMode.FastBeyond360:
                        {
                            Vector3 change = endEuler - startEuler;
                            target.rotation = Quaternion.Euler(Lerp(startEuler + change * increments, endEuler + change * increments, progress));
                            break;
                        }
                        case RotateMode.WorldAxisAdd:
                            target.rotation = Quaternion.Euler(endValue * (progress + increments)) * startRotation;
                            break;
                        case RotateMode.LocalAxisAdd:
                            target.rotation = startRotation * Quaternion.Euler(endValue * (progress + increments));
                            break;
                        default:
                            target.rotation = Slerp(startRotation, endRotation, progress);
                            break;
                    }
                });
            return tweener;
        }

        /// <summary>Kills every tween whose target is this component; see DOTween.Kill.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return target is null ? 0 : DOTween.KillTarget(target, complete);
        }

        internal static Tweener FloatTween(object _target, float _duration, Func<float> _getter, Action<float> _setter, float _endValue)
        {
            float start = 0f;
            float end = 0f;
            Tweener tweener = null;
            tweener = new Tweener(_target, _duration,
                () =>
                {
                    start = _getter();
                    end = tweener.isRelative ? start + _endValue : _endValue;
                },
                (progress, increments) =>
                {
                    float change = (end - start) * increments;
                    _setter((start + change) * (1f - progress) + (end + change) * progress);
                });
            return tweener;
        }

        internal static Tweener Vector3Tween(object _target, float _duration, Func<Vector3> _getter, Action<Vector3> _setter, Vector3 _endValue)
        {
            Vector3 start = Vector3.zero;
            Vector3 end = Vector3.zero;
            Tweener tweener = null;
            tweener = new Tweener(_target, _duration,
                () =>
                {
                    start = _getter();
                    end = tweener.isRelative ? start + _endValue : _endValue;
                },
                (progress, increments) =>
                {
                    Vector3 change = (end - start) * increments;
                    _setter(Lerp(start + change, end + change, progress));
                });
            return tweener;
        }

        // Exact at 0 and 1, and goes past both ends for overshooting eases.
        private static Vector3 Lerp(Vector3 _from, Vector3 _to, float _t)
        {
            float s = 1f - _t;
            return new Vector3(_from.x * s + _to.x * _t, _from.y * s + _to.y * _t, _from.z * s + _to.z * _t);
        }

        // Offset of a punch at _progress: half sine waves under a straight fade to zero; the waves on
        // the far side of the start are scaled by _backReach.
        private static float PunchWave(float _progress, int _halfWaves, float _backReach)
        {
            if (_progress <= 0f || _progress >= 1f)
            {
                return 0f;
            }
            float wave = MathF.Sin(_progress * _halfWaves * MathF.PI);
            float value = wave * (1f - _progress);
            return wave < 0f ? value * _backReach : value;
        }

        // Spherical interpolation along the shorter arc; _t outside 0..1 carries on along the arc.
        private static Quaternion Slerp(Quaternion _from, Quaternion _to, float _t)
        {
            float dot = _from.x * _to.x + _from.y * _to.y + _from.z * _to.z + _from.w * _to.w;
            float sign = 1f;
            if (dot < 0f)
            {
                dot = -dot;
                sign = -1f;
            }
            float weightFrom;
            float weightTo;
            if (dot > 0.9995f)
            {
                weightFrom = 1f - _t;
                weightTo = _t;
            }
            else
            {
                float angle = MathF.Acos(dot);
                float sinAngle = MathF.Sin(angle);
                weightFrom = MathF.Sin((1f - _t) * angle) / sinAngle;
                weightTo = MathF.Sin(_t * angle) / sinAngle;
            }
            weightTo *= sign;
            float x = _from.x * weightFrom + _to.x * weightTo;
            float y = _from.y * weightFrom + _to.y * weightTo;
            float z = _from.z * weightFrom + _to.z * weightTo;
            float w = _from.w * weightFrom + _to.w * weightTo;
            float length = MathF.Sqrt(x * x + y * y + z * z + w * w);
            return length > 0f ? new Quaternion(x / length, y / length, z / length, w / length) : _to;
        }
    }

    /// <summary>Shortcuts for the UI, audio and TextMeshPro modules.</summary>
    public static class ModuleShortcutExtensions
    {
        /// <summary>Tweens anchoredPosition.x to endValue.</summary>
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return ShortcutExtensions.FloatTween(target, duration,
                () => target.anchoredPosition.x,
                v => target.anchoredPosition = new Vector2(v, target.anchoredPosition.y),
                endValue);
        }

        /// <summary>Tweens anchoredPosition.y to endValue.</summary>
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return ShortcutExtensions.FloatTween(target, duration,
                () => target.anchoredPosition.y,
                v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v),
                endValue);
        }

        /// <summary>Tweens the volume to endValue.</summary>
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return ShortcutExtensions.FloatTween(target, duration, () => target.volume, v => target.volume = v, endValue);
        }

        /// <summary>Tweens the colour's alpha to endValue (an Image's or a text's).</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.FloatTween(target, duration,
                () => target.color.a,
                v =>
                {
                    Color color = target.color;
                    color.a = v;
                    target.color = color;
                },
                endValue);
        }
    }
}
