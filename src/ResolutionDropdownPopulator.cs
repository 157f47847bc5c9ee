/*
 * Fills a TMP dropdown with the screen resolutions Unity reports, one entry per width and height,
 * largest first, and preselects the one in use. If one or none are reported it appends a fixed
 * fallback list and preselects a 1920-wide entry instead. Runs from Awake and can be called again
 * to rebuild the options.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Linq;

public class ResolutionDropdownPopulator : MonoBehaviour
{
    public TMP_Dropdown resolutionDropdown;

    List<Resolution> resolutions;

    void Awake()
    {
        PopulateDropdown();
    }

    public void PopulateDropdown()
    {
        resolutions = new List<Resolution>(Screen.resolutions);
        bool generateFallbackResolutionsList = false;
        // A single reported entry is kept, and the fallback sizes are appended after it.
        if (resolutions.Count <= 1)
        {
            Debug.Log("Less than 2 resolutions reported by Screen.resolutions. Generating Fallback Resolutions List");
            generateFallbackResolutionsList = true;
            resolutions.Add(new Resolution { width = 1920, height = 1080 });
            resolutions.Add(new Resolution { width = 1600, height = 900 });
            resolutions.Add(new Resolution { width = 1366, height = 768 });
            resolutions.Add(new Resolution { width = 1280, height = 720 });
            resolutions.Add(new Resolution { width = 1024, height = 576 });
            resolutions.Add(new Resolution { width = 960, height = 540 });
            resolutions.Add(new Resolution { width = 854, height = 480 });
            resolutions.Add(new Resolution { width = 800, height = 450 });
            resolutions.Add(new Resolution { width = 720, height = 405 });
            resolutions.Add(new Resolution { width = 640, height = 360 });
            resolutions.Add(new Resolution { width = 2560, height = 1440 });
            resolutions.Add(new Resolution { width = 3840, height = 2160 });
        }

        foreach(Resolution res in resolutions)
        {
            Debug.Log($"Resolutions before sorting: {res.width} x {res.height} @{res.refreshRateRatio}");
        }

        Debug.Log("Sorting.");

        // The refresh rate is copied from the first entry, which exists by now because a list with
        // fewer than two entries received the fallbacks.
        if (!resolutions.Any(res => res.width == 1920 && res.height == 1080))
        {
            resolutions.Add(new Resolution { width = 1920, height = 1080, refreshRateRatio = resolutions[0].refreshRateRatio });
        }
        

        // GroupBy keeps the first entry for each size, dropping the same size at other refresh
        // rates, so each label appears once.
        resolutions = resolutions.GroupBy(res => new { res.width, res.height })
            .Select(group => group.First()).ToList();

        // Example: 1920x1080, 2560x1440 and 1920x1200 become 2560x1440, 1920x1200, 1920x1080.
        resolutions = resolutions.OrderByDescending(res => res.width).ThenByDescending(res => res.height).ToList();

        foreach (Resolution res in resolutions)
        {
            Debug.Log($"Resolutions after sorting: {res.width} x {res.height} @{res.refreshRateRatio}");
        }

        List<string> options = new List<string>();

        int currentResolutionIndex = 0;

        for (int i = 0; i < resolutions.Count; i++)
        {
            string option = resolutions[i].width.ToString() + " x " + resolutions[i].height.ToString();
            options.Add(option);

            // With a reported list the entry matching Screen.currentResolution is chosen; without
            // a match, index 0, the largest size, stays selected.
            if (!generateFallbackResolutionsList)
            {
                if (resolutions[i].width == Screen.currentResolution.width && resolutions[i].height == Screen.currentResolution.height)
                {
                    currentResolutionIndex = i;
                }
            } else
            {
                // The last 1920-wide entry wins, which after the descending height sort is the
                // shortest one, e.g. 1920x1080 over 1920x1200.
                if (resolutions[i].width == 1920)
                {
                    currentResolutionIndex = i;
                }
            }
        }

        resolutionDropdown.ClearOptions();
        resolutionDropdown.AddOptions(options);
        // SetValueWithoutNotify selects the entry without firing onValueChanged, so no listener
        // applies a resolution while the list is being built.
        resolutionDropdown.SetValueWithoutNotify(currentResolutionIndex);
        resolutionDropdown.RefreshShownValue();
        Debug.Log("Done With Resolution Population.");
    }
}
