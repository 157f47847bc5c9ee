// Stand-in for DOTween's static DOTween class (DOTween is not on this machine): initialisation,
// making sequences and killing tweens by tween or by target.
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Starts the tween manager (tweens also start it themselves).</summary>
        public static void Init()
        {
            TweenManager.Init();
        }

        /// <summary>A new empty sequence; it starts playing on the next frame.</summary>
        public static global::DG.Tweening.Sequence Sequence()
        {
            return new global::DG.Tweening.Sequence();
        }

        /// <summary>
        /// Given a tween, kills that tween. Given any other object, kills every tween whose target
        /// is that object, those nested in sequences too (the sequence plays on without them).
        /// With _complete the tweens jump to their end first. Returns how many were killed.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null)
            {
                return 0;
            }
            if (targetOrId is Tween tween)
            {
                if (!tween.active)
                {
                    return 0;
                }
                tween.DoKill(complete);
                return 1;
            }
            return KillTarget(targetOrId, complete);
        }

        internal static int KillTarget(object _target, bool _complete)
        {
            List<Tween> matches = new List<Tween>();
            foreach (Tween root in TweenManager.Roots())
            {
                if (!root.active)
                {
                    continue;
                }
                if (ReferenceEquals(root.target, _target))
                {
                    matches.Add(root);
                }
                if (root is Sequence sequence)
                {
                    foreach (Tween nested in sequence.NestedTweens())
                    {
                        if (ReferenceEquals(nested.target, _target))
                        {
                            matches.Add(nested);
                        }
                    }
                }
            }
            int killed = 0;
            foreach (Tween match in matches)
            {
                if (match.active)
                {
                    match.DoKill(_complete);
                    killed++;
                }
            }
            return killed;
        }
    }
}
