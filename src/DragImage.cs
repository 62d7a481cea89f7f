/*
 * Moves a joystick to where the pointer touches this image. Pointer down always repositions it;
 * drags do too unless tapOnly is set. The new position is the pointer's world point on the
 * joystick's own rectangle plane, seen from the press camera.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class DragImage : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
{
    public Canvas canvas;
    public bool tapOnly;
    public bool dragOnSurfaces = true;
    public NewJoystick fixedJoystick;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (tapOnly) return;
    }

    public void OnPointerDown(PointerEventData data)
    {
        SetDraggedPosition(data);
    }

    public void OnDrag(PointerEventData data)
    {
        if (tapOnly) return;
        SetDraggedPosition(data);
    }

    private void SetDraggedPosition(PointerEventData data)
    {
        var rt = fixedJoystick.GetComponent<RectTransform>();
        Vector3 worldPoint;

        // When the ray misses that plane the position is left as it was.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, data.position, data.pressEventCamera, out worldPoint))
        {
            rt.position = worldPoint;
            rt.rotation = rt.rotation;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }
}
