// Stand-in for DOTween's Tween and Tweener (DOTween is not on this machine): a tween's timeline
// (delay, loops, ease), its callbacks and its life (playing, complete, killed). Root tweens are
// advanced once a frame by TweenManager; tweens nested in a Sequence are moved by the sequence.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal float delay;
        internal Ease easeType = Ease.Unset;
        internal float easeOvershootOrAmplitude = float.NaN;
        internal float easePeriod = float.NaN;
        internal bool isRelative;
        internal bool isIndependentUpdate;
        internal TweenCallback onStart;
        internal TweenCallback onComplete;
        internal TweenCallback onStepComplete;

        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool started;
        internal double delayElapsed;
        internal bool delayDone;
        internal int loopIndex;
        internal double position;
        internal Sequence parent;
        internal int createdFrame;

        internal Tween()
        {
        }

        internal abstract Ease DefaultEase { get; }

        /// <summary>Loops counted in a timeline: an endless tween nested in a sequence plays once.</summary>
        internal int EffectiveLoops => loops < 0 && parent != null ? 1 : loops;

        /// <summary>Length of delay plus every loop (one loop when endless).</summary>
        internal double FullDuration => (double)delay + (double)duration * (loops < 0 ? 1 : loops);

        /// <summary>Time played since the delay, across loops.</summary>
        internal double Elapsed => (double)loopIndex * duration + position;

        /// <summary>Reads start values (tweeners); called once, when the tween first plays.</summary>
        protected abstract void Startup();

        /// <summary>Shows the tween at _time (0..1 of one loop, before easing).</summary>
        internal abstract void Apply(double _time, bool _fireCallbacks);

        /// <summary>Called when a new loop begins (sequences rewind their nested tweens).</summary>
        internal virtual void OnLoopRestart()
        {
        }

        internal virtual bool HasDestroyedTarget()
        {
            return target is UnityEngine.Object unityObject && unityObject == null;
        }

        internal float EaseAt(float _time)
        {
            Ease ease = easeType == Ease.Unset ? DefaultEase : easeType;
            return EaseCurves.Evaluate(ease, _time, easeOvershootOrAmplitude, easePeriod);
        }

        /// <summary>Reads the start values and fires OnStart the first time; false once killed.</summary>
        internal bool EnsureStarted()
        {
            if (!started)
            {
                started = true;
                Startup();
                Fire(onStart);
            }
            return active;
        }

        /// <summary>One frame of a root tween: the delay first, then the loops.</summary>
        internal void Update(float _deltaTime)
        {
            double deltaTime = _deltaTime;
            if (!delayDone)
            {
                delayElapsed += deltaTime;
                if (delayElapsed < delay)
                {
                    return;
                }
                deltaTime = delayElapsed - delay;
                delayDone = true;
            }
            if (!EnsureStarted())
            {
                return;
            }
            Advance(deltaTime, true);
        }

        /// <summary>Plays _deltaTime forward through the loops, firing step and complete callbacks.</summary>
        internal void Advance(double _deltaTime, bool _fireCallbacks)
        {
            double remaining = _deltaTime;
            while (active && !isComplete)
            {
                double toEnd = duration - position;
                if (remaining < toEnd)
                {
                    position += remaining;
                    Render(_fireCallbacks);
                    return;
                }
                remaining -= toEnd;
                position = duration;
                Render(_fireCallbacks);
                if (!active)
                {
                    return;
                }
                FinishLoop();
                if (duration <= 0f && loops < 0)
                {
                    // An endless tween without length ends one loop a frame.
                    return;
                }
            }
        }

        internal void Render(bool _fireCallbacks)
        {
            bool backwards = loopType == LoopType.Yoyo && loopIndex % 2 == 1;
            double time = duration > 0f ? position / duration : 1.0;
            Apply(backwards ? 1.0 - time : time, _fireCallbacks);
        }

        /// <summary>The current loop has reached its end: OnStepComplete, then the next loop or the end.</summary>
        internal void FinishLoop()
        {
            Fire(onStepComplete);
            if (!active)
            {
                return;
            }
            int effectiveLoops = EffectiveLoops;
            if (effectiveLoops >= 0 && loopIndex + 1 >= effectiveLoops)
            {
                isComplete = true;
                if (parent == null)
                {
                    isPlaying = false;
                }
                Fire(onComplete);
                if (active && parent == null)
                {
                    // Auto-kill: a finished root tween is gone.
                    DoKill(false);
                }
                return;
            }
            loopIndex++;
            position = 0.0;
            OnLoopRestart();
        }

        /// <summary>Nested in a sequence: shows the tween at _elapsed seconds of its own timeline (delay included).</summary>
        internal void GoToNested(double _elapsed, bool _fireCallbacks)
        {
            if (!active)
            {
                return;
            }
            if (!started && _elapsed < delay)
            {
                return;
            }
            if (!EnsureStarted())
            {
                return;
            }
            double time = Math.Max(0.0, _elapsed - delay);
            double current = Elapsed;
            if (time > current || (time == current && !isComplete && position >= duration))
            {
                Advance(time - current, _fireCallbacks);
                return;
            }
            if (time == current && isComplete)
            {
                return;
            }
            isComplete = false;
            int effectiveLoops = Math.Max(1, EffectiveLoops);
            int index = duration > 0f ? Math.Min((int)(time / duration), effectiveLoops - 1) : 0;
            if (index != loopIndex && loopType != LoopType.Yoyo)
            {
                loopIndex = index;
                position = 0.0;
                OnLoopRestart();
            }
            loopIndex = index;
            position = time - index * duration;
            Render(_fireCallbacks);
        }

        /// <summary>
        /// Jumps a root tween to its end: the end of its last loop, then OnStepComplete, OnComplete
        /// and the kill. An endless tween goes to the end of its current loop, fires OnStepComplete
        /// and plays on from the next loop. Sequence callbacks are fired only with _withCallbacks.
        /// </summary>
        internal void DoComplete(bool _withCallbacks)
        {
            if (!active || parent != null || isComplete)
            {
                return;
            }
            if (HasDestroyedTarget())
            {
                KillSilently();
                return;
            }
            delayDone = true;
            if (!EnsureStarted())
            {
                return;
            }
            if (loops >= 0)
            {
                loopIndex = Math.Max(0, loops - 1);
            }
            position = duration;
            Render(_withCallbacks);
            if (!active)
            {
                return;
            }
            FinishLoop();
        }

        internal void DoKill(bool _complete)
        {
            if (!active)
            {
                return;
            }
            if (_complete)
            {
                if (parent == null)
                {
                    DoComplete(false);
                }
                else
                {
                    GoToNested(FullDuration, false);
                }
                if (!active)
                {
                    return;
                }
            }
            KillSilently();
        }

        /// <summary>Stops the tween for good without touching its values or firing anything.</summary>
        internal virtual void KillSilently()
        {
            active = false;
            isPlaying = false;
            TweenManager.Remove(this);
        }

        /// <summary>Runs a callback; an exception in it is logged and the tween goes on.</summary>
        internal static void Fire(TweenCallback _callback)
        {
            if (_callback == null)
            {
                return;
            }
            try
            {
                _callback();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }
    }

    /// <summary>
    /// A tween of one value from a start (read when the tween first plays) to an end.
    /// </summary>
    public class Tweener : Tween
    {
        private readonly Action startup;
        private readonly Action<float, int> setter;

        /// <summary>
        /// _startup reads the start value and works out the end (it may read isRelative);
        /// _setter writes the value for an eased progress and a count of completed incremental loops.
        /// </summary>
        internal Tweener(object _target, float _duration, Action _startup, Action<float, int> _setter)
        {
            target = _target;
            duration = Math.Max(0f, _duration);
            startup = _startup;
            setter = _setter;
            TweenManager.Add(this);
        }

        internal override Ease DefaultEase => Ease.OutQuad;

        protected override void Startup()
        {
            startup();
        }

        internal override void Apply(double _time, bool _fireCallbacks)
        {
            int increments = loopType == LoopType.Incremental ? loopIndex : 0;
            setter(EaseAt((float)_time), increments);
        }
    }
}
