/*
 * Entry point and shared helpers of the Scenes partial class. Register clears the clip cache,
 * builds the prefabs, sets one script execution order and maps each scene name to the method that
 * builds it. The helpers create plain objects, UI rects, labels, screen canvases and prefabs, and
 * add components with optional setup. Clip caches placeholder audio by name, so every builder that
 * asks for a name gets the same clip.
 */
using System;
using System.Collections.Generic;
using Cinemachine;
using Cinemachine.PostFX;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// The scenes' objects, built in code as a scene file would hold them: components added and fields set,
    /// placeholders for art and sound, prefabs for what is spawned, and button listeners where a scene wires them.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>Every sound name the code plays.</summary>
        public static readonly string[] SoundNames =
        {
            "UI_Move", "UI_ScreenChange", "container crash", "enemy hit 1", "enemy hit 2", "enemy hit 3", "grab", "hard fall",
            "hero grunt 1", "hero grunt 2", "hero grunt 3", "hero hit 1", "hero hit 3", "item pickup", "item throw", "land",
            "step 1", "step 2", "super", "throw", "whiff", "Generic Enemy Spawn",
        };

        /// <summary>
        /// Maps a sound name to its placeholder clip; Register clears it.
        /// </summary>
        static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

        public static void Register()
        {
            // Clearing comes first so the clips made while building prefabs and scenes are fresh;
            // objects built earlier keep their old clips.
            clips.Clear();
            // MakePrefabs runs before any scene is registered, so the builders find the prefab
            // fields filled.
            MakePrefabs();
            // The project's script execution order: the hold counters count after the gameplay scripts read them.
            EngineHost.ExecutionOrder[typeof(UniversalInputSystem)] = 100;
            EngineHost.RegisterScene("First Load", FirstLoadScene);
            EngineHost.RegisterScene("[Systems]", SystemsScene);
            EngineHost.RegisterScene("[Main][Particles]", ParticlesScene);
            EngineHost.RegisterScene("[Shared][Camera]", CameraScene);
            EngineHost.RegisterScene("[Level1][Bg]", BackgroundScene);
            EngineHost.RegisterScene("[Title][Menu]", TitleScene);
            EngineHost.RegisterScene("[Main][Player]", PlayerScene);
            EngineHost.RegisterScene("[Main][Pickups]", PickupsScene);
            EngineHost.RegisterScene("[Main][Interface]", InterfaceScene);
            EngineHost.RegisterScene("[Level1][Game]", LevelScene);
            EngineHost.RegisterScene("[Pause]", PauseScene);
            // The Lose and Win scenes share one builder and differ only in name and heading.
            EngineHost.RegisterScene("[Menu][Lose]", () => ResultScene("Lose", "YOU LOSE"));
            EngineHost.RegisterScene("[Menu][Win]", () => ResultScene("Win", "YOU WIN"));
            EngineHost.RegisterScene("GameOver", GameOverScene);
            EngineHost.RegisterScene("end screen", EndScreenScene);
            EngineHost.RegisterScene("Credits", CreditsScene);
            // Both trailer scenes use the same builder and the same TitleMenuForce interaction.
            EngineHost.RegisterScene("Trailer Intro", () => TrailerScene("Trailer Intro", UIInteractTemplate.CommonInteract.TitleMenuForce));
            EngineHost.RegisterScene("Trailer Ending", () => TrailerScene("Trailer Ending", UIInteractTemplate.CommonInteract.TitleMenuForce));
            EngineHost.RegisterScene("[Menu] [Popup] [Alert]", AlertScene);
            EngineHost.RegisterScene("[Menu] [Popup] [Confirm]", ConfirmScene);
            EngineHost.RegisterScene("[Menu] [Popup] [Progress]", ProgressScene);
            EngineHost.RegisterScene("[Menu] [Popup]", PopupScene);
            EngineHost.RegisterScene("[Menu] [Next Window]", NextWindowScene);
        }

        /// <summary>A blank placeholder clip of the given name.</summary>
        public static AudioClip Clip(string name, float seconds = 0.5f)
        {
            // A first request creates a mono 44.1 kHz clip with seconds × 44100 samples: 0.5 s
            // gives 22050 and 30 s gives 1323000. Later requests return the cached clip whatever
            // length they pass.
            if (!clips.TryGetValue(name, out AudioClip clip))
                clips[name] = clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
            return clip;
        }

        static GameObject Go(string name, Transform parent = null, Vector3 position = default, bool active = true)
        {
            GameObject obj = new GameObject(name);
            // Parenting with worldPositionStays false means the position set next is relative to
            // the parent, or world space without one.
            if (parent != null)
                obj.transform.SetParent(parent, false);
            obj.transform.localPosition = position;
            // With active false the object and its components start inactive.
            obj.SetActive(active);
            return obj;
        }

        static T Add<T>(GameObject obj, Action<T> init = null) where T : Component
        {
            T component = obj.AddComponent<T>();
            // AddComponent has already run Awake, and OnEnable on an active object, so setup done
            // in init is not visible in those calls.
            init?.Invoke(component);
            return component;
        }

        /// <summary>A UI element in screen pixels (the canvases are screen-space).</summary>
        static RectTransform Rect(string name, Transform parent, float x, float y, float width = 300f, float height = 60f, bool active = true)
        {
            // Creating the object with a RectTransform lets the cast below succeed.
            GameObject obj = new GameObject(name, typeof(RectTransform));
            if (parent != null)
                obj.transform.SetParent(parent, false);
            RectTransform rect = (RectTransform)obj.transform;
            rect.localPosition = new Vector3(x, y, 0f);
            // The default size is 300 × 60 pixels.
            rect.sizeDelta = new Vector2(width, height);
            obj.SetActive(active);
            return rect;
        }

        static Text Label(string name, Transform parent, float x, float y, string text = "")
        {
            // raycastTarget is off so the label does not take pointer hits meant for elements
            // beneath it.
            return Add<Text>(Rect(name, parent, x, y).gameObject, t => { t.text = text; t.raycastTarget = false; });
        }

        static RectTransform ScreenCanvas(string name)
        {
            // The canvas is centred at half the screen size and sized to the full screen: on 1920
            // × 1080 it sits at (960, 540) with size 1920 × 1080.
            RectTransform canvas = Rect(name, null, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height);
            Add<UnityEngine.Canvas>(canvas.gameObject);
            return canvas;
        }

        /// <summary>
        /// Every prefab object comes from EngineHost.CreatePrefab, optionally under a parent.
        /// </summary>
        static GameObject Prefab(string name, Transform parent = null) => EngineHost.CreatePrefab(name, parent);
    }
}
