/*
 * Slides a UI panel along one axis in fixed steps when either of two buttons is clicked, keeping a
 * running offset that is clamped to positionLimits before each step is tweened with DOTween. Start
 * wires the buttons to Move with +1 and -1, and ResetPosition kills any running tween and snaps
 * the chosen axis back to zero. The offset is tracked separately from the real anchored position,
 * so the two agree only while every movement goes through these methods.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RectTransformMover : MonoBehaviour
{
    public RectTransform targetRectTransform;
    public Button movePositiveDirectionButton;
    public Button moveNegativeDirectionButton;
    public float moveDistance = 100f;
    public float animationDuration = 0.5f;
    public MoveDirection direction;
    /// <summary>
    /// The position on the moving axis that the latest tween heads to; it changes as soon as a move
    /// starts, not when the tween ends.
    /// </summary>
    private float currentOffset;
    [SerializeField]
    private Ease animationEase = Ease.OutQuad;
    [SerializeField]
    private float amplitude = 1;
    [SerializeField]
    private float period = 0.5f;
    [SerializeField]
    private Vector2 positionLimits = new Vector2(-100, 100);
    
    public enum MoveDirection
    {
        Horizontal,
        Vertical
    }

    void Start()
    {
        movePositiveDirectionButton.onClick.AddListener(() => Move(1));
        moveNegativeDirectionButton.onClick.AddListener(() => Move(-1));
    }

    public void ResetPosition()
    {
        targetRectTransform.DOKill();
        currentOffset = 0;
        
        if (direction == MoveDirection.Horizontal)
        {
            targetRectTransform.anchoredPosition = new Vector2(0, targetRectTransform.anchoredPosition.y);
        }
        else
        {
            targetRectTransform.anchoredPosition = new Vector2(targetRectTransform.anchoredPosition.x, 0);
        }
    }

    public void Move(int directionMultiplier)
    {
        // Example: with moveDistance 100 and limits (-100, 100), two positive presses from 0 give
        // 100, then 200 clamped back to 100, so the second press starts no tween.
        float newOffset = currentOffset + moveDistance * directionMultiplier;

        // Check if the new position is within the limits
        if (direction == MoveDirection.Horizontal)
        {
            newOffset = Mathf.Clamp(newOffset, positionLimits.x, positionLimits.y);
        }
        else
        {
            newOffset = Mathf.Clamp(newOffset, positionLimits.x, positionLimits.y);
        }

        // Proceed with the move only if the new offset is different from the current offset
        if (!Mathf.Approximately(newOffset, currentOffset))
        {
            currentOffset = newOffset;

            // The panel is the sequence's target, so ResetPosition's kill stops it too.
            Sequence sequence = DOTween.Sequence().SetTarget(targetRectTransform);

            if (direction == MoveDirection.Horizontal)
            {
                // SetUpdate(true) runs the tween on unscaled time, so the panel still moves while
                // the time scale is zero.
                sequence.Append(targetRectTransform.DOAnchorPosX(currentOffset, animationDuration).SetEase(animationEase, amplitude, period).SetUpdate(true));
            } else
            {
                sequence.Append(targetRectTransform.DOAnchorPosY(currentOffset, animationDuration).SetEase(animationEase, amplitude, period).SetUpdate(true));
            }

            sequence.Play();
        }
    }
}
