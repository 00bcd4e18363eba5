// Stand-in for UnityEngine.UI Selectable, Button, Slider, Toggle and InputField (Unity UI): values and events behave as in Unity; a click arrives through OnPointerClick.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;

        /// <summary>
        /// Returns only the serialized flag in this stub; Unity's Selectable also returns false
        /// when a parent CanvasGroup turns interaction off.
        /// </summary>
        public virtual bool IsInteractable() { return m_Interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        /// <summary>A left click runs onClick while the button is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // A null eventData counts as a left click in this stub, so the tests can call it with
            // null; Unity's Button reads eventData.button directly and throws on null.
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            Press();
        }

        void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                if (m_MinValue == value) return;
                m_MinValue = value;
                Set(m_Value);
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                if (m_MaxValue == value) return;
                m_MaxValue = value;
                Set(m_Value);
            }
        }

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set
            {
                if (m_WholeNumbers == value) return;
                m_WholeNumbers = value;
                Set(m_Value);
            }
        }

        public virtual float value
        {
            get { return wholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value); }
        }

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        float ClampValue(float input)
        {
            var v = Mathf.Clamp(input, minValue, maxValue);
            return wholeNumbers ? Mathf.Round(v) : v;
        }

        /// <summary>Stores the clamped value and, if it changed, tells the listeners.</summary>
        protected virtual void Set(float input, bool sendCallback = true)
        {
            var newValue = ClampValue(input);
            if (m_Value == newValue) return;
            m_Value = newValue;
            if (sendCallback) m_OnValueChanged.Invoke(newValue);
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (sendCallback) m_OnValueChanged.Invoke(m_IsOn);
        }

        /// <summary>A left click flips isOn while the toggle is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // As in Button, null is taken as a left click here, where Unity's Toggle would throw.
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected string m_Text = "";
        [SerializeField] int m_CharacterLimit;
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        bool m_Focused;

        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        /// <summary>Ends editing and reports the final text to onEndEdit.</summary>
        public void DeactivateInputField()
        {
            if (!m_Focused) return;
            m_Focused = false;
            m_OnEndEdit.Invoke(m_Text);
        }

        void SetText(string value, bool sendCallback)
        {
            if (value == null) value = "";
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
            if (m_Text == value) return;
            m_Text = value;
            UpdateLabel();
            if (sendCallback) m_OnValueChanged.Invoke(m_Text);
        }

        void UpdateLabel()
        {
            if (m_TextComponent != null) m_TextComponent.text = m_Text;
        }

        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }
    }
}
