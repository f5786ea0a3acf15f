// Stand-in for the Unity engine's UI: events, graphics and controls, and the event system that
// finds what lies under the pointer. Controls raise onValueChanged only on a change, and a button
// does nothing while it is not interactable, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void Invoke(T0 arg0) { foreach (var l in listeners.ToList()) l(arg0); }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public Text() { color = new Color(0.2f, 0.2f, 0.2f); }
        public string text { get; set; } = string.Empty;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        /// <summary>
        /// Only the flag and the active state count here; Unity's Selectable also refuses
        /// interaction under a CanvasGroup that is not interactable, which this stub ignores.
        /// </summary>
        public bool IsInteractable() => interactable && isActiveAndEnabled;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // The eventData is ignored, so a click with any pointer button presses the button,
            // whereas Unity's Button reacts only to the left button.
            if (IsInteractable()) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        private float current;
        /// <summary>
        /// Setting minValue or maxValue here leaves value as it was, while Unity's Slider clamps
        /// value again to the new range; this stub also has no whole-number rounding.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public SliderEvent onValueChanged { get; private set; } = new SliderEvent();

        public float value
        {
            get => current;
            set
            {
                var v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        private bool on;
        public ToggleEvent onValueChanged { get; private set; } = new ToggleEvent();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button toggles here, whereas Unity's Toggle answers only the left
            // button.
            if (IsInteractable()) isOn = !isOn;
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        private int current;
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; private set; } = new DropdownEvent();

        public int value
        {
            get => current;
            set
            {
                var v = Math.Max(0, Math.Min(value, options.Count - 1));
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }

        internal override Component CloneComponent()
        {
            var copy = (Dropdown)base.CloneComponent();
            copy.options = options.Select(o => new OptionData(o.text)).ToList();
            copy.onValueChanged = new DropdownEvent();
            return copy;
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }

        private string current = string.Empty;
        public OnChangeEvent onValueChanged { get; private set; } = new OnChangeEvent();

        public string text
        {
            get => current;
            set
            {
                var v = value ?? string.Empty;
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    /// <summary>Tracks the selected object and finds the UI graphics under a screen point.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject { get; private set; }

        public void Awake() => current = this;

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        /// <summary>Active graphics whose screen rect holds the point, the one drawn on top first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            var hits = Scene.RootObjects
                .SelectMany(r => r.GetComponentsInChildren<UI.Graphic>(false))
                .Where(g => g.enabled && g.transform is RectTransform rt && rt.ScreenRect.Contains(eventData.position))
                .Select(g => new RaycastResult { gameObject = g.gameObject })
                .Reverse();
            raycastResults.AddRange(hits);
        }
    }
}
