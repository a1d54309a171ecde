// Stands in for the Unity engine: UnityEngine.UI components and UnityEngine.Events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
    }

    public class UnityEvent<T0>
    {
        private List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        private Material mat;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        public void SetNativeSize()
        {
            if (sprite != null) transform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Shadow : UIBehaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
    }

    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight;
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor;
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public bool interactable = true;
        /// <summary>
        /// These tints are only stored; nothing here applies them to a graphic the way Unity's
        /// color transition does.
        /// </summary>
        public ColorBlock colors = new ColorBlock { normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f) };
        [NonSerialized] private bool down, inside;

        protected bool IsPressed() { return isActiveAndEnabled && interactable && down && inside; }
        public virtual void OnPointerDown(PointerEventData eventData) { down = true; }
        public virtual void OnPointerUp(PointerEventData eventData) { down = false; }
        public virtual void OnPointerEnter(PointerEventData eventData) { inside = true; }
        public virtual void OnPointerExit(PointerEventData eventData) { inside = false; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent {}
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> {}
        public ToggleEvent onValueChanged = new ToggleEvent();
        private bool m_IsOn = true;

        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) isOn = !isOn;
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> {}
        public RectTransform content;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        [NonSerialized] private Vector2? prev;

        private static float Norm(float pos, float size) { return size == 0 ? 0 : Mathf.Clamp01(-pos / size); }

        private void LateUpdate()
        {
            if (content == null) return;
            // The value is the offset divided by the content's own size and clamped to 0..1, not
            // Unity's normalized position, which measures against the viewport's overflow.
            Vector2 v = new Vector2(Norm(content.anchoredPosition.x, content.sizeDelta.x), Norm(content.anchoredPosition.y, content.sizeDelta.y));
            if (prev.HasValue && prev.Value != v) onValueChanged.Invoke(v);
            prev = v;
        }
    }
}
