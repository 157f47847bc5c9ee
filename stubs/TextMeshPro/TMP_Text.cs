// Stand-in for TextMeshPro's text components and font asset (TMPro; the package is not on this
// machine): the text, how many characters show, colour, font and spacing; nothing is drawn.
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
    }

    public class TMP_Text : Graphic
    {
        private const int AllCharacters = 99999;
        private const int DescribedLength = 60;

        [SerializeField] protected string m_text = "";
        [SerializeField] protected int m_maxVisibleCharacters = AllCharacters;
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected float m_characterSpacing;

        public string text
        {
            get => m_text;
            set => m_text = value;
        }

        /// <summary>
        /// How many characters of the text show, from the start (99999: all).
        /// </summary>
        public int maxVisibleCharacters
        {
            set => m_maxVisibleCharacters = value;
        }

        public TMP_FontAsset font
        {
            get => m_fontAsset;
            set => m_fontAsset = value;
        }

        /// <summary>
        /// Extra space between characters, in em/100.
        /// </summary>
        public float characterSpacing
        {
            get => m_characterSpacing;
            set => m_characterSpacing = value;
        }

        public override string Describe()
        {
            string shown = m_text ?? "";
            if (shown.Length > DescribedLength)
            {
                shown = shown.Substring(0, DescribedLength) + "...";
            }
            shown = shown.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
            string line = "text=\"" + shown + "\"";
            if (m_maxVisibleCharacters != AllCharacters)
            {
                line += " maxVisibleCharacters=" + m_maxVisibleCharacters.ToString(CultureInfo.InvariantCulture);
            }
            if (m_fontAsset != null)
            {
                line += " font=" + m_fontAsset.name + " spacing=" + m_characterSpacing.ToString(CultureInfo.InvariantCulture);
            }
            return line;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
