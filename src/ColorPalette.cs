/*
 * Holds one lighting and colour mood for a scene and pushes it into Unity: material colours,
 * ambient and directional light, the procedural skybox, terrain detail and layer tints, a
 * post-processing profile, shared variables and ambience volumes. Each Apply method writes stored
 * fields out to live objects, and the Get and Store methods read live values back into the fields.
 * ApplyAllColors runs the Apply steps in a set order. The static Lerp blends two palettes into a
 * third through per-category curves and applies most of the result at once. The nested
 * serializable classes hold the per-entry data the lists are built from.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Lets palette assets be created from the Unity Create menu under ScriptableObjects.
/// </summary>
[CreateAssetMenu(fileName = "ColorPalette", menuName = "ScriptableObjects/ColorPalette", order = 1)]
public class ColorPalette : ScriptableObject
{
	/// <summary>
	/// Each entry writes its Color to _BaseColor and its EmissionColor to _EmissionColor on its
	/// Material. Lerp pairs entries of two palettes by list position and name.
	/// </summary>
	public List<MaterialColorPair> materialColors = new List<MaterialColorPair>();
	/// <summary>
	/// These set the same two shader properties as materialColors, but Lerp blends them with the
	/// fog material curve instead.
	/// </summary>
	public List<AdditionalMaterialSetup> additionalMaterialSetups = new List<AdditionalMaterialSetup>();
	/// <summary>
	/// The ambient colours are HDR and have no alpha. ApplyLightingSettings writes them to
	/// RenderSettings, and StoreLightingSettings reads them back.
	/// </summary>
	[ColorUsage(false, true)]
	public Color ambientSkyColor = Color.grey;
	[ColorUsage(false, true)]
	public Color ambientGroundColor = Color.grey;
	[ColorUsage(false, true)]
	public Color ambientEquatorColor = Color.grey;
	/// <summary>
	/// Both copy methods carry this over; nothing else in this class reads it.
	/// </summary>
	public string materialsFolderPath;
	/// <summary>
	/// The five skybox fields below mirror _SunSize, _AtmosphereThickness, _SkyTint, _GroundColor
	/// and _Exposure on this material.
	/// </summary>
	public Material proceduralSkyboxMaterial;
	public float skyboxSunSize;
	public float skyboxAtmosphereThickness = 0.36f;
	[ColorUsage(false, true)]
	public Color skyboxSkyTint = Color.blue;
	[ColorUsage(false, true)]
	public Color skyboxGroundColor = Color.gray;
	/// <summary>
	/// The inspector limits exposure to 0 to 8.
	/// </summary>
	[Range(0f, 8f)]
	public float skyboxExposure = 8f;
	/// <summary>
	/// This is the shared terrain asset. Applying detail colours or layer tints changes it for
	/// every terrain that uses it.
	/// </summary>
	public TerrainData terrainData;
	public List<TerrainDetailColorPair> terrainDetailColors = new List<TerrainDetailColorPair>();
	public List<TerrainLayerTintPair> terrainLayerTints = new List<TerrainLayerTintPair>();
	public DirectionalLightSettings directionalLightSettings = new DirectionalLightSettings();
	/// <summary>
	/// ApplyPostFX puts this profile on PostFXVolumeB, and Lerp splits weight between the profiles
	/// of the two palettes.
	/// </summary>
	public VolumeProfile postFXProfile;
	public List<SharedVariableSettings> sharedVariableSettings = new List<SharedVariableSettings>();
	/// <summary>
	/// The volumes range from 0 to 1 and are squared before they reach an audio source, so 0.5
	/// plays at 0.25 and 1 stays at 1.
	/// </summary>
	[Range(0f, 1f)]
	public float volumeDayTimeA;
	[Range(0f, 1f)]
	public float volumeDayTimeB;
	[Range(0f, 1f)]
	public float volumeDayTimeC;
	[Range(0f, 1f)]
	public float volumeDayTimeD;
	[Range(0f, 1f)]
	public float volumeDayTimeE;
	[Range(0f, 1f)]
	public float volumeRainA;
	[Range(0f, 1f)]
	public float volumeRainB;
	[Range(0f, 1f)]
	public float volumeRainC;
	[Range(0f, 1f)]
	public float volumeNightA;
	[Range(0f, 1f)]
	public float volumeNightB;
	[Range(0f, 1f)]
	public float volumeNightC;

	/// <summary>
	/// This is the running DOTween fade from ApplySounds(float). KillSoundFades stops it before any
	/// new volume is set.
	/// </summary>
	private Sequence soundFadeSequence;

	/// <summary>
	/// The parameterless overload uses blending mode.
	/// </summary>
	private void ApplyAllColors()
	{
		ApplyAllColors(true);
	}

	/// <summary>
	/// When _isBlending is true, post FX, terrain colours and sounds are skipped; Lerp sets post FX
	/// weights and volumes itself. Material colours are applied before the additional materials, so
	/// an additional setup that names the same material ends with its own colours.
	/// </summary>
	public void ApplyAllColors(bool _isBlending)
	{
		ApplyMaterialColors();
		ApplyLightingSettings();
		ApplyDirectionalLightSettings();

		if (!_isBlending)
		{
			ApplyPostFX();
		}

		ApplyParticles();
		ApplySkyboxSettings();

		if (!_isBlending)
		{
			ApplyTerrainDetailColors();
			ApplyTerrainLayerTints();
		}

		ApplyAdditionalMaterials();

		if (!_isBlending)
		{
			// Fades each ambience source to its palette volume over three seconds instead of
			// jumping to it.
			ApplySounds(3.0f);
		}
	}

	/// <summary>
	/// There is no null check here, so every pair needs a Material assigned.
	/// </summary>
	public void ApplyMaterialColors()
	{
		foreach (var mc in materialColors)
		{
			mc.Material.SetColor("_BaseColor", mc.Color);
			mc.Material.SetColor("_EmissionColor", mc.EmissionColor);
		}
	}

	public void StoreParticleColors()
	{
	}

	private void ApplyAdditionalMaterials()
	{
		foreach (var ams in additionalMaterialSetups)
		{
			ams.Apply();
		}
	}

	/// <summary>
	/// This is the reverse of ApplyLightingSettings: it captures the current scene ambient colours
	/// into this palette.
	/// </summary>
	private void StoreLightingSettings()
	{
		ambientSkyColor = RenderSettings.ambientSkyColor;
		ambientGroundColor = RenderSettings.ambientGroundColor;
		ambientEquatorColor = RenderSettings.ambientEquatorColor;
	}

	public void ApplyLightingSettings()
	{
		RenderSettings.ambientSkyColor = ambientSkyColor;
		RenderSettings.ambientGroundColor = ambientGroundColor;
		RenderSettings.ambientEquatorColor = ambientEquatorColor;
	}

	/// <summary>
	/// Reads the skybox material's current values into the fields, the reverse of
	/// ApplySkyboxSettings. If no material is set, it logs a warning and leaves the fields
	/// unchanged.
	/// </summary>
	public void GetSkyboxValues()
	{
		if (proceduralSkyboxMaterial != null)
		{
			// Store skybox properties
			skyboxSunSize = proceduralSkyboxMaterial.GetFloat("_SunSize");
			skyboxAtmosphereThickness = proceduralSkyboxMaterial.GetFloat("_AtmosphereThickness");
			skyboxSkyTint = proceduralSkyboxMaterial.GetColor("_SkyTint");
			skyboxGroundColor = proceduralSkyboxMaterial.GetColor("_GroundColor");
			skyboxExposure = proceduralSkyboxMaterial.GetFloat("_Exposure");
		}
		else
		{
			Debug.LogWarning("Procedural Skybox Material is not assigned.");
		}
	}

	/// <summary>
	/// Without a material nothing happens, and no warning is logged here.
	/// </summary>
	public void ApplySkyboxSettings()
	{
		if (proceduralSkyboxMaterial != null)
		{
			// Apply skybox properties
			proceduralSkyboxMaterial.SetFloat("_SunSize", skyboxSunSize);
			proceduralSkyboxMaterial.SetFloat("_AtmosphereThickness", skyboxAtmosphereThickness);
			proceduralSkyboxMaterial.SetColor("_SkyTint", skyboxSkyTint);
			proceduralSkyboxMaterial.SetColor("_GroundColor", skyboxGroundColor);
			proceduralSkyboxMaterial.SetFloat("_Exposure", skyboxExposure);

			// Update the skybox
			RenderSettings.skybox = proceduralSkyboxMaterial;
			// Environment lighting is recomputed after the skybox changes, so ambient light drawn
			// from the sky follows the new values.
			DynamicGI.UpdateEnvironment();  // Ensure the environment lighting updates
		}
	}

	/// <summary>
	/// Rebuilds the list with one entry per detail prototype, indexed 0..n-1. Only healthyColor is
	/// read, while ApplyTerrainDetailColors writes the colour to both healthy and dry.
	/// </summary>
	public void GetTerrainDetailColors()
	{
		if (terrainData == null)
		{
			Debug.LogWarning("TerrainData is not assigned.");
			return;
		}

		terrainDetailColors.Clear();

		for (int i = 0; i < terrainData.detailPrototypes.Length; i++)
		{
			var detail = terrainData.detailPrototypes[i];
			terrainDetailColors.Add(new TerrainDetailColorPair(i, detail.healthyColor, this));
		}
	}

	public void ApplyTerrainDetailColors()
	{
		if (terrainData == null)
		{
			Debug.LogWarning("TerrainData is not assigned.");
			return;
		}

		// Clone copies the array but not the prototype objects inside it. The edited array is then
		// assigned back so the terrain data takes the new prototypes.
		var detailPrototypes = terrainData.detailPrototypes.Clone() as DetailPrototype[];

		for (var i = 0; i < terrainDetailColors.Count; i++)
		{
			var terrainDetailColor = terrainDetailColors[i];
			// DetailMeshIndex must be a valid prototype index. If the terrain has lost prototypes
			// since GetTerrainDetailColors ran, this index goes out of range.
			detailPrototypes[terrainDetailColor.DetailMeshIndex].healthyColor = terrainDetailColor.Color;
			detailPrototypes[terrainDetailColor.DetailMeshIndex].dryColor = terrainDetailColor.Color;
		}

		terrainData.detailPrototypes = detailPrototypes;
	}

	/// <summary>
	/// Works like GetTerrainDetailColors, but stores each layer's diffuseRemapMax as its tint.
	/// </summary>
	public void GetTerrainLayerTints()
	{
		if (terrainData == null)
		{
			Debug.LogWarning("TerrainData is not assigned.");
			return;
		}

		terrainLayerTints.Clear();

		for (int i = 0; i < terrainData.terrainLayers.Length; i++)
		{
			var layer = terrainData.terrainLayers[i];
			terrainLayerTints.Add(new TerrainLayerTintPair(i, layer.diffuseRemapMax, this));
		}
	}

	public void ApplyTerrainLayerTints()
	{
		if (terrainData == null)
		{
			Debug.LogWarning("TerrainData is not assigned.");
			return;
		}

		// The cloned array still holds the same TerrainLayer objects, so setting diffuseRemapMax
		// also changes those layer assets. Assigning the array back updates the terrain data.
		var newTerrainLayers = terrainData.terrainLayers.Clone() as TerrainLayer[];

		for (var i = 0; i < terrainLayerTints.Count; i++)
		{
			var terrainLayerTint = terrainLayerTints[i];
			newTerrainLayers[terrainLayerTint.LayerIndex].diffuseRemapMax = terrainLayerTint.TintColor;
		}

		terrainData.terrainLayers = newTerrainLayers;
	}

	public void ApplyDirectionalLightSettings()
	{
		directionalLightSettings.ApplyDirectionalLightSettings();
	}

	/// <summary>
	/// Only volume B is set here, so its weight is left as Lerp last set it.
	/// </summary>
	public void ApplyPostFX()
	{
		Main.PostFXVolumeB.profile = postFXProfile;
	}

	public void ApplyParticles()
	{
		foreach (var svs in sharedVariableSettings)
		{
			// Each entry writes its value and colour to its shared variable.
			svs.ApplyVariables();
		}
	}

	/// <summary>
	/// Sets every ambience volume at once, after stopping any running fade so the fade cannot
	/// overwrite the new volumes.
	/// </summary>
	public void ApplySounds()
	{
		KillSoundFades();

		Main.AudioManager.dayTimeAmbienceA.volume = Mathf.Pow(volumeDayTimeA, 2.0f);
		Main.AudioManager.dayTimeAmbienceB.volume = Mathf.Pow(volumeDayTimeB, 2.0f);
		Main.AudioManager.dayTimeAmbienceC.volume = Mathf.Pow(volumeDayTimeC, 2.0f);
		Main.AudioManager.dayTimeAmbienceD.volume = Mathf.Pow(volumeDayTimeD, 2.0f);
		Main.AudioManager.dayTimeAmbienceE.volume = Mathf.Pow(volumeDayTimeE, 2.0f);

		Main.AudioManager.rainAmbienceA.volume = Mathf.Pow(volumeRainA, 2.0f);
		Main.AudioManager.rainAmbienceB.volume = Mathf.Pow(volumeRainB, 2.0f);
		Main.AudioManager.rainAmbienceC.volume = Mathf.Pow(volumeRainC, 2.0f);
		
		Main.AudioManager.nightAmbienceA.volume = Mathf.Pow(volumeNightA, 2.0f);
		Main.AudioManager.nightAmbienceB.volume = Mathf.Pow(volumeNightB, 2.0f);
		Main.AudioManager.nightAmbienceC.volume = Mathf.Pow(volumeNightC, 2.0f);
	}
	
	public void ApplySounds(float _fadeTime)
	{
		KillSoundFades();

		// Joined tweens all start together, so every source reaches its squared target after
		// _fadeTime seconds.
		soundFadeSequence = DOTween.Sequence();

		soundFadeSequence.Join(Main.AudioManager.dayTimeAmbienceA.DOFade(Mathf.Pow(volumeDayTimeA, 2.0f), _fadeTime));
		soundFadeSequence.Join(Main.AudioManager.dayTimeAmbienceB.DOFade(Mathf.Pow(volumeDayTimeB, 2.0f), _fadeTime));
		soundFadeSequence.Join(Main.AudioManager.dayTimeAmbienceC.DOFade(Mathf.Pow(volumeDayTimeC, 2.0f), _fadeTime));
		soundFadeSequence.Join(Main.AudioManager.dayTimeAmbienceD.DOFade(Mathf.Pow(volumeDayTimeD, 2.0f), _fadeTime));
		soundFadeSequence.Join(Main.AudioManager.dayTimeAmbienceE.DOFade(Mathf.Pow(volumeDayTimeE, 2.0f), _fadeTime));

		soundFadeSequence.Join(Main.AudioManager.rainAmbienceA.DOFade(Mathf.Pow(volumeRainA, 2.0f), _fadeTime));
		soundFadeSequence.Join(Main.AudioManager.rainAmbienceB.DOFade(Mathf.Pow(volumeRainB, 2.0f), _fadeTime));
		soundFadeSequence.Join(Main.AudioManager.rainAmbienceC.DOFade(Mathf.Pow(volumeRainC, 2.0f), _fadeTime));
		
		soundFadeSequence.Join(Main.AudioManager.nightAmbienceA.DOFade(Mathf.Pow(volumeNightA, 2.0f), _fadeTime));
		soundFadeSequence.Join(Main.AudioManager.nightAmbienceB.DOFade(Mathf.Pow(volumeNightB, 2.0f), _fadeTime));
		soundFadeSequence.Join(Main.AudioManager.nightAmbienceC.DOFade(Mathf.Pow(volumeNightC, 2.0f), _fadeTime));
	}

	/// <summary>
	/// Kill(false) stops the fade without completing it. Volumes stay wherever the fade left them.
	/// </summary>
	public void KillSoundFades()
	{
		if (soundFadeSequence != null)
		{
			if (soundFadeSequence.IsActive())
			{
				soundFadeSequence.Kill(false);
			}
		}
	}

	#region Lerp

	/// <summary>
	/// Writes the blend of a and b into result and applies ambient lighting, post FX weights,
	/// shared variables, material colours and sounds. Skybox, directional light and additional
	/// material values are only stored, so a later ApplyAllColors(true) is needed to push them out.
	/// </summary>
	public static void Lerp(ColorPalette a, ColorPalette b, float t, ColorBlendingCurves blendingCurves, bool invertBlendingCurves, ref ColorPalette result)
	{
		// With invertBlendingCurves, each curve is sampled at 1-t and its output is flipped. For
		// example, t=0.25 samples at 0.75; if the curve gives 0.9 there, the blend uses 0.1. The
		// curve is in effect mirrored.
		t = invertBlendingCurves ? 1.0f-t : t;
		
		// Each category has its own curve, so one t can blend ambient light, skybox, sounds and so
		// on at different rates.
		var ambientColorT = blendingCurves.ambientColorsCurve.Evaluate(t);

		if (invertBlendingCurves)
		{
			ambientColorT = 1.0f - ambientColorT;
		}
		
		var directionalLightSettingsT = blendingCurves.directionalLightSettingsCurve.Evaluate(t);
		
		if (invertBlendingCurves)
		{
			directionalLightSettingsT = 1.0f - directionalLightSettingsT;
		}
		
		var skyboxT = blendingCurves.skyboxSettingsCurve.Evaluate(t);
		
		if (invertBlendingCurves)
		{
			skyboxT = 1.0f - skyboxT;
		}
		
		var fogMaterialT = blendingCurves.fogMaterialSettingsCurve.Evaluate(t);
		
		if (invertBlendingCurves)
		{
			fogMaterialT = 1.0f - fogMaterialT;
		}
		
		var postFXSettingsT = blendingCurves.postFXCurve.Evaluate(t);
		
		if (invertBlendingCurves)
		{
			postFXSettingsT = 1.0f - postFXSettingsT;
		}
		
		var sharedVariablesT = blendingCurves.sharedVariablesCurve.Evaluate(t);

		if (invertBlendingCurves)
		{
			sharedVariablesT = 1.0f - sharedVariablesT;
		}
		
		var materialColorLerpT = blendingCurves.materialColorsCurve.Evaluate(t);
		
		if (invertBlendingCurves)
		{
			materialColorLerpT = 1.0f - materialColorLerpT;
		}
		
		var exceptionMaterialLerpT = blendingCurves.exceptionMaterialsCurve.Evaluate(t);
		
		if (invertBlendingCurves)
		{
			exceptionMaterialLerpT = 1.0f - exceptionMaterialLerpT;
		}

		var soundsT = blendingCurves.soundsCurve.Evaluate(t);

		if (invertBlendingCurves)
		{
			soundsT = 1.0f - soundsT;
		}
		
		//lerp lighting colors
		result.ambientSkyColor = Color.Lerp(a.ambientSkyColor, b.ambientSkyColor, ambientColorT);
		result.ambientGroundColor = Color.Lerp(a.ambientGroundColor, b.ambientGroundColor, ambientColorT);
		result.ambientEquatorColor = Color.Lerp(a.ambientEquatorColor, b.ambientEquatorColor, ambientColorT);
		// Only colour and intensity are blended; the light is found and set when
		// ApplyDirectionalLightSettings runs.
		result.directionalLightSettings.lightColor = Color.Lerp(a.directionalLightSettings.lightColor, b.directionalLightSettings.lightColor, directionalLightSettingsT);
		result.directionalLightSettings.intensity = Mathf.Lerp(a.directionalLightSettings.intensity, b.directionalLightSettings.intensity, directionalLightSettingsT);

		//lerp skybox settings
		result.skyboxSunSize = Mathf.Lerp(a.skyboxSunSize, b.skyboxSunSize, skyboxT);
		result.skyboxAtmosphereThickness = Mathf.Lerp(a.skyboxAtmosphereThickness, b.skyboxAtmosphereThickness, skyboxT);
		result.skyboxSkyTint = Color.Lerp(a.skyboxSkyTint, b.skyboxSkyTint, skyboxT);
		result.skyboxGroundColor = Color.Lerp(a.skyboxGroundColor, b.skyboxGroundColor, skyboxT);
		result.skyboxExposure = Mathf.Lerp(a.skyboxExposure, b.skyboxExposure, skyboxT);

		// The loop runs over result's count, so a and b must have at least that many entries,
		// matched by position.
		for (var i = 0; i < result.additionalMaterialSetups.Count; i++)
		{
			result.additionalMaterialSetups[i].color = Color.Lerp(a.additionalMaterialSetups[i].color, b.additionalMaterialSetups[i].color, fogMaterialT);
			result.additionalMaterialSetups[i].emissionColor = Color.Lerp(a.additionalMaterialSetups[i].emissionColor, b.additionalMaterialSetups[i].emissionColor, fogMaterialT);
		}
        
		// Both volumes get full profiles and split the weight. With postFXSettingsT 0.3, A gets
		// 0.7 and B gets 0.3. Without both volumes, only the stored profile changes.
		if (Main.PostFXVolumeA != null && Main.PostFXVolumeB != null)
		{
			Main.PostFXVolumeA.profile = a.postFXProfile;
			Main.PostFXVolumeB.profile = b.postFXProfile;
			Main.PostFXVolumeA.weight = 1.0f - postFXSettingsT;
			Main.PostFXVolumeB.weight = postFXSettingsT;
		}

		// The stored profile is b's whatever t is, so ApplyPostFX after a blend shows b's profile.
		result.postFXProfile = b.postFXProfile;

		//lerp variables 
		if (a.sharedVariableSettings.Count == b.sharedVariableSettings.Count)
		{
			// The list is replaced, not edited, so result never shares entries with a or b. If the
			// counts differ, result keeps its old list and nothing is applied.
			result.sharedVariableSettings = new List<SharedVariableSettings>();

			for (var i = 0; i < a.sharedVariableSettings.Count; i++)
			{
				// Pairs whose shared variable differs at the same position are skipped, so the new
				// list can be shorter than a's.
				if (a.sharedVariableSettings[i].sharedVariable == b.sharedVariableSettings[i].sharedVariable)
				{
					var tempTargetValue = Mathf.Lerp(a.sharedVariableSettings[i].targetValue, b.sharedVariableSettings[i].targetValue, sharedVariablesT);
					var tempTargetColor = Color.Lerp(a.sharedVariableSettings[i].targetColor, b.sharedVariableSettings[i].targetColor, sharedVariablesT);
					
					result.sharedVariableSettings.Add(new SharedVariableSettings
					{
						sharedVariable = a.sharedVariableSettings[i].sharedVariable,
						targetValue = tempTargetValue,
						targetColor = tempTargetColor
					});
                    
					// The entry just added is the last one, since skipped pairs add none.
					result.sharedVariableSettings[result.sharedVariableSettings.Count - 1].ApplyVariables();
				}
			}
		}

		//lerp materials
		if (a.materialColors.Count == b.materialColors.Count)
		{
			result.materialColors = new List<MaterialColorPair>();

			for (var i = 0; i < a.materialColors.Count; i++)
			{
				// Pairs are matched by position and must have the same MaterialName; unmatched
				// pairs are dropped from result.
				if (a.materialColors[i].MaterialName == b.materialColors[i].MaterialName)
				{
					// Materials listed in exceptionMaterials follow their own curve, so they can
					// change at a different rate from the rest.
					var temp1 = blendingCurves.exceptionMaterials.Contains(a.materialColors[i].Material) ? exceptionMaterialLerpT : materialColorLerpT;

					var tempColor = Color.Lerp(a.materialColors[i].Color, b.materialColors[i].Color, temp1);
					var tempEmissionColor = Color.Lerp(a.materialColors[i].EmissionColor, b.materialColors[i].EmissionColor, temp1);

					result.materialColors.Add(new MaterialColorPair(a.materialColors[i].MaterialName, tempColor, tempEmissionColor, a.materialColors[i].Material));
				}
			}

			// This runs only when the counts match; otherwise result keeps and does not re-apply
			// its old colours.
			result.ApplyMaterialColors();
		}

		// All three palettes' fades are stopped, since a fade started from a or b would fight the
		// per-frame volumes set below.
		a.KillSoundFades();
		b.KillSoundFades();
		result.KillSoundFades();

		result.volumeDayTimeA = Mathf.Lerp(a.volumeDayTimeA, b.volumeDayTimeA, soundsT);
		result.volumeDayTimeB = Mathf.Lerp(a.volumeDayTimeB, b.volumeDayTimeB, soundsT);
		result.volumeDayTimeC = Mathf.Lerp(a.volumeDayTimeC, b.volumeDayTimeC, soundsT);
		result.volumeDayTimeD = Mathf.Lerp(a.volumeDayTimeD, b.volumeDayTimeD, soundsT);
		result.volumeDayTimeE = Mathf.Lerp(a.volumeDayTimeE, b.volumeDayTimeE, soundsT);
		
		result.volumeRainA = Mathf.Lerp(a.volumeRainA, b.volumeRainA, soundsT);
		result.volumeRainB = Mathf.Lerp(a.volumeRainB, b.volumeRainB, soundsT);
		result.volumeRainC = Mathf.Lerp(a.volumeRainC, b.volumeRainC, soundsT);

		result.volumeNightA = Mathf.Lerp(a.volumeNightA, b.volumeNightA, soundsT);
		result.volumeNightB = Mathf.Lerp(a.volumeNightB, b.volumeNightB, soundsT);
		result.volumeNightC = Mathf.Lerp(a.volumeNightC, b.volumeNightC, soundsT);

		// Volumes are set at once rather than faded, because Lerp is expected to be called again
		// as t changes.
		result.ApplySounds();
	}

	#endregion

	#region Copy

	public ColorPalette()
	{
	}

	/// <summary>
	/// This copy constructor and CreateDeepCopy do the same work. Colours, numbers and lists get
	/// new instances, while Material, TerrainData, VolumeProfile and shared variable references
	/// still point at the same objects.
	/// </summary>
	public ColorPalette(ColorPalette original)
	{
		ambientSkyColor = original.ambientSkyColor;
		ambientGroundColor = original.ambientGroundColor;
		ambientEquatorColor = original.ambientEquatorColor;
		// The light settings get a new object, so blending into this copy does not change the
		// original's light settings.
		directionalLightSettings = new DirectionalLightSettings
		{
			lightColor = original.directionalLightSettings.lightColor,
			intensity = original.directionalLightSettings.intensity
		};
		proceduralSkyboxMaterial = original.proceduralSkyboxMaterial;
		skyboxSunSize = original.skyboxSunSize;
		skyboxAtmosphereThickness = original.skyboxAtmosphereThickness;
		skyboxSkyTint = original.skyboxSkyTint;
		skyboxGroundColor = original.skyboxGroundColor;
		skyboxExposure = original.skyboxExposure;
		materialsFolderPath = original.materialsFolderPath;

		materialColors = original.materialColors.Select(mc => new MaterialColorPair(mc.MaterialName, mc.Color, mc.EmissionColor, mc.Material)).ToList();
		additionalMaterialSetups = original.additionalMaterialSetups.Select(mc => new AdditionalMaterialSetup(mc.material, mc.color, mc.emissionColor)).ToList();
		terrainData = original.terrainData;
		// The new terrain pairs point to this copy, not to the original, so their handlers apply
		// through this palette.
		terrainDetailColors = original.terrainDetailColors.Select(tdc => new TerrainDetailColorPair(tdc.DetailMeshIndex, tdc.Color, this)).ToList();
		terrainLayerTints = original.terrainLayerTints.Select(tlt => new TerrainLayerTintPair(tlt.LayerIndex, tlt.TintColor, this)).ToList();
		postFXProfile = original.postFXProfile;
		sharedVariableSettings = original.sharedVariableSettings.Select(svs => new SharedVariableSettings { sharedVariable = svs.sharedVariable, targetValue = svs.targetValue, targetColor = svs.targetColor }).ToList();

		volumeDayTimeA = original.volumeDayTimeA;
		volumeDayTimeB = original.volumeDayTimeB;
		volumeDayTimeC = original.volumeDayTimeC;
		volumeDayTimeD = original.volumeDayTimeD;
		volumeDayTimeE = original.volumeDayTimeE;
		volumeRainA = original.volumeRainA;
		volumeRainB = original.volumeRainB;
		volumeRainC = original.volumeRainC;
		volumeNightA = original.volumeNightA;
		volumeNightB = original.volumeNightB;
		volumeNightC = original.volumeNightC;
	}
	
	/// <summary>
	/// Overwrites this existing palette in place, which suits a result palette that Lerp later
	/// writes into.
	/// </summary>
	public void CreateDeepCopy(ColorPalette original)
	{
		ambientSkyColor = original.ambientSkyColor;
		ambientGroundColor = original.ambientGroundColor;
		ambientEquatorColor = original.ambientEquatorColor;
		directionalLightSettings = new DirectionalLightSettings
		{
			lightColor = original.directionalLightSettings.lightColor,
			intensity = original.directionalLightSettings.intensity
		};
		proceduralSkyboxMaterial = original.proceduralSkyboxMaterial;
		skyboxSunSize = original.skyboxSunSize;
		skyboxAtmosphereThickness = original.skyboxAtmosphereThickness;
		skyboxSkyTint = original.skyboxSkyTint;
		skyboxGroundColor = original.skyboxGroundColor;
		skyboxExposure = original.skyboxExposure;
		materialsFolderPath = original.materialsFolderPath;

		materialColors = original.materialColors.Select(mc => new MaterialColorPair(mc.MaterialName, mc.Color, mc.EmissionColor, mc.Material)).ToList();
		additionalMaterialSetups = original.additionalMaterialSetups.Select(mc => new AdditionalMaterialSetup(mc.material, mc.color, mc.emissionColor)).ToList();
		terrainData = original.terrainData;
		terrainDetailColors = original.terrainDetailColors.Select(tdc => new TerrainDetailColorPair(tdc.DetailMeshIndex, tdc.Color, this)).ToList();
		terrainLayerTints = original.terrainLayerTints.Select(tlt => new TerrainLayerTintPair(tlt.LayerIndex, tlt.TintColor, this)).ToList();
		postFXProfile = original.postFXProfile;
		sharedVariableSettings = original.sharedVariableSettings.Select(svs => new SharedVariableSettings { sharedVariable = svs.sharedVariable, targetValue = svs.targetValue, targetColor = svs.targetColor }).ToList();

		volumeDayTimeA = original.volumeDayTimeA;
		volumeDayTimeB = original.volumeDayTimeB;
		volumeDayTimeC = original.volumeDayTimeC;
		volumeDayTimeD = original.volumeDayTimeD;
		volumeDayTimeE = original.volumeDayTimeE;
		volumeRainA = original.volumeRainA;
		volumeRainB = original.volumeRainB;
		volumeRainC = original.volumeRainC;
		volumeNightA = original.volumeNightA;
		volumeNightB = original.volumeNightB;
		volumeNightC = original.volumeNightC;
	}

	#endregion

	/// <summary>
	/// One material with its base and emission colours. The base colour is shown with alpha, and
	/// the emission colour is HDR without alpha.
	/// </summary>
	[System.Serializable]
	public class MaterialColorPair
	{
		public string MaterialName;
		[ColorUsage(true, false)]
		public Color Color;
		[ColorUsage(false, true)]
		public Color EmissionColor;
		[HideInInspector]
		public Material Material;

		public MaterialColorPair(string materialName, Color color, Color emissionColor, Material material)
		{
			MaterialName = materialName;
			Color = color;
			EmissionColor = emissionColor;
			Material = material;
		}

		/// <summary>
		/// Unlike ApplyMaterialColors, these handlers check for a missing Material.
		/// </summary>
		void OnColorChanged()
		{
			if (Material != null)
			{
				Material.SetColor("_BaseColor", Color);
			}
		}

		void OnEmissionColorChanged()
		{
			if (Material != null)
			{
				Material.SetColor("_EmissionColor", EmissionColor);
			}
		}
	}

	[System.Serializable]
	public class AdditionalMaterialSetup
	{
		public Material material;
		
		[ColorUsage(true, false)]
		public Color color;
		
		[ColorUsage(false, true)]
		public Color emissionColor;

		public AdditionalMaterialSetup(Material _material, Color _color, Color _emissionColor)
		{
			material = _material;
			color = _color;
			emissionColor = _emissionColor;
		}

		/// <summary>
		/// Sets base colour, then emission, skipping both when no material is assigned.
		/// </summary>
		public void Apply()
		{
			OnColorChanged();
			OnEmissionColorChanged();
		}
		
		private void OnColorChanged()
		{
			if (material != null)
			{
				material.SetColor("_BaseColor", color);
			}
		}

		private void OnEmissionColorChanged()
		{
			if (material != null)
			{
				material.SetColor("_EmissionColor", emissionColor);
			}
		}
	}

	/// <summary>
	/// One terrain detail prototype, by index, with the colour that ApplyTerrainDetailColors writes
	/// to it. The palette reference is hidden in the inspector and set by the constructor.
	/// </summary>
	[System.Serializable]
	public class TerrainDetailColorPair
	{
		public int DetailMeshIndex;
		[ColorUsage(false, false)]
		public Color Color;
		
		[HideInInspector]
		public ColorPalette ColorPalette;

		public TerrainDetailColorPair(int detailMeshIndex, Color color, ColorPalette colorPalette)
		{
			DetailMeshIndex = detailMeshIndex;
			Color = color;
			ColorPalette = colorPalette;
		}

		/// <summary>
		/// Re-applies every detail colour in the owning palette, not just this one.
		/// </summary>
		void OnColorChanged()
		{
			ColorPalette.ApplyTerrainDetailColors();
		}
	}

	[System.Serializable]
	public class TerrainLayerTintPair
	{
		public int LayerIndex;
		[ColorUsage(false, false)]
		public Color TintColor;

		/// <summary>
		/// The owning palette is set by the constructor; this handler re-applies all layer tints
		/// through it.
		/// </summary>
		private ColorPalette colorPalette;

		public TerrainLayerTintPair(int layerIndex, Color tintColor, ColorPalette colorPaletteReference)
		{
			LayerIndex = layerIndex;
			TintColor = tintColor;
			colorPalette = colorPaletteReference;
		}

		void OnColorChanged()
		{
			colorPalette.ApplyTerrainLayerTints();
		}
	}

	[System.Serializable]
	public class DirectionalLightSettings
	{
		public Color lightColor = Color.white;
		public float intensity = 1.0f;

		/// <summary>
		/// Uses the first Light the search returns, which need not be a directional one. If there
		/// is no light, nothing changes.
		/// </summary>
		public void ApplyDirectionalLightSettings()
		{
			Light directionalLight = FindFirstObjectByType<Light>();

			if (directionalLight)
			{
				directionalLight.intensity = intensity;
				directionalLight.color = lightColor;
			}
		}
	}

	/// <summary>
	/// Pairs a shared variable with the number and colour it should hold.
	/// </summary>
	[System.Serializable]
	public class SharedVariableSettings
	{
		public SharedVariable sharedVariable;
		public float targetValue;
		public Color targetColor = Color.white;

		public void ApplyVariables()
		{
			// Entries without a variable are skipped, and the value and colour are always written
			// together.
			if (sharedVariable)
			{
				sharedVariable.Value = targetValue;
				sharedVariable.ColorValue = targetColor;
			}
		}
	}
}
