/*
 * Receives one device's input action messages and routes them. Face and shoulder buttons and Start
 * are written straight to static UniversalInput flags, while gameplay actions go to the
 * ControllerReceiver registered under the linked ControllerDevice's playerIndex. Forwarding and
 * fire bookkeeping are skipped whenever Game.HasLoadScenesSystem is true. Fire-type presses set
 * UniversalInputQueue.anyButton, which LateUpdate clears, so the flag lasts from the press to the
 * end of that frame.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class ControllerPlayer : MonoBehaviour
{
    public ControllerDevice controllerDevice;

    public virtual void OnLeftStick(InputValue inputValue)
    {
        var move = inputValue.Get<Vector2>();
        // Any exception from SetMove is caught and dropped, so stick input never escapes this
        // handler.
        try
        {
            UniversalInput.SetMove(move);
        }
        catch
        {
        }
    }

    int onMoveCount;
 

    public virtual void OnLook(InputValue inputValue)
    {
    }

    public virtual void OnSlow(InputValue inputValue)
    {
        if (Game.HasLoadScenesSystem) return;

        // current is indexed directly, so a receiver must have registered under this playerIndex
        // in its Awake.
        if (IsAllowed()) ControllerReceiver.current[controllerDevice.playerIndex].OnSlow(inputValue);
    }

    public virtual void OnSwitchZL(InputValue inputValue)
    {
        if (Game.HasLoadScenesSystem) return;

        if (IsAllowed()) ControllerReceiver.current[controllerDevice.playerIndex].OnSwitchZL(inputValue);
    }

    public virtual void OnSwitchL(InputValue inputValue)
    {
        if (Game.HasLoadScenesSystem) return;

        if (IsAllowed()) ControllerReceiver.current[controllerDevice.playerIndex].OnSwitchL(inputValue);
    }

    public virtual void OnSwitchAnalogL(InputValue inputValue)
    {
        if (Game.HasLoadScenesSystem) return;

        if (IsAllowed()) ControllerReceiver.current[controllerDevice.playerIndex].OnSwitchAnalogL(inputValue);
    }

    public virtual void OnFire(InputValue inputValue)
    {
        if (Game.HasLoadScenesSystem) return;

        if (IsAllowed()) ControllerReceiver.current[controllerDevice.playerIndex].OnFire(inputValue);

        // Runs after forwarding, on press and release alike; only presses raise anyButton.
        Fire(inputValue);
    }

    public virtual void OnStart(InputValue inputValue)
    {
        // Both static holders get the same pressed state.
        UniversalInput.start = inputValue.isPressed;
        UniversalInputQueue.start = inputValue.isPressed;
    }

    public  bool IsAllowed()
    {
        // Returns true in every case, so none of the forwarding checks blocks.
        return true;
    }

    public virtual void OnFaceBottom(InputValue inputValue)
    {
        UniversalInput.faceBottom = inputValue.isPressed;
    }

    public virtual void OnFaceRight(InputValue inputValue)
    {
        UniversalInput.faceRight = inputValue.isPressed;
    }

    public virtual void OnFaceLeft(InputValue inputValue)
    {
        UniversalInput.faceLeft = inputValue.isPressed;
    }

    public virtual void OnFaceTop(InputValue inputValue)
    {
        UniversalInput.faceTop = inputValue.isPressed;
    }

    public virtual void OnL1(InputValue inputValue)
    {
        UniversalInput.shoulderL1 = inputValue.isPressed;
    }

    public virtual void OnL2(InputValue inputValue)
    {
        UniversalInput.shoulderL2 = inputValue.isPressed;
    }

    public virtual void OnR1(InputValue inputValue)
    {
        UniversalInput.shoulderR1 = inputValue.isPressed;
    }

    public virtual void OnR2(InputValue inputValue)
    {
        UniversalInput.shoulderR2 = inputValue.isPressed;
    }

    public virtual void OnShoulderLeftBottom(InputValue inputValue)
    {
        if (Game.HasLoadScenesSystem) return;

        // The bottom-left shoulder is routed to the receiver's slow action, the bottom-right one
        // to fire.
        if (IsAllowed()) ControllerReceiver.current[controllerDevice.playerIndex].OnSlow(inputValue);
    }

    public virtual void OnShoulderRightBottom(InputValue inputValue)
    {
        if (Game.HasLoadScenesSystem) return;

        if (IsAllowed()) ControllerReceiver.current[controllerDevice.playerIndex].OnFire(inputValue);

        Fire(inputValue);
    }


    public virtual void OnLeftClickZ(InputValue inputValue)
    {
        if (Game.HasLoadScenesSystem) return;

        // Left and right clicks both fire; the middle click below maps to slow.
        if (IsAllowed()) ControllerReceiver.current[controllerDevice.playerIndex].OnFire(inputValue);
        Fire(inputValue);

    }

    public virtual void OnRightClickZ(InputValue inputValue)
    {
        if (Game.HasLoadScenesSystem) return;

        if (IsAllowed()) ControllerReceiver.current[controllerDevice.playerIndex].OnFire(inputValue);
        Fire(inputValue);
    }

    public virtual void OnMiddleClickZ(InputValue inputValue)
    {
        if (Game.HasLoadScenesSystem) return;

        if (IsAllowed()) ControllerReceiver.current[controllerDevice.playerIndex].OnSlow(inputValue);
    }

    void Fire(InputValue inputValue)
    {
        if (Game.HasLoadScenesSystem) return;
        
        // Releases leave anyButton as it is; it only drops in LateUpdate.
        if (inputValue.isPressed)
            UniversalInputQueue.anyButton = true;

    }

    void LateUpdate()
    {
        // Cleared after every Update of the frame, so Update readers see a press only in the frame
        // it arrived.
        UniversalInputQueue.anyButton = false;
    }

}
