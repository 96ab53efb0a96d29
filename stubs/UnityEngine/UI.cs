// Stand-in for Unity's UI components (UnityEngine.UI: Graphic, Image, Selectable, Button, Toggle, Slider,
// GraphicRaycaster): nothing is drawn; the components keep their values, fire their events when a value
// changes, and are hit by the pointer through their screen rectangle (see EventSystems.cs).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public bool raycastTarget { get; set; } = true;
    }

    public class Image : Graphic
    {
    }

    public class Selectable : UIBehaviour
    {
        [field: SerializeField] public bool interactable { get; set; } = true;

        /// <summary>What a click on the control does.</summary>
        internal virtual void Press() { }
    }

    public class Button : Selectable
    {
        [System.Serializable] public class ButtonClickedEvent : UnityEvent { }

        [field: SerializeField] public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        internal override void Press() => onClick.Invoke();
    }

    public class Toggle : Selectable
    {
        [SerializeField] bool m_IsOn;

        [field: SerializeField] public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        internal override void Press() => isOn = !isOn;
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_MinValue, m_MaxValue = 1, m_Value;

        [field: SerializeField] public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

        /// <summary>Kept between minValue and maxValue; a change fires onValueChanged.</summary>
        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
        public float minValue { get => m_MinValue; set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
    }

    public class GraphicRaycaster : UIBehaviour
    {
        /// <summary>Adds the UI elements under eventData.position to resultAppendList, topmost first.</summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            foreach (UIBehaviour element in UIBehaviour.ElementsUnder(eventData.position))
                resultAppendList.Add(new RaycastResult { gameObject = element.gameObject });
        }
    }
}
