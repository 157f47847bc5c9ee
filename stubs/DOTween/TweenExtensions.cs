// Stand-in for DOTween's tween settings and control methods (DOTween is not on this machine):
// SetEase, SetDelay, SetLoops, SetRelative, SetTarget, SetUpdate, the callbacks, and Play, Complete,
// Kill, IsActive, IsPlaying. Settings return the tween itself so calls chain.
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>The ease with its default overshoot (Back) or amplitude and period (Elastic).</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return SetEase(t, ease, EaseCurves.DefaultOvershoot, 0f);
        }

        /// <summary>The ease with Back's overshoot (or Elastic's amplitude).</summary>
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            return SetEase(t, ease, overshoot, 0f);
        }

        /// <summary>
        /// The ease with Elastic's amplitude and period (amplitude is Back's overshoot; period 0
        /// is Elastic's default).
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            t.easeType = ease;
            t.easeOvershootOrAmplitude = amplitude;
            t.easePeriod = period;
            return t;
        }

        /// <summary>Seconds to wait before the tween starts (before OnStart).</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>How many loops to play (-1 for endless) and how each new loop starts.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>When relative, the end value is added to the start value.</summary>
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween
        {
            t.isRelative = isRelative;
            return t;
        }

        /// <summary>The object the tween belongs to, which DOTween.Kill and DOKill find it by.</summary>
        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        /// <summary>When independent, the tween runs on unscaled time (ignored on a nested tween).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        /// <summary>Called once, when the tween starts playing after its delay.</summary>
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        /// <summary>Called when the last loop ends, before the tween is killed.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>Called at the end of every loop.</summary>
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStepComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// Plays the tween. Tweens play by themselves from the frame after they are made and
        /// nothing pauses them here, so there is nothing to resume.
        /// </summary>
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }

        /// <summary>
        /// Jumps to the end of the last loop and fires OnComplete (not OnStart, OnStepComplete or
        /// sequence callbacks), then the tween is killed. No effect on a tween that loops endlessly.
        /// </summary>
        public static void Complete(this Tween t)
        {
            t.DoComplete();
        }

        /// <summary>Kills the tween, first jumping it to its end (see Complete) when complete is true.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            t.DoKill(complete);
        }

        /// <summary>False for null and once the tween was killed (finished tweens are killed).</summary>
        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        /// <summary>True while the tween is alive and not finished.</summary>
        public static bool IsPlaying(this Tween t)
        {
            return t.active && !t.isComplete;
        }
    }
}
