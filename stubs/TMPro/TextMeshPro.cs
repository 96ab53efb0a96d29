// Stand-in for TextMesh Pro's UI text and dropdown (TMPro: TMP_Text, TextMeshProUGUI, TMP_Dropdown):
// nothing is laid out or drawn, the components keep their text, options and selection.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        [field: SerializeField] public string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [field: SerializeField] public string text { get; set; }

            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        [SerializeField] int m_Value;

        [field: SerializeField] public List<OptionData> options { get; set; } = new List<OptionData>();
        /// <summary>The text that shows the selected option, if the dropdown has one.</summary>
        [field: SerializeField] public TMP_Text captionText { get; set; }
        [field: SerializeField] public UnityEvent<int> onValueChanged { get; set; } = new UnityEvent<int>();

        /// <summary>The selected option's index, kept within the options; a change fires onValueChanged.</summary>
        public int value
        {
            get => m_Value;
            set
            {
                int v = options.Count == 0 ? 0 : Math.Clamp(value, 0, options.Count - 1);
                if (v == m_Value) return;
                m_Value = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        public void AddOptions(List<string> options)
        {
            foreach (string option in options) this.options.Add(new OptionData(option));
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = m_Value < options.Count ? options[m_Value].text : "";
        }
    }
}
