// Stand-in for the Localization package's Locale and LocaleIdentifier (the package is not on this
// machine): a locale is a scriptable object named after its code ("en", "de", ...); the host makes
// them with Locale.CreateLocale and adds them to LocalizationSettings.AvailableLocales.
using System;

namespace UnityEngine.Localization
{
    /// <summary>Identifies a locale by its code.</summary>
    [Serializable]
    public struct LocaleIdentifier : IEquatable<LocaleIdentifier>
    {
        [SerializeField] private string m_Code;

        public LocaleIdentifier(string code)
        {
            m_Code = code ?? "";
        }

        public string Code => m_Code ?? "";

        public bool Equals(LocaleIdentifier other)
        {
            return string.Equals(Code, other.Code, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return obj is LocaleIdentifier other && Equals(other);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Code);
        }

        public static bool operator ==(LocaleIdentifier a, LocaleIdentifier b) => a.Equals(b);

        public static bool operator !=(LocaleIdentifier a, LocaleIdentifier b) => !a.Equals(b);

        public static implicit operator LocaleIdentifier(string code) => new LocaleIdentifier(code);

        public override string ToString()
        {
            return Code;
        }
    }

    /// <summary>A language / region the game can be shown in.</summary>
    public class Locale : ScriptableObject
    {
        [SerializeField] private LocaleIdentifier m_Identifier;

        public LocaleIdentifier Identifier
        {
            get => m_Identifier;
            set => m_Identifier = value;
        }

        /// <summary>A new locale with that code, named after it.</summary>
        public static Locale CreateLocale(string code)
        {
            var locale = CreateInstance<Locale>();
            locale.m_Identifier = new LocaleIdentifier(code);
            locale.name = code ?? "";
            return locale;
        }

        public override string ToString()
        {
            return m_Identifier.Code;
        }
    }
}
