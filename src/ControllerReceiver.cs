/*
 * Per-player endpoint for forwarded actions, kept in a static table that ControllerPlayer indexes
 * by playerIndex; the base handlers only print, and subclasses override them.
 */
using UnityEngine;
using UnityEngine.InputSystem;


public class ControllerReceiver : MonoBehaviour
{
    public static ControllerReceiver[] current;

    public int playerIndex;

    public void Awake()
    {
        // The ten-entry table is created by the first receiver; playerIndex must lie in 0 to 9,
        // and a later receiver with the same index replaces the earlier one.
        if (current == null)
            current = new ControllerReceiver[10];

        current[playerIndex] = this;
    }

    public virtual void OnMove2(InputValue inputValue)
    {
        print("move");
    }

    public virtual void OnLook(InputValue inputValue)
    {
        print("look");
    }

    public virtual void OnSlow(InputValue inputValue)
    {
        print("slow");
    }

    public virtual void OnSwitchZL(InputValue inputValue)
    {
        print("switchzl");
    }


    public virtual void OnSwitchL(InputValue inputValue)
    {
        print("switchl");
    }



    public virtual void OnSwitchAnalogL(InputValue inputValue)
    {
        print("switchanalog");
    }

    public virtual void OnFire(InputValue inputValue)
    {
        print("fire");
    }

    public virtual void OnStart(InputValue inputValue)
    {
        print("start");
    }

    public virtual void OnPoint(InputValue inputValue)
    {
    }

}
