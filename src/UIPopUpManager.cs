/*
 * Creates pop-up instances under one parent and starts their show animation.
 */
using UnityEngine;

public class UIPopUpManager : MonoBehaviour
{
    [SerializeField] private RectTransform popUpParent;

    /// <summary>
    /// Logs an error and returns null if the prefab has no RectTransform. Passing false to
    /// Instantiate keeps the prefab's local layout under popUpParent.
    /// </summary>
    public UIPopUp PopUp(UIPopUp popUpPrefab)
    {
        // Check if the prefab has RectTransform component
        if (popUpPrefab.GetComponent<RectTransform>() == null)
        {
            Debug.LogError("The UIPopUp prefab does not have a RectTransform component attached.");
            return null;
        }

        UIPopUp instantiatedPopUp = Instantiate(popUpPrefab, popUpParent, false);
        instantiatedPopUp.Show();

        return instantiatedPopUp;
    }
}
