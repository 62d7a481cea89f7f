/*
 * Drives the game from console text. Main picks a run folder and calls Start, which clears static
 * state, points Application.dataPath at the folder's Data subfolder, plugs in a keyboard, mouse
 * and gamepad, registers the scenes, loads scene 0 and steps once. Each input line then goes to
 * Execute, which dispatches on the first word. The commands that act on the game end with one
 * EngineHost.Step, so the game has reacted before the answer is printed. The stickActions set is
 * cleared by Start and filled and read by Action.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

namespace Example
{
    /// <summary>
    /// Plays the engine's part: registers the scene builders, loads "First Load", runs frames at 60 per second
    /// of game time and answers typed commands.
    /// </summary>
    public static class Host
    {
        public const string Usage = "commands: wait [N] | press ACTION [x y] [DEVICE] | release ACTION [DEVICE] | key KEYCODE | ui up|down|left|right|submit [DEVICE] | pointer down|drag|up X Y | device NAME | show | quit";

        /// <summary>
        /// Holds the names of actions pressed with an x and y. Action reads it so that releasing
        /// such an action sends Vector2.zero rather than false.
        /// </summary>
        static readonly HashSet<string> stickActions = new HashSet<string>();

        /// <summary>Starts a run whose settings and language files live in the given folder.</summary>
        public static void Start(string runFolder)
        {
            EngineHost.Reset();
            Directory.CreateDirectory(runFolder);
            // GetFullPath turns a relative run folder into an absolute one before Data is
            // appended.
            Application.dataPath = Path.Combine(Path.GetFullPath(runFolder), "Data");
            stickActions.Clear();
            AudioSource.startedSounds.Clear();
            foreach (string device in new[] { "Keyboard", "Mouse", "Gamepad" })
                InputSystem.AddDevice(device);
            Scenes.Register();
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            EngineHost.Step();
        }

        public static void Main(string[] args)
        {
            // With no argument, the run folder is a folder named run beside the program's base
            // directory.
            string runFolder = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "run");
            Start(runFolder);
            Console.WriteLine("Started. " + Usage);
            string line;
            // The loop ends at the end of input or once QuitRequested is set, either by the quit
            // command or by the game during a step.
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                string answer = Execute(line);
                if (answer.Length > 0)
                    Console.WriteLine(answer);
            }
        }

        /// <summary>
        /// Player one is the PlayerInput with the lowest playerIndex, wherever it sits in
        /// PlayerInput.all. The result is null when there are no players.
        /// </summary>
        static PlayerInput Player() => PlayerInput.all.OrderBy(p => p.playerIndex).FirstOrDefault();

        /// <summary>
        /// Matches only the name of a player's first device, e.g. Gamepad. Players with no devices
        /// are skipped, and null means no match.
        /// </summary>
        static PlayerInput Player(string device) => PlayerInput.all.FirstOrDefault(p => p.devices.Count > 0 && p.devices[0].name == device);

        /// <summary>The event system the menus are navigated through: player one's, else the current one.</summary>
        public static EventSystem Events() => Events(Player());

        /// <summary>
        /// Falls back to EventSystem.current when the player is null, has no ControllerDevice, or
        /// its device has no event system. The result can still be null.
        /// </summary>
        static EventSystem Events(PlayerInput player)
        {
            ControllerDevice device = player != null ? player.GetComponent<ControllerDevice>() : null;
            return device != null && device.eventSystem != null ? device.eventSystem : EventSystem.current;
        }

        /// <summary>Runs one typed command and returns its answer.</summary>
        public static string Execute(string line)
        {
            // RemoveEmptyEntries drops repeated spaces. A blank line therefore has no words and
            // returns an empty answer without stepping.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return "";
            // Missing words, unparsable numbers and unknown KeyCode or ui names raise the caught
            // exceptions, and the command is answered with Usage.
            try
            {
                switch (words[0])
                {
                    case "wait":
                        // With no count the loop steps once; a count of zero or less steps
                        // nothing. It stops early if a step sets QuitRequested.
                        int frames = words.Length > 1 ? int.Parse(words[1]) : 1;
                        for (int i = 0; i < frames && !EngineHost.QuitRequested; i++)
                            EngineHost.Step();
                        return EngineHost.QuitRequested ? "quit by the game" : "";
                    case "press":
                    case "release":
                        return Action(words);
                    case "key":
                        // Parsing ignores case, so key space and key Space give the same KeyCode.
                        Input.PressKeyOneFrame((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                        EngineHost.Step();
                        return "";
                    case "ui":
                        return Ui(words);
                    case "pointer":
                        // The mouse position is set before the event system receives the phase
                        // word, so both see the same point. With no event system, only the
                        // position changes.
                        Input.mousePosition = new Vector3(Number(words[2]), Number(words[3]), 0f);
                        Events()?.Pointer(words[1], Input.mousePosition);
                        EngineHost.Step();
                        return "";
                    case "device":
                        InputSystem.AddDevice(words[1]);
                        EngineHost.Step();
                        // The answer names the last device in InputSystem.devices after the step.
                        return "plugged in " + InputSystem.devices[InputSystem.devices.Count - 1].name;
                    case "show":
                        return Show.Text();
                    case "quit":
                        EngineHost.QuitRequested = true;
                        return "bye";
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
            }
            return Usage;
        }

        static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

        static string Action(string[] words)
        {
            // Counting words: press Jump Gamepad (3) and press Move 1 0 Gamepad (5) name a device.
            // press Jump (2) and press Move 1 0 (4) go to player one.
            bool named = words.Length == 3 || words.Length == 5; // the last word names the device, e.g. Gamepad
            PlayerInput player = named ? Player(words[^1]) : Player();
            if (player == null)
                return named ? "no player input for " + words[^1] : "no player input yet";
            string action = words[1];
            object value;
            // Four or more words on press mean a stick value. For example, press Move 0 1 sends
            // Vector2(0, 1) and records Move, so a later release sends Vector2.zero.
            if (words[0] == "press" && words.Length >= 4)
            {
                stickActions.Add(action);
                value = new Vector2(Number(words[2]), Number(words[3]));
            }
            else if (words[0] == "release" && stickActions.Contains(action))
                value = Vector2.zero;
            else
                value = words[0] == "press";
            // The value is a Vector2 for stick actions and true or false otherwise.
            player.SendAction(action, value);
            EngineHost.Step();
            return "";
        }

        static string Ui(string[] words)
        {
            EventSystem events = Events();
            if (words.Length > 2) // a device's own event system, e.g. ui down Gamepad
            {
                PlayerInput player = Player(words[2]);
                if (player == null)
                    return "no player input for " + words[2];
                events = Events(player);
            }
            if (events == null)
                return "no event system";
            // An unknown direction throws, so Execute answers with Usage and the step below is
            // skipped.
            bool handled = words[1] switch
            {
                "up" => events.Navigate(MoveDirection.Up),
                "down" => events.Navigate(MoveDirection.Down),
                "left" => events.Navigate(MoveDirection.Left),
                "right" => events.Navigate(MoveDirection.Right),
                "submit" => events.Submit(),
                _ => throw new ArgumentException(words[1]),
            };
            EngineHost.Step();
            if (!handled)
                return "nothing selected";
            // Only the device form reports the selection. A null selection leaves the name empty
            // after the colon.
            return words.Length > 2 ? words[2] + " selected: " + events.currentSelectedGameObject?.name : "";
        }
    }
}
