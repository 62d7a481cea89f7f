/*
 * Exercises the entity framework underneath the game: pooled spawning through EntityLibrary,
 * actions, conditions, script groups and modifiers run by Entity.DoAction, movement and collision
 * callbacks, the edit-mode simulator, replay frame advance, hitbox drawing and screenshots, and
 * static game-state helpers. Most tests take their entity from Rig. Rig builds a hierarchy while
 * it is inactive, wires a StatisticFloat to a passable key and adds an EntityMovement, then
 * activates the root, so enable-time code sees the fields already set. Rig.Add makes an
 * ActionFloat aimed at the key, so health changes go through the key rather than the statistic
 * itself. Tests advance time with Play.Frames, or with EngineHost.Step in edit mode, and then read
 * values.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace GameTests
{
    /// <summary>The entity framework, the editor tools and the game-state calls.</summary>
    public class FrameworkTests
    {
        /// <summary>A definition whose raw list puts another definition before it.</summary>
        public class PairData : EntitySpawnerData
        {
            public EntitySpawnerData first;
            /// <summary>
            /// Listing first ahead of itself means that registering this definition also registers
            /// first; the pooled-spawn test checks that both pools were filled.
            /// </summary>
            public override EntitySpawnerData[] EntitySpawnerDatasRaw() => new[] { first, this };
        }

        /// <summary>An entity as a prefab would hold it, its fields set before it is enabled: a float statistic reached through a passable key, and movement.</summary>
        sealed class Rig
        {
            public Entity entity;
            public StatisticFloat health;
            public EntityActionDataPassable key;
            public EntityMovement movement;

            /// <summary>
            /// SetParent with false keeps local values, so the root sits at the origin of its
            /// parent, which is the world origin when parent is null.
            /// </summary>
            public static Rig Build(Transform parent = null)
            {
                Rig rig = new Rig();
                GameObject root = new GameObject("Rig Entity");
                root.SetActive(false);
                root.transform.SetParent(parent, false);
                rig.entity = root.AddComponent<Entity>();
                // Set to true, the entity updates on ordinary frames; the replay test clears it,
                // and the entity then moves only on a frame advance from AE_ReplayPort.
                rig.entity.forceNoReplayUpdate = true;
                rig.key = Child<EntityActionDataPassable>(root, "Health");
                rig.health = Child<StatisticFloat>(root, "Health Value");
                rig.health.actionData = rig.key;
                rig.movement = Child<EntityMovement>(root, "Movement");
                rig.movement.entity = rig.entity;
                rig.entity.movement = rig.movement;
                // Only health and movement are in the action list; actions made later by Add or
                // Child are handed straight to DoAction.
                rig.entity.actions = new ActionBase[] { rig.health, rig.movement };
                root.SetActive(true);
                return rig;
            }

            /// <summary>
            /// Each call makes a new child object; passing under puts it inside a script group,
            /// which then runs it as one of its steps.
            /// </summary>
            public ActionFloat Add(float value, ManipulationType type = ManipulationType.Add, GameObject under = null)
            {
                ActionFloat add = Child<ActionFloat>(under ?? entity.gameObject, "Add " + value);
                add.value = value;
                add.type = type;
                add.actionDataToManipulate = key;
                return add;
            }
        }

        /// <summary>
        /// The child keeps a local zero position and is active in the hierarchy only if its parent
        /// is.
        /// </summary>
        static T Child<T>(GameObject parent, string name) where T : Component
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child.AddComponent<T>();
        }

        [Fact]
        public void PooledSpawnReusesReturnedEntitiesAndGrowsWhenExhausted()
        {
            Play.StartGame();
            EntityLibrary library = EntityManager.instance.library;
            // All five scene definitions are already registered in the library when the game
            // starts.
            foreach (EntitySpawnerData data in new[] { Scenes.EnemyData, Scenes.LandData, Scenes.StepData, Scenes.FloatTextData, Scenes.HitData })
                Assert.Contains(library.entityData, d => d.spawnerData == data);
            EntityLibrary.EntityData pool = library.entityData.First(d => d.spawnerData == Scenes.FloatTextData);
            // A deactivated entity goes back to its pool, so the next spawn hands back the same
            // instance rather than creating one.
            EntityBase first = EntityBase.SpawnStatic(Scenes.FloatTextData);
            first.Deactivate();
            Assert.Same(first, EntityBase.SpawnStatic(Scenes.FloatTextData));
            Assert.Equal(pool.maxAmount, pool.spawnedEntities.Count);
            // With first active again, the pool holds size - 1 spares, so size spawns use them all
            // and create one more; for example, maxAmount 3 leaves 2 spares, and 3 spawns end with
            // 4 entities.
            int size = pool.spawnedEntities.Count;
            for (int i = 0; i < size; i++)
                EntityBase.SpawnStatic(Scenes.FloatTextData);
            Assert.Equal(size + 1, pool.spawnedEntities.Count);
            Assert.All(pool.spawnedEntities, e => Assert.True(e.gameObject.activeSelf));
            // Pooled entities live in the EntityManager's scene.
            Assert.Equal(Play.Find<EntityManager>().gameObject.scene, first.gameObject.scene);

            // Data added at run time is found by its GameObject name.
            EntitySpawnerData extra = new GameObject("Extra Data").AddComponent<EntitySpawnerData>();
            Assert.True(EntityManager.instance.Add(extra));
            Assert.Same(extra, EntityManager.instance.GetSpawnData("Extra Data"));
            // The data has its library set before its object is enabled; one spawn then fills its
            // pool to defaultMaxAmount (2), and Assert.Single proves it has exactly one entry.
            GameObject holder = new GameObject("Enabled Data");
            holder.SetActive(false);
            EntitySpawnerData enabled = holder.AddComponent<EntitySpawnerData>();
            enabled.entity = Scenes.FloatTextData.entity;
            enabled.defaultMaxAmount = 2;
            enabled.library = library;
            holder.SetActive(true);
            EntityBase.SpawnStatic(enabled);
            EntityLibrary.EntityData registered = Assert.Single(library.entityData, d => d.spawnerData == enabled);
            Assert.Equal(2, registered.spawnedEntities.Count);

            PairData pair = new GameObject("Pair Data").AddComponent<PairData>();
            pair.entity = Scenes.FloatTextData.entity;
            pair.defaultMaxAmount = 1;
            pair.first = new GameObject("Pair First").AddComponent<EntitySpawnerData>();
            pair.first.entity = Scenes.StepData.entity;
            pair.first.defaultMaxAmount = 2;
            // The returned index is that of pair itself, not of pair.first listed ahead of it;
            // pair's pool gets one entity and first's gets two.
            int pairId = library.AddToLibrary(pair);
            Assert.Same(pair, library.entityData[pairId].spawnerData);
            Assert.Single(Assert.Single(library.entityData, d => d.spawnerData == pair).spawnedEntities);
            Assert.Equal(2, Assert.Single(library.entityData, d => d.spawnerData == pair.first).spawnedEntities.Count);
        }

        [Fact]
        public void ActionsConditionsScriptGroupsModifiersMovementAndCollisions()
        {
            Play.StartGame();
            Rig rig = Rig.Build();
            Play.Frames(1);
            // Health starts at 0, so the add leaves 5.
            rig.entity.DoAction(rig.entity, null, rig.Add(5f), null);
            Assert.Equal(5f, rig.health.value);

            EntityConditionNotNull condition = Child<EntityConditionNotNull>(rig.entity.gameObject, "Has Health");
            condition.lookFor = rig.key;
            // lookFor resolves, so passedAction runs: 5 + 1 = 6; a ModifierNegate with no target
            // then fails the condition and failedAction runs: 6 - 100 = -94.
            condition.passedAction = rig.Add(1f);
            condition.failedAction = rig.Add(-100f);
            rig.entity.DoAction(rig.entity, null, condition, null);
            Assert.Equal(6f, rig.health.value);
            condition.lookFor = Child<ModifierNegate>(rig.entity.gameObject, "Nothing");
            rig.entity.DoAction(rig.entity, null, condition, null);
            Assert.Equal(-94f, rig.health.value);

            ScriptGroup group = Child<ScriptGroup>(rig.entity.gameObject, "Group");
            group.loop = 1;
            StatisticFloat armor = Child<StatisticFloat>(rig.entity.gameObject, "Armor");
            // The pre-action targets armor, and the adds then land on armor even though the step's
            // own target is the health key; health stays at -94.
            group.preActionStack = new ActionData[] { rig.Add(0f) };
            ((ActionFloat)group.preActionStack[0]).actionDataToManipulate = armor;
            Child<ScriptWait>(group.gameObject, "Wait").time = 0.1f;
            rig.Add(10f, under: group.gameObject);
            rig.entity.DoAction(rig.entity, null, group, null);
            // loop = 1 gives two passes here: armor reads 10 after nine frames and 20 after
            // eighteen, and then the group ends with no third add.
            Assert.Equal(1, group.playing);
            Play.Frames(9);
            Assert.Equal(10f, armor.value);
            Play.Frames(9);
            Assert.Equal(20f, armor.value);
            Play.Frames(10);
            Assert.Equal(0, group.playing);
            Assert.Equal(20f, armor.value);
            Assert.Equal(-94f, rig.health.value);

            Vector3 start = rig.entity.transform.position;
            // The move persists at 0.5 per frame, so four frames add exactly 2 to x.
            rig.movement.AddMove(Vector3.right * 0.5f);
            Play.Frames(4);
            Assert.Equal(start.x + 2f, rig.entity.transform.position.x, 3);
            rig.movement.Deactivate();
            // A group with no steps ends within one frame.
            ScriptGroup empty = Child<ScriptGroup>(rig.entity.gameObject, "Empty Group");
            rig.entity.DoAction(rig.entity, null, empty, null);
            Play.Frames(1);
            Assert.Equal(0, empty.playing);
            EntityActionChildOffset offset = Child<EntityActionChildOffset>(rig.entity.gameObject, "Offset");
            // The offset moves its own transform; the push ends at exactly (2, 0, 0), the pushed
            // value times speed 2, with no frame-time factor.
            offset.child = offset.transform;
            offset.speed = 2f;
            ActionVector3 push = Child<ActionVector3>(rig.entity.gameObject, "Push");
            push.value = Vector3.right;
            push.type = ManipulationType.AddWithDelta;
            push.actionDataToManipulate = offset;
            rig.entity.DoAction(rig.entity, null, push, null);
            Assert.Equal(new Vector3(2f, 0f, 0f), offset.child.localPosition);

            // One collider receives a 3D trigger and a 2D collision through SendMessage; each
            // makes the touched entity run ActionDeath, which deactivates both targets while the
            // owner stays active.
            Rig hit = Rig.Build(), hit2D = Rig.Build();
            EntityCollider collider = Child<EntityCollider>(rig.entity.gameObject, "Collider");
            collider.entity = rig.entity;
            EntityActionMakeCollidedDoAction makeCollided = Child<EntityActionMakeCollidedDoAction>(rig.entity.gameObject, "Make Collided Die");
            makeCollided.doAction = Child<ActionDeath>(rig.entity.gameObject, "Die");
            collider.passedAction = makeCollided;
            collider.gameObject.SendMessage("OnTriggerEnter", hit.entity.gameObject.AddComponent<Collider>());
            collider.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = hit2D.entity.gameObject.AddComponent<Collider2D>() });
            Assert.False(hit.entity.gameObject.activeSelf || hit2D.entity.gameObject.activeSelf);
            Assert.True(rig.entity.gameObject.activeSelf);
        }

        /// <summary>Gear in a hand slot of the entity, holding one modifier of its HP.</summary>
        static ModifierSlot Gear<T>(Rig rig, string name) where T : Modifier
        {
            ModifierSlot gear = Child<ModifierSlot>(rig.entity.gameObject, name);
            // Every gear shares the hand slot until a test changes slotName.
            gear.slotName = "hand";
            gear.modifier = Child<T>(gear.gameObject, name + " Modifier");
            gear.modifier.actionData = rig.key;
            gear.modifiers = new Modifier[] { gear.modifier };
            return gear;
        }

        [Fact]
        public void EquippedModifiersChangeWhatActionsReadAndStateActionsRunOnlyInTheirState()
        {
            Play.StartGame();
            Rig rig = Rig.Build();
            rig.health.value = 10f;
            EntityStateData fighting = Child<EntityStateData>(rig.entity.gameObject, "Fighting");
            ActionAutoPlay cheer = Child<ActionAutoPlay>(rig.entity.gameObject, "Cheer");
            // The autoplay add runs on entering the fighting state: 10 becomes 11; switching away
            // and back runs it again, giving 12.
            cheer.doAction = rig.Add(1f);
            rig.entity.stateActions = new[] { new Entity.EntityActionState { state = fighting, actions = new ActionBase[] { cheer } } };
            rig.entity.ChangeState(fighting);
            Play.Frames(1);
            Assert.Equal(11f, rig.health.value);
            rig.entity.ChangeState(Child<EntityStateData>(rig.entity.gameObject, "Resting"));
            Play.Frames(1);
            rig.entity.ChangeState(fighting);
            Play.Frames(1);
            Assert.Equal(12f, rig.health.value);

            EntityConditionNotNull hasHP = Child<EntityConditionNotNull>(rig.entity.gameObject, "Has HP?");
            // The condition returns its passedAction, the key itself, so DoAction yields HP as
            // read through modifiers: 12 + the sword's 3 = 15.
            hasHP.lookFor = hasHP.passedAction = rig.key;
            hasHP.failedAction = Child<StatisticFloat>(rig.entity.gameObject, "No HP");
            ModifierSlot sword = Gear<ModifierFloat>(rig, "Sword"), cloak = Gear<ModifierNegate>(rig, "Hide HP");
            ((ModifierFloat)sword.modifier).value = 3f;
            rig.entity.AddModifier(sword);
            Assert.Equal(15f, rig.entity.DoAction(rig.entity, null, hasHP, null));
            // The cloak's negate in the same hand slot reads 0, and once the cloak is removed the
            // sword no longer counts either: 12.
            rig.entity.AddModifier(cloak);
            Assert.Equal(0f, rig.entity.DoAction(rig.entity, null, hasHP, null));
            rig.entity.RemoveModifier(cloak);
            Assert.Equal(12f, rig.entity.DoAction(rig.entity, null, hasHP, null));

            rig.entity.AddModifier(sword);
            // Modifiers change what is read, not what is stored: adding 5 to 10 stores 15, while
            // reading through the sword gives 18.
            rig.health.value = 10f;
            rig.entity.DoAction(rig.entity, null, rig.Add(5f), null);
            Assert.Equal(15f, rig.health.value);
            Assert.Equal(18f, rig.entity.DoAction(rig.entity, null, hasHP, null));
            // Set writes 5 as given; the equipped sword has no effect on writes.
            rig.entity.DoAction(rig.entity, null, rig.Add(5f, ManipulationType.Set), null);
            Assert.Equal(5f, rig.health.value);
            rig.health.value = 10f;
            rig.entity.DoAction(rig.entity, null, rig.Add(5f, ManipulationType.AddWithDelta), null);
            // A positive DeltaTime keeps the next check from passing trivially; the stored value
            // is 10 + 5 × DeltaTime, compared to four decimals.
            Assert.True(global::Game.DeltaTime > 0f);
            Assert.Equal(10f + 5f * global::Game.DeltaTime, rig.health.value, 4);
            StatisticInt kills = Child<StatisticInt>(rig.entity.gameObject, "Kills");
            kills.value = 2;
            // The argument array supplies the value 3 and the Add type directly: 2 + 3 = 5.
            rig.entity.DoAction(rig.entity, null, kills, new object[] { 3, ManipulationType.Add });
            Assert.Equal(5, kills.value);

            // With the cloak in back and the sword in hand, both are equipped and the read is
            // still 0, although the sword was added last.
            cloak.slotName = "back";
            rig.entity.RemoveModifier(sword);
            rig.entity.AddModifier(cloak);
            rig.entity.AddModifier(sword);
            Assert.Equal(0f, rig.entity.DoAction(rig.entity, null, hasHP, null));
        }

        [Fact]
        public void ACancelledScriptGroupStopsAndAConditionStepWaitsEachPass()
        {
            Play.StartGame();
            Rig rig = Rig.Build();
            Play.Frames(1);
            ScriptGroup group = Child<ScriptGroup>(rig.entity.gameObject, "Endless Group");
            // -999 keeps the group repeating until it is cancelled.
            group.loop = -999;
            rig.Add(1f, under: group.gameObject);
            Child<ScriptWait>(group.gameObject, "Wait").time = 0.05f;
            rig.entity.DoAction(rig.entity, null, group, null);
            Play.Frames(30);
            float counted = rig.health.value;
            // The range of 5 to 11 adds over 30 frames allows for how frames line up with the 0.05
            // s wait.
            Assert.InRange(counted, 5f, 11f);
            // After cancelling, the group stops within ten frames and at most one more add lands.
            group.forceCancel = true;
            Play.Frames(10);
            Assert.Equal(0, group.playing);
            Play.Frames(10);
            Assert.InRange(rig.health.value, counted, counted + 1f);
            counted = rig.health.value;

            EntityActionBackgroundUntilResult once = Child<EntityActionBackgroundUntilResult>(rig.entity.gameObject, "Until Result");
            once.doAction = rig.Add(1000f);
            rig.entity.StartCoroutine(once.DoActionCoroutine(rig.entity, null, null, null, r => { }));
            Play.Frames(3);
            // The add of 1000 lands exactly once within three frames.
            Assert.Equal(counted + 1000f, rig.health.value, 3);
            counted = rig.health.value;

            EntityConditionNotNull watcher = Child<EntityConditionNotNull>(rig.entity.gameObject, "Watcher");
            watcher.lookFor = rig.key;
            watcher.passedAction = rig.Add(100f);
            // With lookFor present, the watcher fires on every pass, so three frames add between
            // 300 and 401: three or four passes.
            rig.entity.StartCoroutine(watcher.DoActionCoroutine(rig.entity, null, null, null, r => { }));
            Play.Frames(3);
            Assert.InRange(rig.health.value, counted + 300f, counted + 401f);

            EntityActionLoopUntilTime repeat = Child<EntityActionLoopUntilTime>(rig.entity.gameObject, "Repeat");
            repeat.time = 0.05f;
            repeat.waitTillEnd = true;
            // The modifier's key belongs to no statistic, so this action has nothing to resolve;
            // the loop still reports once for it and once for the spawn.
            Modifier unfound = Child<Modifier>(rig.entity.gameObject, "No Target");
            unfound.actionData = Child<EntityActionDataPassable>(rig.entity.gameObject, "Mana");
            ActionSpawn spawn = Child<ActionSpawn>(rig.entity.gameObject, "Spawn");
            spawn.spawnThis = Scenes.StepData;
            int reported = 0;
            foreach (ActionData callee in new ActionData[] { unfound, spawn })
            {
                repeat.doAction = callee;
                rig.entity.StartCoroutine(repeat.DoActionCoroutine(rig.entity, null, null, null, r => reported++));
                Play.Frames(6);
            }
            Assert.Equal(2, reported);
        }

        [Fact]
        public void EditorToolsSimulateInEditModeAdvanceReplayFramesDrawAndCapture()
        {
            // The host is reset into edit mode, so the scene that the callback builds runs outside
            // play mode.
            Play.Start(toTitle: false);
            EngineHost.Reset();
            EngineHost.EditMode = true;
            Rig rig = null;
            EditorActionSimulator simulator = null;
            // The callback runs while the scene loads, so the rig and the simulator both exist
            // after one Step.
            EngineHost.RegisterScene("Simulation", () =>
            {
                rig = Rig.Build();
                simulator = new GameObject("Simulator").AddComponent<EditorActionSimulator>();
                simulator.entities = new EntityBase[] { rig.entity };
                simulator.simulatorTimeline = new EditorActionSimulatorTimeline { loopDuration = 0.2f };
            });
            UnityEngine.SceneManagement.SceneManager.LoadScene("Simulation");
            EngineHost.Step();
            Assert.False(Application.isPlaying);
            rig.movement.AddMove(Vector3.right);
            // Five steps move x to 5, one unit each; ten more steps leave x between 0 and 3 rather
            // than 15, so the 0.2 s loop has sent the simulation back to its start.
            EngineHost.Step(5);
            Assert.Equal(5f, rig.entity.transform.position.x, 3);
            EngineHost.Step(10);
            Assert.InRange(rig.entity.transform.position.x, 0f, 3f);
            // With update off, a single step puts the entity back at x = 0.
            simulator.update = false;
            EngineHost.Step();
            Assert.Equal(0f, rig.entity.transform.position.x, 3);

            EngineHost.Reset();
            Play.StartGame();
            AE_ReplayPort replay = new GameObject("Replay").AddComponent<AE_ReplayPort>();
            Rig replayed = Rig.Build();
            // Cleared, the flag hands the entity to the replay port: the move does nothing over
            // three frames until frameAdvance, and after that x is 1, one frame's worth of
            // movement across three frames.
            replayed.entity.forceNoReplayUpdate = false;
            Play.Frames(1);
            replayed.movement.AddMove(Vector3.right);
            Play.Frames(3);
            Assert.Equal(0f, replayed.entity.transform.position.x, 3);
            replay.frameAdvance = true;
            Play.Frames(3);
            Assert.Equal(1f, replayed.entity.transform.position.x, 3);

            Graphics.ResetCounts();
            HitBoxSystem.current.displayHitbox = true;
            Play.Frames(2);
            Assert.True(Graphics.meshesDrawn > 0);

            // One shot writes three variants under screenshot and today's date in Play.Folder, the
            // first file named 0000.png; four frames pass before the files are checked.
            Common.ScreenShot(Play.Find<Common>());
            Play.Frames(4);
            string shots = Path.Combine(Play.Folder, "screenshot", DateTime.Now.ToString("yyyy-MM-dd"));
            foreach (string kind in new[] { "normal", "hudless", "nodialogue" })
                Assert.True(File.Exists(Path.Combine(shots, kind, "0000.png")));
        }

        [Fact]
        public void GameStateCalls()
        {
            Play.Start();
            DateTime today = DateTime.UtcNow.Date;
            // The seed is the UTC year times 1000 plus the day of year, so days 5 and 50 of one
            // year differ by 45 and each year gets its own block of a thousand.
            Assert.Equal(today.Year * 1000 + today.DayOfYear, global::Game.RandomSeedOfTheDay());
            // Month, day and year are written unpadded, in that order, for the UTC date.
            Assert.Equal(today.Month + "/" + today.Day + "/" + today.Year, global::Game.RandomSeedOfTheDayStr());
            global::Game.bossRush = global::Game.bossRushDayOn = true;
            // On a boss-rush day the title is the current day string followed by " Challenge".
            Assert.Equal(global::Game.currentDayStr + " Challenge", global::Game.GetTitle());
            global::Game.ResetBossRush();
            Assert.False(global::Game.bossRush);
            global::Game.chapter = 3;
            // In chapter 3, 450 is raised to 700 while 900 is kept; after ResetOpenSettings the
            // chapter is 1 and the default argument gives 500.
            Assert.Equal(700, global::Game.PlayerDeathAverage(450));
            Assert.Equal(900, global::Game.PlayerDeathAverage(900));
            global::Game.ResetOpenSettings();
            Assert.Equal(1, global::Game.chapter);
            Assert.Equal(500, global::Game.PlayerDeathAverage());
            global::Game.sectionDurationRaw = 3.25f;
            // 65 equals 20 × 3.25 for this input.
            Assert.Equal(65f, global::Game.GetBossDamage());
            global::Game.areaID = 3;
            Assert.Equal("Spiral 3", global::Game.GetAreaText());
            Assert.Equal("Hardest", global::Game.GetDifficultyString(1));
            Assert.Equal("Hard", global::Game.GetDifficultyString(0));
            // 59.6 s shows 0:59, so seconds are truncated, not rounded.
            Assert.Equal("0:59", global::Game.GetTimeString(59.6f));
            // CurrentCulture belongs to the thread, so it is put back afterwards to keep later
            // parsing on this thread unchanged.
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE"); // a comma culture still reads period data
            Assert.Equal(1.5f, Common.ParseFloat("1.5"));
            System.Globalization.CultureInfo.CurrentCulture = culture;

            // Accessibility is off by default; SlowerGame halves the play speed to 0.5 and
            // disallows saving.
            Assert.False(Accessibility.IsAccessibilityOn());
            Accessibility.SlowerGame = true;
            Assert.Equal(0.5f, Accessibility.GetPlaySpeed());
            Assert.False(Accessibility.AllowSave());

            GameObject group = new GameObject("Text Group");
            TextGroup texts = group.AddComponent<TextGroup>();
            texts.firstText = group.AddComponent<UnityEngine.UI.Text>();
            texts.removeWhenEmpty = true;
            texts.secondTextMesh = new GameObject("Second").AddComponent<TextMesh>();
            // The first text is uppercased, and an empty second text with removeWhenEmpty hides
            // the second mesh.
            texts.ChangeText("round one", "");
            Assert.Equal("ROUND ONE", texts.firstText.text);
            Assert.False(texts.secondTextMesh.gameObject.activeSelf);
            GameObject hidden = new GameObject("Hidden Panel");
            // The mesh is moved under a panel and given text before the panel is hidden, so the
            // last check clears it while its parent is inactive; activeSelf ignores the parent.
            texts.secondTextMesh.transform.SetParent(hidden.transform);
            texts.ChangeText("round two", "fight");
            hidden.SetActive(false);
            texts.ChangeText("round two", ""); // cleared while its panel is hidden: stays off when shown
            Assert.False(texts.secondTextMesh.gameObject.activeSelf);
        }
    }
}
