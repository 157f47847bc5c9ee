// Stand-in for TextMeshPro's TMP_Dropdown (TMPro; the package is not on this machine): the option list,
// the chosen index raising onValueChanged, the caption, and the open list that Show() builds (a
// ScrollRect with one Toggle per option) and Hide() removes. The host sets value as a player would.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;

            public OptionData(string text)
            {
                m_Text = text;
            }

            public string text => m_Text;
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] private TMP_Text m_CaptionText;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        // The open list, a child of the dropdown while it is shown.
        [NonSerialized] private GameObject m_Dropdown;

        /// <summary>
        /// The text that shows the chosen option (RefreshShownValue writes it), or null.
        /// </summary>
        public TMP_Text captionText
        {
            set
            {
                m_CaptionText = value;
                RefreshShownValue();
            }
        }

        public List<OptionData> options => m_Options;

        public DropdownEvent onValueChanged => m_OnValueChanged;

        /// <summary>
        /// The chosen option's index, clamped to the options; a change raises onValueChanged.
        /// With no options it stays as it is.
        /// </summary>
        public int value
        {
            get => m_Value;
            set => SetValue(value, true);
        }

        public void SetValueWithoutNotify(int input) => SetValue(input, false);

        private void SetValue(int input, bool sendCallback)
        {
            if (m_Options.Count == 0)
            {
                return;
            }
            int newValue = Mathf.Clamp(input, 0, m_Options.Count - 1);
            if (newValue == m_Value)
            {
                return;
            }
            m_Value = newValue;
            RefreshShownValue();
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        /// <summary>
        /// Writes the chosen option's text to the caption ("" when there is none).
        /// </summary>
        public void RefreshShownValue()
        {
            if (m_CaptionText == null)
            {
                return;
            }
            OptionData data = CurrentOption();
            m_CaptionText.text = data != null ? data.text : "";
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        public void AddOptions(List<string> options)
        {
            foreach (string option in options)
            {
                m_Options.Add(new OptionData(option));
            }
            RefreshShownValue();
        }

        /// <summary>
        /// Opens the list: a child "Dropdown List" with a ScrollRect whose content holds one
        /// "Item N: text" per option, each with a Toggle (on for the chosen option) and a label;
        /// the chosen option's toggle is selected. Nothing happens when the dropdown is inactive,
        /// not interactable or already open.
        /// </summary>
        public void Show()
        {
            if (!isActiveAndEnabled || !interactable || m_Dropdown != null)
            {
                return;
            }
            m_Dropdown = CreateRect("Dropdown List", transform);
            ScrollRect scrollRect = m_Dropdown.AddComponent<ScrollRect>();
            RectTransform viewport = CreateRect("Viewport", m_Dropdown.transform).GetComponent<RectTransform>();
            RectTransform content = CreateRect("Content", viewport).GetComponent<RectTransform>();
            scrollRect.viewport = viewport;
            scrollRect.content = content;

            Toggle selectedToggle = null;
            for (int i = 0; i < m_Options.Count; i++)
            {
                string optionText = m_Options[i].text;
                GameObject item = CreateRect("Item " + i.ToString(CultureInfo.InvariantCulture) + ": " + optionText, content);
                Toggle toggle = item.AddComponent<Toggle>();
                toggle.isOn = i == m_Value;
                TextMeshProUGUI label = CreateRect("Item Label", item.transform).AddComponent<TextMeshProUGUI>();
                label.text = optionText;
                if (toggle.isOn)
                {
                    selectedToggle = toggle;
                }
            }
            if (selectedToggle != null)
            {
                selectedToggle.Select();
            }
        }

        /// <summary>
        /// Closes the list (removed at once, so a following lookup no longer finds it) and selects
        /// the dropdown again.
        /// </summary>
        public void Hide()
        {
            DestroyList();
            Select();
        }

        private void DestroyList()
        {
            if (m_Dropdown != null)
            {
                DestroyImmediate(m_Dropdown);
            }
            m_Dropdown = null;
        }

        private void OnDisable()
        {
            DestroyList();
        }

        // The chosen option (m_Value is kept in range), or null when there are none.
        private OptionData CurrentOption()
        {
            return m_Options.Count == 0 ? null : m_Options[m_Value];
        }

        private static GameObject CreateRect(string name, Transform parent)
        {
            GameObject created = new GameObject(name, typeof(RectTransform));
            created.transform.SetParent(parent, false);
            return created;
        }

        public override string Describe()
        {
            OptionData data = CurrentOption();
            string line = "value=" + m_Value.ToString(CultureInfo.InvariantCulture);
            if (data != null)
            {
                line += " \"" + data.text + "\"";
            }
            return DescribeWith(line);
        }
    }
}
