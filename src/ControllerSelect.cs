/*
 * Holds the slot table for the controller-select screen, reached by other scripts through current,
 * which Awake sets. Entry 0 of controllers is never given to a device: FindController and
 * AddController both skip it, so joined devices sit in slots 1 and up. Adding fills the first free
 * slot, labels it and reparents the device's object under the slot; removing clears the label and
 * frees it.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class ControllerSelect : MonoBehaviour
{
    public static ControllerSelect current;

    [System.Serializable]
    public class Controller
    {
        public ControllerPlayerSlot slot;
        public Text text;
        public bool isUsed;

        public PlayerInput playerInput;
        public InputDevice inputDevice;
        public string scheme;
        public string displayText;
    }

    public void Awake()
    {
        current = this;
    }

    public static string GetAllDeviceText()
    {
        string result = "CONTROLLERS FOUND";
        int i = 0;
        foreach (var device in InputSystem.devices)
        {
            string deviceName = device.name; 
            // Names of 16 or more characters keep the first 16; e.g. devices Keyboard and Mouse
            // give "CONTROLLERS FOUND: Keyboard : Mouse ".
            if (deviceName.Length >= 16)
            {
                deviceName = device.name.Substring(0, 16);
            }
            result += ": " + deviceName + " ";
            i++;
        }
        return result;
    }

    public Controller[] controllers;

    public int FindController(PlayerInput playerInput, InputDevice inputDevice)
    {
        int i = 0;
        bool first = true;
        foreach (var controller in controllers)
        {
            i++;
            if (first)
            {
                first = false;
                continue;
            }
            if (controller.isUsed)
            {
                    if (controller.inputDevice == inputDevice)
                    {
                                // i was already advanced, so i - 1 is this entry's index: a match
                                // in the third entry returns 2.
                                return i - 1;
                    }
            }
        }
        // -1 when no used slot holds the device.
        return -1;
    }

    public string GetDisplayText(int i)
    {
        return controllers[i].displayText;
    }

    public bool RemoveController(int i)
    {
        if (controllers[i].isUsed)
        {
            controllers[i].displayText = "";
            controllers[i].text.text = "";
            controllers[i].isUsed = false;
            return true;
        }

        // false when the slot is already free.
        return false;
    }

    public bool AddController(ControllerDevice controllerDevice, InputDevice inputDevice)
    {
        var displayText = inputDevice.name.ToString();
        PlayerInput playerInput = controllerDevice.playerInput;
        string scheme = "";
        bool first = true;
        foreach (var controller in controllers)
        {
            if (first)
            {
                first = false;
            }
            else
            {
                if (controller.isUsed)
                {
                    if (controller.inputDevice == inputDevice)
                    {
                        // Slots are checked in order; meeting this device in a used slot refuses
                        // the join.
                        return false;
                    }
                }
                else
                {
                    // The first free slot takes the device; its object moves under the slot's
                    // transform.
                    controllerDevice.transform.parent = controller.slot.transform;

                    controller.scheme = scheme;
                    controller.playerInput = playerInput;
                    controller.inputDevice = inputDevice;

                    controller.text.text = displayText;
                    controller.displayText = displayText;
                    controller.isUsed = true;

                    return true;
                }
            }
        }

        // false also when every slot after entry 0 is used.
        return false;
    }
}
