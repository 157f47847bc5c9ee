// Stand-in for DOTween's static DOTween class (DOTween is not on this machine): initialisation,
// making sequences and killing tweens by tween or by target.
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
        /// Given a tween, kills that tween. Given any other object, kills every root tween whose
        /// target is that object (tweens nested in sequences are not looked at). Returns how many
        /// were killed.
        /// </summary>
        public static int Kill(object targetOrId)
        {
            if (targetOrId is Tween tween)
            {
                if (!tween.active)
                {
                    return 0;
                }
                tween.KillSilently();
                return 1;
            }
            return KillTarget(targetOrId);
        }

        internal static int KillTarget(object _target)
        {
            int killed = 0;
            foreach (Tween root in TweenManager.Roots())
            {
                if (ReferenceEquals(root.target, _target))
                {
                    root.KillSilently();
                    killed++;
                }
            }
            return killed;
        }
    }
}
