/*
 * Floating on-screen analog stick driven by pointer events, ignoring the middle mouse button. A
 * press places frame and handle under the pointer, enters Tap, and starts a coroutine that turns
 * Tap into Held at the end of the frame, then calls OnHeldAction once per frame while held.
 * Dragging moves the handle, clamps it to maxAxis while pulling the frame along, and recomputes
 * the input vector; release enters Released, which drops to None at the end of the frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class NewJoystick : MonoBehaviour, IDragHandler, IEventSystemHandler, IPointerUpHandler, IPointerDownHandler
{
    public Animator animator;

    [Header("Components")]
    public RectTransform analogFrame;
    public RectTransform analogCircle;
    public RectTransform tapTransform;

    public Transform mouseAimer;


    public enum PressInput { None, Tap, Held, Released }

    public PressInput pressInput;

    /// <summary>
    /// Inside this class and its subclasses the name Input means this property, not
    /// UnityEngine.Input.
    /// </summary>
    public PressInput Input => pressInput;
    public bool IsTap() => pressInput == PressInput.Tap;
    public bool IsHeld() => pressInput == PressInput.Held;
    public bool IsReleased() => pressInput == PressInput.Released;
    public bool IsIdle() => pressInput == PressInput.None;
    /// <summary>
    /// Reads as zero while idle; the stored inputVector itself is not cleared.
    /// </summary>
    public Vector2 InputVector => pressInput == PressInput.None? Vector2.zero : inputVector;
    public float Horizontal => pressInput == PressInput.None ? 0 : inputVector.x;
    public float Vertical => pressInput == PressInput.None ? 0 : inputVector.y;
    public Vector2 Direction => new Vector2(Horizontal, Vertical);

    protected Vector2 inputVector = Vector2.zero;
    public bool isDragging;
    private float maxAxis = 1f;
    /// <summary>
    /// UpdateInputVector overwrites this with the normalized handle position, so where a press
    /// places the frame depends on the last handle position.
    /// </summary>
    public Vector3 defaultOffset = new Vector3(0, 1, 0);
    int tapCount = 0;


    private void OnEnable()
    {
        if (tapTransform != null)
            tapTransform.gameObject.SetActive(false);
        analogFrame.gameObject.SetActive(false);
        animator.SetTrigger("Tap");
        pressInput = PressInput.None;
    }

    void Start()
    {
        // The handle's reach is a quarter of the frame width, e.g. 50 units for a 200-wide frame;
        // until Start it is 1.
        maxAxis = analogFrame.sizeDelta.x * 0.25f;
    }

    protected void ClampToHandleLimit()
    {
        Vector2 p = analogCircle.anchoredPosition;
        if (p.magnitude > maxAxis)
        {
            Vector2 lastpos = p;
            // E.g. maxAxis 50 and handle (60, 80): p becomes (30, 40) and the frame shifts by (30,
            // 40), following the pointer.
            p = p.normalized * maxAxis;

            analogFrame.anchoredPosition += (lastpos - p);
        }
        analogCircle.anchoredPosition = p;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Middle) return;
        Debug.Log("drag");

        if (tapTransform != null)
        {
            SetDraggedPosition(tapTransform, eventData);
        }

        SetDraggedPosition(analogCircle, eventData);

        ClampToHandleLimit();
        UpdateInputVector();
        isDragging = true;
        // A drag goes straight to Held even if the end-of-frame step has not run.
        pressInput = PressInput.Held;
    }

    public void ResetHandle()
    {
        globalMousePosLast = globalMousePosDelta = Vector3.zero;
        analogCircle.anchoredPosition = Vector2.zero;
    }

    public Vector3 globalMousePosLast;
    public Vector3 globalMousePosDelta;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Middle) return;
        animator.SetTrigger("Tap");
        ResetHandle();

        SetDraggedPosition(analogFrame, eventData);
        pressInput = PressInput.Tap;
        SetVisibility(true);

        if (tapTransform != null)
        {
            SetDraggedPosition(tapTransform, eventData);
        }

        SetDraggedPosition(analogCircle, eventData);

        ClampToHandleLimit();
        UpdateInputVector();
        OnTapAction();

        StartCoroutine(InputHeld());
    }

    public void SetVisibility(bool visible)
    {
        analogFrame.gameObject.SetActive(visible);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Middle) return;
        AnimateRelease();
    }

    public void AnimateTap()
    {
        Debug.LogError("Tap");
        animator.SetTrigger("Tap");
    }

    public void AnimateRelease()
    {
        inputVector = Vector2.zero;
        pressInput = PressInput.Released;
        SetVisibility(false);
        OnReleaseAction();
        // Released lasts until the end of this frame unless a new press changes the state first.
        StartCoroutine(InputNone());
        UpdateInputVector();
        ResetHandle();
    }

    public virtual void OnHeldAction()
    {
    }

    public virtual void OnTapAction()
    {
    }

    public virtual void OnReleaseAction()
    {
    }

    private IEnumerator InputNone()
    {
        yield return new WaitForEndOfFrame();
        if (pressInput == PressInput.Released)
        {
            pressInput = PressInput.None;
        }
    }

    private IEnumerator InputHeld()
    {
        yield return new WaitForEndOfFrame();

        // Only Tap advances; a release in the same frame leaves Released alone.
        if (pressInput == PressInput.Tap)
        {
            pressInput = PressInput.Held;
        }

        while (pressInput == PressInput.Held)
        {
            OnHeldAction();
            yield return new WaitForEndOfFrame();
        }
    }

    private void SetDraggedPosition(RectTransform rt, PointerEventData data)
    {
        if (data.button == PointerEventData.InputButton.Middle) return;

        Vector3 worldPoint;

        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, data.position, data.pressEventCamera, out worldPoint))
        {

            if (rt == analogFrame)
            {
                // The frame is shifted from the pointer by defaultOffset scaled by maxAxis; other
                // rects land on the pointer.
                rt.position = worldPoint - defaultOffset * maxAxis;
            }
            else
            {
                rt.position = worldPoint;
            }
            rt.rotation = rt.rotation;
        }

        // The delta is previous minus current point, the reverse of pointer motion.
        globalMousePosDelta = globalMousePosLast - worldPoint;
        globalMousePosLast = worldPoint;
    }

    public void ResetDrag()
    {
    }

    public void UpdateInputVector()
    {
        // Handle position in units of maxAxis, so its length is at most 1 after clamping: (30, 40)
        // with maxAxis 50 gives (0.6, 0.8).
        defaultOffset = inputVector = analogCircle.anchoredPosition / maxAxis;
    }

}
