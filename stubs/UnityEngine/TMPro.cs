// Stand-in for TextMesh Pro (namespace TMPro): texts that keep their string, and the input field.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_TextInfo { public int characterCount; }

    public class TMP_Text : MaskableGraphic
    {
        string textValue = "";
        public float fontSize = 36f;
        public int maxVisibleCharacters = 99999;
        public string text { get { return textValue; } set { textValue = value ?? ""; } }
        /// <summary>The character count of the text, as after the engine lays it out.</summary>
        public TMP_TextInfo textInfo { get { return new TMP_TextInfo { characterCount = textValue.Length }; } }
        public void SetText(string sourceText) { text = sourceText; }
    }


    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public ContentType contentType;
        public Graphic placeholder;
        public TMP_Text textComponent;
        string textValue = "";
        public string text { get { return textValue; } set { value = value ?? ""; if (value == textValue) return; textValue = value; onValueChanged.Invoke(value); } }
        /// <summary>
        /// The body is empty here, so the label is never refreshed, unlike TextMesh Pro, whose
        /// input field redraws its text component at once.
        /// </summary>
        public void ForceLabelUpdate() { }
    }
}
