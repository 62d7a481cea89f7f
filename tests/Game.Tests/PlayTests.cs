/*
 * Each test starts a fresh game through Play.StartGame, which restores the game's statics and
 * submits the title screen. It then steers the player with press and release commands and frame
 * steps, and checks the results through scene objects, static fields and private fields read by
 * reflection. Walk and WalkTo move the player, Enemies and Nearest pick targets, Fight repeats
 * approach-and-punch rounds until a predicate holds, and Facing turns toward an enemy and records
 * every animator state it passes through. The assembly turns off parallel runs, so the shared
 * statics such as Game.comboCurrent and Game.endScore belong to one test at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace GameTests
{
    /// <summary>Play from the start (J8–J13): the player, enemies, hits, spawning, pickups and the HUD.</summary>
    public class PlayTests
    {
        /// <summary>
        /// Read from the static on every use, so it always refers to the player of the current run,
        /// never one left over from an earlier Start.
        /// </summary>
        static PlayerLogic Player => PlayerLogic.mainCharacter;
        static Vector3 Pos => Player.transform.position;
        /// <summary>
        /// The animator's current state name, compared against names such as "Run", "Crouch" or
        /// "Attack1".
        /// </summary>
        static string State(NPC npc) => npc.animator.currentState;

        /// <summary>
        /// Searches from the object's own type up through its base types, because with DeclaredOnly
        /// a GetField call finds only fields declared on that exact type. This lets private fields
        /// of base classes, such as "dead" or "weaponUse", be read. If the field holds a value of
        /// another type, the cast throws.
        /// </summary>
        static T Get<T>(object obj, string name)
        {
            for (Type t = obj.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field != null)
                    return (T)field.GetValue(obj);
            }
            // Reached only after the root type has been searched without a match.
            throw new MissingFieldException(name);
        }

        /// <summary>
        /// The private "dead" flag, which can be set before or without hp reaching zero, so tests
        /// check it apart from hp.
        /// </summary>
        static bool Dead(NPC npc) => Get<bool>(npc, "dead");

        /// <summary>Starts a game and seeds the random rolls, so the enemies' looks and pauses repeat.</summary>
        static void StartGame()
        {
            Play.StartGame();
            // Set after the level is up, so only rolls made from here on repeat from run to run.
            UnityEngine.Random.seed = 3;
        }

        /// <summary>A button pressed for a frame and let go, as the counters read a press on its first frame.</summary>
        static void Tap(string action)
        {
            Play.Do("press " + action);
            Play.Do("release " + action);
        }

        /// <summary>
        /// Holds the stick for frames - 1 steps and then releases it, so Walk(x, y, 1) presses and
        /// releases with no step in between. The invariant format keeps 0.4 from being written as
        /// "0,4" under other cultures.
        /// </summary>
        static void Walk(float x, float y, int frames)
        {
            Play.Do(FormattableString.Invariant($"press LeftStick {x} {y}"));
            Play.Frames(frames - 1);
            Play.Do("release LeftStick");
        }

        /// <summary>Walks toward x until the player reaches it (or stops being able to).</summary>
        static void WalkTo(float x)
        {
            // When x equals Pos.x, way is -1 and the loop below ends at once, because (x - Pos.x)
            // * way is 0.
            int way = x > Pos.x ? 1 : -1;
            Play.Do("press LeftStick " + way + " 0");
            // The loop stops as soon as the player reaches or passes x, so it can overshoot by one
            // frame's movement. It also stops after 600 frames when something holds the player
            // back, as the barricade does at 55.
            for (int i = 0; i < 600 && (x - Pos.x) * way > 0; i++)
                Play.Frames(1);
            Play.Do("release LeftStick");
        }

        /// <summary>
        /// Rebuilt on each call from the objects in the scene. It leaves out the player, who is
        /// also found as an EnemyLogic, and any enemy that is flagged dead or at zero hp.
        /// </summary>
        static List<EnemyLogic> Enemies() => Object.FindObjectsOfType<EnemyLogic>()
            .Where(e => !(e is PlayerLogic) && !Dead(e.NPC) && e.NPC.health.hp > 0).ToList();

        /// <summary>
        /// Distance is measured on x alone, ignoring y and z. Returns null when no enemy is left.
        /// </summary>
        static EnemyLogic Nearest() => Enemies().OrderBy(e => Mathf.Abs(e.transform.position.x - Pos.x)).FirstOrDefault();

        /// <summary>Faces the nearest enemy and walks up to it, or punches it when in reach, until done; watch sees every frame.</summary>
        static void Fight(Func<bool> done, Action watch = null)
        {
            // Each round does exactly one of three things: waits 10 frames when no enemy is
            // present, walks 5 frames toward an enemy more than 1.4 units away on x, or turns if
            // needed and throws a single punch.
            for (int i = 0; i < 200 && !done(); i++)
            {
                EnemyLogic enemy = Nearest();
                if (enemy == null)
                {
                    Play.Frames(10);
                    continue;
                }
                float dx = enemy.transform.position.x - Pos.x;
                if (Mathf.Abs(dx) > 1.4f)
                {
                    Walk(dx > 0 ? 1 : -1, 0, 5);
                    continue;
                }
                // True when the enemy's side and the facing differ. Two frames of stick toward the
                // enemy turn the player around and move them slightly.
                if (dx < 0 != Player.IsFacingLeft())
                    Walk(dx > 0 ? 1 : -1, 0, 2);
                // One punch per round. The watch callback runs after each of the eight commands,
                // so a short effect, such as a hit flash, is seen on every step it lasts.
                foreach (string command in new[] { "press FaceBottom", "release FaceBottom", "wait", "wait", "wait", "wait", "wait", "wait" })
                {
                    Play.Do(command);
                    watch?.Invoke();
                }
            }
            // Fails here if the 200 rounds ran out before the goal, so the test stops right away
            // instead of later, on a condition that is unrelated.
            Assert.True(done());
        }

        /// <summary>Walks into the first arena and waits for its first wave to close in.</summary>
        static void EnterFirstArena()
        {
            // 10.5 is past the point where the arena locks, which happens by 10.05. The 89 frames
            // let the first wave walk up to the player.
            WalkTo(10.5f);
            Play.Frames(89);
        }

        [Fact]
        public void J8_TheStickWalksRunsCrouchesAndJumpsAndTheCameraFollows()
        {
            StartGame();
            Walk(1, 0, 60);
            // 60 frames of walking are expected to move the player about 5 units.
            Assert.InRange(Pos.x, 4.5f, 5.5f);
            Assert.Equal(0f, Pos.y);
            Transform focus = CameraController.current.cameraFocus;
            Assert.InRange(focus.position.x, Pos.x - 0.5f, Pos.x + 0.5f);
            // Compared to two decimal places: the main camera's x follows the focus point.
            Assert.Equal(focus.position.x, Camera.main.transform.position.x, 2);
            Assert.InRange(CameraMeshOverlay.current.transform.position.x, focus.position.x - 0.5f, focus.position.x + 0.5f);

            float x = Pos.x;
            Play.Do("press L2");
            Walk(1, 0, 30);
            Assert.Equal("Run", State(Player.NPC));
            Play.Do("release L2");
            // 30 frames of running with L2 held are expected to cover 3.5 to 4.5 units.
            Assert.InRange(Pos.x - x, 3.5f, 4.5f);

            x = Pos.x;
            Play.Do("press LeftStick 0 -1");
            Play.Frames(10);
            Assert.Equal("Crouch", State(Player.NPC));
            Play.Do("release LeftStick");
            // Crouching must not move the player sideways.
            Assert.Equal(x, Pos.x);

            Tap("FaceLeft");
            Play.Frames(20);
            Assert.Equal("Jump", State(Player.NPC));
            Assert.True(Pos.y > 1f);
            // Steps one frame at a time, for up to 60 frames, until the player is back on the
            // ground. The next single frame then shows the Land state.
            for (int i = 0; i < 60 && Pos.y > 0; i++)
                Play.Frames(1);
            Assert.Equal(0f, Pos.y);
            Play.Frames(1);
            Assert.Equal("Land", State(Player.NPC));
            // Collects whatever exceptions game scripts threw during the run; an empty list means
            // none did.
            Assert.Empty(UnityEngine.EngineHost.Exceptions);
        }

        [Fact]
        public void ARunHeldWithTheRunKeyTurnsAroundWhenTheStickIsPushedTheOtherWay()
        {
            StartGame();
            Play.Do("press L2");
            Walk(1, 0, 20);
            float x = Pos.x;
            Play.Do("press LeftStick -1 0");
            Play.Frames(20);
            Assert.True(Player.IsFacingLeft());
            Assert.Equal("Run", State(Player.NPC));
            // With L2 still held, reversing the stick keeps the run and moves the player more than
            // 2 units back within 20 frames.
            Assert.True(Pos.x < x - 2f);
        }

        [Fact]
        public void ADoubleTapRunsOnAfterTheStickIsLetGoUntilTheRunKeyIsLetGo()
        {
            StartGame();
            // The first Walk is a press and release with no frame step between them, and serves as
            // the first tap. The second Walk is the tap that starts the run, which then continues
            // through the 20 idle frames.
            Walk(1, 0, 1);
            Walk(1, 0, 20);
            Play.Frames(20);
            Assert.Equal("Run", State(Player.NPC));
            Assert.True(Pos.x > 5f);
            // The run ends only when the run key goes through a press and release.
            Tap("L2");
            Play.Frames(1);
            Assert.Equal("Idle", State(Player.NPC));
        }

        [Fact]
        public void TheScreenEdgeAndTheDepthBoundsHoldThePlayerAndUpJumps()
        {
            StartGame();
            // 200 frames to the left are enough to reach the left screen edge.
            Walk(-1, 0, 200);
            float edge = CameraController.current.leftSide.position.x;
            Assert.InRange(edge, -11f, -10f);
            Assert.InRange(Pos.x - edge, 0.38f, 0.45f);

            // The street is flat (MultiGame.hasZ off: up jumps, down crouches); with depth on, the stick moves in z.
            Walk(0, 0.4f, 30);
            // With depth off, pushing the stick up leaves z at the flat offset.
            Assert.Equal(MultiGame.noZOffset, Pos.z);
            // A static change; Play.Start puts the game assembly's statics back before the next
            // run.
            MultiGame.hasZ = true;
            Walk(0, 0.4f, 30);
            // The front bound is positive and the back bound is negative. Holding the stick pins z
            // exactly on each bound, and y stays 0.
            Assert.Equal(MultiGame.zBoundaryFront, Pos.z);
            Walk(0, -0.4f, 200);
            Assert.Equal(-MultiGame.zBoundaryBack, Pos.z);
            Assert.Equal(0f, Pos.y);

            // A full push up still jumps while depth is on.
            Walk(0, 1, 10);
            Assert.True(Pos.y > 0.5f);
            Assert.Equal("Jump", State(Player.NPC));
        }

        /// <summary>
        /// Finds the HUD text by the object's name. First throws if no object has that name.
        /// </summary>
        static string Hud(string name) => Object.FindObjectsOfType<PrototypeUI>().First(u => u.name == name).text.text;

        [Fact]
        public void J11_AnArenaLocksTheCameraSpawnsAtTheEdgesAndUnlocksWithGo()
        {
            StartGame();
            SpawnerArena arena = Object.FindObjectsOfType<SpawnerArena>().First(a => a.name == "Arena 1");
            // The arena starts with two spawns still to come, and one is used when the player
            // enters.
            Assert.Equal(2, arena.spawns);
            WalkTo(10.05f);
            CameraController camera = CameraController.current;
            Assert.True(camera.isLocked);
            Assert.Equal("", Hud("Go"));
            Assert.Equal(1, arena.spawns);
            Assert.Equal(2, arena.spawned.Count);
            // The two enemies at the edges appear within 0.2 units of the left and right camera
            // sides.
            Assert.InRange(arena.spawned[0].transform.position.x - camera.leftSide.position.x, -0.2f, 0.2f);
            Assert.InRange(arena.spawned[1].transform.position.x - camera.rightSide.position.x, -0.2f, 0.2f);
            float focus = camera.cameraFocus.position.x;
            Walk(1, 0, 30);
            // The locked camera's focus does not follow the player.
            Assert.Equal(focus, camera.cameraFocus.position.x);
            Play.Frames(60);
            // After 60 more frames the arena's forced spawn has added a third enemy.
            Assert.Equal(3, arena.spawned.Count);

            // The arena compares equal to null once it has been destroyed, which uses
            // UnityEngine.Object's equality, so this waits until the arena is cleared.
            Fight(() => arena == null);
            Assert.False(camera.isLocked);
            Assert.Empty(SpawnerSystem.current.spawnerArenas);
            Assert.StartsWith("Go!!!", Hud("Go"));

            SpawnerSingle single = Object.FindObjectsOfType<SpawnerSingle>().First(s => s.name == "Lone Thug Spawner");
            Fight(() => Enemies().All(e => e.name != "Target Thug"));
            Assert.True(single.enabled);
            WalkTo(23f);
            // Walking to 23 disables the single spawner once its enemy is out, leaving one spawned
            // "Enemy(Clone)".
            Assert.False(single.enabled);
            Assert.Single(Enemies(), e => e.name == "Enemy(Clone)");

            // With its enemy missing an arena spawns none at the edges, yet still forces in its own.
            SpawnerSystem.current.enemy = null;
            SpawnerArena second = Object.FindObjectsOfType<SpawnerArena>().First(a => a.name == "Arena 2");
            second.ForceSpawn();
            Play.Frames(2);
            Assert.Equal("Imp(Clone)", second.spawned.Single().name);
        }

        /// <summary>Turns to the nearest enemy, then runs the commands, recording the player's states frame by frame.</summary>
        static HashSet<string> Facing(EnemyLogic enemy, params string[] commands)
        {
            // Turning is skipped when enemy is null, so Facing(null, ...) only runs the commands.
            if (enemy != null && enemy.transform.position.x < Pos.x != Player.IsFacingLeft())
                Walk(enemy.transform.position.x > Pos.x ? 1 : -1, 0, 2);
            HashSet<string> states = new HashSet<string>();
            foreach (string command in commands)
            {
                // A "wait N" command steps N single frames and records the state after each one.
                // Any other command is sent once and recorded once. For example, "wait 5" adds up
                // to five states. int.Parse throws if N is not a number.
                int frames = command.StartsWith("wait ") ? int.Parse(command.Substring(5)) : 1;
                for (int i = 0; i < frames; i++)
                {
                    if (command.StartsWith("wait "))
                        Play.Frames(1);
                    else
                        Play.Do(command);
                    states.Add(State(Player.NPC));
                }
            }
            return states;
        }

        [Fact]
        public void J9_ThePunchComboHitsAnEnemy()
        {
            StartGame();
            EnterFirstArena();
            EnemyLogic enemy = Nearest();
            HashSet<string> states = Facing(enemy, "press FaceBottom", "release FaceBottom", "wait 5", "press FaceBottom", "release FaceBottom", "wait 5", "press FaceBottom", "release FaceBottom", "wait 10");
            // Superset checks that all three attack states were passed through, and other states
            // may appear too.
            Assert.Superset(new HashSet<string> { "Attack1", "Attack2", "Attack3" }, states);
            // The grab test shows a first-wave enemy at 30 hp, so ending at 10 means two hits of
            // 10 landed, which matches the combo counter of 2.
            Assert.Equal(10, enemy.NPC.health.hp);
            Assert.Equal(2, Game.comboCurrent);
            Assert.Equal(250 + 500, Game.endScore);
        }

        [Fact]
        public void DashRollRollJumpAndAChargedHardAttack()
        {
            StartGame();
            WalkTo(10.5f);
            Play.Frames(30);
            EnemyLogic enemy = Nearest();
            int hp = enemy.NPC.health.hp;
            float x = enemy.transform.position.x;
            HashSet<string> states = Facing(enemy, "press FaceRight", "wait 24");
            // 24 frames of holding FaceRight only charge, with no damage. Releasing it gives the
            // hard attack, which deals 10 and knocks the enemy back more than a unit.
            Assert.Equal(new HashSet<string> { "Idle", "Charge Punch Start" }, states);
            Assert.Equal(hp, enemy.NPC.health.hp);
            states = Facing(enemy, "release FaceRight", "wait 12");
            Assert.Contains("Hard Attack", states);
            Assert.Equal(hp - 10, enemy.NPC.health.hp);
            Assert.True(Mathf.Abs(enemy.transform.position.x - x) > 1f);
            Assert.StartsWith("Hit", State(enemy.NPC));

            Play.Frames(30);
            // The rightmost enemy that moves and is not a wall, approached while running until it
            // is within 2.5 units.
            enemy = Enemies().Where(e => !e.stationary && !e.isWall).OrderByDescending(e => e.transform.position.x).First();
            hp = enemy.NPC.health.hp;
            Play.Do("press L2");
            Play.Do("press LeftStick 1 0");
            for (int i = 0; i < 100 && enemy.transform.position.x - Pos.x > 2.5f; i++)
                Play.Frames(1);
            Assert.Equal("Run", State(Player.NPC));
            // A punch thrown during the run becomes the dash attack. The stick and L2 are released
            // in the same recorded sequence.
            states = Facing(enemy, "press FaceBottom", "release FaceBottom", "release LeftStick", "release L2", "wait 30");
            Assert.Contains("DashAttack", states);
            Assert.Equal(hp - 10, enemy.NPC.health.hp);

            // Two R2 taps 6 frames apart: the first rolls and the second turns the roll into a
            // roll jump.
            states = Facing(null, "press R2", "release R2", "wait 6", "press R2", "release R2", "wait 60");
            Assert.Contains("Roll", states);
            Assert.Contains("Roll Jump", states);
        }

        [Fact]
        public void TheSuperPunchAtAFullMeterPlaysTheComicPanelThenHitsTheWholeScreen()
        {
            StartGame();
            WaitForAnEnemyInReach();
            // Fills the super meter, so FaceRight triggers the super punch instead of a charge.
            PrototypeSystem.current.superMeter.Heal(100);
            GameObject comic = ComicPanel.current.playableDirector.gameObject;
            EnemyLogic enemy = Nearest();
            HashSet<string> states = Facing(enemy, "press FaceRight", "release FaceRight");
            // Records one state per frame, for up to 30 frames, until the comic panel shows. The
            // Single call holds because "wait 1" records exactly one state.
            for (int i = 0; i < 30 && !comic.activeSelf; i++)
                states.Add(Facing(null, "wait 1").Single());
            Play.Frames(1);
            Assert.Contains("Super", states);
            Assert.True(comic.activeSelf);
            // Time stops while the panel plays.
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(0, PrototypeSystem.current.superMeter.hp);
            Assert.True(Dead(enemy.NPC));
            EnemyLogic target = Enemies().Single(e => e.name == "Target Thug");
            List<EnemyLogic> others = Enemies().Where(e => !e.isWall && e != target).ToList();
            Assert.NotEmpty(others);

            Play.Frames(91);
            Assert.False(comic.activeSelf);
            Assert.Equal(1f, Time.timeScale);
            Assert.All(others, e => Assert.True(Dead(e.NPC)));
            // After the panel, every other non-wall enemy is dead, while the throw target keeps
            // its full 30 hp.
            Assert.Equal(30, target.NPC.health.hp);
        }

        [Fact]
        public void AnEnemyWhoseDeathBlinkEndsDuringTheComicPanelIsRemoved()
        {
            StartGame();
            EnterFirstArena();
            EnemyLogic first = Nearest();
            Fight(() => Dead(first.NPC));
            // Waits for the body to reach its floor pose, so that its death blink ends while the
            // panel has time stopped.
            for (int i = 0; i < 90 && State(first.NPC) != "Final_Boss_Floor"; i++)
                Play.Frames(1);
            PrototypeSystem.current.superMeter.Heal(100);
            GameObject comic = ComicPanel.current.playableDirector.gameObject;
            Facing(Nearest(), "press FaceRight", "release FaceRight");
            Assert.True(comic.activeSelf);
            Play.Frames(100);
            Assert.False(comic.activeSelf);
            Assert.False(first.gameObject.activeSelf);
        }

        /// <summary>
        /// Walks into the first arena and waits up to 120 frames for the nearest enemy to come
        /// within reach on x.
        /// </summary>
        static void WaitForAnEnemyInReach(float reach = 2f)
        {
            WalkTo(10.5f);
            for (int i = 0; i < 120 && Mathf.Abs(Nearest().transform.position.x - Pos.x) > reach; i++)
                Play.Frames(1);
        }

        [Fact]
        public void AGrabStartsTheThrowCinematicAndTheThrowHitsTheTarget()
        {
            StartGame();
            WaitForAnEnemyInReach();
            EnemyLogic enemy = Nearest();
            EnemyLogic target = Enemies().Single(e => e.name == "Target Thug");
            // The throw target is the static current target, so a throw heads toward the Target
            // Thug.
            Assert.Same(target.GetComponentInChildren<ThrowTarget>(), ThrowTarget.currentTarget);
            CinematicOption cinematic = Player.NPC.cinematicOption;
            HashSet<string> states = Facing(enemy, "press L1", "release L1", "wait 8");
            Assert.Contains("Throw Whiff", states);
            Assert.True(cinematic.gameObject.activeSelf);
            Assert.Same(enemy, Player.grabbing);
            Assert.Equal("Grabbed", State(enemy.NPC));
            // A grab does no damage to the grabbed enemy.
            Assert.Equal(30, enemy.NPC.health.hp);

            // Tapping the stick forward picks the throw move whose input is Forward. The target
            // loses 10 at once, and both fighters' models are hidden during the timeline.
            Tap("LeftStick 1 0");
            ThrowMove forward = cinematic.throwMoves.Single(m => m.attackInput == CinematicOption.AttackInput.Forward);
            Assert.True(forward.timeline.gameObject.activeSelf);
            Assert.False(Player.NPC.mainObject.activeSelf);
            Assert.False(enemy.gameObject.activeSelf);
            Assert.Equal(20, target.NPC.health.hp);
            Play.Frames(60);
            Assert.False(cinematic.gameObject.activeSelf);
            Assert.True(Player.NPC.mainObject.activeSelf);
            // About a second later the cinematic has ended, the player's model is back and the
            // grab is released.
            Assert.Null(Player.grabbing);
        }

        [Fact]
        public void AWeaponIsPickedUpSwungAndThrown()
        {
            StartGame();
            GameObject pipe = Object.FindObjectsOfType<PickupLogic>().Single(p => p.name == "Pipe").gameObject;
            // At 3.5 the player stands on the pipe, so FaceBottom picks it up instead of punching.
            WalkTo(3.5f);
            Tap("FaceBottom");
            Play.Frames(1);
            Assert.Equal("Pickup", State(Player.NPC));
            Assert.False(pipe.activeSelf);
            Assert.True(Player.HasWeapon());

            WaitForAnEnemyInReach(3f);
            EnemyLogic enemy = Nearest();
            HashSet<string> states = Facing(enemy, "press FaceBottom", "release FaceBottom", "wait 40");
            Assert.Contains("Weapon Swing", states);
            Assert.True(Dead(enemy.NPC));
            // The private weapon use count goes up to 1 after the first swing.
            Assert.Equal(1, Get<int>(Player, "weaponUse"));

            enemy = Nearest();
            int hp = enemy.NPC.health.hp;
            states = Facing(enemy, "press L1", "release L1");
            Assert.Contains("Throw", states);
            Assert.False(Player.HasWeapon());
            BulletTest bullet = Object.FindObjectOfType<BulletTest>();
            // The thrown weapon's speed along x is 20, with its sign set by the facing.
            Assert.Equal(20f * (Player.IsFacingLeft() ? -1 : 1), bullet.fireSpeed.x);
            // Waits up to 60 frames, until the thrown object is no longer active, before checking
            // the damage.
            for (int i = 0; i < 60 && bullet.isActiveAndEnabled; i++)
                Play.Frames(1);
            Assert.Equal(hp - 10, enemy.NPC.health.hp);
        }

        /// <summary>
        /// Dropped items are spawned clones that are not enemies. Only those below y 50 count,
        /// which leaves out any clones placed higher up.
        /// </summary>
        static IEnumerable<PickupLogic> Drops() => Object.FindObjectsOfType<PickupLogic>().Where(p => !(p is EnemyLogic) && p.name.EndsWith("(Clone)") && p.transform.position.y < 50f);

        [Fact]
        public void J10_EnemiesComeAtThePlayerHitBackAndDieWithTheirEffects()
        {
            StartGame();
            WalkTo(10.05f);
            // Copied so the list of the first wave stays fixed while the arena goes on spawning.
            List<NPC> wave = Object.FindObjectOfType<SpawnerArena>().spawned.ToList();
            float[] away = wave.Select(n => Mathf.Abs(n.transform.position.x - Pos.x)).ToArray();
            Play.Frames(60);
            for (int i = 0; i < 2; i++)
            {
                // Within 60 frames each of the first two enemies has closed more than 2 units of
                // its starting distance.
                Assert.True(Mathf.Abs(wave[i].transform.position.x - Pos.x) < away[i] - 2f);
                EnemyVarieties looks = wave[i].GetComponent<EnemyVarieties>();
                EnemyVariety look = looks.enemyVariety[looks.varietyIndex];
                Assert.Equal(look.name, wave[i].health.name);
                // The look chosen by varietyIndex gives the enemy's health name, and each of its
                // objects is active exactly when the look lists it.
                Assert.All(looks.allObjects, o => Assert.Equal(look.objects.Contains(o), o.activeSelf));
            }
            // The movement lock holds a running enemy where it is.
            GameObject movementLock = new GameObject("Movement Lock");
            movementLock.AddComponent<DisableMovementOnEnable>();
            Vector3 held = wave[0].transform.position;
            Play.Frames(5);
            Assert.Equal(held, wave[0].transform.position);
            movementLock.SetActive(false);
            // Waits up to 200 frames for the first hit, which is expected to take exactly 3 hp.
            for (int i = 0; i < 200 && Player.NPC.health.hp == 100; i++)
                Play.Frames(1);
            Assert.Equal(97, Player.NPC.health.hp);

            EnemyLogic enemy = Nearest();
            int score = Game.endScore;
            Assert.Empty(Drops());
            NPC body = enemy.NPC;
            List<string> flashes = new List<string>();
            Fight(() => Dead(body), () => flashes.Add(body.blinkOnHitSkinRenderer.material.name + "+" + body.blinkOnHitSkinRenderer2.material.name));
            // The first frame on which both renderers show the flash materials. Two recorded steps
            // later both are back to normal.
            int flash = flashes.IndexOf("Skin Flash+Cloth Flash");
            Assert.True(flash >= 0);
            Assert.Equal("Skin+Cloth", flashes[flash + 2]);
            Assert.Equal(0, enemy.NPC.health.hp);
            Assert.True(Game.endScore > score);
            // The player's hp is expected back at 100 after the kill.
            Assert.Equal(100, Player.NPC.health.hp);
            Assert.Equal("Enemy Down Theme", AudioManager.current.musicSourceLoop.clip.name);
            Assert.Single(Drops());
            NPCAnimationDetail poses = enemy.NPC.animationDetail;
            Assert.StartsWith("Throw_Flung", State(enemy.NPC));
            Assert.False(poses.animObjectStanding.activeSelf);
            Assert.True(poses.animObjectFlungUp.activeSelf || poses.animObjectFlungDown.activeSelf);
            // Waits up to 120 frames for the floor pose with the model shown. The knockdown object
            // then replaces the flung ones, and 61 more frames remove the enemy.
            for (int i = 0; i < 120 && (State(enemy.NPC) != "Final_Boss_Floor" || !enemy.NPC.mainObject.activeSelf); i++)
                Play.Frames(1);
            Assert.True(poses.animObjectKnockdown.activeSelf);
            Assert.False(poses.animObjectFlungUp.activeSelf || poses.animObjectFlungDown.activeSelf);
            Play.Frames(61);
            Assert.False(enemy.gameObject.activeSelf);
        }

        [Fact]
        public void AnEnemyKilledByAWeaponComesBackFromThePoolWhole()
        {
            StartGame();
            WalkTo(3.5f);
            Tap("FaceBottom");
            SpawnerArena arena = Object.FindObjectOfType<SpawnerArena>();
            WaitForAnEnemyInReach(3f);
            Fight(() => arena == null);
            // The destroyed arena's managed fields can still be read, so its spawned list keeps
            // the enemies it had.
            List<NPC> killed = arena.spawned;
            Fight(() => Enemies().All(e => e.isWall));
            WalkTo(23f);
            EnemyLogic thug = Enemies().Single(e => !e.isWall);
            // The thug at 23 is one of the killed enemies taken back from the pool. One hit taking
            // 30 to 20 without death shows it came back at full health.
            Assert.Contains(thug.NPC, killed);
            Fight(() => thug.NPC.health.hp < 30);
            Assert.Equal(20, thug.NPC.health.hp);
            Assert.False(Dead(thug.NPC));
        }

        [Fact]
        public void APunchLandsOnlyWhereTheBoxesOverlapAndTheComboRunsOutAfterASecond()
        {
            StartGame();
            SpawnerArena arena = Object.FindObjectOfType<SpawnerArena>();
            WaitForAnEnemyInReach();
            Fight(() => arena == null);
            EnemyLogic target = Enemies().Single(e => e.name == "Target Thug");
            int hp = target.NPC.health.hp;
            // Just over a second at 60 frames a second, so the combo from clearing the arena has
            // run out.
            Play.Frames(61);
            Assert.Equal(0, Game.comboCurrent);

            WalkTo(target.transform.position.x - 3f);
            // At 3 units the punch's box does not reach the target, so its hp and the combo stay
            // unchanged.
            Facing(target, "press FaceBottom", "release FaceBottom", "wait 20");
            Assert.Equal(hp, target.NPC.health.hp);
            Assert.Equal(0, Game.comboCurrent);

            // The hit lands at 1.5 units even with the jump reference removed, and no script may
            // throw.
            target.NPC.jump = null; // a character without a jump still plays its hit through
            WalkTo(target.transform.position.x - 1.5f);
            Facing(target, "press FaceBottom", "release FaceBottom", "wait 10");
            Assert.Equal(hp - 10, target.NPC.health.hp);
            Assert.Equal(1, Game.comboCurrent);
            Assert.Empty(UnityEngine.EngineHost.Exceptions);
            WalkTo(target.transform.position.x - 1.2f);
            Facing(target, "press FaceBottom");
            // The second punch is pressed and never released, so its state is not recorded here.
            // Frames step until the combo reaches 2.
            for (int i = 0; i < 20 && Game.comboCurrent == 1; i++)
                Play.Frames(1);
            Assert.Equal(2, Game.comboCurrent);
            // Frames are counted from the second hit: the combo still reads 2 after 59 frames and
            // 0 after 61.
            Play.Frames(59);
            Assert.Equal(2, Game.comboCurrent);
            Play.Frames(2);
            Assert.Equal(0, Game.comboCurrent);
        }

        [Fact]
        public void TheBarricadeHoldsThePlayerUntilBrokenAndTheFinalBossEndsTheGame()
        {
            StartGame();
            ToTheSecondArena();
            // Waits until no arena is left and only walls remain.
            Fight(() => Object.FindObjectsOfType<SpawnerArena>().Length == 0 && Enemies().All(e => e.isWall));
            WallLogic barricade = Object.FindObjectOfType<WallLogic>();
            WalkTo(60f);
            // WalkTo ends through its 600-frame cap here, because the barricade at 55 holds the
            // player on its own x.
            Assert.Equal(barricade.transform.position.x, Pos.x);
            Assert.Equal(55f, Pos.x);
            Fight(() => Dead(barricade.NPC));
            Play.Frames(100);
            // Within 100 frames of its death the barricade compares equal to null, meaning it was
            // destroyed.
            Assert.True(barricade == null);

            WalkTo(72f);
            // Past the barricade the boss is the only enemy left, with 200 hp. Killing it sets
            // gameComplete, and the end screen scene is loaded two frames later.
            EnemyLogic boss = Enemies().Single();
            Assert.True(boss.isFinalBoss);
            Assert.Equal("Boss", boss.NPC.health.name);
            Assert.Equal(200, boss.NPC.health.hp);
            Fight(() => Dead(boss.NPC));
            Assert.Equal(0, boss.NPC.health.hp);
            Assert.True(Game.gameComplete);
            Play.Frames(2);
            Assert.Contains("end screen", Play.Scenes());
        }

        [Fact]
        public void J12_AHealPickupHealsAndDisappears()
        {
            StartGame();
            GameObject heal = Object.FindObjectsOfType<PickupLogic>().Single(p => p.name == "Heal Pickup").gameObject;
            WalkTo(10.05f);
            // Ending 0.3 past the pickup, which also leaves the player standing on it.
            WalkTo(heal.transform.position.x + 0.3f);
            Assert.Equal(100, Player.NPC.health.hp);
            // Standing on the pickup, whose box overlaps the player's, does not cancel an enemy's hit.
            for (int i = 0; i < 200 && Player.NPC.health.hp == 100; i++)
                Play.Frames(1);
            Play.Frames(31);
            // After the hit, another 31 frames pass, and the 3 hp loss must still stand.
            Assert.Equal(97, Player.NPC.health.hp);
            // Cleared so the check below sees only the sounds started by the pickup.
            AudioSource.startedSounds.Clear();
            Tap("FaceBottom");
            Assert.False(heal.activeSelf);
            Assert.Equal(100, Player.NPC.health.hp);
            Assert.Contains(AudioSource.startedSounds, s => s.clip == "item pickup");
            Assert.Contains(Object.FindObjectsOfType<FloatText>(), t => t.textMesh.text == "LIFE UP");
            Assert.False(Player.HasWeapon());
            // FaceBottom on a heal pickup takes it instead of punching, so the three moving
            // enemies are all still standing.
            Assert.Equal(3, Enemies().Count(e => !e.isWall && !e.stationary));
        }

        /// <summary>
        /// Finds the HUD bar by the object's name. First throws if no bar has that name.
        /// </summary>
        static PrototypeHPInterface Bar(string name) => Object.FindObjectsOfType<PrototypeHPInterface>().First(u => u.name == name);

        [Fact]
        public void J13_TheHudShowsHpSuperMeterComboAndScore()
        {
            StartGame();
            Assert.Equal("KIKI 100/100", Hud("Player HP"));
            Assert.Equal(1f, Bar("Player HP").slider.value);
            Assert.Equal("KIKI KICKER METER 0/100", Hud("Super Meter"));
            Assert.Equal(0f, Bar("Super Meter").slider.value);
            // With no enemy engaged the enemy label has no text, and its bar is hidden through the
            // canvas alpha.
            Assert.Null(Hud("Enemy HP"));
            Assert.Equal(0f, Bar("Enemy HP").canvasGroup.alpha);
            Assert.Null(Hud("Combo"));
            Assert.Equal("SCORE: <color=white>000000</color>", Hud("Score"));

            EnterFirstArena();
            EnemyLogic enemy = Nearest();
            Facing(enemy, "press FaceBottom", "release FaceBottom", "wait 5", "press FaceBottom", "release FaceBottom", "wait 5", "press FaceBottom", "release FaceBottom", "wait 9");
            InteractableObject player = Player.NPC.health, foe = enemy.NPC.health;
            Assert.True(player.hp < 100);
            Assert.Equal("KIKI " + player.hp + "/100", Hud("Player HP"));
            Assert.Equal(player.hp / 100f, Bar("Player HP").slider.value);
            // The enemy label is the health name, hp and a maximum of 30, all in upper case.
            Assert.Equal((foe.name + " " + foe.hp + "/30").ToUpper(), Hud("Enemy HP"));
            Assert.Equal(foe.hp / 30f, Bar("Enemy HP").slider.value);
            Assert.Equal(1f, Bar("Enemy HP").canvasGroup.alpha);
            Assert.Equal("KIKI KICKER METER 10/100", Hud("Super Meter"));
            Assert.Equal("2x", Hud("Combo"));
            // Six-digit score: 750 is the 250 + 500 shown in J9.
            Assert.Equal("SCORE: <color=white>000750</color>", Hud("Score"));

            int hp = foe.hp;
            // The K key takes 1 hp at once, but the HUD label only shows it after the next frame.
            Play.Do("key K");
            Assert.Equal(hp - 1, foe.hp);
            Play.Frames(1);
            Assert.Equal((foe.name + " " + (hp - 1) + "/30").ToUpper(), Hud("Enemy HP"));
        }

        /// <summary>Clears the first arena, the throw target and the lone thug, then walks into the second arena.</summary>
        static void ToTheSecondArena()
        {
            // First clears the first arena and the throw target, which leaves one arena and only
            // walls. It then goes to 23 and clears the lone thug, and walks on to 42, inside the
            // second arena.
            WaitForAnEnemyInReach();
            Fight(() => Object.FindObjectsOfType<SpawnerArena>().Length == 1 && Enemies().All(e => e.isWall));
            WalkTo(23f);
            Fight(() => Object.FindObjectOfType<SpawnerSingle>().enabled == false && Enemies().All(e => e.isWall));
            WalkTo(42f);
        }

        [Fact]
        public void AGrabbedImpIsWieldedFromTheCinematic()
        {
            StartGame();
            ToTheSecondArena();
            EnemyLogic imp = null;
            // Checks before each frame step, for up to 120 frames, for a spawned enemy marked as
            // wieldable.
            for (int i = 0; i < 120 && imp == null; i++, Play.Frames(1))
                imp = Enemies().FirstOrDefault(e => e.wieldableMonster);
            Assert.Contains(imp.NPC, Object.FindObjectOfType<SpawnerArena>().spawned);
            // Stops 1.2 units short of the imp so the grab reaches it.
            WalkTo(imp.transform.position.x - 1.2f);
            Facing(imp, "press L1", "release L1", "wait 8");
            Assert.Same(imp, Player.grabbing);
            Assert.True(Player.NPC.cinematicOption.gameObject.activeSelf);

            // FaceRight during the grab cinematic turns the imp into the held weapon, ends the
            // cinematic and raises the private weapon use count to 2.
            Tap("FaceRight");
            Assert.True(Player.HasWeapon());
            Assert.Equal("Model(Clone)", Player.holded.name);
            Assert.False(imp.gameObject.activeSelf);
            Assert.False(Player.NPC.cinematicOption.gameObject.activeSelf);
            Assert.Null(Player.grabbing);
            Assert.Equal(2, Get<int>(Player, "weaponUse"));
        }
    }
}
