/*
 * Shows a tooltip for this UI element after the pointer rests on it. Pointer events set the hover
 * state, and Update counts hover time while the cursor is nearly still. The text is handed to the
 * shared TooltipManager once per hover, and leaving the element hides it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Tooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public string tooltipText = "Tooltip Text";

    private float  timer;
    private bool   pointerHovering;
    private bool   hasOpenedTooltip;

    public void OnPointerEnter(PointerEventData eventData)
    {
        pointerHovering = true;
    }
    
    public void OnPointerExit(PointerEventData eventData)
    {
        pointerHovering = false;
        hasOpenedTooltip = false;
        Main.TooltipManager.HideTooltip();
    }

    public void SetTooltipText(string text)
    {
        tooltipText = text;
    }
    
    private void Update()
    {
        // While any tooltip is open or still shrinking, movement is ignored and the delay check
        // below passes, so moving between elements shows the next tooltip at once.
        if (pointerHovering && (Input.mousePositionDelta.magnitude < Main.TooltipManager.cursorMoveThreshold || Main.TooltipManager.ToolTipOpen))
        {
            timer += Time.deltaTime;

            // With the default 0.7 second delay, the tooltip opens after about 0.7 seconds of
            // near-still hovering; hasOpenedTooltip keeps it from being re-created every frame.
            if ((timer >= Main.TooltipManager.toolTipDelay || Main.TooltipManager.ToolTipOpen) && !hasOpenedTooltip)
            {
                hasOpenedTooltip = true;
                Main.TooltipManager.ShowTooltip(tooltipText);
            }
        }
        else
        {
            timer = 0;
        }
    }
}
