using UnityEngine;
using UnityEngine.InputSystem;

public class ControllerDeviceAutoJoin : MonoBehaviour
{
    public GameObject playerPrefab;

    /// <summary>
    /// Number of entries in InputSystem.devices already handled. Since it only grows, a device
    /// whose index has already been passed is never added twice.
    /// </summary>
    int loaded;

    bool first = true;
    bool firstCursorOff = true;

    /// <summary>
    /// For roughly the first 100 frames the cursor is kept confined and visible.
    /// </summary>
    int hideCount = 100;

    Vector3 lastPosition;

    void Update()
    {
        if (firstCursorOff)
        {
            if (hideCount < 0)
            {
                firstCursorOff = false;
            }
            else
                hideCount--;

            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = true;

        }
        else
        {
            // Mouse movement or a held left button turns mouse mode on for the next ten seconds.
            if ((lastPosition - Input.mousePosition).magnitude > 0 || Input.GetMouseButton(0))
            {
                ActivateOnMouseMode.Allow();
                first = false;
            }

            lastPosition = Input.mousePosition;

            if (!first)
            {
                Cursor.lockState = CursorLockMode.None;

                // Once the mouse has been used, the cursor hides again when mouse mode expires.
                Cursor.visible = ActivateOnMouseMode.IsMouseUsed();
            } else
            {
                Cursor.lockState = CursorLockMode.None;

                Cursor.visible = true;
            }
        }

        for (; loaded < InputSystem.devices.Count; loaded++)
        {
            // Every device except the one named "Mouse" gets its own PlayerInput, paired with that
            // device alone.
            if (InputSystem.devices[loaded].displayName != "Mouse")
            {
                Debug.Log("Adding InputSystem.device +" + InputSystem.devices[loaded].displayName);
                PlayerInput.Instantiate(prefab: playerPrefab, controlScheme: null, pairWithDevice: InputSystem.devices[loaded]);
            }
        }
    }
}
