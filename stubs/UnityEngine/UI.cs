// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events), headless:
// a Text holds its string, an Image its sprite and fill, a control its value; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) => listeners.Add(a);
        public void RemoveListener(UnityAction a) => listeners.Remove(a);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var a in listeners.ToArray()) a(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) => listeners.Add(a);
        public void RemoveListener(UnityAction<T0> a) => listeners.Remove(a);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 v) { foreach (var a in listeners.ToArray()) a(v); }
    }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        // As Unity's: the corners relative to the anchors, derived from anchoredPosition, sizeDelta and pivot.
        public Vector2 offsetMin
        {
            get => anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y);
            set { Vector2 d = value - offsetMin; sizeDelta -= d; anchoredPosition += new Vector2(d.x * (1 - pivot.x), d.y * (1 - pivot.y)); }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + new Vector2(sizeDelta.x * (1 - pivot.x), sizeDelta.y * (1 - pivot.y));
            set { Vector2 d = value - offsetMax; sizeDelta += d; anchoredPosition += new Vector2(d.x * pivot.x, d.y * pivot.y); }
        }
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
        public void SetSizeWithCurrentAnchors(RectTransform.Axis axis, float size) =>
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        public enum Axis { Horizontal = 0, Vertical = 1 }

        internal void CopyFrom(RectTransform r) { sizeDelta = r.sizeDelta; pivot = r.pivot; anchorMin = r.anchorMin; anchorMax = r.anchorMax; }

        // A UI component turns the object's Transform into a RectTransform, as Unity's RequireComponent does.
        internal static RectTransform Replace(Transform t)
        {
            var r = new RectTransform { gameObject = t.gameObject, localPosition = t.localPosition, localRotation = t.localRotation, localScale = t.localScale };
            r.parentField = t.parentField;
            if (t.parentField != null) t.parentField.children[t.parentField.children.IndexOf(t)] = r;
            foreach (var c in t.children) { r.children.Add(c); c.parentField = r; }
            t.gameObject.ReplaceTransform(r);
            return r;
        }
    }

    public struct UILineInfo { public int startCharIdx; public float height; }
    public class TextGenerator { public IList<UILineInfo> lines { get; internal set; } = new List<UILineInfo>(); }

    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
        public int sortingOrder { get; set; }
    }
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public int pixelDragThreshold { get; set; } = 10;
        public GameObject currentSelectedGameObject { get; private set; }
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;
        public void SetSelectedGameObject(GameObject go) => currentSelectedGameObject = go;
        void Awake() { if (current == null) current = this; }
    }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData { public Vector2 position { get; set; } }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public virtual Material material { get; set; }
        public RectTransform rectTransform => (RectTransform)transform;
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => color = new Color(color.r, color.g, color.b, alpha);
        public void SetAllDirty() { }
    }
    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public Font font { get; set; }
        public bool supportRichText { get; set; } = true;
        /// <summary>Headless layout: no wrapping, a line per line break.</summary>
        public TextGenerator cachedTextGenerator
        {
            get
            {
                var lines = new List<UILineInfo> { new UILineInfo { startCharIdx = 0 } };
                for (int i = 0; i < text.Length; i++) if (text[i] == '\n') lines.Add(new UILineInfo { startCharIdx = i + 1 });
                return new TextGenerator { lines = lines };
            }
        }
        public float preferredWidth => text.Length * fontSize * 0.5f;
        public float preferredHeight => fontSize * 1.2f * (text.Count(ch => ch == '\n') + 1);
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get => sprite; set => sprite = value; }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        float fill = 1f;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        public bool preserveAspect { get; set; }
        public void SetNativeSize() { }
    }
    public class RawImage : MaskableGraphic { public Texture texture { get; set; } }

    public class Selectable : UIBehaviour { public bool interactable { get; set; } = true; }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        float valueField;
        public float value
        {
            get => valueField;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == valueField) return;
                valueField = v;
                onValueChanged.Invoke(v);
            }
        }
        public float normalizedValue => maxValue == minValue ? 0 : (value - minValue) / (maxValue - minValue);
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public Graphic graphic { get; set; }
        ToggleGroup groupField;
        public ToggleGroup group
        {
            get => groupField;
            set { groupField?.toggles.Remove(this); groupField = value; value?.toggles.Add(this); if (isOn) value?.NotifyToggleOn(this); }
        }
        bool on;
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                if (!value && groupField != null && !groupField.allowSwitchOff && groupField.ActiveToggles().All(t => t == this)) return;
                on = value;
                if (value) groupField?.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (var t in toggles.ToArray())
                if (t != toggle && t.isOn) { bool keep = allowSwitchOff; allowSwitchOff = true; t.isOn = false; allowSwitchOff = keep; }
        }
        public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t.isOn);
        public bool AnyTogglesOn() => toggles.Any(t => t.isOn);
        public void SetAllTogglesOff() { bool keep = allowSwitchOff; allowSwitchOff = true; foreach (var t in toggles.ToArray()) t.isOn = false; allowSwitchOff = keep; }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public int characterLimit { get; set; }
        string textField = "";
        public string text
        {
            get => textField;
            set
            {
                textField = value ?? "";
                if (characterLimit > 0 && textField.Length > characterLimit) textField = textField.Substring(0, characterLimit);
                if (textComponent != null) textComponent.text = textField;
                onValueChanged.Invoke(textField);
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public float verticalNormalizedPosition { get; set; } = 1f;
        public float horizontalNormalizedPosition { get; set; }
    }

    public class Outline : UIBehaviour { public Color effectColor { get; set; } }
}
