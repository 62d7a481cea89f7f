// Stand-in for UnityEngine.EventSystems: the selected object with its select/deselect handlers, and host-driven navigation, submit and pointer events.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public enum MoveDirection { Left, Up, Right, Down, None }

    public class BaseEventData
    {
        readonly EventSystem eventSystem;

        public BaseEventData(EventSystem eventSystem) => this.eventSystem = eventSystem;

        public GameObject selectedObject
        {
            get => eventSystem?.currentSelectedGameObject;
            set => eventSystem?.SetSelectedGameObject(value);
        }
    }

    public class AxisEventData : BaseEventData
    {
        public MoveDirection moveDir;

        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }

        public InputButton button;
        public Vector2 position;
        public Vector2 delta;
        public Camera pressEventCamera;
        public GameObject pointerPress;
        public GameObject pointerDrag;
        public bool dragging;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }

        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public static class ExecuteEvents
    {
        public static bool Execute<T>(GameObject target, Action<T> handler) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy)
                return false;
            bool handled = false;
            foreach (T h in target.GetComponents<T>())
            {
                if (h is Behaviour b && !b.isActiveAndEnabled)
                    continue;
                handled = true;
                try
                {
                    handler(h);
                }
                catch (Exception e)
                {
                    EngineHost.Report(e);
                }
            }
            return handled;
        }

        public static GameObject GetEventHandler<T>(GameObject start) where T : IEventSystemHandler
        {
            for (Transform t = start?.transform; t != null; t = t.parent)
                foreach (T h in t.gameObject.GetComponents<T>())
                    if (!(h is Behaviour b) || b.isActiveAndEnabled)
                        return t.gameObject;
            return null;
        }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        public static EventSystem current { get; set; }

        public bool sendNavigationEvents = true;
        GameObject selected;
        bool selecting;
        PointerEventData pointer;
        GameObject hovered;

        public GameObject currentSelectedGameObject => selected;

        public bool alreadySelecting => selecting;

        /// <summary>
        /// Enabling makes this system current at once, so the newest enabled system is current.
        /// Unity instead keeps the earliest enabled system current until current is set.
        /// </summary>
        internal override void EngineEnable()
        {
            enabledSystems.Add(this);
            current = this;
        }

        internal override void EngineDisable()
        {
            enabledSystems.Remove(this);
            if (current == this)
                current = enabledSystems.Count > 0 ? enabledSystems[enabledSystems.Count - 1] : null;
        }

        internal override bool UpdatedByEngine => true;

        internal override void EngineUpdate()
        {
            if (selected != null && selected.activeInHierarchy)
                ExecuteEvents.Execute<IUpdateSelectedHandler>(selected, h => h.OnUpdateSelected(new BaseEventData(this)));
        }

        public void SetSelectedGameObject(GameObject obj)
        {
            if (selecting)
            {
                Debug.LogError("Attempting to select " + obj + "while already selecting an object.");
                return;
            }
            selecting = true;
            if (obj == selected)
            {
                selecting = false;
                return;
            }
            BaseEventData data = new BaseEventData(this);
            ExecuteEvents.Execute<IDeselectHandler>(selected, h => h.OnDeselect(data));
            selected = obj;
            ExecuteEvents.Execute<ISelectHandler>(selected, h => h.OnSelect(data));
            selecting = false;
        }

        /// <summary>Host: a navigation move on the selected object, as a stick or arrow key would send.</summary>
        public bool Navigate(MoveDirection direction)
        {
            if (!sendNavigationEvents || selected == null)
                return false;
            return ExecuteEvents.Execute<IMoveHandler>(selected, h => h.OnMove(new AxisEventData(this) { moveDir = direction }));
        }

        /// <summary>Host: the submit button on the selected object.</summary>
        public bool Submit()
        {
            if (selected == null)
                return false;
            return ExecuteEvents.Execute<ISubmitHandler>(selected, h => h.OnSubmit(new BaseEventData(this)));
        }

        /// <summary>Host: the topmost raycast target (a Graphic) whose rectangle holds the screen point.</summary>
        public static GameObject RaycastAll(Vector2 screenPoint)
        {
            GameObject hit = null;
            // The hit is the last matching Graphic in FindObjectsOfType order. It is not sorted by
            // canvas, sorting order or depth as Unity's raycasters sort their results.
            foreach (UI.Graphic g in FindObjectsOfType<UI.Graphic>())
                if (g.raycastTarget && g.isActiveAndEnabled && g.transform is RectTransform rect && rect.ContainsScreenPoint(screenPoint))
                    hit = g.gameObject;
            return hit;
        }

        /// <summary>Host: a pointer pressed, dragged or released at a screen point, sent to what is under it; moving onto or off an object sends it enter or exit.</summary>
        public void Pointer(string phase, Vector2 screenPoint)
        {
            GameObject hit = RaycastAll(screenPoint);
            // Exit and enter go only to the nearest object with an enter handler. Unity sends them
            // along the parents of the old and new objects, up to their common ancestor.
            GameObject under = ExecuteEvents.GetEventHandler<IPointerEnterHandler>(hit);
            if (under != hovered)
            {
                PointerEventData moved = new PointerEventData(this) { position = screenPoint };
                EventSystem previous = current;
                current = this; // as while an event system sends its events: a Select in a handler selects here
                ExecuteEvents.Execute<IPointerExitHandler>(hovered, h => h.OnPointerExit(moved));
                hovered = under;
                ExecuteEvents.Execute<IPointerEnterHandler>(hovered, h => h.OnPointerEnter(moved));
                current = previous;
            }
            if (phase == "down")
            {
                pointer = new PointerEventData(this) { position = screenPoint };
                // Only a pointer-down handler makes an object the press target here. Unity falls
                // back to the nearest click handler, so an object with a click handler but no down
                // handler gets clicks in Unity and none here.
                pointer.pointerPress = ExecuteEvents.GetEventHandler<IPointerDownHandler>(hit);
                pointer.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(hit);
                ExecuteEvents.Execute<IPointerDownHandler>(pointer.pointerPress, h => h.OnPointerDown(pointer));
                return;
            }
            if (pointer == null)
                return;
            pointer.delta = screenPoint - pointer.position;
            pointer.position = screenPoint;
            if (phase == "drag")
            {
                // The first drag phase starts a drag at once. Unity waits until the pointer has
                // moved past its drag threshold.
                if (!pointer.dragging)
                {
                    pointer.dragging = true;
                    ExecuteEvents.Execute<IBeginDragHandler>(pointer.pointerDrag, h => h.OnBeginDrag(pointer));
                }
                ExecuteEvents.Execute<IDragHandler>(pointer.pointerDrag, h => h.OnDrag(pointer));
            }
            else if (phase == "up")
            {
                ExecuteEvents.Execute<IPointerUpHandler>(pointer.pointerPress, h => h.OnPointerUp(pointer));
                // A release without a drag clicks the pressed object wherever the pointer is.
                // Unity clicks only when the release is over the same click target that was
                // pressed.
                if (pointer.dragging)
                    ExecuteEvents.Execute<IEndDragHandler>(pointer.pointerDrag, h => h.OnEndDrag(pointer));
                else
                    ExecuteEvents.Execute<IPointerClickHandler>(pointer.pointerPress, h => h.OnPointerClick(pointer));
                pointer = null;
            }
        }
    }
}
