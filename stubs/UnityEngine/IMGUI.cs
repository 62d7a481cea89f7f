// Stand-in for UnityEngine's immediate-mode GUI: plain, nothing is drawn and no button is ever clicked; calls are counted.
namespace UnityEngine
{
    public class GUIStyle
    {
        public TextAnchor alignment;
    }

    public class GUISkin
    {
        public GUIStyle box = new GUIStyle();
        public GUIStyle button = new GUIStyle();
        public GUIStyle label = new GUIStyle();
    }

    public sealed class GUILayoutOption
    {
        internal readonly float width;

        internal GUILayoutOption(float width) => this.width = width;
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
    }

    public static class GUILayout
    {
        /// <summary>Controls asked to be drawn since the host last cleared it.</summary>
        public static int controlsDrawn;

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            controlsDrawn++;
            return false;
        }

        public static void Label(string text, params GUILayoutOption[] options) => controlsDrawn++;

        public static GUILayoutOption Width(float width) => new GUILayoutOption(width);

        public static void BeginHorizontal(params GUILayoutOption[] options) { }

        public static void EndHorizontal() { }

        public static void BeginArea(Rect screenRect, GUIStyle style) { }

    }
}
