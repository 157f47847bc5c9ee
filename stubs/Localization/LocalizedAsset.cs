// Stand-in for the Localization package's LocalizedAsset<TObject> (the package is not on this
// machine): a serializable table of one asset per locale code; LoadAsset returns the asset for
// LocalizationSettings.SelectedLocale. The host fills it with Set, for every locale it offers.
using System;
using System.Collections.Generic;
using UnityEngine.Localization.Settings;

namespace UnityEngine.Localization
{
    [Serializable]
    public class LocalizedAsset<TObject> where TObject : Object
    {
        /// <summary>One locale's asset.</summary>
        [Serializable]
        public class Entry
        {
            public string localeCode;
            public TObject asset;
        }

        /// <summary>The assets by locale code.</summary>
        public List<Entry> entries = new List<Entry>();

        /// <summary>Host: the asset for a locale code (replaces an earlier one for that code).</summary>
        public void Set(string localeCode, TObject asset)
        {
            Entry entry = Find(localeCode);
            if (entry == null)
            {
                entry = new Entry { localeCode = localeCode };
                entries.Add(entry);
            }
            entry.asset = asset;
        }

        /// <summary>The asset for the selected locale.</summary>
        public TObject LoadAsset()
        {
            return Find(LocalizationSettings.SelectedLocale.Identifier.Code).asset;
        }

        // The entry for that code, or null.
        private Entry Find(string localeCode)
        {
            foreach (Entry entry in entries)
            {
                if (string.Equals(entry.localeCode, localeCode, StringComparison.OrdinalIgnoreCase))
                {
                    return entry;
                }
            }
            return null;
        }
    }
}
