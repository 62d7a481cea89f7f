// Stand-in for the engine's player loop, driven by the host program: scenes made by host-registered builders,
// one frame per Step, messages by name in the engine's order, coroutines, Instantiate cloning and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        public string name;
        public int buildIndex;
        public int handle;
        public bool loaded;
        public bool unloadRequested;
        public bool removed;
        public readonly List<GameObject> roots = new List<GameObject>();

        public bool IsLive => loaded && !unloadRequested && !removed;
    }

    public static class EngineHost
    {
        sealed class PendingOp
        {
            public string name;
            public LoadSceneMode mode;
            public SceneData unload;
            public AsyncOperation operation;
        }

        public const float FrameTime = 1f / 60f;

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> buildOrder = new List<string>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static SceneData dontDestroyScene;
        internal static SceneData activeScene;
        static SceneData building;
        static int nextHandle;
        static readonly List<PendingOp> pending = new List<PendingOp>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Behaviour> engineUpdates = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        static float fixedAccumulator;

        /// <summary>Exceptions thrown by the project's code inside engine callbacks, logged as the engine would.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>The project's script execution order, set by the host: lower values update first; 0 keeps load order.</summary>
        public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();

        static int Order(MonoBehaviour mb) => ExecutionOrder.TryGetValue(mb.GetType(), out int order) ? order : 0;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;

        /// <summary>Clears every scene, object and engine state, for a fresh run in the same process.</summary>
        public static void Reset()
        {
            foreach (SceneData scene in scenes.ToArray())
                UnloadNow(scene);
            foreach (GameObject root in dontDestroyScene?.roots.ToArray() ?? new GameObject[0])
                DestroyNow(root);
            builders.Clear();
            buildOrder.Clear();
            ExecutionOrder.Clear();
            scenes.Clear();
            dontDestroyScene = null;
            activeScene = null;
            building = null;
            pending.Clear();
            behaviours.Clear();
            engineUpdates.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            Exceptions.Clear();
            QuitRequested = false;
            fixedAccumulator = 0f;
            Time.ResetClock();
            Random.seed = 0;
            Input.ResetState();
            Application.isPlaying = true;
            AudioListener.pause = false;
            SceneManager.ResetEvents();
            InputSystem.InputSystem.ResetDevices();
            EventSystems.EventSystem.current = null;
        }

        /// <summary>Registers the builder of a scene; the first registered scene has build index 0.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!builders.ContainsKey(name))
                buildOrder.Add(name);
            builders[name] = build;
        }

        internal static string SceneNameAt(int buildIndex) => buildIndex >= 0 && buildIndex < buildOrder.Count ? buildOrder[buildIndex] : null;

        /// <summary>Makes a GameObject that sits in no scene and gets no messages: a prefab asset.</summary>
        public static GameObject CreatePrefab(string name, Transform parent = null)
        {
            GameObject prefab = new GameObject(name, false) { isAsset = true };
            if (parent != null)
            {
                prefab.transformRef.parentRef = parent;
                parent.children.Add(prefab.transformRef);
            }
            return prefab;
        }

        /// <summary>Edit mode: Application.isPlaying is false and each frame makes the editor's calls.</summary>
        public static bool EditMode
        {
            get => !Application.isPlaying;
            set => Application.isPlaying = !value;
        }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++)
                Step();
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            // Every frame lasts exactly FrameTime, 1/60 s, whatever wall-clock time passes, while
            // Unity measures each real frame.
            Time.Advance(FrameTime);
            Input.NextFrame();
            ProcessPending();
            if (!Application.isPlaying)
            {
                EditFrame();
                return;
            }
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            // Unlike Unity, no physics step runs between these calls and nothing caps the
            // catch-up; with 1/60 s frames and the default 0.02 s step, about five frames in six
            // get one FixedUpdate, five calls per 0.1 s.
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                CallAll("FixedUpdate");
            }
            RunStarts();
            CallAll("Update");
            foreach (Behaviour b in engineUpdates.ToArray())
                if (b.isActiveAndEnabled)
                    b.EngineUpdate();
            RunCoroutines(false);
            CallAll("LateUpdate");
            RunCoroutines(true);
            ProcessDestroy();
        }

        /// <summary>
        /// Unity runs edit-mode updates only when something in the editor changes; here every Step
        /// runs one, and Start and Update reach only behaviours in the update list, which edit mode
        /// joins only for types marked ExecuteInEditMode.
        /// </summary>
        static void EditFrame()
        {
            RunStarts();
            CallAll("Update");
            // OnDrawGizmos goes to every enabled live MonoBehaviour, ExecuteInEditMode or not, but
            // only in edit-mode frames, while Unity's editor also calls it in play mode.
            foreach (GameObject root in AllRoots())
                foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>())
                    if (mb.enabledState && mb.IsAlive)
                        CallMessage(mb, "OnDrawGizmos");
            RunCoroutines(false);
            RunCoroutines(true);
            ProcessDestroy();
        }

        static bool RunsHere(Type type) => Application.isPlaying || type.IsDefined(typeof(ExecuteInEditMode), true);

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && mb.isActiveAndEnabled && !PendingDestroy(mb))
                {
                    mb.started = true;
                    CallMessage(mb, "Start");
                }
        }

        static bool PendingDestroy(Component c)
        {
            if (c.pendingDestroy)
                return true;
            for (Transform t = c.gameObjectRef.transformRef; t != null; t = t.parentRef)
                if (t.gameObjectRef.pendingDestroy)
                    return true;
            return false;
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.enabledState && mb.IsAlive && mb.gameObjectRef.activeInHierarchy && !PendingDestroy(mb))
                    CallMessage(mb, message);
        }

        static MethodInfo FindMessage(Type type, string name, object value)
        {
            if (value == null && messageCache.TryGetValue((type, name), out MethodInfo cached))
                return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                        continue;
                    ParameterInfo[] parameters = m.GetParameters();
                    if (parameters.Length == 1 && value != null && parameters[0].ParameterType.IsInstanceOfType(value))
                        return m;
                    if (parameters.Length == 1 && value == null && !parameters[0].ParameterType.IsValueType && found == null)
                        found = m;
                    if (parameters.Length == 0 && (found == null || found.GetParameters().Length == 1))
                        found = m;
                }
                if (found != null)
                    break;
            }
            if (value == null)
                messageCache[(type, name)] = found;
            return found;
        }

        internal static bool CallMessage(Component target, string name, object value = null)
        {
            MethodInfo method = FindMessage(target.GetType(), name, value);
            if (method == null)
                return false;
            Invoke(method, target, method.GetParameters().Length == 0 ? null : new[] { value });
            return true;
        }

        static void Invoke(MethodInfo method, object target, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
        }

        /// <summary>Logs an exception the way the engine logs one thrown by a script, and keeps it for the host.</summary>
        public static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static bool SendMessage(GameObject target, string name, object value)
        {
            if (!target.activeInHierarchy)
                return false;
            bool received = false;
            foreach (Component c in target.components.ToArray())
                if (c is MonoBehaviour && c.IsAlive && CallMessage(c, name, value))
                    received = true;
            return received;
        }

        // ---- scenes ----

        internal static AsyncOperation RequestLoad(string name, LoadSceneMode mode)
        {
            PendingOp op = new PendingOp { name = name, mode = mode, operation = new AsyncOperation() };
            pending.Add(op);
            return op.operation;
        }

        internal static AsyncOperation RequestUnload(SceneData scene)
        {
            if (scene == null || !scene.IsLive)
                throw new ArgumentException("Scene to unload is invalid");
            scene.unloadRequested = true;
            PendingOp op = new PendingOp { unload = scene, operation = new AsyncOperation() };
            pending.Add(op);
            return op.operation;
        }

        /// <summary>
        /// Requests queued since the last frame complete at the start of this Step, each in one go,
        /// so an AsyncOperation is done one frame after the call and its progress jumps from 0 to
        /// 1; nothing here reads allowSceneActivation, while Unity spreads async loads over frames.
        /// </summary>
        static void ProcessPending()
        {
            int guard = 0;
            while (pending.Count > 0 && guard++ < 1000)
            {
                PendingOp op = pending[0];
                pending.RemoveAt(0);
                if (op.unload != null)
                    UnloadNow(op.unload);
                else
                    LoadNow(op.name, op.mode);
                op.operation.isDone = true;
            }
        }

        static void LoadNow(string name, LoadSceneMode mode)
        {
            if (name == null || !builders.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in scenes.ToArray())
                    UnloadNow(old);
                Time.timeSinceLevelLoad = 0f;
            }
            SceneData scene = new SceneData { name = name, buildIndex = buildOrder.IndexOf(name), handle = ++nextHandle };
            scenes.Add(scene);
            if (activeScene == null || mode == LoadSceneMode.Single)
                activeScene = scene;
            building = scene;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Report(e);
            }
            finally
            {
                building = null;
            }
            scene.loaded = true;
            foreach (GameObject root in scene.roots.ToArray())
                foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
                    Deserialize(mb, 0);
            if (!Application.isPlaying)
                foreach (GameObject root in scene.roots.ToArray())
                    foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
                        CallMessage(mb, "OnValidate");
            foreach (GameObject root in scene.roots.ToArray())
                ActivateTree(root);
            SceneManager.RaiseSceneLoaded(new Scene(scene), mode);
        }

        static void UnloadNow(SceneData scene)
        {
            if (scene.removed)
                return;
            scene.unloadRequested = true;
            foreach (GameObject root in scene.roots.ToArray())
                DestroyNow(root);
            scene.removed = true;
            scene.loaded = false;
            scenes.Remove(scene);
            if (activeScene == scene)
                activeScene = scenes.Find(s => s.IsLive);
        }

        internal static IEnumerable<SceneData> LiveScenes()
        {
            foreach (SceneData scene in scenes)
                if (scene.IsLive)
                    yield return scene;
        }

        static List<GameObject> AllRoots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (SceneData scene in scenes)
                roots.AddRange(scene.roots);
            if (dontDestroyScene != null)
                roots.AddRange(dontDestroyScene.roots);
            return roots;
        }

        internal static List<T> FindAll<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            foreach (GameObject root in AllRoots())
            {
                if (typeof(T) == typeof(GameObject))
                {
                    foreach (Transform t in root.GetComponentsInChildren<Transform>(includeInactive))
                        found.Add((T)(object)t.gameObject);
                }
                else
                    found.AddRange(root.GetComponentsInChildren<T>(includeInactive));
            }
            return found;
        }

        internal static void PlaceNew(GameObject obj)
        {
            SceneData scene = building ?? activeScene;
            obj.rootScene = scene;
            scene?.roots.Add(obj);
        }

        internal static void MoveToScene(GameObject obj, SceneData scene)
        {
            if (obj.transformRef.parentRef != null || scene == null)
                return;
            obj.rootScene?.roots.Remove(obj);
            obj.rootScene = scene;
            scene.roots.Add(obj);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject obj = target as GameObject ?? (target as Component)?.gameObject;
            if (obj == null)
                return;
            if (obj.transformRef.parentRef != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            dontDestroyScene ??= new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, handle = ++nextHandle, loaded = true };
            MoveToScene(obj, dontDestroyScene);
        }

        internal static void Reparent(Transform t, Transform newParent)
        {
            GameObject obj = t.gameObject;
            SceneData scene = obj.Root.rootScene;
            if (t.parentRef != null)
                t.parentRef.children.Remove(t);
            else
                obj.rootScene?.roots.Remove(obj);
            t.parentRef = newParent;
            if (newParent != null)
            {
                newParent.children.Add(t);
                obj.rootScene = null;
            }
            else
            {
                obj.rootScene = scene;
                scene?.roots.Add(obj);
            }
        }

        // ---- lifecycle ----

        static bool InWorld(GameObject obj)
        {
            if (obj.destroyed || obj.IsAssetObject)
                return false;
            SceneData scene = obj.Root.rootScene;
            return scene != null && !scene.removed && scene != building;
        }

        internal static void Activated(GameObject obj)
        {
            if (InWorld(obj))
                ActivateTree(obj);
        }

        internal static void Deactivated(GameObject obj)
        {
            if (InWorld(obj))
                DeactivateTree(obj);
        }

        internal static void ComponentAdded(Component component)
        {
            if (component is MonoBehaviour)
                Deserialize(component, 0);
            if (component is Behaviour behaviour && component.gameObjectRef.activeInHierarchy && InWorld(component.gameObjectRef))
                ActivateBehaviour(behaviour);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!behaviour.IsAlive || !InWorld(behaviour.gameObjectRef) || !behaviour.gameObjectRef.activeInHierarchy)
                return;
            if (behaviour.enabledState)
                ActivateBehaviour(behaviour);
            else
                DisableBehaviour(behaviour);
        }

        static void ActivateTree(GameObject obj)
        {
            if (!obj.activeInHierarchy)
                return;
            foreach (Component c in obj.components.ToArray())
            {
                if (!obj.activeInHierarchy || obj.destroyed)
                    return;
                if (c is Behaviour b && b.IsAlive)
                    ActivateBehaviour(b);
            }
            foreach (Transform child in obj.transformRef.children.ToArray())
                ActivateTree(child.gameObject);
        }

        static void ActivateBehaviour(Behaviour b)
        {
            bool runs = RunsHere(b.GetType());
            if (!b.awakened && (runs || !(b is MonoBehaviour)))
            {
                b.awakened = true;
                if (b is MonoBehaviour mb)
                {
                    // Inserted after every behaviour whose order is lower or equal, so ties keep
                    // Awake order, where Unity leaves ties undefined; with orders [-10, 0, 0, 5],
                    // a new order-0 behaviour goes in at index 3.
                    behaviours.Insert(behaviours.FindLastIndex(other => Order(other) <= Order(mb)) + 1, mb);
                    CallMessage(mb, "Awake");
                }
            }
            if (b.enabledState && !b.enableCalled && b.IsAlive && b.gameObjectRef.activeInHierarchy && b.awakened)
            {
                b.enableCalled = true;
                if (b.UpdatedByEngine)
                    engineUpdates.Add(b);
                b.EngineEnable();
                if (b is MonoBehaviour)
                    CallMessage(b, "OnEnable");
            }
        }

        static void DisableBehaviour(Behaviour b)
        {
            if (!b.enableCalled)
                return;
            b.enableCalled = false;
            if (b is MonoBehaviour)
                CallMessage(b, "OnDisable");
            engineUpdates.Remove(b);
            b.EngineDisable();
        }

        static void DeactivateTree(GameObject obj)
        {
            foreach (Component c in obj.components.ToArray())
            {
                if (c is Behaviour b)
                    DisableBehaviour(b);
                if (c is MonoBehaviour mb)
                    StopAll(mb);
            }
            foreach (Transform child in obj.transformRef.children.ToArray())
                DeactivateTree(child.gameObject);
        }

        internal static void Destroy(Object obj, bool immediate)
        {
            if (obj is null || obj.destroyed)
                return;
            if (immediate)
                DestroyNow(obj);
            else if (!toDestroy.Contains(obj))
            {
                obj.pendingDestroy = true;
                toDestroy.Add(obj);
            }
        }

        static void ProcessDestroy()
        {
            while (toDestroy.Count > 0)
            {
                Object obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && InWorld(go))
                    DeactivateTree(go);
                DestroyTree(go);
                if (go.transformRef.parentRef != null)
                    go.transformRef.parentRef.children.Remove(go.transformRef);
                else
                    go.rootScene?.roots.Remove(go);
            }
            else if (obj is Transform t)
                DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                    DisableBehaviour(b);
                if (c is MonoBehaviour mb)
                {
                    StopAll(mb);
                    if (mb.awakened)
                        CallMessage(mb, "OnDestroy");
                    behaviours.Remove(mb);
                }
                c.destroyed = true;
                c.gameObjectRef?.components.Remove(c);
            }
            else
                obj.destroyed = true;
        }

        static void DestroyTree(GameObject obj)
        {
            foreach (Component c in obj.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopAll(mb);
                    if (mb.awakened)
                        CallMessage(mb, "OnDestroy");
                    behaviours.Remove(mb);
                }
                if (c is Behaviour b)
                    engineUpdates.Remove(b);
                c.destroyed = true;
            }
            foreach (Transform child in obj.transformRef.children.ToArray())
                DestroyTree(child.gameObject);
            obj.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, root = routine };
            owner.coroutines.Add(c);
            coroutines.Add(c);
            StepCoroutine(c, false);
            return c;
        }

        static void StepCoroutine(Coroutine c, bool endOfFrame)
        {
            c.lastStepFrame = Time.frameCount;
            c.lastEndOfFrame = endOfFrame ? Time.frameCount : c.lastEndOfFrame;
            c.waitingFor = null;
            bool more;
            try
            {
                more = c.root.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more || c.done)
            {
                Finish(c);
                return;
            }
            object yielded = c.root.Current;
            if (yielded is WaitForSeconds wait)
                c.resumeAt = Time.time + wait.seconds;
            else if (yielded is IEnumerator inner && !(yielded is CustomYieldInstruction))
            {
                Coroutine child = StartCoroutine(c.owner, inner);
                c.nested.Add(child);
                yielded = child;
            }
            c.waitingFor = yielded;
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            c.owner.coroutines.Remove(c);
            coroutines.Remove(c);
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c.done)
                return;
            Finish(c);
            foreach (Coroutine child in c.nested)
                StopCoroutine(child);
        }

        static void StopAll(MonoBehaviour mb)
        {
            foreach (Coroutine c in mb.coroutines.ToArray())
                StopCoroutine(c);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object waiting = c.waitingFor;
            if (waiting is WaitForEndOfFrame)
                return endOfFrame && c.lastEndOfFrame != Time.frameCount;
            if (endOfFrame || c.lastStepFrame == Time.frameCount)
                return false;
            switch (waiting)
            {
                case WaitForSeconds _:
                    return Time.time >= c.resumeAt;
                case CustomYieldInstruction custom:
                    try
                    {
                        return !custom.keepWaiting;
                    }
                    catch (Exception e)
                    {
                        Report(e);
                        return true;
                    }
                case Coroutine other:
                    return other.done;
                case AsyncOperation operation:
                    return operation.isDone;
                default:
                    return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                    continue;
                if (!c.owner.IsAlive)
                {
                    StopCoroutine(c);
                    continue;
                }
                if (Ready(c, endOfFrame))
                    StepCoroutine(c, endOfFrame);
            }
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (original is null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject asset)
            {
                ScriptableObject copy = (ScriptableObject)CreateObject(asset.GetType());
                Dictionary<object, object> none = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                CopyFields(asset, copy, none, 0);
                copy.name = asset.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneObjects(source, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map, 0);
                    Deserialize(pair.Value, 0);
                }
            if (parent != null)
            {
                clone.transformRef.parentRef = parent;
                parent.children.Add(clone.transformRef);
            }
            else
                PlaceNew(clone);
            if (hasPose)
            {
                clone.transformRef.position = position;
                clone.transformRef.rotation = rotation;
            }
            if (clone.activeInHierarchy && InWorld(clone))
                ActivateTree(clone);
            return (Object)map[original];
        }

        static GameObject CloneObjects(GameObject source, Dictionary<object, object> map)
        {
            GameObject clone = new GameObject(source.name, false)
            {
                activeSelfState = source.activeSelfState,
                layer = source.layer,
                tag = source.tag,
                hideFlags = source.hideFlags,
            };
            // Of the RectTransform's own values, only sizeDelta is copied, besides the local pose
            // below, whereas Unity's Instantiate copies the whole RectTransform.
            if (source.transformRef is RectTransform sourceRect)
            {
                RectTransform rect = new RectTransform { sizeDelta = sourceRect.sizeDelta };
                rect.Attach(clone);
                clone.components[0] = rect;
                clone.transformRef = rect;
            }
            clone.transformRef.localPosition = source.transformRef.localPosition;
            clone.transformRef.localRotation = source.transformRef.localRotation;
            clone.transformRef.localScale = source.transformRef.localScale;
            map[source] = clone;
            map[source.transformRef] = clone.transformRef;
            foreach (Component c in source.components)
            {
                if (c is Transform || !c.IsAlive)
                    continue;
                Component copy = (Component)CreateObject(c.GetType());
                copy.Attach(clone);
                if (c is Behaviour b)
                    ((Behaviour)copy).enabledState = b.enabledState;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transformRef.children)
            {
                GameObject childClone = CloneObjects(child.gameObject, map);
                childClone.transformRef.parentRef = clone.transformRef;
                clone.transformRef.children.Add(childClone.transformRef);
            }
            return clone;
        }

        static object CreateObject(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        static bool IsStubType(Type type) => type.Assembly == typeof(Object).Assembly;

        static List<FieldInfo> SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out List<FieldInfo> cached))
                return cached;
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral)
                        continue;
                    if (IsStubType(t))
                    {
                        if (!f.IsInitOnly)
                            fields.Add(f);
                    }
                    else if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && IsSerializable(f.FieldType))
                        fields.Add(f);
                }
            }
            fieldCache[type] = fields;
            return fields;
        }

        static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
                return true;
            if (typeof(Object).IsAssignableFrom(type))
                return true;
            // Each element type is tested on its own, so arrays of arrays and lists of lists pass
            // here (List<List<int>> counts as serializable), while Unity's serializer skips such
            // fields.
            if (type.IsArray)
                return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializable(type.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract || type == typeof(object))
                return false;
            return IsStubType(type) || type.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>
        /// As the engine's serializer leaves them: a serialized field of the project's is never null, arrays
        /// and lists are empty, strings are "" and serializable classes are made.
        /// </summary>
        static void Deserialize(object obj, int depth)
        {
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                if (IsStubType(f.DeclaringType))
                    continue;
                Type type = f.FieldType;
                object value = f.GetValue(obj);
                if (value == null)
                {
                    if (type == typeof(string))
                        value = "";
                    else if (type.IsArray)
                        value = Array.CreateInstance(type.GetElementType(), 0);
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                        value = Activator.CreateInstance(type);
                    else if (!typeof(Object).IsAssignableFrom(type) && depth < 7)
                        value = CreateObject(type);
                    else
                        continue;
                    f.SetValue(obj, value);
                }
                // Nested objects are made only while depth is below 7, so at most seven levels of
                // serializable classes get filled in, while Unity's serializer goes down to depth
                // 10.
                if (depth >= 7 || value is Object || value is string)
                    continue;
                if (value is IList items)
                {
                    foreach (object item in items)
                        if (item != null && !(item is Object) && !(item is string) && !item.GetType().IsValueType && IsSerializable(item.GetType()) && !IsStubType(item.GetType()))
                            Deserialize(item, depth + 1);
                }
                else if (!type.IsValueType && !IsStubType(type))
                    Deserialize(value, depth + 1);
            }
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth + 1));
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null)
                return null;
            if (value is Object unityObject)
                return map.TryGetValue(unityObject, out object mapped) ? mapped : unityObject;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate || depth > 12)
                return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                    copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (!IsSerializable(type))
                return value;
            object result = type.IsValueType ? value : CreateObject(type);
            if (type.IsValueType && SerializedFields(type).TrueForAll(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum))
                return value;
            CopyFields(value, result, map, depth);
            return result;
        }
    }
}
