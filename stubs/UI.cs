// Plain stand-in for the Unity engine, not Unity itself: events, UI, the event system and TextMesh Pro text.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected List<Delegate> calls = new();

        public void RemoveAllListeners() => calls.Clear();

        internal UnityEventBase Copy()
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.calls = new List<Delegate>(calls);
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    /// <summary>A blank placeholder: the image is its colour over its rect.</summary>
    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick;
    }

    /// <summary>A horizontal slider from 0 to 1 over its rect; a new value invokes onValueChanged.</summary>
    public class Slider : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent<float> onValueChanged;
        float current;

        public float value
        {
            get => current;
            set
            {
                // The range is fixed at 0 to 1 in this stub, while Unity's Slider clamps to its
                // own minValue and maxValue, which only default to 0 and 1.
                value = Mathf.Clamp01(value);
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        internal void Drag(Vector3 pointer)
        {
            var rect = (RectTransform)transform;
            float width = rect.sizeDelta.x * rect.lossyScale.x;
            value = (pointer.x - rect.position.x + width / 2) / width;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        void Awake() => current = this;
        public bool IsPointerOverGameObject() => Player.UIHit() != null;
    }

    public class PointerEventData
    {
        public enum InputButton { Left }
        public InputButton button;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }
}
