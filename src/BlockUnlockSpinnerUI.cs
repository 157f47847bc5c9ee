/*
 * Shows an animated unlock popup that scales and spins in, bobs up and down, reveals a close
 * button and then removes itself. Start hides the glare, caches the RectTransform and calls
 * Animate, which starts a hover loop and an intro sequence whose completion calls DestroySpinner.
 * DestroySpinner can also be called from outside, and the isDestroying flag lets only its first
 * call run: it stops both tweens and plays a staggered exit that ends by destroying the
 * GameObject. SetPreviewImage swaps the shown block image at any time.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class BlockUnlockSpinnerUI : MonoBehaviour
{
    [Header("Animation Settings")]
    [SerializeField] private float animateInDuration = 0.4f;
    [SerializeField] private float animateOutDuration = 0.3f;
    [SerializeField] private float animateOutDurationButton = 0.2f;
    [SerializeField] private float delayCloseAfterButton = 0.3f;
    [SerializeField] private float hoverLoopDuration = 0.5f;
    [SerializeField] private float hoverOffset = 10f;
    [SerializeField] private float stayDuration = 3f;
    [SerializeField] private float numberOfSpins = 1f;
    [SerializeField] private float numberOfSpinsOut = 1f;

    [SerializeField] private Ease scaleEase = Ease.OutBack;

    [SerializeField] private float rotationEasePeriod = 1f;
    [SerializeField] private float rotationEaseAmplitude = 1f;


    [SerializeField]
    private RectTransform closeButton;
    [SerializeField]
    private RectTransform hoverParent;
    [SerializeField]
    private GameObject glareAnimationParent;
    [SerializeField]
    private Image blockPreviewImage;

    private RectTransform rectTransform;

    private Tween hoverTween;
    private Sequence animationSequence;

    /// <summary>
    /// Set by the first DestroySpinner call so that any later call does nothing, whether it comes
    /// from the sequence completing or from outside.
    /// </summary>
    private bool isDestroying;

    void Start()
    {
        glareAnimationParent.SetActive(false);
        rectTransform = GetComponent<RectTransform>();
        Animate();
        // The button is hidden after Animate has built the sequence, which later scales it to 1
        // over 0.3 s when the stay interval begins.
        closeButton.localScale = Vector3.zero;

        Main.AudioManager.PlayUnlockSpinner();
    }

    private void Animate()
    {
        // The hover loop below runs 100 half-cycles of hoverLoopDuration, e.g. 100 × 0.5 s = 50 s
        // of bobbing, unless DestroySpinner stops it first.
        glareAnimationParent.SetActive(true);
        // Relative mode adds the target to the current Y, so the hover moves by hoverOffset.
        hoverTween = hoverParent.DOAnchorPosY(hoverOffset, hoverLoopDuration)
            .SetLoops(100, LoopType.Yoyo).SetEase(Ease.InOutQuad)
            .SetRelative(true);



        // Scale and unwind run together for animateInDuration, followed by the stay interval. With
        // the defaults the sequence completes after 0.4 + 3 = 3.4 s and then calls DestroySpinner.
        animationSequence = DOTween.Sequence();
        rectTransform.localScale = Vector3.zero;
        // Starts wound by numberOfSpins turns; whole turns read back as 0 degrees, so the relative
        // FastBeyond360 rotation unwinds all of them, e.g. 1 spin gives 360 degrees.
        rectTransform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 360f * numberOfSpins));
        animationSequence.Append(rectTransform.DOScale(1f, animateInDuration).SetEase(scaleEase)).
            Join(rectTransform.DORotate(new Vector3(0f, 0f, -360f * numberOfSpins), animateInDuration, RotateMode.FastBeyond360).SetRelative(true).SetEase(
                ease: Ease.OutElastic,
                amplitude: rotationEaseAmplitude,
                period: rotationEasePeriod
        ));
        animationSequence.AppendInterval(stayDuration);
        // Join attaches to the interval just appended, not to the intro tweens, so the button
        // appears only after the block has finished spinning in.
        animationSequence.Join(closeButton.DOScale(1f, 0.3f).SetEase(Ease.OutBack));
        animationSequence.OnComplete(() => DestroySpinner());

    }

    /// <summary>
    /// Builds a new sprite covering the whole texture with a centred pivot on each call; a null
    /// texture throws when its width is read.
    /// </summary>
    public void SetPreviewImage(Texture2D _inpnutTexture)
    {
        Sprite _newSprite = Sprite.Create(_inpnutTexture,
            new Rect(0, 0, _inpnutTexture.width, _inpnutTexture.height), new Vector2(0.5f, 0.5f));
        blockPreviewImage.sprite = _newSprite;
    }

    public void DestroySpinner()
    {
        if (!isDestroying)
        {
            isDestroying = true;
            Main.AudioManager.PlayUnlockSpinnerDisappear();
            if (hoverTween != null)
            {
                DOTween.Kill(hoverTween);
            }

            if (animationSequence != null)
            {
                DOTween.Kill(animationSequence);
            }

            // The button shrinks first, and the block exit below starts delayCloseAfterButton
            // later, e.g. 0.3 s, after the 0.2 s shrink has ended.
            closeButton.DOScale(0f, animateOutDurationButton).SetEase(Ease.InBack);

            UtilityBasic.InvokeDelayed(delayCloseAfterButton,
                () =>
                {
                    // All three exit tweens share animateOutDuration, so the destroy on scale
                    // completion happens as the spin and the move end.
                    hoverParent.DOScale(0f, animateOutDuration).SetEase(Ease.InBack).OnComplete(() =>
                        Destroy(gameObject));
                    hoverParent.DORotate(new Vector3(0f, 0f, 360f) * numberOfSpinsOut, animateOutDuration,
                            RotateMode
                                .FastBeyond360)
                        .SetEase(Ease.InSine);
                    // DOMove targets a world position a quarter screen width left of x = 0 and
                    // half a screen height up, e.g. (-480, 540) on a 1920 × 1080 screen.
                    hoverParent.DOMove(new Vector3(-Screen.width / 4f, Screen.height / 2f, 0), animateOutDuration)
                        .SetEase(Ease.InBack);
                });
        }
    }
}
