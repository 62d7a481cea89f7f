/*
 * Keeps a single persistent instance that tracks four player slots, the connected controller
 * devices, and the UI object each player's devices should focus first. Awake enforces the single
 * instance through the static current field and keeps it alive across scene loads. The static
 * helpers read that instance and return false or do nothing when it is missing. The player count
 * and its translated label are static, with a cache flag that UpdatePlayerCount clears. Focus
 * flows from SetFirstSelect or SetSelected into each device's event system.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem.Utilities;

public class MultiplayerJoin : MonoBehaviour
{
	/// <summary>
	/// When true, GetPlayerCountString returns cachedPlayerCount without translating again.
	/// </summary>
	public static bool cachedTranslate = false;
	public static string cachedPlayerCount = "";
	public static int PlayerCount = 0;
	/// <summary>
	/// Starts at -1; RemovePlayerCountDebug raises only a negative value to 0, and
	/// UpdatePlayerCount overwrites it.
	/// </summary>
	public static int SetPlayerCount = -1;

	public PlayerInputManager playerInputManager;
	public List<ControllerDevice> devices;
	public GameObject[] firstFocusByPlayer;
	public GameObject[] firstFocusByDevice = new GameObject[1000];
	/// <summary>
	/// Four slots; a null entry counts as free in FindUnusedController and IsMultiplayer.
	/// </summary>
	private ControllerPlayer[] playerControllers = new ControllerPlayer[4];
	public static MultiplayerJoin current;
	
	private bool onePlayerOnly;

	public void AddDevice(ControllerDevice controllerDevice)
	{
		// A new device starts on player 0's first focus whatever its playerIndex is.
		controllerDevice.SetSelectedGameObject(firstFocusByPlayer[0]);
		devices.Add(controllerDevice);
		// Parenting under this object carries the device across scene loads along with it.
		controllerDevice.transform.parent = transform;
	}

	public void Awake()
	{
		// A second instance destroys itself, so current keeps pointing at the first one.
		if (current != null)
		{
			Destroy(gameObject);
			return;
		}
		current = this;
		// DontDestroyOnLoad only works on a root object, so the object is detached from any parent
		// first.
		transform.parent = null;
		DontDestroyOnLoad(gameObject);

		playerControllers = new ControllerPlayer[4];

		AllSelect(0);
	}

	public static string GetDeviceName(InputDevice inputDevice)
	{
		string name = inputDevice.name;

		int limit = 10;
		// Names of ten or more characters are cut to their first ten, so "Controller1234" becomes
		// "Controller"; "Mouse" is shorter and reaches the check below intact.
		if (name.Length >= limit)
		{
			name = name[..limit];
		}

		if (name == "Mouse")
		{
			name = Common.Translate("Controller", "Keyboard") + "\n" + Common.Translate("Controller", "Mouse");
		}

		return name;
	}

	private void CheckInit()
	{
		if (playerControllers == null)
		{
			playerControllers = new ControllerPlayer[4];
		}
	}

	public static void RemovePlayerCountDebug() { if (SetPlayerCount < 0) SetPlayerCount = 0; }

	//UpdatePlayerCount
	//Sets how many people are in the game
	public void UpdatePlayerCount(int players)
	{
		// The same value goes to the requested count, the game's player count and the count that
		// picks the label.
		SetPlayerCount = players;
		Game.IngamePlayers = SetPlayerCount;
		PlayerCount = SetPlayerCount;

		// Clearing the flag makes the next call translate the label for the new count, and the
		// call below rebuilds it at once.
		cachedTranslate = false;
		if(!Game.outsideGameplay) Game.ShowPreviewPlayersReset = true;
		GetPlayerCountString();
	}

	//FindUnusedController
	//Find an unused controller and use it to return the index it uses
	public int FindUnusedController()
	{
		for (int index = 0; index < playerControllers.Length; index++)
		{
			if (playerControllers[index] == null)
			{
				return index;
			}
		}
		// -1 means all four slots are taken.
		return -1;
	}

	//RemoveController
	//If a player leaves the game remove that controller
	public bool RemoveController(ControllerPlayer playerController)
	{
		for (int index = 0; index < playerControllers.Length; index++)
		{
			// Compares references and clears only the first matching slot.
			if (playerControllers[index] == playerController)
			{
				playerControllers[index] = null;
				return true;
			}
		}
		return false;
	}

	public bool IsMultiplayer()
	{
		int playersJoined = 0;
		for (int index = 0; index < playerControllers.Length; index++)
		{
			if (playerControllers[index] != null)
			{
				playersJoined++;
			}
		}

		// Needs at least two occupied slots, so one or zero players is not multiplayer.
		return playersJoined > 1;
	}

	public bool IsSingleOnePlayer()
	{
		return !(IsMultiplayer());
	}

	public static string GetPlayerCountStringRaw()
	{
		switch (PlayerCount)
		{
			case 2: return "TWO-PLAYERS";
			case 3: return "THREE-PLAYERS";
			case 4: return "FOUR-PLAYERS";
			// Any count other than 2 to 4, including 0 and -1, gets the one-player label.
			default: return "ONE-PLAYER";
		}
	}

	public static string GetPlayerCountString()
	{
		if (cachedTranslate)
		{
			return cachedPlayerCount;
		}

		cachedPlayerCount = Common.Translate("Ingame", GetPlayerCountStringRaw());
		cachedTranslate = true;
		return cachedPlayerCount;
	}

	public void SetFirstSelect(int playerIndex, GameObject firstFocus)
	{
		firstFocusByPlayer[playerIndex] = firstFocus;
		AllSelect(playerIndex);
	}

	public GameObject GetFirstSelect(int playerNumber) { return firstFocusByPlayer[playerNumber]; }

	public static bool IsSelected(GameObject gameObject)
	{
		if(current == null)
		{
			return false;
		}
		
		foreach(ControllerDevice controllerDevice in current.devices)
		{
			if(controllerDevice.eventSystem.currentSelectedGameObject == gameObject)
			{
				return true;
			}
		}

		return false;
	}

	public static bool HasSelected()
	{
		if(current == null)
		{
			return false;
		}

		foreach(ControllerDevice controllerDevice in current.devices)
		{
			if(controllerDevice.eventSystem.currentSelectedGameObject != null)
			{
				return true;
			}
		}

		return false;
	}

	//SetSelected
	//selects the object on every device and makes it player 1's first focus
	public static void SetSelected(GameObject selected)
	{
		if(current == null)
		{
			return;
		}

		foreach(ControllerDevice controllerDevice in current.devices)
		{
			if(controllerDevice != null)
			{
				controllerDevice.eventSystem.SetSelectedGameObject(selected);
			}
		}

		// Only player 0's first focus changes, although every device's selection was moved.
		current.firstFocusByPlayer[0] = selected;
	}

	//AllSelect
	//Point every device of the player to that player's first focus
	public void AllSelect(int index)
	{
		GameObject firstFocus = firstFocusByPlayer[index];

		foreach (ControllerDevice controllerDevice in devices)
		{
			// Only devices assigned to this player move; other players keep their selection.
			if (controllerDevice.playerIndex == index)
			{
				controllerDevice.SetSelectedGameObject(firstFocus);
			}
		}
	}

	public bool PlayerHasController(int playerIndex)
	{
		foreach (ControllerDevice controllerDevice in devices)
		{
			if (controllerDevice.playerIndex == playerIndex)
			{
				return true;
			}
		}

		return false;
	}

	public bool PlayerHasMouse(int playerIndex)
	{
		foreach (ControllerDevice controllerDevice in devices)
		{
			if (controllerDevice.playerIndex != playerIndex) continue;

			foreach (InputDevice inputDevice in controllerDevice.playerInput.devices)
			{
				// A touchscreen counts as a mouse here.
				if (inputDevice.name == "Mouse" || inputDevice.name == "Touchscreen")
				{
					return true;
				}
			}
		}
		return false;
	}

	//GetControllerDevice
	//If there is a device that matches return it
	public ControllerDevice GetControllerDevice(InputDevice lookForDevice)
	{
		foreach (ControllerDevice controllerDevice in devices)
		{
			// Null entries and devices without a PlayerInput are skipped.
			if (controllerDevice != null && controllerDevice.playerInput != null)
			{
				foreach (InputDevice device in controllerDevice.playerInput.devices)
				{
					if (device == lookForDevice)
					{
						return controllerDevice;
					}
				}
			}
		}
		return null;
	}

	//GetControllerDevices
	//If there are devices that match return them as an array
	public ControllerDevice[] GetControllerDevices(int playerID)
	{
		List<ControllerDevice> controllerDevicesOut = new List<ControllerDevice>();

		foreach (ControllerDevice controllerDevice in devices)
		{
			if (controllerDevice.playerIndex == playerID)
			{
				controllerDevicesOut.Add(controllerDevice);
			}
		}

		return controllerDevicesOut.ToArray();
	}

	public string GetDeviceNamesOfPlayer(int playerId)
	{
		ControllerDevice[] controllerDevices = GetControllerDevices(playerId);
		bool firstDevice = true;
		// This text stays if the player has no devices or only keyboards, because keyboards are
		// skipped.
		string textDeviceNames = Common.Translate("Controller", "No Controller");

		if (controllerDevices.Length > 0)
		{
			for (int i = 0; i < controllerDevices.Length; i++)
			{
				foreach (InputDevice inputDevice in controllerDevices[i].playerInput.devices)
				{
					// The keyboard is skipped because a mouse is already shown as "Keyboard" and
					// "Mouse". For a gamepad plus a mouse, the result is the gamepad name, a
					// space, then the two translated words.
					if(inputDevice.name == "Keyboard")
					{
						continue;
					}

					if (firstDevice)
					{
						textDeviceNames = GetDeviceName(inputDevice);
						firstDevice = false;
						continue;
					}
					textDeviceNames += " " + GetDeviceName(inputDevice);
				}
			}
		}

		return textDeviceNames;
	}

	public void OnPlayerJoined(PlayerInput playerInput)
	{

	}
}
