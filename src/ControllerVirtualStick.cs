/*
 * Joystick whose tap, hold and release hooks only log the press state and input vector.
 */
using UnityEngine;

public class ControllerVirtualStick : NewJoystick
{

    public override void OnHeldAction() 
    {
        Debug.Log(Input + " " + InputVector);
    }

    public override void OnTapAction()
    {
        Debug.Log(Input + " " + InputVector);
    }

    public override void OnReleaseAction()
    {
        Debug.Log(Input + " " + InputVector);
    }
}
