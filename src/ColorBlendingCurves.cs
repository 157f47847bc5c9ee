/*
 * Asset holding one animation curve per category of colour blending, plus a list of materials with
 * a curve of their own. ColorManager passes it to ColorPalette.Lerp, where the curves are read.
 * Every curve defaults to a linear ramp from 0 to 1, which leaves the blend factor unchanged.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ColorBlendingCurves", menuName = "ScriptableObjects/ColorBlendingCurves", order = 2)]
public class ColorBlendingCurves : ScriptableObject
{

    public Material[] exceptionMaterials;
    [Header("Animation Curves for Color Blending")]

    public AnimationCurve ambientColorsCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public AnimationCurve directionalLightSettingsCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public AnimationCurve skyboxSettingsCurve = AnimationCurve.Linear(0, 0, 1, 1);

    public AnimationCurve fogMaterialSettingsCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public AnimationCurve postFXCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public AnimationCurve sharedVariablesCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public AnimationCurve materialColorsCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public AnimationCurve exceptionMaterialsCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public AnimationCurve soundsCurve = AnimationCurve.Linear(0, 0, 1, 1);




}
