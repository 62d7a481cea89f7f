// Stand-in for UnityEngine's Time, Application, Debug, Input, Cursor, Screen, QualitySettings, AsyncOperation and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }

        /// <summary>
        /// All clocks, realtimeSinceStartup included, move only by the host's frame length, never
        /// by wall time as in Unity, and no maximumDeltaTime caps deltaTime.
        /// </summary>
        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledDeltaTime = frame;
            deltaTime = frame * timeScale;
            time += deltaTime;
            unscaledTime += frame;
            realtimeSinceStartup += frame;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void ResetClock()
        {
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = timeSinceLevelLoad = 0f;
            frameCount = 0;
        }
    }

    public static class Application
    {
        public static bool isPlaying { get; internal set; } = true;
        /// <summary>
        /// Always true, whereas Unity reports whether the player window has focus.
        /// </summary>
        public static bool isFocused => true;
        public static int targetFrameRate = -1;
        /// <summary>Set by the host to a folder of the run; settings and language files are kept beside it.</summary>
        public static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "Data");

        public static void Quit() => EngineHost.QuitRequested = true;
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the host may point it elsewhere or set it to null to silence the log.</summary>
        public static TextWriter Output = Console.Error;

        public static void Log(object message) => Output?.WriteLine(message);

        public static void LogWarning(object message) => Output?.WriteLine("Warning: " + message);

        public static void LogError(object message) => Output?.WriteLine("Error: " + message);

        public static void LogException(Exception exception) => Output?.WriteLine("Exception: " + exception);

        /// <summary>
        /// Empty here, as are both DrawLine overloads; in Unity, Break pauses the editor and
        /// DrawLine draws in the Scene view.
        /// </summary>
        public static void Break() { }

        public static void DrawLine(Vector3 start, Vector3 end) { }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    /// <summary>
    /// Numbered from 0 in this order, unlike Unity's KeyCode, whose values follow character codes
    /// (A is 97), so int casts to and from keys differ.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl,
        Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> oneFrame = new HashSet<KeyCode>();
        static HashSet<KeyCode> current = new HashSet<KeyCode>();
        static HashSet<KeyCode> previous = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        /// <summary>Host: holds or releases a key from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                held.Add(key);
            else
                held.Remove(key);
        }

        /// <summary>Host: holds a key for the next frame only.</summary>
        public static void PressKeyOneFrame(KeyCode key) => oneFrame.Add(key);

        /// <summary>Host: sets a named axis such as "Mouse X".</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void NextFrame()
        {
            previous = current;
            current = new HashSet<KeyCode>(held);
            current.UnionWith(oneFrame);
            oneFrame.Clear();
        }

        internal static void ResetState()
        {
            held.Clear();
            oneFrame.Clear();
            current.Clear();
            previous.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) => current.Contains(key);

        public static bool GetKeyDown(KeyCode key) => current.Contains(key) && !previous.Contains(key);

        /// <summary>
        /// Gives the host's value as set, with no sensitivity or gravity, and 0 for an axis never
        /// set, where Unity throws for an axis not defined in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

        public static bool GetMouseButton(int button) => current.Contains(KeyCode.Mouse0 + button);
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class QualitySettings
    {
        public static int qualityLevel = 5;

        public static int GetQualityLevel() => qualityLevel;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1f : 0f;
        public bool allowSceneActivation = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header) => this.header = header;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip) => this.tooltip = tooltip;
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SelectionBaseAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { }
}
