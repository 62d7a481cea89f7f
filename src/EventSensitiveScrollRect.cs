/*
 * Keeps the selected UI element visible in a ScrollRect on the same object. On each selection
 * update it measures the element along one axis, chosen by isHorizontal. It turns the scroll's
 * normalized position into a visible range in the same units, and when the element sticks out past
 * either end it scrolls just far enough to show it plus a margin. ToggleMenu also calls
 * OnUpdateSelected directly when it is selected.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EventSensitiveScrollRect : MonoBehaviour, IUpdateSelectedHandler
{
    /// <summary>
    /// Room left past the element's edge, as a fraction of its own size: a 100-unit element gets 30
    /// units.
    /// </summary>
    static float SCROLL_MARGIN = 0.3f;

    ScrollRect sr;
    public bool isHorizontal;

    public void Awake()
    {
        sr = gameObject.GetComponent<ScrollRect>();
    }
    public void OnUpdateSelected(BaseEventData eventData)
    {
        // Without a ScrollRect found in Awake, every update is ignored.
        if (sr == null) return;
        if (isHorizontal)
        {
            float contentWidth = sr.content.rect.width;
            float viewportWidth = sr.viewport.rect.width;
            float elementPos = eventData.selectedObject.transform.localPosition.x;
            float elementMax = elementPos + eventData.selectedObject.GetComponent<RectTransform>().rect.width/2;
            float elementMin = elementPos - eventData.selectedObject.GetComponent<RectTransform>().rect.width / 2;
            // Example: content 1000, viewport 400 and position 0.5 give a minimum of 600 * 0.5 -
            // 1000 = -700 and a maximum of -300.
            float viewportMin = (contentWidth - viewportWidth) * sr.normalizedPosition.x - contentWidth;
            float viewportMax = viewportMin + viewportWidth;
            float newElementPosition;

            if (elementMax > viewportMax)
            { newElementPosition = (elementMax - viewportWidth) + eventData.selectedObject.GetComponent<RectTransform>().rect.width * SCROLL_MARGIN; }
            else if (elementMin < viewportMin)
            { newElementPosition = elementMin - eventData.selectedObject.GetComponent<RectTransform>().rect.width * SCROLL_MARGIN; }
            else
            { return; }

            // Inverts the range formula: an element spanning -250 to -150, with the numbers above,
            // gives (-150 - 400) + 30 = -520, and (-520 + 1000) / 600 = 0.8, whose range -520 to
            // -120 shows it.
            float movement = (newElementPosition + contentWidth) / (contentWidth - viewportWidth); //  Linear conversion from first range to second range
            // Each branch moves only its own axis and keeps the other one's scroll.
            sr.normalizedPosition = new Vector2(Mathf.Clamp01(movement), sr.normalizedPosition.y);
            return;
        }
        else
        {
            float contentHeigth = sr.content.rect.height;
            float viewportHeigth = sr.viewport.rect.height;
            float elementPos = eventData.selectedObject.transform.localPosition.y;
            float elementMax = elementPos + eventData.selectedObject.GetComponent<RectTransform>().rect.height/2;
            float elementMin = elementPos - eventData.selectedObject.GetComponent<RectTransform>().rect.height / 2;
            float viewportMin = (contentHeigth - viewportHeigth) * sr.normalizedPosition.y - contentHeigth;
            float viewportMax = viewportMin + viewportHeigth;
            float newElementPosition;

            if (elementMax > viewportMax) //top side above viewport
            { newElementPosition = (elementMax - viewportHeigth) + eventData.selectedObject.GetComponent<RectTransform>().rect.height * SCROLL_MARGIN; }
            else if (elementMin < viewportMin)
            { newElementPosition = elementMin - eventData.selectedObject.GetComponent<RectTransform>().rect.height * SCROLL_MARGIN; }
            else
            { return; }

            float movement = (newElementPosition + contentHeigth) / (contentHeigth - viewportHeigth); //  Linear conversion from first range to second range
            sr.normalizedPosition = new Vector2(sr.normalizedPosition.x, Mathf.Clamp01(movement));
        }

    }
}
