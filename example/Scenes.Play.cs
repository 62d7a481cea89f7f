/*
 * Builds the gameplay scenes: the player with its camera rig and throw cinematic, two pickups, the
 * in-game interface with touch controls, and the level. Character is shared by the player, the
 * barricade and the target. It creates an object with a model, an NPC, a logic component of the
 * requested type, a Jump, full health and a shadow, and returns the logic through an out
 * parameter. Ground puts everything on one floor line at MultiGame.noZOffset depth, so placements
 * differ only by x. Pickups and spawners take their objects from data fields such as HealData and
 * EnemyData.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace Example
{
    /// <summary>The player, the pickups, the in-game interface and the level.</summary>
    public static partial class Scenes
    {
        /// <summary>
        /// For example, Ground(6f) gives (6, 0, MultiGame.noZOffset).
        /// </summary>
        static Vector3 Ground(float x) => new Vector3(x, 0f, MultiGame.noZOffset);

        /// <summary>A character placed in a scene, with its body, logic and jump.</summary>
        static NPC Character<T>(string name, Vector3 position, int hp, out T logic) where T : PickupLogic
        {
            GameObject obj = Go(name, null, position);
            // Model returns the animation detail and hands back the model object and its Animator
            // through out.
            NPCAnimationDetail detail = Model(obj, out GameObject model, out Animator animator, false);
            NPC npc = Add<NPC>(obj);
            // The logic gets its NPC inside Add's init. npc.logic and the out parameter are then
            // both set to that same component.
            T created = Add<T>(obj, l => l.NPC = npc);
            npc.logic = logic = created;
            npc.jump = Add<Jump>(obj, j => j.test = npc);
            npc.mainObject = model;
            npc.animator = animator;
            npc.animationDetail = detail;
            // Health starts full, with hp and hpMax both set to the given value: 100 for Kiki, 30
            // for the barricade and the target.
            npc.health = new InteractableObject { name = name, hp = hp, hpMax = hp };
            npc.shadow = Go("Shadow", obj.transform).transform;
            return npc;
        }

        static void PlayerScene()
        {
            Vector3 start = Ground(0f);
            NPC npc = Character("Kiki", start, 100, out PlayerLogic player);
            GameObject obj = npc.gameObject;
            npc.deathEffects = new GameEffect[] { Add<GameEffect_GameOver>(obj) };
            Transform focus = Go("Camera Focus", null, start).transform;
            // The camera starts 2 up and 10 back from the start. It follows a separate focus
            // object, not the character.
            CinemachineVirtualCamera vcam = VirtualCamera("Player VCam", null, 20, start + new Vector3(0f, 2f, -10f));
            vcam.m_Follow = focus;
            player.jump = npc.jump;
            player.bullet = WeaponThrowData;
            // The hand for held items is a child of the model at (0.5, 1, 0).
            player.holdParent = Go("Hand", npc.mainObject.transform, new Vector3(0.5f, 1f, 0f)).transform;
            player.cameraController = Add<CameraController>(Go("Camera Controller", obj.transform), c =>
            {
                c.cameraFocus = focus;
                // Camera bounds lie 12 on either side of the start, at (-12, 0, z) and (12, 0, z);
                // the move gap sits at the start itself.
                c.leftSide = Go("Left Side", null, start + Vector3.left * 12f).transform;
                c.rightSide = Go("Right Side", null, start + Vector3.right * 12f).transform;
                c.rightSideMoveGap = Go("Right Side Move Gap", null, start).transform;
                c.vCam = vcam.transform;
            });

            Transform cinematicRoot = Go("Cinematic Root", obj.transform).transform;
            // The cinematic is built inactive under its own root. The throw window is listed for
            // deactivation on use and the throw effect for activation.
            GameObject cinematic = Go("Cinematic", cinematicRoot, active: false);
            GameObject throwWindow = Go("Throw Window", cinematic.transform);
            GameObject tilt = Go("Cinematic Camera Tilt", cinematic.transform);
            npc.cinematicOption = Add<CinematicOption>(cinematic, c =>
            {
                c.playerLogic = player;
                c.camera1 = Go("Cinematic Camera 1", cinematic.transform);
                c.camera2 = Go("Cinematic Camera 2", tilt.transform);
                c.enemyObject = Go("Held Enemy", cinematic.transform).transform;
                c.throwWindowObject = throwWindow;
                c.deactivateOnUse = new[] { throwWindow };
                c.activateOnUse = new[] { Go("Throw Effect", cinematic.transform, active: false) };
                // The six inputs map index for index to six ThrowMoves. Each move object is named
                // after its input, e.g. Throw Forward, and has an inactive Timeline child whose
                // PlayableDirector lasts 1 second.
                CinematicOption.AttackInput[] inputs = { CinematicOption.AttackInput.Forward, CinematicOption.AttackInput.Back, CinematicOption.AttackInput.UpBackground, CinematicOption.AttackInput.Down, CinematicOption.AttackInput.Jump, CinematicOption.AttackInput.Punch };
                c.throwMoves = new ThrowMove[inputs.Length];
                for (int i = 0; i < inputs.Length; i++)
                {
                    GameObject move = Go("Throw " + inputs[i], cinematic.transform);
                    GameObject timeline = Go("Timeline", move.transform, active: false);
                    PlayableDirector director = Add<PlayableDirector>(timeline, d => d.duration = 1.0);
                    c.throwMoves[i] = Add<ThrowMove>(move, t => { t.attackInput = inputs[i]; t.timeline = director; });
                }
            });

            // The shadow trail is a separate object at the start; its from field points at the
            // character.
            GameObject trail = Go("Shadow Trail", null, start);
            Add<CharacterShadowTrail>(trail, t =>
            {
                t.ent = trail.AddComponent<Entity>();
                t.from = obj.transform;
                t.fireTrail = trail.AddComponent<ParticleSystem>();
                t.trailRenderer = trail.AddComponent<TrailRenderer>();
            });
            // The three receivers cover player indices 0, 1 and 2.
            Add<ControllerReceiver>(Go("Controller Receiver"), r => r.playerIndex = 0);
            Add<ControllerReceiver>(Go("Controller Receiver 2"), r => r.playerIndex = 1);
            Add<ControllerReceiver>(Go("Controller Receiver 3"), r => r.playerIndex = 2);
        }

        static void PickupsScene()
        {
            // Copies of the heal and pipe templates go at x 6 and x 4. The renames replace the
            // (Clone) suffix that Instantiate adds.
            GameObject heal = Object.Instantiate(HealData.transform.gameObject, Ground(6f), Quaternion.identity);
            heal.name = "Heal Pickup";
            GameObject pipe = Object.Instantiate(WieldData.transform.gameObject, Ground(4f), Quaternion.identity);
            pipe.name = "Pipe";
        }

        /// <summary>
        /// Every HUD element gets a text label, an image, replaceText and the given scale flag. HP
        /// interfaces also get GetHP as their value command, a slider 30 below, a CanvasGroup and
        /// image progress. The base type is returned, so callers cast to reach subtype fields.
        /// </summary>
        static PrototypeUI Hud<T>(Transform parent, string name, float x, float y, string command, string param = "", bool scale = false) where T : PrototypeUI
        {
            RectTransform rect = Rect(name, parent, x, y);
            return Add<T>(rect.gameObject, u =>
            {
                u.actionCommand = command;
                u.actionCommandParam = param;
                u.text = Label("Text", rect, 0f, 0f);
                u.image = rect.gameObject.AddComponent<Image>();
                u.replaceText = true;
                u.scaleAnim = scale;
                if (u is PrototypeHPInterface bar)
                {
                    bar.actionCommandValue = "GetHP";
                    bar.slider = Add<Slider>(Rect("Bar", rect, 0f, -30f).gameObject);
                    bar.canvasGroup = rect.gameObject.AddComponent<CanvasGroup>();
                    bar.useImageProgress = true;
                }
            });
        }

        static void InterfaceScene()
        {
            // Its own object, first: it stays on while paused and updates before the comic panel that sets the super's damage.
            Add<PrototypeSystem>(Go("Prototype System"));
            RectTransform canvas = ScreenCanvas("Interface Canvas");
            RectTransform hud = Rect("HUD", canvas, 0f, 0f, 1920f, 1080f);
            Add<MainInterface>(Go("Main Interface"), m => m.canvas = canvas.GetComponent<UnityEngine.Canvas>());
            Add<UIWindowMainGame>(canvas.gameObject, m => { m.canvas = canvas.GetComponent<UnityEngine.Canvas>(); m.canvasGroup = canvas.gameObject.AddComponent<CanvasGroup>(); m.mainInterface = hud.gameObject; });
            // The three bars share the GetHPName command and differ only in their parameter: Main,
            // Super or Enemy.
            Hud<PrototypeHPInterface>(hud, "Player HP", -700f, 450f, "GetHPName", "Main");
            Hud<PrototypeHPInterface>(hud, "Super Meter", -700f, 350f, "GetHPName", "Super");
            Hud<PrototypeHPInterface>(hud, "Enemy HP", 700f, 450f, "GetHPName", "Enemy");
            // Combo and Go animate their scale; Score does not.
            Hud<PrototypeUI>(hud, "Combo", 700f, 300f, "GetCombo", "", true);
            Hud<PrototypeUI>(hud, "Score", 0f, 480f, "GetScore");
            Hud<PrototypeUI>(hud, "Go", 800f, 0f, "GetGoText", "", true);
            // The Button is added after Hud returns. Its click calls Click, and the hotkey presses
            // the same PrototypeButton with K.
            PrototypeButton attack = (PrototypeButton)Hud<PrototypeButton>(hud, "Debug Hit Enemy", 0f, -480f, "AttackEnemy");
            attack.button = attack.gameObject.AddComponent<Button>();
            attack.button.onClick.AddListener(attack.Click);
            Add<PrototypeHotkey>(attack.gameObject, h => { h.prototypeButton = attack; h.keyCode = KeyCode.K; });

            // The pause button sits top right. Its UIWindowButton has no window and uses a
            // UIWindowInteract_PauseButton as its action, and it gets focus when enabled.
            RectTransform pause = Rect("Pause Button", hud, 860f, 480f, 100f, 100f);
            Add<Image>(pause.gameObject);
            Button pauseButton = Add<Button>(pause.gameObject);
            UIWindowButton pauseWindowButton = Add<UIWindowButton>(pause.gameObject, b => { b.button = pauseButton; b.gameModeButton = pause.gameObject.AddComponent<UIWindowInteract_PauseButton>(); });
            pauseButton.onClick.AddListener(pauseWindowButton.PressButton);
            Add<UIAutoFocusOnEnable>(pause.gameObject);

            RectTransform comic = Rect("Comic Panel", canvas, 0f, 0f, 1920f, 1080f);
            GameObject director = Rect("Comic Timeline", comic, 0f, 0f, active: false).gameObject;
            // The comic timeline lasts 1.5 seconds on unscaled game time, so a zero time scale
            // does not stop it.
            Add<ComicPanel>(comic.gameObject, c => c.playableDirector = Add<PlayableDirector>(director, d => { d.duration = 1.5; d.timeUpdateMode = DirectorUpdateMode.UnscaledGameTime; }));
            RectTransform banner = Rect("Popup Banner", canvas, 0f, 200f, 800f, 120f);
            Add<GeneralPopupText>(banner.gameObject, g => { g.text = Label("Banner Text", banner, 0f, 0f); g.canvasGroup = banner.gameObject.AddComponent<CanvasGroup>(); });

            // DragImage on the touch area holds the virtual stick in fixedJoystick. The stick's
            // knob is 80 wide inside a 200 frame.
            RectTransform touchArea = Rect("Touch Area", canvas, -500f, -300f, 600f, 400f);
            RectTransform stick = Rect("Virtual Stick", canvas, -800f, -400f, 300f, 300f);
            Add<Image>(stick.gameObject);
            RectTransform frame = Rect("Stick Frame", stick, 0f, 0f, 200f, 200f);
            ControllerVirtualStick joystick = Add<ControllerVirtualStick>(stick.gameObject, j =>
            {
                j.animator = stick.gameObject.AddComponent<Animator>();
                j.analogFrame = frame;
                j.analogCircle = Rect("Stick Knob", frame, 0f, 0f, 80f, 80f);
                j.tapTransform = Rect("Tap Mark", stick, 0f, 0f, 40f, 40f);
            });
            Add<Image>(touchArea.gameObject);
            Add<DragImage>(touchArea.gameObject, d => { d.canvas = canvas.GetComponent<UnityEngine.Canvas>(); d.fixedJoystick = joystick; });

            // The world space canvas is a child of the interface canvas and carries
            // VrCanvasToWorld.
            GameObject worldCanvas = Go("World Space Canvas", canvas);
            Add<VrCanvasToWorld>(worldCanvas);
            GameObject overlay = Go("Camera Mesh Overlay");
            Add<CameraMeshOverlay>(overlay, o => { o.cameraMesh = Go("Camera Mesh", overlay.transform).transform; o.micMesh = Go("Mic Mesh", overlay.transform).transform; });
        }

        static void LevelScene()
        {
            GameObject level = Go("Level");
            // The level's MainScene has ingame set, and its stage theme is a 60 second clip.
            Add<MainScene>(level, m => m.ingame = true);
            Add<MusicPlayer>(level, m => m.music = Clip("Stage Theme", 60f));
            GameObject ambience = Go("Ambience");
            // The ambience loops a 20 second clip. AudioDelay works on the same source, and
            // AudioVolume ties it to the music setting at half volume.
            AudioSource ambienceSource = Add<AudioSource>(ambience, a => { a.clip = Clip("Street Ambience", 20f); a.loop = true; });
            Add<AudioDelay>(ambience, d => d.audioSource = ambienceSource);
            Add<AudioVolume>(ambience, v => { v.audioSource = ambienceSource; v.audioSetting = AudioType.Music; v.volume = 0.5f; });
            Add<AudioPlayOnEnable>(Go("Stage Start Jingle"), a => { a.audioClip = Clip("Stage Start", 2f); a.audioString = "UI_ScreenChange"; });
            Add<PreloadEntities>(Go("Preload"), p => p.preloadEntities = new[] { EnemyData, LandData, StepData, FloatTextData });
            Add<InvisibleWall>(Go("Level End Wall", null, Ground(95f)));

            // notLocked is the inverse of locked, and every arena built here sets firstSpawn.
            SpawnerArena Arena(string name, float x, int spawns, bool locked)
            {
                return Add<SpawnerArena>(Go(name, null, Ground(x)), a => { a.spawns = spawns; a.firstSpawn = true; a.notLocked = !locked; });
            }
            // Arena 1, at x 10, is locked with 3 spawns. Arena 2, at x 40, is unlocked with 2
            // spawns and a forced Imp drop at x 48.
            SpawnerArena first = Arena("Arena 1", 10f, 3, true);
            SpawnerArena second = Arena("Arena 2", 40f, 2, false);
            second.forceSpawn = ImpData;
            second.forceSpawnPosition = Go("Arena 2 Drop", null, Ground(48f)).transform;
            // The spawner system starts with EnemyData and an empty arena list.
            Add<SpawnerSystem>(Go("Spawner System"), s => { s.enemy = EnemyData; s.spawnerArenas = new System.Collections.Generic.List<SpawnerArena>(); });
            Add<SpawnerSingle>(Go("Lone Thug Spawner", null, Ground(30f)), s => s.enemy = EnemyData);

            // The barricade at x 55 uses WallLogic with isWall set and cannot be grabbed.
            NPC wall = Character("Barricade", Ground(55f), 30, out WallLogic wallLogic);
            wallLogic.isWall = true;
            wall.isGrabbable = false;
            wall.animationDetail.isBossWall = true;
            wall.isBossWall = false;

            // The target thug at x 18 stands still and is marked as the throw target enemy.
            NPC target = Character("Target Thug", Ground(18f), 30, out EnemyLogic targetLogic);
            targetLogic.stationary = true;
            targetLogic.throwTargetEnemy = true;
            GameObject targetMark = Go("Throw Target", target.transform);
            // The mark sits one unit above its thug, with the boundary sprite on its own child and
            // no automatic throw input.
            Add<ThrowTarget>(targetMark, t =>
            {
                t.enemy = targetLogic;
                t.spriteRenderer = targetMark.AddComponent<SpriteRenderer>();
                t.spriteRendererBoundary = Add<SpriteRenderer>(Go("Target Boundary", targetMark.transform));
                t.offset = Vector3.up;
                t.autoThrowAttackInput = CinematicOption.AttackInput.None;
            });

            // From left to right the level runs: easy hint 2, pipe 4, heal 6, Arena 1 at 10,
            // target 18, lone thug 30, Arena 2 at 40, barricade 55, boss 80 and end wall 95.
            Add<SpawnerSingle>(Go("Boss Spawner", null, Ground(80f)), s => s.enemy = BossData);
            Add<DisableOnHard>(Go("Easy Mode Hint", null, Ground(2f)));
            Add<EntityRemoveInGameover>(Go("Entity Remover"));
        }
    }
}
