// Stand-in for the Localization package's LocalizedAsset<TObject> (the package is not on this
// machine): a serializable table of one asset per locale code; LoadAsset returns the asset for
// LocalizationSettings.SelectedLocale, or null when that locale has none. The host fills it with Set.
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

        /// <summary>The asset for the selected locale, or null.</summary>
        public TObject LoadAsset()
        {
            Locale locale = LocalizationSettings.SelectedLocale;
            if (locale == null)
            {
                return null;
            }
            Entry entry = Find(locale.Identifier.Code);
            return entry != null ? entry.asset : null;
        }

        private Entry Find(string localeCode)
        {
            foreach (Entry entry in entries)
            {
                if (entry != null && string.Equals(entry.localeCode, localeCode, StringComparison.OrdinalIgnoreCase))
                {
                    return entry;
                }
            }
            return null;
        }
    }
}
