// A stand-in for the Unity engine: the UI components, their events and the event system's
// selection, as the game's menu uses them.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action calls;
        public void AddListener(Action call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T>
    {
        Action<T> calls;
        public void AddListener(Action<T> call) => calls += call;
        public void Invoke(T arg) => calls?.Invoke(arg);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Component
    {
        string current = "";

        public string text
        {
            get => current;
            set => current = Shown(current, value, "Text", value);
        }
    }

    public class Image : Component
    {
        Sprite current;

        public Sprite sprite
        {
            get => current;
            set => current = Shown(current, value, "Sprite", value?.name);
        }
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>The value stays between minValue and maxValue; onValueChanged is called whenever it
    /// changes, also when a script sets it.</summary>
    public class Slider : Component
    {
        float current;
        public float minValue = 0, maxValue = 1;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current)
                    return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public interface ISelectHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>OnDeselect goes to the components of the object selected before, OnSelect to the new one's.</summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == currentSelectedGameObject)
                return;
            var data = new BaseEventData();
            foreach (var handler in currentSelectedGameObject?.GetComponents<IDeselectHandler>() ?? new IDeselectHandler[0])
                handler.OnDeselect(data);
            currentSelectedGameObject = selected;
            foreach (var handler in selected?.GetComponents<ISelectHandler>() ?? new ISelectHandler[0])
                handler.OnSelect(data);
        }
    }
}
