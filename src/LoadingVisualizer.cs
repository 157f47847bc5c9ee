using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// Loading indicator in which the RectTransforms scale in one after another, then out, and the
/// whole thing loops.
/// </summary>
public class LoadingVisualizer : MonoBehaviour
{
    public List<RectTransform> rectTransforms;
    public float scaleDuration = 1f;
    public float scaleInterval = 0.5f;
    public Ease inEase = Ease.OutBack;
    public Ease outEase = Ease.InBack;

    private Sequence sequence;
    private bool isAnimating = false;

    void Start()
    {        
        ResetAllTransforms();
    }

    void ResetAllTransforms()
    {
        foreach (var rectTransform in rectTransforms)
        {
            // Scale zero hides every element until the animation starts.
            rectTransform.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// Starts the continuous animation where RectTransforms scale up and down sequentially.
    /// </summary>
    public void StartAnimation()
    {
        Debug.Log("Start");
        // Any running sequence is killed first so that two sequences never drive the same
        // transforms.
        sequence?.Kill();
        ResetAllTransforms();
        sequence = DOTween.Sequence();
        isAnimating = true;

        for (int i = 0; i < rectTransforms.Count; i++)
        {
            RectTransform rect = rectTransforms[i];
            
            // Calculate timing offsets for scaling up
            float scaleUpStart = i * scaleInterval;
            // Calculate timing offsets for scaling down
            float scaleDownStart = (scaleUpStart + scaleDuration + scaleInterval) * 1.2f;

            // Add scale up animation
            sequence.Insert(scaleUpStart, rect.DOScale(Vector3.one, scaleDuration).SetEase(inEase));

            // Add scale down animation
            sequence.Insert(scaleDownStart, rect.DOScale(Vector3.zero, scaleDuration).SetEase(outEase));
        }

        // Enable looping if desired
        sequence.SetLoops(-1, LoopType.Restart).OnComplete(() =>
        {
            isAnimating = false;
        });

        sequence.Play();
    }

    /// <summary>
    /// Stops the animation after the current animation loop is finished.
    /// </summary>
    public void StopAnimation()
    {
        // Does nothing unless StartAnimation has run.
        if (isAnimating)
        {
            sequence.OnStepComplete(() =>
            {
                sequence.Kill();
                ResetAllTransforms();
                isAnimating = false;
            });

            sequence.Complete();
        }
    }
}
