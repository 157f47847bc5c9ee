// Stand-in for DOTween's enums and callback delegate (DOTween is not on this machine): the ease
// curves, loop kinds and rotation modes that src names, and the void() callback type.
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
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack
    }

    /// <summary>
    /// How a looping tween starts its next loop: from the start again, backwards, or onwards from
    /// where the previous loop ended.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    /// <summary>
    /// How DORotate reaches its end value. Fast takes the shortest way to the end rotation;
    /// FastBeyond360 interpolates the Euler angles themselves, so 360 to 0 is a full turn;
    /// WorldAxisAdd and LocalAxisAdd add the given Euler angles around the world or local axes.
    /// </summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }
}
