/*
 * Snapshots the values of every toggle, TMP dropdown and slider found under the children of
 * parentOfComponentsToStore when the scene starts, and can later put them all back.
 * StoreDefaultValues runs once from Start; RestoreDefaults writes each stored value and fires the
 * control's onValueChanged so listeners react as if the user had changed it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResetDefaultValues : MonoBehaviour
{
    private Dictionary<Toggle, bool> toggleDefaults = new Dictionary<Toggle, bool>();
    private Dictionary<TMP_Dropdown, int> dropdownDefaults = new Dictionary<TMP_Dropdown, int>();
    private Dictionary<Slider, float> sliderDefaults = new Dictionary<Slider, float>();

    public Transform parentOfComponentsToStore;

    void StoreDefaultValues()
    {
        // Clear existing values
        toggleDefaults.Clear();
        dropdownDefaults.Clear();
        sliderDefaults.Clear();

        // Store defaults for settings that are not children of this transform
        if (parentOfComponentsToStore != null)
        {
            foreach (Transform child in parentOfComponentsToStore)
            {
                // Skipping this object's own transform leaves its controls out of the snapshot;
                // GetComponentsInChildren(true) still includes inactive controls elsewhere.
                if (child == transform) continue;

                foreach (Toggle toggle in child.GetComponentsInChildren<Toggle>(true))
                {
                    toggleDefaults[toggle] = toggle.isOn;
                }

                foreach (TMP_Dropdown dropdown in child.GetComponentsInChildren<TMP_Dropdown>(true))
                {
                    dropdownDefaults[dropdown] = dropdown.value;
                }

                foreach (Slider slider in child.GetComponentsInChildren<Slider>(true))
                {
                    sliderDefaults[slider] = slider.value;
                }
            }
        }
    }

    public void RestoreDefaults()
    {
        foreach (var toggleDefault in toggleDefaults)
        {
            toggleDefault.Key.isOn = toggleDefault.Value;
            // Invoking after the assignment runs the listeners even when the control already held
            // its default.
            toggleDefault.Key.onValueChanged.Invoke(toggleDefault.Key.isOn);
        }

        foreach (var dropdownDefault in dropdownDefaults)
        {
            dropdownDefault.Key.value = dropdownDefault.Value;
            // RefreshShownValue updates the caption to the restored option.
            dropdownDefault.Key.RefreshShownValue();
            dropdownDefault.Key.onValueChanged.Invoke(dropdownDefault.Key.value);
        }

        foreach (var sliderDefault in sliderDefaults)
        {
            sliderDefault.Key.value = sliderDefault.Value;
            sliderDefault.Key.onValueChanged.Invoke(sliderDefault.Key.value);
        }
    }

    private void Start()
    {
        StoreDefaultValues();
    }
}
