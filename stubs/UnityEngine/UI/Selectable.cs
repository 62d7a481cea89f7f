// Stand-in for UnityEngine.UI's selectables: navigation links (explicit, or the nearest selectable in the direction), Select, interactable, Button, Toggle and Slider.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct Navigation
    {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }

        public Mode mode;
        public Selectable selectOnUp;
        public Selectable selectOnDown;
        public Selectable selectOnLeft;
        public Selectable selectOnRight;

        public static Navigation defaultNavigation => new Navigation { mode = Mode.Automatic };
    }

    public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        static readonly List<Selectable> enabledSelectables = new List<Selectable>();

        public Navigation navigation = Navigation.defaultNavigation;
        public bool interactable = true;

        internal override void EngineEnable() => enabledSelectables.Add(this);

        internal override void EngineDisable() => enabledSelectables.Remove(this);

        /// <summary>
        /// Unity also refuses interaction when an enclosing CanvasGroup disallows it; this stub
        /// checks only the flag.
        /// </summary>
        public virtual bool IsInteractable() => interactable;

        public virtual void Select()
        {
            if (EventSystem.current == null || EventSystem.current.alreadySelecting)
                return;
            EventSystem.current.SetSelectedGameObject(gameObject);
        }

        Selectable FindSelectable(Vector3 direction)
        {
            Selectable best = null;
            float bestScore = float.NegativeInfinity;
            Vector3 from = transform.position;
            foreach (Selectable other in enabledSelectables)
            {
                if (other == this || !other.IsInteractable() || !other.isActiveAndEnabled || other.navigation.mode == Navigation.Mode.None)
                    continue;
                Vector3 toOther = other.transform.position - from;
                float dot = Vector3.Dot(direction, toOther);
                if (dot <= 0f)
                    continue;
                float score = dot / toOther.sqrMagnitude;
                if (score > bestScore)
                {
                    bestScore = score;
                    best = other;
                }
            }
            return best;
        }

        /// <summary>
        /// Horizontal and Vertical modes still search every direction here, whereas Unity finds
        /// up/down only with the Vertical bit set and left/right only with the Horizontal bit set.
        /// </summary>
        Selectable Find(Selectable explicitLink, Vector3 direction)
        {
            if (navigation.mode == Navigation.Mode.Explicit)
                return explicitLink;
            if (navigation.mode == Navigation.Mode.None)
                return null;
            return FindSelectable(direction);
        }

        public virtual Selectable FindSelectableOnUp() => Find(navigation.selectOnUp, Vector3.up);

        public virtual Selectable FindSelectableOnDown() => Find(navigation.selectOnDown, Vector3.down);

        public virtual Selectable FindSelectableOnLeft() => Find(navigation.selectOnLeft, Vector3.left);

        public virtual Selectable FindSelectableOnRight() => Find(navigation.selectOnRight, Vector3.right);

        public virtual void OnMove(AxisEventData eventData)
        {
            Selectable next = null;
            switch (eventData.moveDir)
            {
                case MoveDirection.Up: next = FindSelectableOnUp(); break;
                case MoveDirection.Down: next = FindSelectableOnDown(); break;
                case MoveDirection.Left: next = FindSelectableOnLeft(); break;
                case MoveDirection.Right: next = FindSelectableOnRight(); break;
            }
            if (next != null && next.IsActive())
                eventData.selectedObject = next.gameObject;
        }

        public virtual void OnSelect(BaseEventData eventData) { }

        public virtual void OnDeselect(BaseEventData eventData) { }

        public virtual void OnPointerDown(PointerEventData eventData) { }

        public virtual void OnPointerUp(PointerEventData eventData) { }

        public virtual void OnPointerEnter(PointerEventData eventData) { }

        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        void Press()
        {
            if (IsActive() && IsInteractable())
                onClick.Invoke();
        }

        public virtual void OnPointerClick(PointerEventData eventData) => Press();

        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(on);
            }
        }

        /// <summary>
        /// Unity's Toggle ignores clicks other than the left button and clicks while inactive or
        /// not interactable, and it honours a ToggleGroup; this stub flips on any click.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) => isOn = !isOn;

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (IsActive() && IsInteractable())
                isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue;
        public float maxValue = 1f;
        public bool wholeNumbers;
        float current;

        public float value
        {
            get => current;
            set
            {
                float clamped = Mathf.Clamp(wholeNumbers ? Mathf.RoundToInt(value) : value, minValue, maxValue);
                if (current == clamped)
                    return;
                current = clamped;
                onValueChanged.Invoke(current);
            }
        }

        float Step => wholeNumbers ? 1f : (maxValue - minValue) * 0.1f;

        public override Selectable FindSelectableOnLeft() => navigation.mode == Navigation.Mode.Automatic ? null : base.FindSelectableOnLeft();

        public override Selectable FindSelectableOnRight() => navigation.mode == Navigation.Mode.Automatic ? null : base.FindSelectableOnRight();

        public override void OnMove(AxisEventData eventData)
        {
            // Left and Right always step the value while the slider is interactable, even under
            // explicit navigation with a link set; Unity steps only when
            // FindSelectableOnLeft/Right gives null and otherwise navigates, and it also supports
            // vertical sliders.
            if (eventData.moveDir == MoveDirection.Left && IsInteractable())
                value -= Step;
            else if (eventData.moveDir == MoveDirection.Right && IsInteractable())
                value += Step;
            else
                base.OnMove(eventData);
        }
    }
}
