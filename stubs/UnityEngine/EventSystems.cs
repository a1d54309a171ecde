// Stands in for the Unity engine: UnityEngine.EventSystems pointer events and the EventTrigger role.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour {}

    public class BaseInput
    {
        public Vector2 mousePosition { get { return Input.mousePosition; } }
    }

    public class BaseInputModule
    {
        public BaseInput input = new BaseInput();
    }

    public class BaseEventData
    {
        private static BaseInputModule module = new BaseInputModule();
        public BaseInputModule currentInputModule { get { return module; } }
    }

    public class PointerEventData : BaseEventData {}

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

    /// <summary>
    /// Only five pointer events are handled here, through parallel lists filled by Host.OnPointer.
    /// Unity's EventTrigger also covers drag, drop, scroll, select and more through its triggers
    /// list.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        internal List<EventTriggerType> ids = new List<EventTriggerType>();
        internal List<Action<BaseEventData>> calls = new List<Action<BaseEventData>>();

        private void Fire(EventTriggerType id, BaseEventData e)
        {
            for (int i = 0; i < ids.Count; i++) if (ids[i] == id) calls[i](e);
        }

        public void OnPointerDown(PointerEventData e) { Fire(EventTriggerType.PointerDown, e); }
        public void OnPointerUp(PointerEventData e) { Fire(EventTriggerType.PointerUp, e); }
        public void OnPointerEnter(PointerEventData e) { Fire(EventTriggerType.PointerEnter, e); }
        public void OnPointerExit(PointerEventData e) { Fire(EventTriggerType.PointerExit, e); }
        public void OnPointerClick(PointerEventData e) { Fire(EventTriggerType.PointerClick, e); }
    }
}
