/*
 * Scene builders for the startup, systems, particle, camera and background scenes. Each method
 * creates objects with Go, adds components with Add and sets their fields as a saved scene would.
 * Register maps each method to a scene name. SystemsScene and ParticlesScene read prefab fields
 * that MakePrefabs fills, and Register runs MakePrefabs first.
 */
using Cinemachine;
using Cinemachine.PostFX;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>First Load, the managers, the particle settings, the shared camera and the level background.</summary>
    public static partial class Scenes
    {
        static void FirstLoadScene()
        {
            GameObject logo = Go("Logo");
            // FirstLoad gets the logo as its disableOnLoad object and a delay of 1.
            Add<FirstLoad>(Go("First Load"), f => { f.delay = 1f; f.disableOnLoad = logo; });
        }

        static void SystemsScene()
        {
            GameObject audio = Go("Audio Manager");
            AudioLibrary library = Add<AudioLibrary>(audio, l =>
            {
                // There is one SoundClip per SoundNames entry, in the same order, each backed by a
                // cached placeholder from Clip.
                l.soundClips = new AudioLibrary.SoundClip[SoundNames.Length];
                for (int i = 0; i < SoundNames.Length; i++)
                    l.soundClips[i] = new AudioLibrary.SoundClip { name = SoundNames[i], clip = Clip(SoundNames[i]), cameraShake = SoundNames[i] == "hard fall" ? 1f : 0f };
            });
            // Each source lives on its own child of the Audio Manager object, named after its
            // role.
            AudioSource Source(string name) => Add<AudioSource>(Go(name, audio.transform));
            Add<AudioManager>(audio, m =>
            {
                m.audioLibrary = library;
                m.sfxSource = Source("SFX");
                m.musicSourceLoop = Source("Music Loop");
                m.musicSourceStart = Source("Music Start");
                m.musicSourceEnd = Source("Music End");
                m.narrationSource = Source("Narration");
                m.voiceSource = Source("Voice");
                // The 60-second length sticks: Clip caches by name, so later calls for "Stage
                // Theme" return this same clip.
                m.defaultMusic = Clip("Stage Theme", 60f);
            });
            Add<UniversalInputSystem>(Go("Universal Input System"));
            GameObject entities = Go("Entity Manager");
            // The entity library starts with an empty entity list.
            EntityLibrary entityLibrary = Add<EntityLibrary>(entities, l => l.entityData = new EntityLibrary.EntityData[0]);
            Add<EntityManager>(entities, m => m.library = entityLibrary);
            Add<HitBoxSystem>(Go("Hit Box System"));
            Add<InvisibleWallSystem>(Go("Invisible Wall System"));
            Add<ComboSystem>(Go("Combo System"));
            // Drops are the heal and pipe prefab roots, read from HealData and WieldData, so
            // MakePrefabs must already have run.
            Add<ItemDropSystem>(Go("Item Drop System"), s => s.itemDrops = new[] { HealData.transform.gameObject, WieldData.transform.gameObject });
            Add<Common>(Go("Common"));
            GameObject join = Go("Multiplayer Join");
            Add<MultiplayerJoin>(join, j => { j.firstFocusByPlayer = new GameObject[4]; });
            for (int i = 0; i < 3; i++) // the Players screen's slots: a joined device stays active and kept across loads
                Add<ControllerPlayerSlot>(Go("Slot " + i, join.transform));
            // The auto-join component spawns DevicePlayerPrefab, the per-device player built in
            // MakePrefabs.
            Add<ControllerDeviceAutoJoin>(join, a => a.playerPrefab = DevicePlayerPrefab);
        }

        static void ParticlesScene()
        {
            GameObject particles = Go("Bullet Settings");
            // Hits and the pickup go through Spawnable wrappers, while landing and step particles
            // take their EntitySpawnerData directly.
            Add<BulletSettings>(particles, b =>
            {
                b.bullet = Bullet;
                b.hitParticle = HitParticle;
                b.hitParticleNoBlood = HitParticleNoBlood;
                b.enemyHitParticle = EnemyHitParticle;
                b.pickup = PickupSpawnable;
                b.landParticle = LandData;
                b.stepParticle = StepData;
            });
            Add<SpecialEffects>(Go("Special Effects"), s => s.floatTextData = FloatTextData);
        }

        static CinemachineVirtualCamera VirtualCamera(string name, Transform parent, int priority, Vector3 position)
        {
            GameObject cam = Go(name, parent, position);
            // The Perlin noise component sits on a child named "Noise" under the camera object.
            Add<CinemachineBasicMultiChannelPerlin>(Go("Noise", cam.transform));
            return Add<CinemachineVirtualCamera>(cam, v => v.m_Priority = priority);
        }

        static void CameraScene()
        {
            GameObject main = Go("Main Camera", null, new Vector3(0f, 2f, -10f));
            // The MainCamera tag lets Camera.main find this object.
            main.tag = "MainCamera";
            Add<Camera>(main);
            Add<CinemachineBrain>(main);
            // The shared virtual camera starts at the main camera's position, (0, 2, -10), with
            // priority 5.
            CinemachineVirtualCamera shared = VirtualCamera("Shared VCam", null, 5, new Vector3(0f, 2f, -10f));
            Add<FocusPoint>(shared.gameObject, f => { f.cinemachinePostProcessing = shared.gameObject.AddComponent<CinemachinePostProcessing>(); f.focusTo = 10f; });
            GameObject shake = Go("Camera Shake");
            // Shaking targets the shared virtual camera; CameraMain reaches the shake through this
            // component.
            SimpleCameraShakeInCinemachine shaker = Add<SimpleCameraShakeInCinemachine>(shake, s => s.VirtualCamera = shared);
            Add<CameraMain>(Go("Camera Main"), c => c.simpleCameraShakeInCinemachine = shaker);
            GameObject transition = Go("Camera Transition");
            // The overlay starts inactive.
            Add<IngameCameraTransition>(transition, t => t.cameraTransition = Go("Transition Overlay", transition.transform, active: false));
            GameObject vr = Go("VR Camera", null, new Vector3(0f, 2f, -10f));
            // The VR camera reuses the brain added to the main camera earlier, so this must run
            // after that Add or GetComponent returns null.
            Add<VrCamera>(vr, v => { v.cinemachineBrain = main.GetComponent<CinemachineBrain>(); v.innerCamera = Add<Camera>(Go("VR Inner Camera", vr.transform)); });
        }

        static void BackgroundScene()
        {
            Go("Street", null, new Vector3(0f, -0.5f, 1.5f)).AddComponent<MeshRenderer>();
            GameObject lamp = Go("Street Lamp", null, new Vector3(8f, 3f, 3f));
            // The lamp light sits on the lamp itself, while its glow child is listed to be removed
            // in the tutorial.
            Add<EnemyLight>(lamp, l => { l.enemyLight = lamp.AddComponent<Light>(); l.removeOnTutorial = new[] { Go("Lamp Glow", lamp.transform) }; });
            GameObject sign = Go("Neon Sign", null, new Vector3(20f, 4f, 4f));
            Add<NPCSimpleAnimation>(sign, a => { a.mainObject = Go("Neon Sign Spinner", sign.transform).transform; a.orbitRotate = true; });
            GameObject hint = Go("Instruction", null, new Vector3(3f, 2f, 1.5f));
            Add<InstructionObject>(hint, i => i.obj = Go("Instruction Text", hint.transform));
            GameObject prop = Go("Traffic Cone Prop", null, new Vector3(12f, 0f, 3f));
            Add<Entity_AsProp>(prop, p => { p.spriteRenderer = prop.AddComponent<SpriteRenderer>(); p.particleSystem = prop.AddComponent<ParticleSystem>(); });
        }
    }
}
