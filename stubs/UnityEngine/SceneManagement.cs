// Stand-in for UnityEngine.SceneManagement: the loaded scenes in order; loads and unloads take effect at the start of the next frame.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData data;

        internal Scene(SceneData data) => this.data = data;

        public string name => data?.name;
        public int buildIndex => data?.buildIndex ?? -1;
        public int handle => data?.handle ?? 0;
        public bool isLoaded => data != null && data.IsLive;
        public int rootCount => data?.roots.Count ?? 0;

        public bool IsValid() => data != null && !data.removed;

        public GameObject[] GetRootGameObjects() => data == null ? new GameObject[0] : data.roots.ToArray();

        public bool Equals(Scene other) => data == other.data;

        public override bool Equals(object obj) => obj is Scene other && Equals(other);

        public override int GetHashCode() => handle;

        public static bool operator ==(Scene a, Scene b) => a.data == b.data;

        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode) => sceneLoaded?.Invoke(scene, mode);

        internal static void ResetEvents() => sceneLoaded = null;

        static List<SceneData> Live() => new List<SceneData>(EngineHost.LiveScenes());

        public static int sceneCount => Live().Count;

        public static Scene GetSceneAt(int index) => new Scene(Live()[index]);

        public static Scene GetActiveScene() => new Scene(EngineHost.activeScene);

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
                return false;
            EngineHost.activeScene = scene.data;
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData scene in EngineHost.LiveScenes())
                if (scene.name == name)
                    return new Scene(scene);
            return default;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => EngineHost.RequestLoad(sceneName, mode);

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => EngineHost.RequestLoad(EngineHost.SceneNameAt(sceneBuildIndex), mode);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => EngineHost.RequestLoad(sceneName, mode);

        public static AsyncOperation UnloadSceneAsync(Scene scene) => EngineHost.RequestUnload(scene.data);

        public static void MoveGameObjectToScene(GameObject go, Scene scene) => EngineHost.MoveToScene(go, scene.data);
    }
}
