// Stand-in for UnityEngine.GameObject: active state, components, layer, tag, scene and SendMessage by method name.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformRef;
        internal bool activeSelfState = true;
        internal bool isAsset;
        internal SceneData rootScene;

        /// <summary>
        /// Any int is kept here. Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type type in components)
                AddComponent(type);
        }

        internal GameObject(string name, bool placeInScene)
        {
            this.name = name;
            transformRef = new Transform();
            transformRef.Attach(this);
            components.Add(transformRef);
            if (placeInScene)
                EngineHost.PlaceNew(this);
        }

        public GameObject gameObject => this;

        public Transform transform => transformRef;

        public bool activeSelf => activeSelfState;

        public bool activeInHierarchy => activeSelfState && (transformRef.parentRef == null || transformRef.parentRef.gameObject.activeInHierarchy);

        internal bool IsAssetObject => isAsset || (transformRef.parentRef != null && transformRef.parentRef.gameObject.IsAssetObject);

        internal GameObject Root => transformRef.parentRef == null ? this : transformRef.parentRef.gameObject.Root;

        public Scene scene => new Scene(Root.rootScene);

        public void SetActive(bool value)
        {
            if (activeSelfState == value)
                return;
            bool wasActive = activeInHierarchy;
            activeSelfState = value;
            if (wasActive && !activeInHierarchy)
                EngineHost.Deactivated(this);
            else if (!wasActive && activeInHierarchy)
                EngineHost.Activated(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transformRef is RectTransform))
                {
                    RectTransform rect = new RectTransform();
                    rect.Attach(this);
                    transformRef.MoveTo(rect);
                    components[components.IndexOf(transformRef)] = rect;
                    transformRef.destroyed = true;
                    transformRef = rect;
                }
                return transformRef;
            }
            // Unity also adds the components a type names in RequireComponent; this stub adds only
            // the requested type.
            Component component = (Component)Activator.CreateInstance(type, true);
            component.Attach(this);
            components.Add(component);
            EngineHost.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found && c.IsAlive)
                    return found;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && c.IsAlive)
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T t && c.IsAlive)
                    found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        static void CollectInChildren<T>(GameObject obj, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !obj.activeInHierarchy)
                return;
            foreach (Component c in obj.components)
                if (c is T t && c.IsAlive)
                    found.Add(t);
            foreach (Transform child in obj.transformRef.children.ToArray())
                CollectInChildren(child.gameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched here too. Unity's GetComponentInParent by default
            // returns only components on active objects.
            for (GameObject obj = this; obj != null; obj = obj.transformRef.parentRef?.gameObject)
            {
                T found = obj.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!EngineHost.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            // Only whole names match here. Unity's GameObject.Find also accepts a path of names
            // joined by slashes.
            foreach (GameObject obj in EngineHost.FindAll<GameObject>(false))
                if (obj.name == name)
                    return obj;
            return null;
        }
    }
}
