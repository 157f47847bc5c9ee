/*
 * Reveals a TextMeshPro text one character at a time in a typewriter style. Start saves the
 * authored text and clears the label, then StartScrolling runs a coroutine that appends one
 * character per letterFadeInDuration, playing a sound for each. SkipToCompleteText ends the reveal
 * at once, and hasFinished stops both paths from running again.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TextScroller : MonoBehaviour
{
    public TMP_Text textComponent;
    public float letterFadeInDuration = 0.1f;

    private string     fullText;
    /// <summary>
    /// Index of the next character to append; it is kept between coroutine runs, so a restarted
    /// scroll continues from where it stopped.
    /// </summary>
    private int        currentLetterIndex = 0;
    private Coroutine  scrollingCoroutine;
    private bool       hasFinished        = false; 
        
    private void Start()
    {
        if (textComponent == null)
        {
            Debug.LogError("TextScroller requires a reference to a TMP_Text component.");
            return;
        }

        fullText = textComponent.text;
        textComponent.text = "";
    }

    public void StartScrolling()
    {
        if (scrollingCoroutine != null)
        {
            StopCoroutine(scrollingCoroutine);
        }

        // Only one reveal coroutine runs at a time; a restart stops the old one first, so
        // characters are never appended twice.
        scrollingCoroutine = StartCoroutine(ScrollText());
    }

    private IEnumerator ScrollText()
    {
        if (!hasFinished)
        {

            while (currentLetterIndex < fullText.Length)
            {
            
                textComponent.text += fullText[currentLetterIndex];
                textComponent.maxVisibleCharacters = currentLetterIndex + 1;
                currentLetterIndex++;
            
            
                textComponent.DOFade(1f, letterFadeInDuration);
                Main.AudioManager.PlayButtonGainFocusB();
                // The reveal time grows with text length: 20 characters at 0.1 seconds each take
                // about 2 seconds.
                yield return new WaitForSeconds(letterFadeInDuration);
            }

            hasFinished = true;
        }
    }

    public void SkipToCompleteText()
    {
        if (!hasFinished)
        {
            hasFinished = true;
            if (scrollingCoroutine != null)
            {
                StopCoroutine(scrollingCoroutine);
            }

            // The full text replaces whatever was appended so far, so a skip in mid-scroll never
            // duplicates characters.
            textComponent.text = fullText;
            textComponent.maxVisibleCharacters = fullText.Length;
            textComponent.DOFade(1f, 0.1f);
        }
    }
}
