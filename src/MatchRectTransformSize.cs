using TMPro;
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class MatchRectTransformSize : MonoBehaviour {
    public RectTransform targetRectTransform;
    public float paddingTop;
    public float paddingBottom;

    private RectTransform rectTransform;

    private void Start() {
        rectTransform = GetComponent<RectTransform>();
    }

    private void Update() {
        // A destroyed target also counts as missing; the height then stays as last set.
        if(targetRectTransform) {
            MatchHeight();
        }
    }

    /// <summary>
    /// sizeDelta.y equals the height only while vertical anchors coincide. Example: target 100
    /// tall, padding 10 and 5 gives 115.
    /// </summary>
    private void MatchHeight() {
        // Get the world corners of the target RectTransform
        Vector3[] targetCorners = new Vector3[4];
        targetRectTransform.GetWorldCorners(targetCorners);

        // Convert corners to local space of this RectTransform's parent
        Vector3[] localCorners = new Vector3[4];
        for(int i = 0; i < 4; i++) {
            // Measured in the parent's space so the target's scale counts and the result matches
            // sizeDelta's units.
            localCorners[i] = rectTransform.parent.InverseTransformPoint(targetCorners[i]);
        }

        // Calculate the target height
        // Index 0 is bottom-left, index 1 is top-left
        float targetHeight = Mathf.Abs(localCorners[1].y - localCorners[0].y) + paddingTop + paddingBottom;

        // Set the height without changing width or position
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, targetHeight);
    }
}
