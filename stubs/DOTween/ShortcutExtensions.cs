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
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Vector3 start = Vector3.zero;
            int halfWaves = (int)MathF.Round(vibrato * duration);
            return new Tweener(target, duration,
                () => start = target.localScale,
                progress => target.localScale = start + punch * PunchWave(progress, halfWaves, elasticity));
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

        /// <summary>
        /// Tweens the world rotation to the Euler angles endValue. mode is FastBeyond360 (the one
        /// src uses): the Euler angles themselves are interpolated, so 360 to 0 is a full turn.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return Vector3Tween(target, duration, () => target.rotation.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue);
        }

        /// <summary>Kills every root tween whose target is this component; see DOTween.Kill.</summary>
        public static int DOKill(this Component target)
        {
            return DOTween.KillTarget(target);
        }

        /// <summary>A float tweens as the x of a Vector3.</summary>
        internal static Tweener FloatTween(object _target, float _duration, Func<float> _getter, Action<float> _setter, float _endValue)
        {
            return Vector3Tween(_target, _duration, () => new Vector3(_getter(), 0f, 0f), v => _setter(v.x), new Vector3(_endValue, 0f, 0f));
        }

        /// <summary>
        /// Tweens a value from what _getter reads when the tween starts to _endValue (added to the
        /// start when the tween is relative). The lerp is exact at 0 and 1 and goes past both ends
        /// for overshooting eases.
        /// </summary>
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
                progress =>
                {
                    float s = 1f - progress;
                    _setter(new Vector3(start.x * s + end.x * progress, start.y * s + end.y * progress, start.z * s + end.z * progress));
                });
            return tweener;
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
