// Stand-in for UnityEngine.InputSystem: the devices the host plugs in, PlayerInput delivering an action as the message On<Action>(InputValue) ("Send Messages" behaviour).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public class InputDevice
    {
        public string name { get; internal set; }
        public string displayName { get; internal set; }

        public override string ToString() => name;
    }

    public static class InputSystem
    {
        static readonly List<InputDevice> deviceList = new List<InputDevice>();

        public static ReadOnlyArray<InputDevice> devices => new ReadOnlyArray<InputDevice>(deviceList.ToArray());

        /// <summary>Host: plugs in a device of the given layout ("Keyboard", "Mouse", "Gamepad", ...); a second one of a layout gets a number.</summary>
        public static InputDevice AddDevice(string layout)
        {
            int same = deviceList.FindAll(d => d.displayName == layout).Count;
            InputDevice device = new InputDevice { name = same == 0 ? layout : layout + same, displayName = layout };
            deviceList.Add(device);
            return device;
        }

        internal static void ResetDevices() => deviceList.Clear();
    }

    public class InputValue
    {
        readonly object value;

        public InputValue(object value) => this.value = value;

        public object Get() => value;

        /// <summary>
        /// A stored value of another type gives default here. Unity throws when the requested type
        /// does not match the action's value type.
        /// </summary>
        public TValue Get<TValue>() where TValue : struct => value is TValue typed ? typed : default;

        public bool isPressed => value is bool b ? b : value is float f && f >= 0.5f;
    }

    public class PlayerInput : MonoBehaviour
    {
        static readonly List<PlayerInput> players = new List<PlayerInput>();
        static InputDevice pairNext;
        static int indexNext = -1;

        [NonSerialized] InputDevice[] pairedDevices = new InputDevice[0];
        [NonSerialized] int index = -1;

        public static ReadOnlyArray<PlayerInput> all => new ReadOnlyArray<PlayerInput>(players.ToArray());

        public ReadOnlyArray<InputDevice> devices => new ReadOnlyArray<InputDevice>(pairedDevices);

        public int playerIndex => index;

        public static PlayerInput FindFirstPairedToDevice(InputDevice device) => players.Find(p => Array.IndexOf(p.pairedDevices, device) >= 0);

        internal override void EngineEnable()
        {
            if (index < 0)
            {
                index = indexNext >= 0 ? indexNext : FreeIndex();
                if (pairNext != null)
                    pairedDevices = new[] { pairNext };
                indexNext = -1;
                pairNext = null;
            }
            players.Add(this);
        }

        internal override void EngineDisable() => players.Remove(this);

        static int FreeIndex()
        {
            int i = 0;
            while (players.Exists(p => p.index == i))
                i++;
            return i;
        }

        /// <summary>
        /// controlScheme and splitScreenIndex are ignored here. Without pairWithDevice the new
        /// player gets no devices, whereas Unity pairs it with unpaired devices that suit its
        /// actions.
        /// </summary>
        public static PlayerInput Instantiate(GameObject prefab, int playerIndex = -1, string controlScheme = null, int splitScreenIndex = -1, InputDevice pairWithDevice = null)
        {
            pairNext = pairWithDevice;
            indexNext = playerIndex >= 0 ? playerIndex : FreeIndex();
            GameObject created = Object.Instantiate(prefab);
            pairNext = null;
            indexNext = -1;
            return created.GetComponent<PlayerInput>();
        }

        /// <summary>Host: delivers an action to the components of this GameObject as On{action}(InputValue).</summary>
        public void SendAction(string actionName, object value)
        {
            SendMessage("On" + actionName, new InputValue(value), SendMessageOptions.DontRequireReceiver);
        }
    }

    public class PlayerInputManager : MonoBehaviour { }
}

namespace UnityEngine.InputSystem.Utilities
{
    public struct ReadOnlyArray<TValue> : IReadOnlyList<TValue>
    {
        readonly TValue[] array;

        public ReadOnlyArray(TValue[] array) => this.array = array ?? new TValue[0];

        public int Count => array?.Length ?? 0;

        public TValue this[int index] => array[index];

        public IEnumerator<TValue> GetEnumerator() => ((IEnumerable<TValue>)(array ?? new TValue[0])).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace UnityEngine.InputSystem.UI
{
    public class InputSystemUIInputModule : EventSystems.UIBehaviour { }

    public class MultiplayerEventSystem : EventSystems.EventSystem
    {
        public GameObject playerRoot;
    }
}
