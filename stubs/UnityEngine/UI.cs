// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and pointer handling (UnityEngine.EventSystems).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        /// <summary>
        /// There is no RemoveListener here, unlike Unity's UnityEvent.
        /// </summary>
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { }

    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1;
        [SerializeField] float valueField;
        /// <summary>
        /// Setting value clamps but fires no event, while Unity's Slider invokes onValueChanged
        /// when its value changes.
        /// </summary>
        public float value { get => valueField; set => valueField = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Dropdown : Behaviour
    {
        public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged = new DropdownEvent();
        [SerializeField] int valueField;
        public int value { get => valueField; set { if (value == valueField) return; valueField = value; onValueChanged.Invoke(value); } }
    }
}
