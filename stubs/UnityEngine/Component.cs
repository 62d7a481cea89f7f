// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour and ScriptableObject: components, enabled state, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectRef;

        internal void Attach(GameObject owner) => gameObjectRef = owner;

        internal override bool IsAlive => !destroyed && gameObjectRef is not null && !gameObjectRef.destroyed;

        public GameObject gameObject => gameObjectRef;

        public Transform transform => gameObjectRef?.transformRef;

        public override string name { get => gameObjectRef?.name; set => gameObjectRef.name = value; }

        public string tag { get => gameObjectRef.tag; set => gameObjectRef.tag = value; }

        /// <summary>
        /// An undefined tag just compares unequal here, while Unity logs an error for a tag missing
        /// from the tag list.
        /// </summary>
        public bool CompareTag(string tag) => gameObjectRef.tag == tag;

        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();

        public Component GetComponent(Type type) => gameObjectRef.GetComponent(type);

        public T[] GetComponents<T>() => gameObjectRef.GetComponents<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObjectRef.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectRef.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => gameObjectRef.GetComponentInParent<T>();

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObjectRef.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool enabledState = true;
        [NonSerialized] internal bool awakened;
        [NonSerialized] internal bool enableCalled;
        [NonSerialized] internal bool started;

        public bool enabled
        {
            get => enabledState;
            set
            {
                if (enabledState == value)
                    return;
                enabledState = value;
                EngineHost.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => enabledState && IsAlive && gameObjectRef.activeInHierarchy && (awakened || !Application.isPlaying);

        /// <summary>A built-in component the engine updates each frame while it is enabled.</summary>
        internal virtual bool UpdatedByEngine => false;

        internal virtual void EngineEnable() { }

        internal virtual void EngineDisable() { }

        internal virtual void EngineUpdate() { }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public bool useGUILayout = true;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (!gameObjectRef.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineHost.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null)
                return;
            foreach (Coroutine c in coroutines.ToArray())
                if (c.root == routine)
                    EngineHost.StopCoroutine(c);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                EngineHost.StopCoroutine(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
                EngineHost.StopCoroutine(c);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        /// <summary>
        /// Unlike Unity, this sends no Awake or OnEnable to the new instance, and it names the
        /// instance after its type, where Unity leaves the name empty.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject created = (ScriptableObject)Activator.CreateInstance(type, true);
            created.name = type.Name;
            return created;
        }
    }
}
