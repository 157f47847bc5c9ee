/*
 * Blends the scene's colours between sun, rain and night palettes. Start builds sourcePalette and
 * blendPalette from the sun palette and applies the sun colours. Each switch stops any running
 * blend and starts a coroutine that lerps from sourcePalette toward the target into blendPalette
 * every frame and applies the result. The public BlendTo methods take blendDuration seconds, while
 * ApplySavePalette switches at once.
 */
using UnityEngine;
using System.Collections;

public class ColorManager : MonoBehaviour
{
    public ColorPalette colorPaletteSun;
    public ColorPalette colorPaletteRain;
    public ColorPalette colorPaletteNight;
    public SavePalette activePalette;
    [Range(0f, 1f)]
    public float blendFactor;
    public float blendDuration = 5f;
    public ColorBlendingCurves colorBlendingCurves;
    private ColorPalette blendPalette;
    private ColorPalette sourcePalette;
    private Coroutine blendRoutine;

    public enum SavePalette { Sun, Rain, Night }

    public void ApplySavePalette(SavePalette _savePalette)
    {
        // Already active, so nothing happens and no blend restarts.
        if (_savePalette == activePalette)
            return;

        switch (_savePalette)
        {
            case SavePalette.Sun:
                // Zero duration skips the coroutine loop, so the target is applied at factor 1
                // during StartCoroutine itself.
                BlendToPalette(colorPaletteSun, true, 0);
                activePalette = SavePalette.Sun;
                break;

            case SavePalette.Rain:
                BlendToPalette(colorPaletteRain, false, 0);
                activePalette = SavePalette.Rain;
                break;

            case SavePalette.Night:
                BlendToPalette(colorPaletteNight, true, 0);
                activePalette = SavePalette.Night;
                break;
        }
    }

    private void Start()
    {
        sourcePalette = new ColorPalette(colorPaletteSun);
        blendPalette = new ColorPalette(colorPaletteSun);
        colorPaletteSun.ApplyAllColors(false);
    }

    public void BlendToSun()
    {
        BlendToPalette(colorPaletteSun, true, blendDuration);
        activePalette = SavePalette.Sun;
    }

    public void BlendToRain()
    {
        BlendToPalette(colorPaletteRain, false, blendDuration);
        activePalette = SavePalette.Rain;
    }

    public void BlendToNight()
    {
        BlendToPalette(colorPaletteNight, true, blendDuration);
        activePalette = SavePalette.Night;
    }

    private void BlendToPalette(ColorPalette _targetPalette, bool invertBlendingCurves, float _duration)
    {
        // Only a target other than sourcePalette starts a blend, while callers update
        // activePalette either way.
        if (_targetPalette != sourcePalette)
        {
            sourcePalette.CreateDeepCopy(blendPalette);
            // Stopping the previous blend keeps a single coroutine writing blendPalette.
            if (blendRoutine != null) StopCoroutine(blendRoutine);
            blendRoutine = StartCoroutine(BlendCoroutine(sourcePalette, _targetPalette, _duration, invertBlendingCurves));
        }
    }

    private IEnumerator BlendCoroutine(ColorPalette colorPaletteA, ColorPalette colorPaletteB, float _duration, bool invertBlendingCurves)
    {

        float timer = 0f;

        while (timer < _duration)
        {
            // The factor is computed before the timer advances, so the first frame uses 0; with 5
            // s, a timer of 2.5 gives 0.5.
            blendFactor = timer / _duration;
            timer += Time.deltaTime;
            ApplyBlend(colorPaletteA, colorPaletteB, invertBlendingCurves);
            yield return null;
        }

        // The loop ends before the factor reaches 1, so this final step lands exactly on the
        // target.
        blendFactor = 1f;
        ApplyBlend(colorPaletteA, colorPaletteB, invertBlendingCurves);
    }

    private void ApplyBlend(ColorPalette colorPaletteA, ColorPalette colorPaletteB, bool invertBlendingCurves)
    {
        ColorPalette.Lerp(colorPaletteA, colorPaletteB, blendFactor, colorBlendingCurves, invertBlendingCurves, ref blendPalette);
        blendPalette.ApplyAllColors(true);
    }


}
