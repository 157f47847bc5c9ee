/*
 * Each public Play method below hands its own SoundSetup the one shared effectsSource, and that
 * setup picks a clip and a pitch afresh on every call before playing it as a one-shot. All effects
 * therefore share one source and overlap rather than cut each other off. The ambience sources are
 * only held here for other code to reach.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sound effects on one effects source and holds the looping ambience sources
/// whose volumes the colour palettes set.
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// A sound: one of its clips, picked at random, played at its volume with a pitch in its range.
    /// </summary>
    [System.Serializable]
    public class SoundSetup
    {
        public List<AudioClip> clips = new List<AudioClip>();
        /// <summary>
        /// The range only bounds the inspector slider; code can still assign values outside 0 to 1.
        /// </summary>
        [Range(0f, 1f)]
        public float volume = 1f;
        /// <summary>
        /// x is the lowest pitch, y the highest.
        /// </summary>
        public Vector2 pitchRange = new Vector2(1f, 1f);

        public void Play(AudioSource _source)
        {
            // The int overload of Random.Range excludes its maximum, so with 3 clips the index is
            // 0, 1 or 2. An empty list gives index 0, and clips[0] then throws.
            AudioClip _clip = clips[Random.Range(0, clips.Count)];
            // The float overload includes both ends: with pitchRange (0.9, 1.1) any pitch from 0.9
            // to 1.1 can come out, and the default (1, 1) always gives 1. Pitch belongs to the
            // whole source, so it also applies to whatever that source is still playing.
            _source.pitch = Random.Range(pitchRange.x, pitchRange.y);
            // The volume here scales the one-shot on top of the source's own volume, and the clip
            // plays alongside other one-shots on the same source.
            _source.PlayOneShot(_clip, volume);
        }

        /// <summary>
        /// Plays on the AudioManager's own effects source.
        /// </summary>
        public void Play()
        {
            // This overload plays on the effects source of whatever instance Main.AudioManager
            // returns.
            Play(Main.AudioManager.effectsSource);
        }
    }

    /// <summary>
    /// This is the only source the Play methods use. It is private, so it is set in the inspector.
    /// </summary>
    [SerializeField] private AudioSource effectsSource;

    /// <summary>
    /// No code in this class plays these sources or changes their volume.
    /// </summary>
    [Header("Ambience")]
    public AudioSource dayTimeAmbienceA;
    public AudioSource dayTimeAmbienceB;
    public AudioSource dayTimeAmbienceC;
    public AudioSource dayTimeAmbienceD;
    public AudioSource dayTimeAmbienceE;
    public AudioSource rainAmbienceA;
    public AudioSource rainAmbienceB;
    public AudioSource rainAmbienceC;
    public AudioSource nightAmbienceA;
    public AudioSource nightAmbienceB;
    public AudioSource nightAmbienceC;

    [Header("Sounds")]
    [SerializeField] private SoundSetup clickButtonA = new SoundSetup();
    [SerializeField] private SoundSetup clickButtonB = new SoundSetup();
    [SerializeField] private SoundSetup clickButtonC = new SoundSetup();
    [SerializeField] private SoundSetup clickButtonD = new SoundSetup();
    [SerializeField] private SoundSetup clickButtonE = new SoundSetup();
    [SerializeField] private SoundSetup clickButtonF = new SoundSetup();
    [SerializeField] private SoundSetup buttonGainFocusA = new SoundSetup();
    [SerializeField] private SoundSetup buttonGainFocusB = new SoundSetup();
    [SerializeField] private SoundSetup buttonPlopIn = new SoundSetup();
    [SerializeField] private SoundSetup buttonPlopOut = new SoundSetup();
    [SerializeField] private SoundSetup gameLoaded = new SoundSetup();
    [SerializeField] private SoundSetup gameSaved = new SoundSetup();
    [SerializeField] private SoundSetup destroyBlock = new SoundSetup();
    [SerializeField] private SoundSetup eyeDropperPick = new SoundSetup();
    [SerializeField] private SoundSetup nextBlock = new SoundSetup();
    [SerializeField] private SoundSetup placeBlockSmall = new SoundSetup();
    [SerializeField] private SoundSetup placeBlockMed = new SoundSetup();
    [SerializeField] private SoundSetup placeBlockBig = new SoundSetup();
    [SerializeField] private SoundSetup replayPlop = new SoundSetup();
    [SerializeField] private SoundSetup unlockSpinner = new SoundSetup();
    [SerializeField] private SoundSetup unlockSpinnerDisappear = new SoundSetup();

    /// <summary>
    /// The Play methods take no argument and return void, so the inspector can wire each one to a
    /// UnityEvent such as a button's onClick.
    /// </summary>
    public void PlayClickButtonA()
    {
        clickButtonA.Play(effectsSource);
    }

    public void PlayClickButtonB()
    {
        clickButtonB.Play(effectsSource);
    }

    public void PlayClickButtonC()
    {
        clickButtonC.Play(effectsSource);
    }

    public void PlayClickButtonD()
    {
        clickButtonD.Play(effectsSource);
    }

    public void PlayClickButtonE()
    {
        clickButtonE.Play(effectsSource);
    }

    public void PlayClickButtonF()
    {
        clickButtonF.Play(effectsSource);
    }

    public void PlayButtonGainFocusA()
    {
        buttonGainFocusA.Play(effectsSource);
    }

    public void PlayButtonGainFocusB()
    {
        buttonGainFocusB.Play(effectsSource);
    }

    public void PlayButtonPlopIn()
    {
        buttonPlopIn.Play(effectsSource);
    }

    public void PlayButtonPlopOut()
    {
        buttonPlopOut.Play(effectsSource);
    }

    public void PlayGameLoaded()
    {
        gameLoaded.Play(effectsSource);
    }

    public void PlayGameSaved()
    {
        gameSaved.Play(effectsSource);
    }

    public void PlayDestroyBlock()
    {
        destroyBlock.Play(effectsSource);
    }

    public void PlayEyeDropperPick()
    {
        eyeDropperPick.Play(effectsSource);
    }

    public void PlayNextBlock()
    {
        nextBlock.Play(effectsSource);
    }

    public void PlayPlaceBlockSmall()
    {
        placeBlockSmall.Play(effectsSource);
    }

    public void PlayPlaceBlockMed()
    {
        placeBlockMed.Play(effectsSource);
    }

    public void PlayPlaceBlockBig()
    {
        placeBlockBig.Play(effectsSource);
    }

    public void PlayReplayPlop()
    {
        replayPlop.Play(effectsSource);
    }

    public void PlayUnlockSpinner()
    {
        unlockSpinner.Play(effectsSource);
    }

    public void PlayUnlockSpinnerDisappear()
    {
        unlockSpinnerDisappear.Play(effectsSource);
    }
}
