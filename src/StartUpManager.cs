/*
 * Runs the intro screen. A coroutine plays the intro sound, fades from black, scrolls the credit
 * text, opens the logo and then closes the screen. Clicks from input move it ahead sooner. Clicks
 * and the coroutine share one counter, so a click's effect depends on how far the sequence has
 * got. Close runs its sequence once, opens the menus and then disables the screen and this
 * component.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class StartUpManager : MonoBehaviour
{
    #region Inspector Variables
    public UIMenu logo;
    public TextScroller gameByScroller;
    public UIMenu mainMenu;
    public SoundSetupContainer introSound;
    public GameObject startScreenParent;

    public float letterFadeInDuration = 0.07f;
    public float intervalLogoLetters = 0.05f;
    public float animLengthLogoLetter = 0.3f;
    public float initialWait = 1f;
    public float timeBeforeLogo = 0.3f;
    public float timeBeforeAGameBy = 0.3f;
    public float timeBeforeTitleClose = 2f;
    public float timeBeforeMainMenu = 0.3f;
    #endregion

    #region Private Variables
    private Coroutine startUpCoroutine;
    #endregion

    #region Public Variables
    public AudioSource audioSource;
    #endregion

    /// <summary>
    /// Close can be reached from both the coroutine and a click, so this flag keeps CloseSequence
    /// from starting twice.
    /// </summary>
    private bool isClosing = false; // Flag to ensure Close() only runs once
    public float originalFOV; //to be used by CameraController

    /// <summary>
    /// Raised both by clicks and by the coroutine at each step.
    /// </summary>
    private int clicks = 0;

    #region Methods
    void Start()
    {
        // Set at startup; CloseSequence sets it back to false when the menus open.
        Main.UIManager.startScreenIsOpen = true;
        startUpCoroutine = StartCoroutine(StartUpSequence());

        logo.interval = intervalLogoLetters;
        logo.animationDuration = animLengthLogoLetter;
        gameByScroller.letterFadeInDuration = letterFadeInDuration;
    }

    /// <summary>
    /// Stops the sequence so its later steps cannot run, then closes.
    /// </summary>
    void CancelStartUpCoroutine()
    {
        if (startUpCoroutine != null)
        {
            StopCoroutine(startUpCoroutine);
        }
        Close();
    }

    void OnEnable()
    {
        // Menu, primary and secondary input all count as the same click; the listeners are removed
        // again in OnDisable.
        Main.InputManager.OnMenuDown.AddListener(Click);
        Main.InputManager.OnPrimaryActionDown.AddListener(Click);
        Main.InputManager.OnSecondaryActionDown.AddListener(Click);
    }

    void OnDisable()
    {
        Main.InputManager.OnMenuDown.RemoveListener(Click);
        Main.InputManager.OnPrimaryActionDown.RemoveListener(Click);
        Main.InputManager.OnSecondaryActionDown.RemoveListener(Click);
    }

    /// <summary>
    /// Thresholds on the shared counter: at 2 the credit text completes, at 3 the logo opens and
    /// the intro sound fades over one second, and at 4 or more the screen closes.
    /// </summary>
    void Click()
    {
        Main.AudioManager.PlayClickButtonF();

        clicks++;
        if(clicks == 2) gameByScroller.SkipToCompleteText();
        if (clicks == 3)
        {
            logo.Open();
            audioSource.DOFade(0, 1);
        }
        if (clicks >= 4)
        {
            // Ensure smooth transition when user clicks to progress
            CancelStartUpCoroutine();
        }
    }


    IEnumerator StartUpSequence()
    {
        introSound.soundSetup.Play(audioSource);
        Main.AudioManager.PlayGameLoaded();
        Main.UIManager.FadeFromBlack(initialWait * 2);
        yield return new WaitForSeconds(initialWait);
        yield return new WaitForSeconds(timeBeforeAGameBy);
        gameByScroller.StartScrolling();
        yield return new WaitForSeconds(timeBeforeLogo);
        // The coroutine raises the counter as it reaches each step, so a later click goes on to
        // the next stage instead of repeating one already reached.
        clicks++;
        logo.Open();
        yield return new WaitForSeconds(timeBeforeTitleClose);
        clicks++;
        Close();
    }

    void Close()
    {
        if (!isClosing) // Check if already closing
        {
            isClosing = true;
            StartCoroutine(CloseSequence());
        }
    }

    IEnumerator CloseSequence()
    {
        gameByScroller.transform.DOScale(0, .3f).SetEase(Ease.InBack);
        gameByScroller.transform.parent.DOScale(0, .3f).SetEase(Ease.InBack);
        Main.AudioManager.PlayGameSaved();

        // Kills any fade already running on the audio source, such as the one started by a click,
        // so it does not run against the shorter fade below.
        DOTween.Kill(audioSource);
        audioSource.DOFade(0, 0.4f);
        logo.Close();

        yield return new WaitForSeconds(timeBeforeMainMenu);

        Main.AudioManager.PlayClickButtonA();
        Main.UIManager.OpenMenus();
        Main.UIManager.startScreenIsOpen = false;
        startScreenParent.SetActive(false);
        // Disabling the component also runs OnDisable, which removes the click listeners.
        this.enabled = false;
    }
    #endregion
}
