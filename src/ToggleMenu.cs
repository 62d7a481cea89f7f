/*
 * A Toggle whose navigation target can be set per direction, falling back to its own navigation
 * settings when a slot is empty. Selection is mirrored into a linked UIWindowButton, and up and
 * down queries notify that button. Selecting the toggle asks the enclosing
 * EventSensitiveScrollRect to scroll it into view.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ToggleMenu : Toggle {

    [Tooltip("test")]
    [SerializeField]
    public Selectable upSelectable;
    [SerializeField]
    public Selectable downSelectable;
    [SerializeField]
    public Selectable leftSelectable;
    [SerializeField]
    public Selectable rightSelectable;
    public UIWindowButton windowButton;
    public EventSensitiveScrollRect eventSensitiveScrollRect;

    /// <summary>
    /// Runs when the component is added or reset in the editor, and caches the scroll rect from the
    /// parents.
    /// </summary>
    protected void Reset()
    {
        base.Awake();
        eventSensitiveScrollRect = GetComponentInParent<EventSensitiveScrollRect>();
    }
    public override void OnDeselect(BaseEventData eventData)
    {
        if (windowButton)
        {
            windowButton.selected = false;
        }
        base.OnDeselect(eventData);
    }
    public override void OnSelect(BaseEventData eventData)
    {
        if (windowButton)
        {
            windowButton.selected = true;
        }
        base.OnSelect(eventData);
        // Looked up lazily when Reset never ran or found nothing; with no such parent, no
        // scrolling happens.
        if (eventSensitiveScrollRect == null) eventSensitiveScrollRect = GetComponentInParent<EventSensitiveScrollRect>();
        if (eventSensitiveScrollRect != null) eventSensitiveScrollRect.OnUpdateSelected(eventData);
    }

    public override Selectable FindSelectableOnUp()
    {
        if (windowButton)
        {
            // Runs on every up query, before the target is chosen, even when the move lands on
            // upSelectable.
            windowButton.TriggerSelectUp();
        }
        if (upSelectable != null)
        { return upSelectable; }
        return base.FindSelectableOnUp();
    }

    public override Selectable FindSelectableOnDown()
    {
        if (windowButton)
        {
            windowButton.TriggerSelectDown();
        }
        if (downSelectable != null)
        { return downSelectable; }
        return base.FindSelectableOnDown();
    }

    public override Selectable FindSelectableOnLeft()
    {
        if (leftSelectable != null)
        { return leftSelectable; }
        return base.FindSelectableOnLeft();
    }

    public override Selectable FindSelectableOnRight()
    {
        if (rightSelectable != null)
        { return rightSelectable; }
        return base.FindSelectableOnRight();
    }
}
