// Stand-in for DOTween's enums and callback delegate (DOTween is not on this machine): the ease
// curves, loop kinds and rotation mode that src names, and the void() callback type.
namespace DG.Tweening
{
    /// <summary>
    /// A parameterless callback, used by OnStart, OnComplete, OnStepComplete and sequence callbacks.
    /// </summary>
    public delegate void TweenCallback();

    /// <summary>
    /// Easing curves. Unset means the tween's default: OutQuad for a tweener, Linear for a sequence.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        InQuad,
        OutQuad,
        InOutQuad,
        OutElastic,
        InBack,
        OutBack
    }

    /// <summary>How a looping tween starts its next loop: from the start again, or backwards.</summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// How DORotate reaches its end value. FastBeyond360 interpolates the Euler angles themselves,
    /// so 360 to 0 is a full turn.
    /// </summary>
    public enum RotateMode
    {
        FastBeyond360
    }
}
