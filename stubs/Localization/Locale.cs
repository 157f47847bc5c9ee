// Stand-in for the Localization package's Locale and LocaleIdentifier (the package is not on this
// machine): a locale is a scriptable object named after its code ("en", "de", ...); the host makes
// them with Locale.CreateLocale and adds them to LocalizationSettings.AvailableLocales.
using System;

namespace UnityEngine.Localization
{
    /// <summary>Identifies a locale by its code.</summary>
    [Serializable]
    public struct LocaleIdentifier
    {
        [SerializeField] private string m_Code;

        public LocaleIdentifier(string code)
        {
            m_Code = code;
        }

        public string Code => m_Code;
    }

    /// <summary>A language / region the game can be shown in.</summary>
    public class Locale : ScriptableObject
    {
        [SerializeField] private LocaleIdentifier m_Identifier;

        public LocaleIdentifier Identifier => m_Identifier;

        /// <summary>A new locale with that code, named after it.</summary>
        public static Locale CreateLocale(string code)
        {
            var locale = CreateInstance<Locale>();
            locale.m_Identifier = new LocaleIdentifier(code);
            locale.name = code;
            return locale;
        }
    }
}
