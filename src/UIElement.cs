/*
 * Base behaviour for interactive UI elements: it plays a chosen focus sound when the element gains
 * focus and a chosen click sound when its button is clicked. Both pointer hover and navigation
 * selection lead to Focus, and leaving or deselecting leads to Defocus. Awake finds a Button among
 * the children, and OnEnable and OnDisable connect or disconnect Click from it. Subclasses can
 * override the virtual methods to add their own focus, click and visibility behaviour.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIElement : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
{
    /// <summary>
    /// Kept up to date by Focus and Defocus, for use by subclasses.
    /// </summary>
    protected bool   isFocused;

    public enum FocusSound
    {
        FocusSoundA,
        FocusSoundB, 
    }
    public enum ClickSound
    {
        ClickSoundA, 
        ClickSoundB, 
        ClickSoundC, 
        ClickSoundD,
        ClickSoundE,
        ClickSoundF,
    }
    
    public FocusSound           focusSound;
    public ClickSound           clickSound;
    public bool                 playFocusSound = true;
    public bool                 playClickSound = true;
    
    protected Button buttonComponent;

    
    private void Awake()
    {
        // Looks up the button once; elements without a Button child still get focus sounds, but
        // Click is never wired.
        buttonComponent = GetComponentInChildren<Button>();
    }

    private void OnEnable()
    {
        if (buttonComponent)
        {
            // This runs on every enable, so Show reconnects the click handler and Hide disconnects
            // it.
            buttonComponent.onClick.AddListener(Click);
        }
    }
    
    private void OnDisable()
    {
        if (buttonComponent)
        {
            buttonComponent.onClick.RemoveListener(Click);
        }
    }

    public virtual void Click()
    {
        if (playClickSound)
        {
            // Each enum value maps to one audio manager call; a value with no case here plays
            // nothing.
            switch (clickSound)
            {
                case ClickSound.ClickSoundA:
                    Main.AudioManager.PlayClickButtonA();
                    break;
                case ClickSound.ClickSoundB:
                    Main.AudioManager.PlayClickButtonB();
                    break;
                case ClickSound.ClickSoundC:
                    Main.AudioManager.PlayClickButtonC();
                    break;
                case ClickSound.ClickSoundD:
                    Main.AudioManager.PlayClickButtonD();
                    break;
                case ClickSound.ClickSoundE:
                    Main.AudioManager.PlayClickButtonE();
                    break;
                case ClickSound.ClickSoundF:
                    Main.AudioManager.PlayClickButtonF();
                    break;
            }
        }
    }


    public virtual void Show()
    {
        // Activating the object also runs OnEnable, which connects the button click handler again.
        gameObject.SetActive(true);
    }
    
    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public virtual void Focus()
    {
        isFocused = true;

        // Hover and keyboard or gamepad selection both call Focus, so both play the same sound.
        if (playFocusSound)
        {
            switch (focusSound)
            {
                case FocusSound.FocusSoundA:
                    Main.AudioManager.PlayButtonGainFocusA();
                    break;
                case FocusSound.FocusSoundB:
                    Main.AudioManager.PlayButtonGainFocusB();
                    break;
            }
        }
    }

    public virtual void Defocus()
    {
        isFocused = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Focus();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Defocus();
    }

    public void OnSelect(BaseEventData eventData)
    {
        Focus();
    }

    public void OnDeselect(BaseEventData eventData)
    {
        Defocus();
    }
}
