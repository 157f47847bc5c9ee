/*
 * Tracks whether the pointer is over this UI object through the EventSystem enter and exit
 * callbacks and exposes the result as PointerOnUI. With debugPrints on, it logs each event and
 * logs every frame while the pointer is over the object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class UIPointerHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    bool pointerOnUI;
    public bool PointerOnUI => pointerOnUI;

    [SerializeField] private bool debugPrints;

    public void OnPointerEnter(PointerEventData eventData)
    {
        pointerOnUI = true;
        if (debugPrints)
        {
            Debug.Log("Enter");
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        pointerOnUI = false;

        if (debugPrints)
        {
            Debug.Log("Exit");

        }
    }

    private void Update()
    {
        if(pointerOnUI && debugPrints)
        {
            Debug.Log("Pointer On UI");
        }
    }
}
