// Stand-in for DOTween's tween settings and control methods (DOTween is not on this machine):
// SetEase, SetDelay, SetLoops, SetRelative, SetUpdate, the callbacks, and Play, Complete, Kill,
// IsActive, IsPlaying. Settings return the tween itself so calls chain.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>The ease with its default overshoot, amplitude and period.</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active)
            {
                t.easeType = ease;
                t.easeOvershootOrAmplitude = float.NaN;
                t.easePeriod = float.NaN;
            }
            return t;
        }

        /// <summary>The ease with Back's overshoot (or Elastic's amplitude).</summary>
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (t != null && t.active)
            {
                t.easeType = ease;
                t.easeOvershootOrAmplitude = overshoot;
                t.easePeriod = float.NaN;
            }
            return t;
        }

        /// <summary>The ease with Elastic's amplitude and period (amplitude is Back's overshoot).</summary>
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (t != null && t.active)
            {
                t.easeType = ease;
                t.easeOvershootOrAmplitude = amplitude;
                t.easePeriod = period;
            }
            return t;
        }

        /// <summary>Seconds to wait before the tween starts (before OnStart).</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.active)
            {
                t.delay = Math.Max(0f, delay);
            }
            return t;
        }

        /// <summary>How many loops to play (-1 for endless) and how each new loop starts.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t != null && t.active)
            {
                t.loops = loops < 0 ? -1 : Math.Max(1, loops);
                t.loopType = loopType;
            }
            return t;
        }

        /// <summary>When relative, the end value is added to the start value.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t != null && t.active)
            {
                t.isRelative = isRelative;
            }
            return t;
        }

        /// <summary>When independent, the tween runs on unscaled time.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null && t.active)
            {
                t.isIndependentUpdate = isIndependentUpdate;
            }
            return t;
        }

        /// <summary>Called once, when the tween starts playing after its delay.</summary>
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onStart = action;
            }
            return t;
        }

        /// <summary>Called when the last loop ends, before the tween is killed.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onComplete = action;
            }
            return t;
        }

        /// <summary>Called at the end of every loop.</summary>
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onStepComplete = action;
            }
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Plays the tween (tweens play by themselves from the frame after they are made).</summary>
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.parent == null && !t.isComplete)
            {
                t.isPlaying = true;
            }
            return t;
        }

        /// <summary>Jumps to the end (see Complete(bool)) without firing sequence callbacks.</summary>
        public static void Complete(this Tween t)
        {
            Complete(t, false);
        }

        /// <summary>
        /// Jumps to the end of the last loop and fires OnStepComplete and OnComplete, then the tween
        /// is killed. An endless tween jumps to the end of its current loop, fires OnStepComplete and
        /// goes on from the next loop. With withCallbacks a sequence also fires the callbacks it skips.
        /// </summary>
        public static void Complete(this Tween t, bool withCallbacks)
        {
            if (t != null)
            {
                t.DoComplete(withCallbacks);
            }
        }

        /// <summary>Kills the tween, first jumping it to its end when complete is true.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
            {
                t.DoKill(complete);
            }
        }

        /// <summary>False once the tween was killed (finished tweens are killed).</summary>
        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        /// <summary>True while the tween is alive, playing and not finished.</summary>
        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.isPlaying && !t.isComplete;
        }
    }
}
