// Stand-in for UnityEngine.Object: the engine's null rule (a destroyed object equals null), Instantiate and Destroy.
using System;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message = null) : base(message) { }
    }

    public class Object
    {
        static int nextId;
        [NonSerialized] readonly int instanceId = ++nextId;
        [NonSerialized] string objectName = "";
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal bool pendingDestroy;
        [NonSerialized] public HideFlags hideFlags;

        internal virtual bool IsAlive => !destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public int GetInstanceID() => instanceId;

        public override string ToString() => name + " (" + GetType().Name + ")";

        public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && !IsAlive);

        public override int GetHashCode() => instanceId;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || !x.IsAlive;
            bool yNull = y is null || !y.IsAlive;
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => exists is not null && exists.IsAlive;

        public static Object Instantiate(Object original) => EngineHost.Instantiate(original, null, false, default, default);

        public static T Instantiate<T>(T original) where T : Object => (T)EngineHost.Instantiate(original, null, false, default, default);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)EngineHost.Instantiate(original, parent, false, default, default);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)EngineHost.Instantiate(original, null, true, position, rotation);

        public static void Destroy(Object obj) => EngineHost.Destroy(obj, false);

        /// <summary>
        /// The delay t is ignored, so this acts as Destroy(obj). Unity destroys the object only
        /// after t seconds.
        /// </summary>
        public static void Destroy(Object obj, float t) => EngineHost.Destroy(obj, false);

        public static void DestroyImmediate(Object obj) => EngineHost.Destroy(obj, true);

        public static void DontDestroyOnLoad(Object target) => EngineHost.DontDestroyOnLoad(target);

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T found in EngineHost.FindAll<T>(false))
                return found;
            return null;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object => EngineHost.FindAll<T>(includeInactive).ToArray();

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => EngineHost.FindAll<T>(true).ToArray();
    }
}
