/*
 * Runs a ten-second countdown after a resolution change and reverts to the previous resolution
 * unless ConfirmNewResolution is called first. StartCountdown restarts the coroutine and marks the
 * dialog open in UIManager; confirming or reverting stops it and clears that flag. While the
 * countdown runs, the menu input also reverts, closing this dialog and reopening the settings menu
 * after 0.3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ResolutionConfirmDialog : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI countdownDisplay;

    [SerializeField]
    private UIMenu dialogMenu;

    [SerializeField]
    private UIMenu settingsMenu;

    private bool confirmNewResolutionCalled;

    private Coroutine countdownCoroutine;
    /// <summary>
    /// Set only between StartCountdown and a confirm or revert; OnMenu reverts only while it is
    /// true, so the menu input does nothing otherwise.
    /// </summary>
    private bool countDownRunning;

    private void Start()
    {
        countdownDisplay.text = "10";
    }

    private void OnEnable()
    {
        Main.InputManager.OnMenuDown.AddListener(OnMenu);
    }

    private void OnDisable()
    {
        Main.InputManager.OnMenuDown.RemoveListener(OnMenu);
    }

    public void StartCountdown()
    {
        confirmNewResolutionCalled = false;
        Main.UIManager.ResolutionConfirmDialogIsOpen = true;
        countdownDisplay.text = "09";
        if (countdownCoroutine != null)
        {
            StopCoroutine(countdownCoroutine);
        }
        countDownRunning = true;
        countdownCoroutine = StartCoroutine(CountdownCoroutine());
    }

    public void ConfirmNewResolution()
    {
        confirmNewResolutionCalled = true;
        Main.UIManager.ResolutionConfirmDialogIsOpen = false;
        countDownRunning = false;
        if (countdownCoroutine != null)
        {
            StopCoroutine(countdownCoroutine);
        }
    }

    private IEnumerator CountdownCoroutine()
    {
        // Shows 10 down to 01 at one-second steps, so the revert comes about ten seconds after the
        // start; ToString("00") pads single digits.
        for (int i = 10; i > 0; i--)
        {
            countdownDisplay.text = i.ToString("00");
            yield return new WaitForSeconds(1);
        }

        if (!confirmNewResolutionCalled)
        {
            RevertResolution();
        }
    }

    public void RevertResolution()
    {
        if (countdownCoroutine != null)
        {
            StopCoroutine(countdownCoroutine);
        }

        Main.SettingsManager.RevertToPreviousResolution();
        // Going back restarts the countdown; the previous resolution needs no confirming.
        StopCoroutine(countdownCoroutine);
        dialogMenu.Close();
        settingsMenu.OpenDelayed(0.3f);
        Main.UIManager.ResolutionConfirmDialogIsOpen = false;
        countDownRunning = false;
    }

    public void OnMenu()
    {
        if (countDownRunning)
        {
            RevertResolution();
        }
    }
}
