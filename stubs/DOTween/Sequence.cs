// Stand-in for DOTween's Sequence (DOTween is not on this machine): a timeline of nested tweens,
// intervals and callbacks, played as one tween. Nested tweens belong to the sequence, which moves
// its playhead and brings every tween the playhead has reached to its place on the timeline.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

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
            if (_tween == null || !_tween.active || _tween.parent != null || ReferenceEquals(_tween, this))
            {
                return this;
            }
            TweenManager.Remove(_tween);
            _tween.parent = this;
            // A nested tween set to unscaled time keeps the sequence it joins on unscaled time.
            if (_tween.isIndependentUpdate)
            {
                isIndependentUpdate = true;
            }
            float start = Math.Max(0f, _atPosition);
            items.Add(new Item { start = start, tween = _tween });
            lastAddedPosition = start;
            duration = Math.Max(duration, (float)(start + _tween.FullDuration));
            return this;
        }

        /// <summary>Adds _interval seconds of nothing at the end of the timeline.</summary>
        public Sequence AppendInterval(float _interval)
        {
            lastAddedPosition = duration;
            duration += Math.Max(0f, _interval);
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
            float start = Math.Max(0f, _atPosition);
            items.Add(new Item { start = start, callback = _callback });
            lastAddedPosition = start;
            duration = Math.Max(duration, start);
            return this;
        }

        protected override void Startup()
        {
            // Nested tweens read their start values when the playhead reaches them.
        }

        internal override void Apply(double _time, bool _fireCallbacks)
        {
            Ease ease = easeType == Ease.Unset ? DefaultEase : easeType;
            double eased = ease == Ease.Linear ? _time : EaseAt((float)_time);
            MovePlayhead(eased * duration, _fireCallbacks);
        }

        internal override void OnLoopRestart()
        {
            if (loopType == LoopType.Yoyo)
            {
                return;
            }
            // Back to the start: nested tweens are rewound latest first, so the earliest one's
            // start values are what stays, and callbacks may fire again in the new loop.
            MovePlayhead(0.0, false);
            playhead = double.NegativeInfinity;
        }

        internal override bool HasDestroyedTarget()
        {
            if (base.HasDestroyedTarget())
            {
                return true;
            }
            foreach (Item item in items)
            {
                if (item.tween != null && item.tween.active && item.tween.HasDestroyedTarget())
                {
                    return true;
                }
            }
            return false;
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

        /// <summary>Every active tween nested in this sequence, at any depth.</summary>
        internal IEnumerable<Tween> NestedTweens()
        {
            foreach (Item item in items.ToArray())
            {
                if (item.tween == null || !item.tween.active)
                {
                    continue;
                }
                yield return item.tween;
                if (item.tween is Sequence nested)
                {
                    foreach (Tween inner in nested.NestedTweens())
                    {
                        yield return inner;
                    }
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
                if (tween == null || !tween.active)
                {
                    continue;
                }
                // Forward, only tweens the playhead has reached move (the others wait at their start);
                // backward, every tween that has started is brought back.
                if (forward ? _to < item.start : !tween.started)
                {
                    continue;
                }
                double local = Math.Clamp(_to - item.start, 0.0, tween.FullDuration);
                tween.GoToNested(local, _fireCallbacks);
            }
        }
    }
}
