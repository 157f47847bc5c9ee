// Stand-in for the Localization package's LocalizationSettings (the package is not on this machine):
// the available locales (a list the host fills before loading the scene), the selected locale
// (setting a different one raises SelectedLocaleChanged) and an initialization operation that is
// already done. The first read picks the startup locale: the first available one. Everything is
// cleared on Engine.Resetting.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Localization.Settings
{
    /// <summary>The locales the game offers.</summary>
    public class LocalesProvider
    {
        private readonly List<Locale> m_Locales = new List<Locale>();

        /// <summary>The available locales; the first is the startup locale.</summary>
        public List<Locale> Locales => m_Locales;

        /// <summary>The locale with that code (case-insensitive), or null.</summary>
        public Locale GetLocale(string code)
        {
            foreach (Locale locale in m_Locales)
            {
                if (string.Equals(locale.Identifier.Code, code, StringComparison.OrdinalIgnoreCase))
                {
                    return locale;
                }
            }
            return null;
        }
    }

    /// <summary>An operation that is already complete: as a coroutine step it ends at once.</summary>
    public struct LocalizationInitializationOperation : IEnumerator
    {
        public object Current => null;

        public bool MoveNext()
        {
            return false;
        }

        public void Reset()
        {
        }
    }

    public static class LocalizationSettings
    {
        private static readonly LocalesProvider s_Available = new LocalesProvider();
        private static Locale s_Selected;
        private static bool s_Initialized;

        static LocalizationSettings()
        {
            Engine.Resetting += () =>
            {
                s_Available.Locales.Clear();
                s_Selected = null;
                s_Initialized = false;
                SelectedLocaleChanged = null;
            };
        }

        /// <summary>Raised with the new locale when the selection changes.</summary>
        public static event Action<Locale> SelectedLocaleChanged;

        public static LocalesProvider AvailableLocales => s_Available;

        /// <summary>Done already (the startup locale is picked when it is read).</summary>
        public static LocalizationInitializationOperation InitializationOperation
        {
            get
            {
                Initialize();
                return new LocalizationInitializationOperation();
            }
        }

        /// <summary>
        /// The locale in use. Setting a different one (null too) raises SelectedLocaleChanged;
        /// setting the same one does nothing.
        /// </summary>
        public static Locale SelectedLocale
        {
            get
            {
                Initialize();
                return s_Selected;
            }
            set
            {
                Initialize();
                if (s_Selected == value)
                {
                    return;
                }
                s_Selected = value;
                SelectedLocaleChanged?.Invoke(value);
            }
        }

        private static void Initialize()
        {
            if (s_Initialized)
            {
                return;
            }
            s_Initialized = true;
            if (s_Selected == null && s_Available.Locales.Count > 0)
            {
                s_Selected = s_Available.Locales[0];
            }
        }
    }
}
