/*
 * Swaps a TextMeshProUGUI's font and copies character spacing from a localized prefab whenever the
 * selected locale changes, and once after localization initializes so the starting locale applies
 * too.
 */
using System.Collections;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public class LocalizeFont : MonoBehaviour
{
	TextMeshProUGUI text;
	public LocalizedAsset<TMP_FontAsset> localizedFont;
	public LocalizedAsset<GameObject> localizedUGUIPreset;


	protected virtual void OnEnable()
	{
		text = GetComponent<TextMeshProUGUI>();
		LocalizationSettings.SelectedLocaleChanged += ChangeHandler;
	}

	void OnDisable()
	{
		LocalizationSettings.SelectedLocaleChanged -= ChangeHandler;
	}

	IEnumerator Start()
	{
		// Waiting here means the locale and asset tables are ready before ChangeHandler first
		// loads from them.
		yield return LocalizationSettings.InitializationOperation;

		// Display the default Locale at the start
		ChangeHandler(LocalizationSettings.SelectedLocale);
	}

	protected virtual void ChangeHandler(UnityEngine.Localization.Locale value)
	{
		// The locale argument is unused, because LoadAsset resolves against the currently selected
		// locale and loads synchronously.
		text.font = localizedFont.LoadAsset();

		if (localizedUGUIPreset != null)
		{
			GameObject prefab = localizedUGUIPreset.LoadAsset();

			if (prefab != null)
			{
				TextMeshProUGUI preset = prefab.GetComponent<TextMeshProUGUI>();

				if (preset == null) { Debug.Log("UGUI = null!!"); }
				if (prefab && preset)
				{
					text.characterSpacing = preset.characterSpacing;
				}
			}
			else
			{
				Debug.Log("Preset = null!!", this.gameObject);
			}
		}
	}


}
