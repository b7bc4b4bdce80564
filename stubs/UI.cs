// Stand-in for Unity's UI, events and event system: the widgets hold what they show, and the host
// presses, drags and selects for the user.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Component
    {
        public string text = "";
    }

    public class Dropdown : Component
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        /// <summary>
        /// Setting value only stores it, with no range check and no notice, unlike Unity's
        /// Dropdown, which clamps it and calls onValueChanged.
        /// </summary>
        public int value;
        public List<OptionData> options = new List<OptionData>();
    }

    public class ScrollRect : Component
    {
        public Scrollbar verticalScrollbar;
        public Scrollbar horizontalScrollbar;
    }

    public class Scrollbar : Component
    {
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        private float _value;

        public float value
        {
            get { return _value; }
            // This notifies on every set, even an unchanged value or one outside 0 to 1, where
            // Unity clamps and notifies only on a change.
            set { _value = value; onValueChanged.Invoke(value); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IEventSystemHandler { }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
