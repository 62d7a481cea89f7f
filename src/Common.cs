/*
 * Holds shared scene data and static helpers for gizmo drawing, on-screen GUI, text lookup and
 * screenshots. A single Common instance publishes itself as current and refreshes its camera
 * references each frame. The drawing helpers read that instance's DrawableMesh fields and queue
 * meshes through Graphics.DrawMesh, and most of them draw only when Game.HasGizmos() allows it.
 * The GUI helpers do nothing while the static OnGUI flag is false, and they restore any shared
 * skin alignment they change. The screenshot helpers build a dated folder tree and then run a
 * coroutine that switches Game flags across three frames.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Only one instance is tracked: the constructor and every Update both store the instance in
/// current, so when several exist the last one to run wins.
/// </summary>
public class Common : MonoBehaviour
{
    public Camera mainCamera;
    public Transform mainCameraTransform;
    /// <summary>
    /// This is the main camera's rotation turned 90 degrees about its local x axis. Update
    /// refreshes it, and BillboardAngleFaceUp returns it.
    /// </summary>
    public Quaternion faceUp;
    /// <summary>
    /// When assigned, this takes priority over every main-camera source in BillboardAngle.
    /// </summary>
    public Transform alternateCamera;
    /// <summary>
    /// Each DrawableMesh pairs a mesh with its default material. A helper that needs one of these
    /// fields draws nothing when current or that field is null.
    /// </summary>
    public DrawableMesh hitBox;
    public DrawableMesh circleCap;
    public DrawableMesh circleArrowCap;
    public DrawableMesh lineCap;
    public DrawableMesh dottedCap;
    public DrawableMesh arrowCap;
    public DrawableMesh fireCap;

    public DrawableMesh highlightCap;

    public DrawableMesh attackCap;
    public DrawableMesh crossCap;

    public static Common current;

    /// <summary>
    /// DrawHitBox picks one of these to match a colour, and materialMagenta is the fallback.
    /// </summary>
    public Material materialWhite;
    public Material materialGreen;
    public Material materialBlue;
    public Material materialRed;
    public Material materialMagenta;


    public static bool IsObjectPrefab(GameObject gameObject)
    {
        return false;
    }

    public void Update()
    {
        // Setting current again every frame keeps the static helpers pointing at a live instance.
        current = this;
        Camera camera = Camera.main;
        mainCamera = camera;
        // With no camera tagged as the main camera, faceUp and the cached transform are left as
        // they are.
        if (camera == null) return;
        mainCameraTransform = camera.transform;
        // Multiplying on the right tilts the camera's rotation by 90 degrees about the camera's
        // own x axis, not the world x axis.
        this.faceUp = mainCamera.transform.rotation * Quaternion.Euler(90, 0, 0);
    }

    [Serializable]
    public class DrawableMesh
    {
        public Mesh mesh;
        public Material material;

        /// <summary>
        /// This overload draws with the mesh's own material; the overload below keeps the mesh but
        /// uses another material for one draw.
        /// </summary>
        public void DrawMesh(Vector3 position, Vector3 scale, Quaternion quaternion)
        {
            Common.DrawMesh(this.mesh, this.material, position, scale, quaternion);
        }

        public void DrawMesh(Vector3 position, Vector3 scale, Quaternion quaternion, Material material)
        {
            Common.DrawMesh(this.mesh, material, position, scale, quaternion);
        }
    }

    public static Quaternion BillboardAngleFaceUp()
    {
        // faceUp is used only while a main camera has been found; otherwise the plain
        // camera-facing rotation is returned.
        if (Common.current && Common.current.mainCamera) return Common.current.faceUp;
        return BillboardAngle();
    }


    public static uint ParseUInt(string v)
    {
        // Throws on null, empty or malformed text; float parsing always takes a period as the
        // decimal separator, whatever the current culture.
        return uint.Parse(v);
    }


    public static int ParseInt(string v)
    {
        return int.Parse(v);
    }

    public static float ParseFloat(string v)
    {
        return float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Sources are tried in order: alternateCamera, the cached transform, the cached camera, then a
    /// fresh Camera.main lookup.
    /// </summary>
    public static Quaternion BillboardAngle()
    {
        if (current)
        {
            if (current.alternateCamera != null)
                return current.alternateCamera.rotation;

            if (current.mainCameraTransform != null)
                return current.mainCameraTransform.rotation;
            if (current.mainCamera != null)
                return current.mainCamera.transform.rotation;
        }

        Camera camera = Camera.main;
        // With no camera at all, identity is returned so callers still get a usable rotation.
        if (camera == null) return Quaternion.identity;

        return camera.transform.rotation;
    }


    public static void DrawMesh(Mesh mesh, Material material, Vector3 position, Vector3 scale,
        Quaternion quaternion)
    {
        // Builds one matrix from position, rotation and scale, applied in that order to the mesh.
        Matrix4x4 matrix = Matrix4x4.TRS(position, quaternion, scale);
        // Graphics.DrawMesh queues the mesh for the current frame only, so callers must draw again
        // each frame. The arguments are layer 0, no camera (so every camera renders it), submesh
        // 0, and no shadows or light probes.
        Graphics.DrawMesh(mesh, matrix, material, 0, null, 0, null, false, false, false);
    }


    public static void DrawHitBox(Vector3 position, Vector3 scale, Color color)
    {
        if (Common.current != null && Common.current.hitBox != null)
        {
            Material mt = Common.current.materialMagenta;

            // Colours are compared exactly, so any colour not listed here, such as gray, falls
            // back to magenta.
            if (color == Color.red) mt = Common.current.materialRed;
            if (color == Color.blue) mt = Common.current.materialBlue;
            if (color == Color.magenta) mt = Common.current.materialMagenta;
            if (color == Color.green) mt = Common.current.materialGreen;
            if (color == Color.white) mt = Common.current.materialWhite;

            Common.current.hitBox.DrawMesh(position, scale, Quaternion.identity, mt);
        }
    }


    /// <summary>
    /// When false, every GUI helper below returns its input untouched without drawing.
    /// </summary>
    public static bool OnGUI = true;
    public static float GizmoDelta = 0.025f;

    public static GUIStyle GuiBox
    {
        get { return GUI.skin.box; }
    }


    /// <summary>
    /// A null or empty cache counts as not yet loaded. Because this overload takes cache by value,
    /// the text it looks up is returned but not kept in the caller's variable. The ref overload
    /// below stores it.
    /// </summary>
    public static string TranslateCache(string cache, string section, string key)
    {
        if (cache == null || cache == "") cache = LanguageSystem.GetString(section, key, key);
        return cache;
    }

    public static string TranslateCache(ref string cache, string section, string key)
    {
        if (cache == null || cache == "") cache = LanguageSystem.GetString(section, key, key);
        return cache;
    }

    public static string TranslateCacheNoDefault(ref string cache, string section, string key)
    {
        // This overload falls back to a single space instead of the key. That space is not empty,
        // so a missing entry is still cached and not looked up again.
        if (cache == null || cache == "") cache = LanguageSystem.GetString(section, key, " ");
        return cache;
    }


    public Common()
    {
        current = this;
    }

    /// <summary>
    /// A call with exactly two arguments binds to this overload rather than the one with an
    /// optional third parameter, so the key itself becomes the fallback text.
    /// </summary>
    public static string Translate(string section, string key)
    {
        return LanguageSystem.GetString(section, key, key);
    }

    public static string Translate(string section, string key, string defaultValue = null)
    {
        return LanguageSystem.GetString(section, key, defaultValue);
    }

    public static void PreviewLine(Vector3 from, Vector3 to, Color color, bool forced = false)
    {
        // Setting forced draws the line even when gizmos are switched off.
        if (!forced && !Game.HasGizmos()) return;

        if (Common.current != null && current.lineCap != null)
        {
            Vector3 lookAt = from - to;

            Quaternion rotation;
            // LookRotation cannot take a zero vector, so coincident endpoints fall back to
            // identity.
            if (lookAt == Vector3.zero)
                rotation = Quaternion.identity;
            else
                rotation = Quaternion.LookRotation(lookAt);

            // For example, from (0,0,10) and to at the origin give lookAt (0,0,10), a magnitude of
            // 10 and a z scale of -5. The negative value flips the mesh along the look axis.
            current.lineCap.DrawMesh(from, new Vector3(0.125f, 0.25f, -lookAt.magnitude * 0.5f), rotation);
        }
    }

    public static string GetFileExists(string path, params string[] fileTypes)
    {
        // Extensions are tried in the order given and the first existing file wins: path "a/b"
        // with ".png", ".jpg" returns "a/b.jpg" when only that file exists. With no match or no
        // extensions, the result is null.
        foreach (var fileType in fileTypes)
            if (File.Exists(path + fileType))
                return path + fileType;
        return null;
    }

    public static void DrawLabel(Vector3 pos, string label, Color color)
    {
        if (!Game.HasGizmos()) return;
    }

    public static void ResetHandleColor()
    {
    }

    public static void DrawFireArrow(Vector3 enemy, Vector3 aim)
    {
        if (!Game.HasGizmos()) return;
        DrawCircle(aim, Quaternion.identity);
    }

    public static void DrawPositionDottedLines(Vector3 enemy, Vector3 lookAt, Quaternion targetRot, Vector3 aim)
    {
        if (!Game.HasGizmos()) return;

        PreviewLine(enemy, Vector3.zero, Color.gray);
    }

    public static Quaternion DrawRotationArrowSlider(Vector3 enemy, Vector3 aim)
    {
        // The rotation is computed and returned even when gizmos are off. Only the circle drawing
        // depends on them.
        Quaternion target = Quaternion.LookRotation(aim - enemy);

        if (Game.HasGizmos())
            DrawCircle(enemy, target);
        return target;
    }

    public static void ScreenShot(MonoBehaviour monoBehaviour)
    {
        // The layout is root/screenshot/date/, holding normal, hudless and nodialogue subfolders.
        string generalPath = Game.GetRootPath() + "/screenshot/";
        if (!File.Exists(generalPath)) Directory.CreateDirectory(generalPath);
        generalPath = generalPath + DateTime.Now.ToString("yyyy-MM-dd") + "/";
        if (!File.Exists(generalPath)) Directory.CreateDirectory(generalPath);
        string path = generalPath + "normal/";
        if (!File.Exists(path)) Directory.CreateDirectory(path);
        path = generalPath + "hudless/";
        if (!File.Exists(path)) Directory.CreateDirectory(path);
        path = generalPath + "nodialogue/";
        if (!File.Exists(path)) Directory.CreateDirectory(path);

        int i = 0;
        string fileName;
        // This scans upward for the first free four-digit name in normal. If 0000.png and 0001.png
        // exist, the new files are named 0002.
        while (true)
        {
            fileName = i.ToString("D4");
            path = generalPath + "normal/" + fileName + ".png";
            if (!File.Exists(path))
            {
                break;
            }

            i++;
        }

        // The same file name is used in all three folders so the three variants of one shot match
        // up. The coroutine runs on the given behaviour and stops if that behaviour's object is
        // disabled or destroyed.
        monoBehaviour.StartCoroutine(CaptureScreen(path, generalPath + "hudless/" + fileName + ".png",
            generalPath + "nodialogue/" + fileName + ".png"));
    }

    public static int ListRandomizeSort()
    {
        // The random float is truncated to 0 or 1, which maps to 1 or -1. A list sort comparer
        // that uses this gets a random order.
        return 1 - 2 * (int)Game.GetRandomExternalWithID_float((int)(DateTime.UtcNow.Day + Time.time), 0f, 2f);
    }

    public static void CaptureScreen(string file)
    {
        ScreenCapture.CaptureScreenshot(file);
    }

    public static IEnumerator CaptureScreen(string file, string file2, string file3)
    {
        // While this flag is set, the highlight helpers skip drawing, so they stay out of all
        // three images.
        Game.isDoingScreenShot = true;
        bool editorGizmos = Game.editorGizmos;
        Game.editorGizmos = false;
        // Each capture waits for the end of a frame, so a flag changed after one capture shows up
        // in the next frame's render. The supersize of 2 doubles the image resolution.
        yield return new WaitForEndOfFrame();
        ScreenCapture.CaptureScreenshot(file, 2);
        Game.ShowInterfaceOff = true;

        yield return new WaitForEndOfFrame();
        ScreenCapture.CaptureScreenshot(file2, 2);
        // The third image drops the ground text as well as the interface.
        Game.EnableGroundText = false;

        yield return new WaitForEndOfFrame();
        ScreenCapture.CaptureScreenshot(file3, 2);
        Game.EnableGroundText = true;
        Game.ShowInterfaceOff = false;
        // editorGizmos gets back its saved value, but the interface and ground-text flags are set
        // to fixed values rather than restored.
        Game.editorGizmos = editorGizmos;
        Game.isDoingScreenShot = false;
    }


    public static string GetOrdinal(int num)
    {
        // Zero and negative numbers are returned without a suffix.
        if (num <= 0) return num.ToString();

        // Checking the teens first gives 11th, 12th and 13th, and 112th, instead of 11st. After
        // that, 23 becomes 23rd and 101 becomes 101st.
        switch (num % 100)
        {
            case 11:
            case 12:
            case 13:
                return num + "th";
        }

        switch (num % 10)
        {
            case 1:
                return num + "st";
            case 2:
                return num + "nd";
            case 3:
                return num + "rd";
            default:
                return num + "th";
        }
    }

    public static Quaternion DrawCircleFire(Vector3 position, Quaternion targetRot, float scale = 3.0f,
        bool force = false)
    {
        // The fire ring is drawn 2 units below the given position.
        position.y -= 2;

        if (force || Game.HasGizmos())
            if (Common.current != null && current.fireCap != null)
                current.fireCap.DrawMesh(position, Vector3.one * ((scale - 1) * 3),
                    targetRot * Quaternion.Euler(0, 90, (0 + (Game.fullSeek * 500) + (scale * 2f))));
        return targetRot;
    }

    public static Quaternion DrawCircle(Vector3 position, Quaternion targetRot, float scale = 3.0f,
        bool force = false)
    {
        if (force || Game.HasGizmos())
            if (Common.current != null && current.circleCap != null)
                current.circleCap.DrawMesh(position, Vector3.one * scale,
                    targetRot * Quaternion.Euler(90, Time.time * 100, 0));
        return targetRot;
    }

    public static void EnableObject(GameObject[] objects, bool v)
    {
        foreach (var o in objects)
            EnableObject(o, v);
    }

    public static void EnableObject(GameObject obj, bool v)
    {
        if (obj != null)
        {
            if (v)
            {
                // This also runs when the object is active itself but sits under an inactive
                // parent. SetActive(true) cannot turn on the parent, so the object stays hidden in
                // the hierarchy.
                if (!obj.activeInHierarchy) obj.SetActive(true);
            }
            else
            {
                // An object active itself under an inactive parent is switched off too.
                if (obj.activeSelf) obj.SetActive(false);
            }
        }
    }

    public static void DrawCrossCap(Vector3 position, float scale = 3.0f, bool force = false)
    {
        if (force || Game.HasGizmos())
            if (Common.current != null && current.crossCap != null)
                current.crossCap.DrawMesh(position, Vector3.one * scale, BillboardAngle());
    }

    public static Quaternion DrawCircleAttackHighlight(Vector3 position, Quaternion targetRot, float scale = 3.0f,
        bool force = false)
    {
        // The attack highlight faces the camera and ignores targetRot for drawing; targetRot is
        // only passed through.
        if (!Game.isDoingScreenShot)
            if (force || Game.HasGizmos())
                if (Common.current != null && current.attackCap != null)
                    current.attackCap.DrawMesh(position, Vector3.one * scale, BillboardAngle());
        return targetRot;
    }

    public static Quaternion DrawCircleHighlight(Vector3 position, Quaternion targetRot, float scale = 3.0f,
        bool force = false)
    {
        if (!Game.isDoingScreenShot)
            if (force || Game.HasGizmos())
                if (Common.current != null && current.highlightCap != null)
                    current.highlightCap.DrawMesh(position, Vector3.one * scale,
                        Quaternion.Euler(90, Game.fullSeek * 100, 0));
        return targetRot;
    }

    public static Quaternion DrawCircleArrow(Vector3 position, Quaternion targetRot, float scale = 3.0f,
        bool force = false)
    {
        if (force || Game.HasGizmos())
            if (Common.current != null && current.circleArrowCap != null)
                current.circleArrowCap.DrawMesh(position, Vector3.one * scale, targetRot * Quaternion.Euler(90, 0, 0));
        return targetRot;
    }

    public static void DrawSection()
    {
    }

    public static void CircleHandleCap(Vector3 pos, Quaternion lookRotation, float getOrbitBoundary, Color color)
    {
        if (Game.HasGizmos())
            if (Common.current != null && current.circleCap != null)
                current.circleCap.DrawMesh(pos, Vector3.one * 3f,
                    Quaternion.Euler(90, 0, 0));
    }

    public static void DrawDottedLineCamera(Vector3 pos1, Vector3 pos2, float dotted, Color gray)
    {
        PreviewLine(pos1, pos2, gray);
    }

    public static bool ToggleButtonFlexible(bool play, string v1, string v2)
    {
        if (!OnGUI) return play;
        // The returned value flips on the frame the button is clicked, so callers must assign it
        // back. The label shows v1 while play is true and v2 while it is false.
        if (GUILayout.Button(play ? v1 : v2))
            play = !play;
        return play;
    }

    public static bool ToggleButton(bool play, string v1, string v2, float width = 15)
    {
        if (!OnGUI) return play;
        // GUI.skin is shared by every later GUI call, so the alignment is put back right after
        // this button.
        TextAnchor old = GUI.skin.button.alignment;
        GUI.skin.button.alignment = TextAnchor.MiddleCenter;
        if (GUILayout.Button(play ? v1 : v2, GUILayout.Width(width))) play = !play;
        GUI.skin.button.alignment = old;
        return play;
    }

    public static void LabelButtonStrings(ref int id, string labelText, string[] strings)
    {
        if (!OnGUI) return;
        // The id is wrapped both before and after the click. For example, with three strings and
        // id 2, a click gives 3 and then 0. An empty array throws DivideByZeroException.
        id = id % strings.Length;
        if (LabelButton(labelText, strings[id])) id++;
        id = id % strings.Length;
    }


    public static bool LabelButton(string labelText, string buttonText,
        TextAnchor textAnchor = TextAnchor.MiddleCenter)
    {
        if (!OnGUI) return false;
        GUILayout.BeginHorizontal();
        // A fixed 60-pixel label keeps the buttons of stacked rows lined up.
        GUILayout.Label(labelText, GUILayout.Width(60));
        TextAnchor old = GUI.skin.button.alignment;
        GUI.skin.button.alignment = textAnchor;
        bool ret = GUILayout.Button(buttonText);
        GUI.skin.button.alignment = old;
        GUILayout.EndHorizontal();
        return ret;
    }

    public static void GuiLine(int i_height = 1)
    {
        if (!OnGUI) return;
    }

    public static void AreaInnerToolbar(float posY, float screenWidth, float barWidth = 90)
    {
        if (!OnGUI) return;
        // The area opened here must be closed with GUILayout.EndArea by the caller. A screenWidth
        // of 800 with the default bar width places it at x 705, leaving 5 pixels on the right.
        GUILayout.BeginArea(new Rect(screenWidth - barWidth - 5, posY, barWidth, 20), GuiBox);
    }

    public static void AreaOuterToolbar(float posX, float posY, float width, float margin = 0)
    {
        if (!OnGUI) return;
        // The margin is trimmed from both sides: posX 0, width 400 and margin 10 give x 10 and
        // width 380.
        GUILayout.BeginArea(new Rect(margin + posX, posY, width - margin - margin, 35), GuiBox);
    }

    public static TextAnchor LabelCenter(string srt, TextAnchor textAnchor, params GUILayoutOption[] layoutOption)
    {
        if (!OnGUI) return textAnchor;
        TextAnchor old = GUI.skin.label.alignment;
        GUI.skin.label.alignment = textAnchor;
        GUILayout.Label(srt, layoutOption);
        GUI.skin.label.alignment = old;
        // This returns the alignment that was in place before the call, not the one applied. When
        // OnGUI is false, the requested anchor is returned instead.
        return old;
    }

    public static TextAnchor LabelCenter(string srt, TextAnchor textAnchor = TextAnchor.MiddleCenter)
    {
        if (!OnGUI) return textAnchor;
        TextAnchor old = GUI.skin.label.alignment;
        GUI.skin.label.alignment = textAnchor;
        GUILayout.Label(srt);
        GUI.skin.label.alignment = old;
        return old;
    }

    public static TextAnchor ButtonCenter(string srt, TextAnchor textAnchor = TextAnchor.MiddleCenter)
    {
        if (!OnGUI) return textAnchor;
        TextAnchor old = GUI.skin.button.alignment;
        GUI.skin.button.alignment = textAnchor;
        GUILayout.Button(srt);
        GUI.skin.button.alignment = old;
        return old;
    }


    public static float ScreenHeight()
    {
        if (Application.isPlaying)
        {
            // In play mode, 40 pixels are added to the reported screen height.
            return Screen.height + 40;
        }

        return Screen.height;
    }

    public static bool IsNotFocused()
    {
        // Outside play mode this is always false.
        return Application.isPlaying && !Application.isFocused;
    }

    public static int TimeToFrame(float time)
    {
        // The division is truncated toward zero: with a step of 0.02, a time of 0.05 gives frame
        // 2.
        return (int)(time / Game.DeltaTime_default);
    }

    public static float FrameToTime(int frame)
    {
        return frame * Game.DeltaTime_default;
    }

    public static void DrawLine(Vector3 from, Vector3 to, Color color)
    {
        PreviewLine(from, to, color);
    }
}
