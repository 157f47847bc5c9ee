// Stand-in for DOTween's Tween and Tweener (DOTween is not on this machine): a tween's timeline
// (delay, loops, ease), its callbacks and its life (complete, killed). Root tweens are advanced once
// a frame by TweenManager; tweens nested in a Sequence are moved by the sequence and play once.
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
        internal float easeOvershootOrAmplitude = EaseCurves.DefaultOvershoot;
        internal float easePeriod;
        internal bool isRelative;
        internal bool isIndependentUpdate;
        internal TweenCallback onStart;
        internal TweenCallback onComplete;
        internal TweenCallback onStepComplete;

        internal bool active = true;
        internal bool isComplete;
        internal bool started;
        internal double delayElapsed;
        internal int loopIndex;
        internal double position;
        internal bool isSequenced;
        internal int createdFrame;

        internal Tween()
        {
        }

        internal abstract Ease DefaultEase { get; }

        /// <summary>Reads start values (tweeners); called once, when the tween first plays.</summary>
        protected abstract void Startup();

        /// <summary>
        /// Shows the tween at _time (0..1 of one loop, before easing). _fireCallbacks is false when
        /// the tween jumps (Complete, a sequence rewinding): sequence callbacks then do not fire.
        /// </summary>
        internal abstract void Apply(double _time, bool _fireCallbacks);

        /// <summary>Called when a new loop begins (sequences rewind their nested tweens).</summary>
        internal virtual void OnLoopRestart()
        {
        }

        internal bool HasDestroyedTarget()
        {
            return target is UnityEngine.Object unityObject && unityObject == null;
        }

        internal double EaseAt(double _time)
        {
            Ease ease = easeType == Ease.Unset ? DefaultEase : easeType;
            return EaseCurves.Evaluate(ease, _time, easeOvershootOrAmplitude, easePeriod);
        }

        /// <summary>Reads the start values the first time, and fires OnStart then unless the tween jumps.</summary>
        private void EnsureStarted(bool _fireOnStart)
        {
            if (started)
            {
                return;
            }
            started = true;
            Startup();
            if (_fireOnStart)
            {
                Fire(onStart);
            }
        }

        /// <summary>One frame of a root tween: the delay first, then the loops.</summary>
        internal void Update(float _deltaTime)
        {
            double deltaTime = _deltaTime;
            if (delayElapsed < delay)
            {
                delayElapsed += deltaTime;
                if (delayElapsed < delay)
                {
                    return;
                }
                deltaTime = delayElapsed - delay;
            }
            EnsureStarted(true);
            double remaining = deltaTime;
            while (active)
            {
                double toEnd = duration - position;
                if (remaining < toEnd)
                {
                    position += remaining;
                    Render(true);
                    return;
                }
                remaining -= toEnd;
                position = duration;
                Render(true);
                if (!active)
                {
                    return;
                }
                FinishLoop(true);
                if (duration <= 0f && loops < 0)
                {
                    // An endless tween without length ends one loop a frame.
                    return;
                }
            }
        }

        private void Render(bool _fireCallbacks)
        {
            bool backwards = loopType == LoopType.Yoyo && loopIndex % 2 == 1;
            double time = duration > 0f ? position / duration : 1.0;
            Apply(backwards ? 1.0 - time : time, _fireCallbacks);
        }

        /// <summary>
        /// The current loop has reached its end: OnStepComplete (not when jumping), then the next
        /// loop, or the end: OnComplete, and a root tween is killed.
        /// </summary>
        private void FinishLoop(bool _fireCallbacks)
        {
            if (_fireCallbacks)
            {
                Fire(onStepComplete);
                if (!active)
                {
                    return;
                }
            }
            if (loops >= 0 && loopIndex + 1 >= loops)
            {
                isComplete = true;
                Fire(onComplete);
                if (!isSequenced)
                {
                    // Auto-kill: a finished root tween is gone.
                    KillSilently();
                }
                return;
            }
            loopIndex++;
            position = 0.0;
            OnLoopRestart();
        }

        /// <summary>
        /// Nested in a sequence: shows the tween at _elapsed seconds of its own timeline (delay
        /// included; before its start it waits, past its end it stays at the end).
        /// </summary>
        internal void GoToNested(double _elapsed, bool _fireCallbacks)
        {
            if (!started && _elapsed < delay)
            {
                return;
            }
            EnsureStarted(_fireCallbacks);
            double time = Math.Clamp(_elapsed - delay, 0.0, duration);
            bool atEnd = time >= duration;
            if (atEnd && isComplete)
            {
                return;
            }
            isComplete = false;
            position = time;
            Render(_fireCallbacks);
            if (atEnd)
            {
                FinishLoop(_fireCallbacks);
            }
        }

        /// <summary>
        /// Jumps a root tween to the end of its last loop, fires OnComplete and kills it, as
        /// DOTween's Complete does: the start values are read but OnStart, OnStepComplete and
        /// sequence callbacks do not fire. A tween that loops endlessly is left as it is.
        /// </summary>
        internal void DoComplete()
        {
            if (!active || loops < 0)
            {
                return;
            }
            EnsureStarted(false);
            loopIndex = loops - 1;
            position = duration;
            Render(false);
            FinishLoop(false);
        }

        internal void DoKill(bool _complete)
        {
            if (!active)
            {
                return;
            }
            if (_complete)
            {
                DoComplete();
            }
            KillSilently();
        }

        /// <summary>Stops the tween for good without touching its values or firing anything.</summary>
        internal virtual void KillSilently()
        {
            active = false;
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
        private readonly Action<float> setter;

        /// <summary>
        /// _startup reads the start value and works out the end (it may read isRelative);
        /// _setter writes the value for an eased progress.
        /// </summary>
        internal Tweener(object _target, float _duration, Action _startup, Action<float> _setter)
        {
            target = _target;
            duration = _duration;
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
            setter((float)EaseAt(_time));
        }
    }
}
