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
        /// <summary>
        /// The size here comes only from sizeDelta. In Unity, anchors that are apart also add the
        /// parent's size to rect.
        /// </summary>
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
        /// <summary>
        /// An empty body in this stub; Unity rebuilds the layout of every canvas here.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public int pixelDragThreshold { get; set; } = 10;
    }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }
    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public TextAnchor alignment { get; set; }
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
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        public Sprite sprite { get; set; }
        public Type type { get; set; }
        float fill = 1f;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Selectable : UIBehaviour { public bool interactable { get; set; } = true; }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>
        /// The eventData argument is ignored in this stub, so any pointer button clicks. Unity's
        /// Button reacts only to the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        float valueField;
        public float value
        {
            get => valueField;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == valueField) return;
                valueField = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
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
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public Text textComponent { get; set; }
        string textField = "";
        public string text
        {
            get => textField;
            set
            {
                // This stub raises onValueChanged on every set, even when the text has not
                // changed. Unity's InputField returns early in that case.
                textField = value ?? "";
                if (textComponent != null) textComponent.text = textField;
                onValueChanged.Invoke(textField);
            }
        }
    }

}
