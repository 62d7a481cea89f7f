/*
 * Rewrites the label every frame with ControllerSelect's current device list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class ControllerDeviceAllText : MonoBehaviour
{
    public  Text text;

    void Update()
    {
        text.text =  ControllerSelect.GetAllDeviceText();
    }
}
