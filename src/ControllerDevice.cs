/*
 * Joins or removes one input device on the controller-select screen and steers its player's UI
 * event system. Start registers the object with MultiplayerJoin once, when one exists; a pressed
 * Start on the select screen then either frees the slot ControllerSelect holds for this device or
 * claims a free one, setting playerIndex and the first UI selection for that player. Update and
 * LateUpdate gate navigation events on the shared UniversalInputQueue flags.
 */
using UnityEngine;
using UnityEngine.InputSystem.UI;
using UnityEngine.InputSystem;
using UnityEngine.EventSystems;

public class ControllerDevice : MonoBehaviour
{
    public UnityEngine.InputSystem.PlayerInput playerInput;
    public MultiplayerEventSystem eventSystem;
    public InputSystemUIInputModule uiInputModule;
    public GameObject lastSelectedBeforeJoin;

    private bool initialized;

    public void Start()
    {
        // The guard lets OnStart call Start early without registering twice.
        if (initialized) return;
        initialized = true;
        if (MultiplayerJoin.current)
        {
            MultiplayerJoin.current.AddDevice(this);
        }
    }

    bool playerAddScreen => ControllerSelect.current && ControllerSelect.current.isActiveAndEnabled;

    private void OnStart(InputValue inputValue)
    {
        if (!initialized)
        {
            Start();
            return;
        }
        if (!playerAddScreen || !inputValue.isPressed) return;

        var inputDevice = playerInput.devices.Count > 0 ? playerInput.devices[0] : null;
        // Can theoretically be the case for single-player games. Most games should
        // require at least one device to be present for input, though.
        if (inputDevice == null)
            return;

        var slotIndex = ControllerSelect.current.FindController(playerInput, inputDevice);
        Debug.LogError(slotIndex);

        // FindController skips slot 0 and so never returns 0, which means a positive index says
        // this device already holds a slot and the press removes it.
        if (slotIndex > 0)
        {
            playerIndex = 0;
            lastSelectedBeforeJoin = null;
            eventSystem.SetSelectedGameObject(MultiplayerJoin.current.GetFirstSelect(playerIndex));
            ControllerSelect.current.RemoveController(slotIndex);
            transform.parent = MultiplayerJoin.current.transform;
            print("Remove");
            return;
        }

        if (!ControllerSelect.current.AddController(this, inputDevice)) return;
        lastSelectedBeforeJoin = eventSystem.currentSelectedGameObject;

        transform.name = inputDevice.name.ToString();

        // The slot index found after adding becomes the player index, e.g. the first free slot 1
        // gives player 1.
        playerIndex = ControllerSelect.current.FindController(playerInput, inputDevice);
        eventSystem.SetSelectedGameObject(MultiplayerJoin.current.GetFirstSelect(playerIndex));
        print("Adding");
    }

    public int playerIndex;

    public void Update()
    {
            if (UniversalInputQueue.pressUIConfirm)
            {
                // Navigation stays off after a confirm until anyButton is clear and leftAnalog is
                // zero.
                eventSystem.sendNavigationEvents = false;
            }
            else if (!eventSystem.sendNavigationEvents && !UniversalInputQueue.anyButton  && UniversalInputQueue.leftAnalog == Vector3.zero )
            {
                eventSystem.sendNavigationEvents = true;
            }
    }

    public void LateUpdate()
    {
        UniversalInputQueue.pressUIConfirm = false;
    }

    public void SetSelectedGameObject(GameObject selected)
    {
        eventSystem.SetSelectedGameObject(selected);
    }
}
