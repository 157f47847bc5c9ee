using UnityEngine;
using DG.Tweening;

/// <summary>
/// Scales in, optionally holds and scales out, and then destroys its own GameObject.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class UIPopUp : MonoBehaviour
{
    #region Private Serialized Fields

    [SerializeField] private float animateInDuration = 0.5f;
    [SerializeField] private Ease animateInEase = Ease.OutBack;
    [SerializeField] private bool hasDuration = true;
    [SerializeField] private float duration = 2f;
    [SerializeField] private float animateOutDuration = 0.5f;
    [SerializeField] private Ease animateOutEase = Ease.InBack;
    [SerializeField] private float closeDelay = 0f; // Added variable for delay

    #endregion

    #region Private Variables

    private RectTransform rectTransform;
    private Sequence popUpSequence;
    private bool isClosing;

    public bool IsClosing => isClosing;

    #endregion

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void Show()
    {
        // Each Show starts again from scale 0.
        rectTransform.localScale = Vector3.zero;

        popUpSequence = DOTween.Sequence();

        popUpSequence.Append(rectTransform.DOScale(Vector3.one, animateInDuration).SetEase(animateInEase));

        // Without hasDuration the pop-up stays until ClosePopUp is called.
        if (hasDuration)
        {
            popUpSequence.AppendInterval(duration);

            popUpSequence.Append(rectTransform.DOScale(Vector3.zero, animateOutDuration).SetEase(animateOutEase)).AppendCallback(() =>
            {
                Destroy(gameObject);
            });
        }
    }

    //Also, needs to stop the previous one is the previous sequencer
    public void ClosePopUp()
    {
        // Kill any existing tweens on the rectTransform to ensure a clean transition; the show is
        // not completed, since its end (scale 0 with hasDuration) would leave nothing to animate.
        if (popUpSequence.IsActive() && popUpSequence.IsPlaying())
        {
            popUpSequence.Kill();
        }

        // Never reset, because the object is destroyed once the close finishes.
        isClosing = true;

        DOTween.Sequence().AppendInterval(closeDelay).Append(rectTransform.DOScale(Vector3.zero, animateOutDuration).SetEase(animateOutEase)).AppendCallback(() =>
        {
            Destroy(gameObject);
        });
    }
}
