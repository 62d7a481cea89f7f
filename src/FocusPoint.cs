/*
 * Eases focusFrom toward focusTo each frame at a rate scaled by focusSpeed and writes it into the
 * Cinemachine post-processing focus offset; Awake publishes the instance as current.
 */
using Cinemachine.PostFX;
using UnityEngine;

public class FocusPoint : MonoBehaviour
{
    public CinemachinePostProcessing cinemachinePostProcessing;

    public static FocusPoint current;

    public float focusTo;
    public float focusFrom;
    public float focusSpeed = 1f;
    public float focusChangeTo = -50f;


    public void Awake()
    {
        current = this;
    }

    public void Update()
    {
        focusFrom = Mathf.Lerp(focusFrom, focusTo, Time.deltaTime * focusSpeed);

        cinemachinePostProcessing.m_FocusOffset = focusFrom;
    }
}
