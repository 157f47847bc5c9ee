// Stand-in for DOTween's tween manager (DOTween is not on this machine): keeps the root tweens in
// creation order and advances them once a frame from the engine's Frame event, on scaled time or,
// for tweens set with SetUpdate(true), on unscaled time. Engine.Reset clears them all.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.Frame += Update;
            Engine.Resetting += Clear;
        }

        /// <summary>Makes sure the manager is listening to the engine.</summary>
        internal static void Init()
        {
        }

        /// <summary>A new root tween; it plays from the next frame on (autoplay).</summary>
        internal static void Add(Tween _tween)
        {
            _tween.createdFrame = Time.frameCount;
            tweens.Add(_tween);
        }

        internal static void Remove(Tween _tween)
        {
            tweens.Remove(_tween);
        }

        /// <summary>The live root tweens, in creation order (a copy).</summary>
        internal static List<Tween> Roots()
        {
            return new List<Tween>(tweens);
        }

        private static void Update()
        {
            int frame = Time.frameCount;
            foreach (Tween tween in tweens.ToArray())
            {
                // Tweens made during this frame start with the next one.
                if (!tween.active || tween.createdFrame == frame)
                {
                    continue;
                }
                if (tween.HasDestroyedTarget())
                {
                    // Its target is gone: the tween dies without a word, as DOTween's safe mode does.
                    tween.KillSilently();
                    continue;
                }
                float deltaTime = tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                try
                {
                    tween.Update(deltaTime);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    tween.KillSilently();
                }
            }
        }

        private static void Clear()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                tween.KillSilently();
            }
            tweens.Clear();
        }
    }
}
