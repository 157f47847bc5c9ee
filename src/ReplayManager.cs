/*
 * Replays the build by hiding every placed block's graphics child and popping them back in one at
 * a time, each growing from zero scale while flying from a camera-derived point back to its
 * resting local position. Replay toggles: it starts the PlayReplay coroutine or, if one is
 * running, calls StopReplay, which ends it and tweens every block straight to full scale. Each
 * pass first completes and clears the tweens of the previous one through KillOngoingSequences. The
 * replay and stop buttons are swapped so only the available action shows.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ReplayManager : MonoBehaviour
{
    /// <summary>
    /// Holds every sequence from the last replay or stop so the next pass can finish them all
    /// before starting its own.
    /// </summary>
    private List<Sequence> ongoingSequences = new List<Sequence>();
    private Coroutine animationCoroutine;

    [SerializeField] public float interval = 0.08f;
    [SerializeField] private float animateInDuration = 0.3f;
    [SerializeField] private float animateInDurationWhenStopping = 0.3f;
    [SerializeField] private float animateMoveDuration = 0.2f;
    [SerializeField] private float animateMoveDelay = 0.2f;
    [SerializeField] private Ease easeFunctionMove = Ease.OutBack;
    [SerializeField] private Vector2 randomRangeMoveX = new Vector2(-1, 1);
    [SerializeField] private Vector2 randomRangeMoveY = new Vector2(-1, 1);
    [SerializeField] private float rotationRange = 180f;
    [SerializeField] private Vector2 randomRangeRotationOffset = new Vector2(0, 0);
    [SerializeField] private Vector2 randomRangeMoveMagnitude = new Vector2(5, 5);
    [SerializeField] private float moveAnimationStartZ;
    [SerializeField] private float moveAnimationCircular;
    [SerializeField] private float overshootBackEase = 1.7f;
    [SerializeField] private bool sortByX;
    [SerializeField] private float lastPlopDelay = 0.7f;
    [SerializeField] private float overshootMoveBackEase = 1.7f;
    [SerializeField] private float periodElasticEase = 1.7f;

    [Range(-1f, 5f)]
    [SerializeField]
    private float centerPosCamVsSelf;
    [SerializeField]
    private int playPlopEvery = 1;
    [SerializeField]
    private Ease easeFunction = Ease.OutBack;
    [SerializeField]
    private float amplitudeElasticEase;

    [SerializeField]
    private Button replayButton;
    [SerializeField]
    private Button replayStopButton;

    /// <summary>
    /// True from the start of PlayReplay until it finishes or StopReplay runs; Replay reads it to
    /// choose between starting and stopping.
    /// </summary>
    private bool isPlaying;

    private void OnEnable()
    {
        Main.InputManager.OnReplayDown.AddListener(Replay);
    }

    private void OnDisable()
    {
        Main.InputManager.OnReplayDown.RemoveListener(Replay);
    }

    public void Replay()
    {
        replayButton.gameObject.SetActive(false);
        replayStopButton.gameObject.SetActive(true);
        if (!isPlaying)
        {
            animationCoroutine = StartCoroutine(PlayReplay());
        } else
        {
            StopReplay();
        }
    }

    public void StopReplay()
    {
        replayButton.gameObject.SetActive(true);
        replayStopButton.gameObject.SetActive(false);
        isPlaying = false;
        // Blocks the stopped coroutine never reached stay at zero scale; the loop below grows
        // every placed block to full size.
        if (animationCoroutine != null)
        {
            StopCoroutine(animationCoroutine);
        }
        KillOngoingSequences();

        foreach (var block in Main.BuildingBlockPlacer.AllPlacedBlocks)
        {
            Sequence sequence = DOTween.Sequence();
            // Child 0 of each block is used as its graphics; only that child is scaled and moved,
            // never the block itself.
            Transform graphics = block.transform.GetChild(0);
            // OutBack takes an overshoot, OutElastic an amplitude and period; any other ease runs
            // with its default parameters.
            if (easeFunction == Ease.OutBack)
            {
                sequence.Append(graphics.DOScale(Vector3.one, animateInDurationWhenStopping).SetEase(easeFunction, overshootBackEase));
            } else if (easeFunction == Ease.OutElastic)
            {
                sequence.Append(graphics.DOScale(Vector3.one, animateInDurationWhenStopping).SetEase(easeFunction, amplitudeElasticEase, periodElasticEase));
            } else
            {
                sequence.Append(graphics.DOScale(Vector3.one, animateInDurationWhenStopping).SetEase(easeFunction));
            }
            sequence.Play();
            ongoingSequences.Add(sequence);
        }
        Main.AudioManager.PlayEyeDropperPick();
    }

    private IEnumerator PlayReplay()
    {
        isPlaying = true;

        KillOngoingSequences();

        // Without sortByX the placer's list is walked in its own order; OrderBy builds a new list,
        // so sorting leaves the placer's list untouched.
        List<BuildingBlock> sortedBlocks = Main.BuildingBlockPlacer.AllPlacedBlocks;

        if (sortByX)
        {
            sortedBlocks = sortedBlocks.OrderBy(block => block.transform.position.x).ToList();
        }

        foreach (var block in sortedBlocks)
        {
            // All blocks shrink to zero before the loop so the ones not yet reached stay hidden
            // during the waits between them.
            block.transform.GetChild(0).localScale = Vector3.zero;
        }

        int totalBlocks = sortedBlocks.Count;

        for (int i = 0; i < totalBlocks; i++)
        {
            BuildingBlock block = sortedBlocks[i];
            Sequence sequence = DOTween.Sequence();
            Transform graphics = block.transform.GetChild(0);
            if (easeFunction == Ease.OutBack)
            {
                // Joined into an empty sequence, the scale starts at time 0 and runs alongside the
                // delayed move inserted below.
                sequence.Join(graphics.DOScale(Vector3.one, animateInDuration).SetEase(easeFunction, overshootBackEase));
            } else if (easeFunction == Ease.OutElastic)
            {
                sequence.Join(graphics.DOScale(Vector3.one, animateInDuration).SetEase(easeFunction, amplitudeElasticEase, periodElasticEase));
            } else
            {
                sequence.Join(graphics.DOScale(Vector3.one, animateInDuration).SetEase(easeFunction));
            }

            UtilityBasic.GetRandomFromVector2Range(randomRangeRotationOffset);

            Vector3 moveDirection = Vector3.zero;

            // Apply the movement to the block
            Vector3 startPosition = graphics.localPosition;

            // Create a vector from the camera to the block
            Vector3 cameraToBlock = (graphics.transform.position - Camera.main.transform.position).normalized;
            // Zeroing z after normalising keeps the offset in the x-y plane, so its length can be
            // less than one.
            cameraToBlock.z = 0;

            // Calculate a point that is a fixed distance from the camera towards the block
            Vector3 posCenter = Vector3.Lerp(Camera.main.transform.position, graphics.transform.position, centerPosCamVsSelf) + cameraToBlock * moveAnimationCircular;

            // Set the z-coordinate of this new position to the block's z-position
            Vector3 perpendicularStartPos = new Vector3(posCenter.x, posCenter.y, moveAnimationStartZ == 0 ? graphics.position.z : moveAnimationStartZ);

            // The start point is built from Vector3.Lerp, which clamps its factor to 0..1, so
            // centerPosCamVsSelf 0 starts at the camera and 1 at the block, pushed further by
            // moveAnimationCircular along the camera-to-block direction; a moveAnimationStartZ of
            // 0 keeps the block's own z. It is converted into the parent's local space, then
            // jittered: each axis takes a random value from its range and the pair is scaled by a
            // random magnitude, so the defaults (-1,1) and (5,5) give up to 5 units on x and y.
            graphics.localPosition = graphics.transform.parent.InverseTransformPoint(perpendicularStartPos) + moveDirection.normalized +
                new Vector3(UtilityBasic.GetRandomFromVector2Range(randomRangeMoveX),
                            UtilityBasic.GetRandomFromVector2Range(randomRangeMoveY)) * UtilityBasic.GetRandomFromVector2Range(randomRangeMoveMagnitude);

            // The move begins after animateMoveDelay and returns to the local position read before
            // the jump, so each block ends where it was placed.
            sequence.Insert(animateMoveDelay, graphics.DOLocalMove(startPosition, animateMoveDuration).SetEase(easeFunctionMove, overshootMoveBackEase));

            sequence.Play();
            ongoingSequences.Add(sequence);

            // This overwrites the serialized value on every block: at intervals of 0.05 s or less
            // the plop plays only on even indices, e.g. i = 0, 2, 4.
            playPlopEvery = interval <= 0.05f ? 2 : 1;

            if (i % playPlopEvery == 0)
            {
                Main.AudioManager.PlayReplayPlop();
            }

            yield return new WaitForSeconds(interval);
        }

        // A closing plop follows the last block's wait, then lastPlopDelay passes before the final
        // sound and the button swap.
        Main.AudioManager.PlayReplayPlop();
        yield return new WaitForSeconds(lastPlopDelay);
        Main.AudioManager.PlayEyeDropperPick();

        isPlaying = false;
        replayButton.gameObject.SetActive(true);
        replayStopButton.gameObject.SetActive(false);
    }

    private void KillOngoingSequences()
    {
        foreach (Sequence sequence in ongoingSequences)
        {
            // Completing before killing jumps each block to its end scale and position instead of
            // freezing it mid-animation.
            sequence.Complete();
            sequence.Kill();
        }
        ongoingSequences.Clear();
    }
}
