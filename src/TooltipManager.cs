/*
 * Owns the single tooltip shown on a canvas. ShowTooltip replaces any current tooltip with a new
 * instance of the prefab, sets its text and scales it in. Update keeps it next to the cursor, and
 * HideTooltip shrinks and destroys it. ToolTipOpen stays true during the shrink, which Tooltip
 * uses to skip its hover delay.
 */
using DG.Tweening;
using UnityEngine;
using TMPro;

public class TooltipManager : MonoBehaviour
{
    public GameObject tooltipPrefab;
    public Canvas toolTipCanvas;
    public Vector2 tooltipOffset = new Vector2(10f, -10f);
    
    private GameObject currentTooltipInstance;
    private float scaleDuration = 0.2f;
    
    public float toolTipDelay = 0.7f;
    public float cursorMoveThreshold = 0.01f;
    private bool scaleOutInProgress;

    /// <summary>
    /// True while a tooltip is shown or still shrinking after a hide.
    /// </summary>
    public bool ToolTipOpen => currentTooltipInstance != null || scaleOutInProgress;
    
    public void ShowTooltip(string text)
    {
        if (currentTooltipInstance != null)
        {
            HideTooltip();
        }

        currentTooltipInstance = Instantiate(tooltipPrefab, toolTipCanvas.transform);
        currentTooltipInstance.GetComponentInChildren<TextMeshProUGUI>().text = text;
        PositionTooltip(currentTooltipInstance);
        currentTooltipInstance.transform.localScale = Vector3.zero;

        // The tooltip starts at scale zero and grows to full size over 0.2 seconds with a slight
        // overshoot.
        currentTooltipInstance.transform.DOScale(Vector3.one, scaleDuration).SetEase(Ease.OutBack);
    }
    
    public void HideTooltip()
    {
        if (currentTooltipInstance == null)
        {
            return;
        }

        scaleOutInProgress = true;

        GameObject tooltip = currentTooltipInstance;
        // The instance is captured in a local variable so the completion callback destroys this
        // tooltip, not one created later; shrinking takes half the grow time.
        tooltip.transform.DOScale(Vector3.zero, scaleDuration * 0.5f).OnComplete(() =>
        {
            Destroy(tooltip);
            scaleOutInProgress = false;
        });
            
        currentTooltipInstance = null; // Hide the tooltip immediately so next one can show sooner
    }

    private void PositionTooltip(GameObject targetTooltip)
    {
        if (targetTooltip == null)
        {
            return;
        }

        Vector2 canvasPos;
        // Converts the cursor's screen position into the canvas's local space, using the canvas
        // camera, so the offset is applied in canvas units.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(toolTipCanvas.GetComponent<RectTransform>(), Input.mousePosition, toolTipCanvas.worldCamera, out canvasPos);

        // Get the RectTransform of the target tooltip
        RectTransform tooltipRectTransform = targetTooltip.GetComponent<RectTransform>();

        // Set the position of the tooltip to follow the mouse cursor
        tooltipRectTransform.anchoredPosition = canvasPos + tooltipOffset;

        float pivotX;
        // The pivot is picked by screen half so the tooltip grows toward the screen centre. On the
        // right half it is also moved left by 1.25 times the x offset: with the default offset of
        // 10, the net x offset changes from +10 to -2.5.
        if (Input.mousePosition.x < Screen.width * 0.5f)
        {
            pivotX = 0;
        }
        else
        {
            pivotX = 1;
            tooltipRectTransform.anchoredPosition = new Vector2(tooltipRectTransform.anchoredPosition.x - tooltipOffset.x * 1.25f, tooltipRectTransform.anchoredPosition.y);
        }

        float pivotY;
        if (Input.mousePosition.y < Screen.height * 0.5f)
        {
            pivotY = 0;
        }
        else
        {
            pivotY = 1;
        }
        tooltipRectTransform.pivot = new Vector2(pivotX, pivotY);
    }

    private void Update()
    {
        if (currentTooltipInstance != null)
        {
            PositionTooltip(currentTooltipInstance);
        }
    }
}
