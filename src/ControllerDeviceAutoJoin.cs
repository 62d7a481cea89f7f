using UnityEngine;
using UnityEngine.InputSystem;

public class ControllerDeviceAutoJoin : MonoBehaviour
{
    public GameObject playerPrefab;

    /// <summary>
    /// Number of entries in InputSystem.devices already handled. An unplugged device shortens the
    /// list, and the count comes down with it, so the next device plugged in is not skipped.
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

        if (loaded > InputSystem.devices.Count)
            loaded = InputSystem.devices.Count;
        for (; loaded < InputSystem.devices.Count; loaded++)
        {
            // Every device except the one named "Mouse" gets its own PlayerInput, paired with that
            // device alone; one plugged in again while its player still holds it gets no second.
            if (InputSystem.devices[loaded].displayName != "Mouse" && PlayerInput.FindFirstPairedToDevice(InputSystem.devices[loaded]) == null)
            {
                Debug.Log("Adding InputSystem.device +" + InputSystem.devices[loaded].displayName);
                PlayerInput.Instantiate(prefab: playerPrefab, controlScheme: null, pairWithDevice: InputSystem.devices[loaded]);
            }
        }
    }
}
