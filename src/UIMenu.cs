/*
 * A UI panel that shows and hides its items by tweening each one's scale between zero and one,
 * with a delay that grows for each item. Open and Close set isOpened, change button
 * interactability and start the tweens, then fire OnMenuOpen or OnMenuClose. A menu group instead
 * passes the call on to each entry in menus. Pointer enter and exit events record whether the
 * cursor is over the panel, so CloseOnOtherClick, run on every primary action, closes it only when
 * the click lands elsewhere.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIMenu : MonoBehaviour, IPointerEnterHandler,  IPointerExitHandler
{
    public bool startOpened;
    public bool closeOnOtherClick;
    public bool useSeparateTimingsForClose;
    public bool playPlopInSound = true;

    [Tooltip("If this is set to true, each iteam will animate for the total amount of 'duration'. If set to false, each item will animate for duration / itemCount.")]
    public bool useAbsoluteDuration;

    public float animationDuration = 0.6f;
    public float interval = 0.05f;

    public float durationClose = 0.6f;
    public float intervalClose = 0.05f;

    public Ease easeIn = Ease.OutBack;
    public Ease easeOut = Ease.InBack;

    /// <summary>
    /// Items animate in this order when opening and in reverse order when closing.
    /// </summary>
    public List<RectTransform> menuItems;
    private bool isOpened;
    public bool IsOpened => isOpened;

    /// <summary>
    /// Stays null until GetMenuItems runs; until then AnimateMenu leaves buttons untouched.
    /// </summary>
    List<Button> buttonsInUIElements;

    /// <summary>
    /// Cleared and killed at the start of each animation, so opening during a close, or closing
    /// during an open, does not leave two sets of tweens fighting over the same scales.
    /// </summary>
    private List<Tween> activeTweens = new List<Tween>();

    [SerializeField]
    public UnityEvent OnMenuOpen;
    [SerializeField]
    public UnityEvent OnMenuClose;

    //This a group collection of multiple menus, in some cases  we need can control the open and close states of all menus for a specific group
    public bool isMenuGroup;
    /// <summary>
    /// Read only when isMenuGroup is true.
    /// </summary>
    public List<UIMenu> menus;

    [SerializeField] private bool debugPrints;

    [SerializeField] private bool pointerOnMenu;

    /// <summary>
    /// Both lists are replaced. Each UIElement found in this object or its children adds its
    /// RectTransform and every Button beneath it, so a button nested under two UIElements is added
    /// twice.
    /// </summary>
    public void GetMenuItems()
    {
        menuItems = new List<RectTransform>();
        buttonsInUIElements = new List<Button>();

        foreach (UIElement element in GetComponentsInChildren<UIElement>())
        {
            RectTransform elementRect = element.GetComponent<RectTransform>();
            if (elementRect != null)
            {
                menuItems.Add(elementRect);
            }
            if (element.GetComponentsInChildren<Button>().Length != 0)
            {
                buttonsInUIElements.AddRange(element.GetComponentsInChildren<Button>());
            }
        }
    }

    /// <summary>
    /// Items start at scale zero unless the menu starts opened or is a group, so a closed menu is
    /// invisible until it is first opened.
    /// </summary>
    void Awake()
    {
        DOTween.Init();

        //Sets all the elements to zero
        if (!startOpened && !isMenuGroup)
        {
            foreach (RectTransform element in menuItems)
            {
                element.localScale = Vector3.zero;
            }
        }
        isOpened = startOpened;
    }

    private void OnEnable()
    {
        Main.InputManager.OnPrimaryActionDown.AddListener(CloseOnOtherClick);
    }

    private void OnDisable()
    {
        Main.InputManager.OnPrimaryActionDown.RemoveListener(CloseOnOtherClick);
    }

    /// <summary>
    /// Closes the menu only when closeOnOtherClick is set and the pointer is not over the menu at
    /// the moment of the primary action.
    /// </summary>
    public void CloseOnOtherClick()
    {
        if (!pointerOnMenu)
        {
            if (closeOnOtherClick)
            {
                Close();
            }
        }
    }

    #region Toggle Method
    public void Toggle()
    {
        if (isOpened)
        {
            Close();
        }
        else
        {
            Open();
        }
    }
    #endregion

    #region Opening & Closing Methods
    public void Open()
    {
        Open(null);
    }

    /// <summary>
    /// A group forwards Open to each child without the custom sound and does not change its own
    /// isOpened. OnMenuOpen fires in both cases.
    /// </summary>
    public void Open(TweenCallback customOpeningSound = null)
    {
        if (!isMenuGroup)
        {
            if (Main.UIManager.debugPrints) { Debug.Log("Open " + gameObject.name, gameObject); }
            isOpened = true;
            AnimateMenu(true, customOpeningSound);
        }

        if (isMenuGroup)
        {
            foreach (UIMenu menu in menus)
            {
                menu.Open();
            }
        }

        OnMenuOpen.Invoke();
    }

    /// <summary>
    /// The method is invoked by name, so renaming Open breaks this without a compile error.
    /// </summary>
    public void OpenDelayed(float _delay)
    {
        Invoke("Open", _delay);
    }

    public void Close()
    {
        Close(null);
    }

    public void Close(TweenCallback customClosingSound = null)
    {
        if (!isMenuGroup)
        {
            if (Main.UIManager.debugPrints) { Debug.Log("Close " + gameObject.name, gameObject); }
            isOpened = false;
            AnimateMenu(false, null, customClosingSound);
        }

        if (isMenuGroup)
        {
            foreach (UIMenu menu in menus)
            {
                menu.Close();
            }
        }

        OnMenuClose.Invoke();
    }

    public void CloseDelayed(float _delay)
    {
        Invoke("Close", _delay);
    }
    #endregion

    /// <summary>
    /// Example: with 4 items, animationDuration 0.6, interval 0.05 and useAbsoluteDuration off,
    /// each tween lasts 0.6 / 4 = 0.15s and the delays are 0, 0.05, 0.10 and 0.15. The divisor is
    /// the full item count, including skipped items, and skipped items do not add to the delay.
    /// </summary>
    private void AnimateMenu(bool opening, TweenCallback customOpeningSound = null, TweenCallback customClosingSound = null)
    {
        // Handle button interactivity
        if (buttonsInUIElements != null)
        {
            foreach (Button button in buttonsInUIElements)
            {
                // Buttons switch state at once, before any tween plays, so a closing menu cannot
                // be clicked while it shrinks.
                button.interactable = opening;
            }
        }

        // Kill any active tweens
        foreach (var tween in activeTweens)
        {
            tween.Kill();
        }
        activeTweens.Clear();

        // Use local variables for better readability
        Ease easing = opening ? easeIn : easeOut;

        float runningDelay = 0;

        // Create a list to manage animation order
        List<RectTransform> itemsToAnimate = new List<RectTransform>();

        // Add items that are about to open
        if (opening)
        {
            itemsToAnimate.AddRange(menuItems);
        }
        else
        {
            // Reversing the working list leaves the order of menuItems unchanged.
            itemsToAnimate.AddRange(new List<RectTransform>(menuItems));
            itemsToAnimate.Reverse(); // If we are closing, reverse the order
        }

        // Iterate over the items and add them to the Sequence
        foreach (RectTransform item in itemsToAnimate)
        {
            // Skip items already in the correct state
            if (opening && item.localScale == Vector3.one || !opening && item.localScale == Vector3.zero)
            {
                continue;
            }

            // Determine duration and interval based on settings
            float durationToUse = useSeparateTimingsForClose && !opening ? durationClose : animationDuration; 

            if (!useAbsoluteDuration)
            {
                durationToUse /= itemsToAnimate.Count;
            }

            // Each item plays no sound by default. When playPlopInSound is on, a custom sound
            // replaces the default plop. OnStart fires after the item's delay, so the sounds
            // follow the stagger.
            TweenCallback callback = () => Nothing();
            if (playPlopInSound)
            {
                if (opening)
                {
                    callback = customOpeningSound == null ? () => Main.AudioManager.PlayButtonPlopIn() : customOpeningSound;
                }
                if (!opening)
                {
                    callback = customClosingSound == null ? () => Main.AudioManager.PlayButtonPlopOut() : customClosingSound;
                }
            }

            // Create the tween
            Tween itemTween = item.DOScale(opening ? Vector3.one : Vector3.zero, durationToUse)
                .SetEase(easing)
                .SetDelay(runningDelay)
                .OnStart(callback);

            activeTweens.Add(itemTween);

            // Update runningDelay
            float intervalToUse = useSeparateTimingsForClose && !opening ? intervalClose : interval;

            runningDelay += intervalToUse;
        }
    }

    //Dumb funciton
    private void Nothing()
    {

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        pointerOnMenu = true;
        if (debugPrints)
        {
            Debug.Log("Pointer entered " + gameObject.name); 
        }
            
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        pointerOnMenu = false;
        if (debugPrints)
        {
            Debug.Log("Pointer exited " + gameObject.name);

        }
    }
}
