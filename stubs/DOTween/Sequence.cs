// Stand-in for DOTween's Sequence (DOTween is not on this machine): a timeline of nested tweens,
// intervals and callbacks, played as one tween. Nested tweens belong to the sequence, which moves
// its playhead and brings every tween the playhead has reached to its place on the timeline; their
// own update settings are ignored. As in DOTween's safe mode, a nested tween that fails (its target
// destroyed, or an exception) is dropped with a warning and the sequence plays on without it.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            internal float start;
            internal Tween tween;
            internal TweenCallback callback;
        }

        private readonly List<Item> items = new List<Item>();
        private float lastAddedPosition;
        // Where the playhead stands on the timeline; before the start until the first update.
        private double playhead = double.NegativeInfinity;

        internal Sequence()
        {
            TweenManager.Add(this);
        }

        internal override Ease DefaultEase => Ease.Linear;

        /// <summary>Adds _tween at the end of the timeline.</summary>
        public Sequence Append(Tween _tween)
        {
            return Insert(duration, _tween);
        }

        /// <summary>Adds _tween at the start of the last tween, interval or callback added.</summary>
        public Sequence Join(Tween _tween)
        {
            return Insert(lastAddedPosition, _tween);
        }

        /// <summary>Adds _tween at _atPosition seconds of the timeline.</summary>
        public Sequence Insert(float _atPosition, Tween _tween)
        {
            TweenManager.Remove(_tween);
            _tween.isSequenced = true;
            items.Add(new Item { start = _atPosition, tween = _tween });
            lastAddedPosition = _atPosition;
            duration = Math.Max(duration, _atPosition + _tween.delay + _tween.duration);
            return this;
        }

        /// <summary>Adds _interval seconds of nothing at the end of the timeline.</summary>
        public Sequence AppendInterval(float _interval)
        {
            lastAddedPosition = duration;
            duration += _interval;
            return this;
        }

        /// <summary>Adds a callback at the end of the timeline.</summary>
        public Sequence AppendCallback(TweenCallback _callback)
        {
            return InsertCallback(duration, _callback);
        }

        /// <summary>Adds a callback fired when the playhead reaches _atPosition.</summary>
        public Sequence InsertCallback(float _atPosition, TweenCallback _callback)
        {
            items.Add(new Item { start = _atPosition, callback = _callback });
            lastAddedPosition = _atPosition;
            duration = Math.Max(duration, _atPosition);
            return this;
        }

        protected override void Startup()
        {
            // Nested tweens read their start values when the playhead reaches them.
        }

        internal override void Apply(double _time, bool _fireCallbacks)
        {
            MovePlayhead(EaseAt(_time) * duration, _fireCallbacks);
        }

        internal override void OnLoopRestart()
        {
            // Back to the start: nested tweens are rewound latest first, so the earliest one's
            // start values are what stays, and callbacks may fire again in the new loop.
            MovePlayhead(0.0, false);
            playhead = double.NegativeInfinity;
        }

        internal override void KillSilently()
        {
            base.KillSilently();
            foreach (Item item in items)
            {
                if (item.tween != null && item.tween.active)
                {
                    item.tween.KillSilently();
                }
            }
        }

        /// <summary>
        /// Moves the playhead to _to. Forward, items are visited in the order they were added;
        /// backward, in reverse. A callback fires when the playhead crosses its position; a nested
        /// tween is brought to its own time once the playhead has reached its start.
        /// </summary>
        private void MovePlayhead(double _to, bool _fireCallbacks)
        {
            double from = playhead;
            bool forward = _to >= from;
            playhead = _to;
            int count = items.Count;
            for (int n = 0; n < count; n++)
            {
                if (!active)
                {
                    return;
                }
                Item item = items[forward ? n : count - 1 - n];
                if (item.callback != null)
                {
                    bool crossed = forward
                        ? from < item.start && item.start <= _to
                        : _to <= item.start && item.start < from;
                    if (crossed && _fireCallbacks)
                    {
                        Fire(item.callback);
                    }
                    continue;
                }
                Tween tween = item.tween;
                // Forward, only tweens the playhead has reached move (the others wait at their start);
                // backward, every tween that has started is brought back.
                if (!tween.active || (forward ? _to < item.start : !tween.started))
                {
                    continue;
                }
                if (tween.HasDestroyedTarget())
                {
                    Drop(tween, "its target was destroyed");
                    continue;
                }
                try
                {
                    tween.GoToNested(_to - item.start, _fireCallbacks);
                }
                catch (Exception exception)
                {
                    Drop(tween, exception.Message);
                }
            }
        }

        private static void Drop(Tween _tween, string _reason)
        {
            Debug.LogWarning("DOTween: a tween in a Sequence was killed (" + _reason + "); the Sequence goes on.");
            _tween.KillSilently();
        }
    }
}
