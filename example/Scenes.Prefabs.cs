/*
 * Builds the prefab assets that the scene builders and gameplay systems reach through the static
 * fields below. MakePrefabs fills the fields in order. It makes enemy, particle, float-text,
 * thrown-weapon and pickup prefabs, and each becomes an EntitySpawnerData through SpawnerData. It
 * then wraps some of that data in Spawnable assets and builds the bullet asset and the per-device
 * player prefab. Register calls MakePrefabs before registering any scene, and SystemsScene and
 * ParticlesScene read these fields, so the fields must be filled before those scenes are built.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using UnityEngine.UI;

namespace Example
{
    /// <summary>The prefab assets: what the code spawns or instantiates.</summary>
    public static partial class Scenes
    {
        /// <summary>
        /// Each stays null until MakePrefabs assigns it.
        /// </summary>
        public static EntitySpawnerData EnemyData, BossData, ImpData, HitData, HitNoBloodData, EnemyHitData, LandData, StepData, FloatTextData, WeaponThrowData, HealData, WieldData;
        public static Spawnable HitParticle, HitParticleNoBlood, EnemyHitParticle, PickupSpawnable;
        public static SpawnableBullet Bullet;
        public static GameObject DevicePlayerPrefab;

        /// <summary>
        /// The order matters: the Asset calls read HitData, HitNoBloodData, EnemyHitData and
        /// HealData, so those must be assigned first or the Spawnables would wrap null.
        /// </summary>
        static void MakePrefabs()
        {
            // The two numbers become the enemy's starting and maximum HP and the spawner's
            // defaultMaxAmount. For example, Enemy gets 30 HP and a max amount of 4. The name also
            // picks boss, imp and variety behaviour inside EnemyPrefab.
            EnemyData = EnemyPrefab("Enemy", 30, 4);
            BossData = EnemyPrefab("Boss", 200, 1);
            ImpData = EnemyPrefab("Imp", 10, 2);
            // Only the hit particle gets a sound, "enemy hit 2", so its prefab carries a second
            // action.
            HitData = ParticlePrefab("Hit Particle", "enemy hit 2");
            HitNoBloodData = ParticlePrefab("Hit Particle No Blood");
            EnemyHitData = ParticlePrefab("Enemy Hit Particle");
            LandData = ParticlePrefab("Land Particle");
            StepData = ParticlePrefab("Step Particle");
            FloatTextData = FloatTextPrefab();
            WeaponThrowData = WeaponThrowPrefab();
            // true builds the heal pickup with a Soul model and blob; false builds the wieldable
            // pipe with a plain model.
            HealData = PickupPrefab("Heal Pickup", true);
            WieldData = PickupPrefab("Pipe", false);
            HitParticle = Asset("Hit", HitData);
            HitParticleNoBlood = Asset("Hit No Blood", HitNoBloodData);
            EnemyHitParticle = Asset("Enemy Hit", EnemyHitData);
            // Only the heal pickup is wrapped here; the pipe data reaches gameplay through
            // ItemDropSystem's drop list.
            PickupSpawnable = Asset("Pickup", HealData);
            Bullet = ScriptableObject.CreateInstance<SpawnableBullet>();
            Bullet.name = "Bullet";
            Bullet.palletes = new SpawnableBullet[0];
            // The chained assignment gives the mesh, trail and shadow one shared Mesh instance.
            Bullet.mesh = Bullet.trailMesh = Bullet.shadowMesh = new Mesh { name = "Bullet Mesh" };
            // Likewise, all four material slots share one Material instance.
            Bullet.material = Bullet.alternateMaterial = Bullet.trailMaterial = Bullet.shadowMaterial = new Material { name = "Bullet Material" };
            DevicePlayerPrefab = DevicePlayer();
        }

        /// <summary>
        /// Wraps spawner data in an in-memory ScriptableObject so settings fields can hold it as an
        /// asset reference.
        /// </summary>
        static Spawnable Asset(string name, EntitySpawnerData data)
        {
            Spawnable asset = ScriptableObject.CreateInstance<Spawnable>();
            asset.name = name;
            asset.spawnerData = data;
            return asset;
        }

        /// <summary>
        /// The component sits on the prefab root, so data.transform.gameObject is the prefab
        /// itself, as ItemDropSystem's drop list relies on. names holds one entry, the prefab's
        /// name.
        /// </summary>
        static EntitySpawnerData SpawnerData(GameObject prefab, EntityBase entity, int maxAmount)
        {
            return Add<EntitySpawnerData>(prefab, d => { d.entity = entity; d.defaultMaxAmount = maxAmount; d.names = new[] { prefab.name }; });
        }

        /// <summary>A body with its pose and expression objects, as NPCAnimationDetail switches them.</summary>
        static NPCAnimationDetail Model(GameObject owner, out GameObject model, out Animator animator, bool asset = true)
        {
            // With asset true the pose objects are prefab children from EngineHost.CreatePrefab;
            // with false they are plain GameObjects from Go. Every caller here uses the default.
            Func<string, Transform, GameObject> make = asset ? (n, p) => Prefab(n, p) : (n, p) => Go(n, p);
            model = make("Model", owner.transform);
            animator = Add<Animator>(model);
            // C# lambdas cannot capture an out parameter, so the lambda below uses this local copy
            // of model.
            GameObject body = model;
            return Add<NPCAnimationDetail>(model, d =>
            {
                d.animObjectStanding = make("Standing", body.transform);
                d.animObjectFlungUp = make("Flung Up", body.transform);
                d.animObjectFlungDown = make("Flung Down", body.transform);
                d.animObjectKnockdown = make("Knockdown", body.transform);
                d.animObjectHit1 = make("Hit", body.transform);
                d.expressionNormal = make("Face Normal", body.transform);
                d.expressionAngry = make("Face Angry", body.transform);
                d.expressionSad = make("Face Sad", body.transform);
                // Every pose and face except Standing and Face Normal starts inactive, so a fresh
                // instance shows the standing pose with a normal face.
                foreach (GameObject pose in new[] { d.animObjectFlungUp, d.animObjectFlungDown, d.animObjectKnockdown, d.animObjectHit1, d.expressionAngry, d.expressionSad })
                    pose.SetActive(false);
            });
        }

        /// <summary>A pooled enemy; the boss ends the game when it dies, the others heal, drop an item and change the music; a grabbed imp can be wielded.</summary>
        static EntitySpawnerData EnemyPrefab(string name, int hp, int maxAmount)
        {
            // The name alone decides the special cases: "Boss" ends the game on death, "Imp" is
            // wieldable and "Enemy" gets varieties.
            bool boss = name == "Boss";
            GameObject enemy = Prefab(name);
            Entity entity = Add<Entity>(enemy);
            NPCAnimationDetail detail = Model(enemy, out GameObject model, out Animator animator);
            // All three enemy kinds get both look objects, but only lookA gets a SpriteRenderer
            // and a flip component.
            GameObject lookA = Prefab("Look Thug", model.transform);
            GameObject lookB = Prefab("Look Brute", model.transform);
            Add<SpriteRenderer>(lookA);
            // The lambda reads the SpriteRenderer added on lookA just before, so the two Add calls
            // must stay in this order.
            Add<SpriteFlipOnRotate>(lookA, f => f.spriteRenderer = lookA.GetComponent<SpriteRenderer>());
            NPC npc = Add<NPC>(enemy);
            EnemyLogic logic = Add<EnemyLogic>(enemy, l => { l.NPC = npc; l.canAttack = true; l.speed = 3f; l.isFinalBoss = boss; l.wieldableMonster = name == "Imp"; });
            Jump jump = Add<Jump>(enemy, j => j.test = npc);
            // Every enemy gets this music effect, but only non-boss enemies list it among their
            // death effects.
            GameEffect_ChangeMusic music = Add<GameEffect_ChangeMusic>(enemy, m => m.clip = Clip("Enemy Down Theme", 30f));
            npc.entity = entity;
            npc.logic = logic;
            npc.jump = jump;
            npc.mainObject = model;
            npc.animator = animator;
            npc.animationDetail = detail;
            // Each call returns a new one-element array, so the original and flash material sets
            // never share an array.
            Material[] Materials(string material) => new[] { new Material { name = material } };
            // The one array assigned to the renderer is also stored as the original set, which the
            // separate flash sets below sit beside.
            npc.blinkOnHitSkinRenderer = Add<SkinnedMeshRenderer>(Prefab("Body", model.transform), r => r.materials = npc.blinkOnHitSkinRenderer_MaterialsOriginal = Materials("Skin"));
            npc.blinkOnHitSkinRenderer2 = Add<SkinnedMeshRenderer>(Prefab("Clothes", model.transform), r => r.materials = npc.blinkOnHitSkinRenderer_Materials2Original = Materials("Cloth"));
            npc.blinkOnHitSkinRenderer_Materials = Materials("Skin Flash");
            npc.blinkOnHitSkinRenderer_Materials2 = Materials("Cloth Flash");
            // The NPC starts at full health: hp and hpMax both take the given value.
            npc.health = new InteractableObject { name = name, hp = hp, hpMax = hp };
            // The boss has the single end-game effect. Other enemies heal, drop an item and change
            // the music, in that order.
            npc.deathEffects = boss ? new GameEffect[] { Add<GameEffect_EndGame>(enemy) } : new GameEffect[] { Add<GameEffect_Heal>(enemy), Add<GameEffect_ItemDrop>(enemy), music };
            npc.shadow = Prefab("Shadow", enemy.transform).transform;
            GameObject flash = Prefab("Spawn Flash", enemy.transform);
            // The lightning SpriteRenderer is added to the flash object while its
            // LandingParticleAudio is being set up.
            Add<LandingParticleAudio>(flash, a => a.lightning = flash.AddComponent<SpriteRenderer>());
            // Only plain enemies pick between Thug (lookA) and Brute (lookB); allObjects lists
            // both so either can be hidden.
            if (name == "Enemy")
                Add<EnemyVarieties>(enemy, v =>
                {
                    v.NPC = npc;
                    v.allObjects = new[] { lookA, lookB };
                    v.enemyVariety = new[]
                    {
                        new EnemyVariety { name = "Thug", objects = new[] { lookA } },
                        new EnemyVariety { name = "Brute", objects = new[] { lookB } },
                    };
                });
            return SpawnerData(enemy, entity, maxAmount);
        }

        /// <summary>
        /// Every particle dies on a DeathConditionParticle after 0.5 s; a non-null sound adds a
        /// play-sound action on a child.
        /// </summary>
        static EntitySpawnerData ParticlePrefab(string name, string sound = null)
        {
            GameObject particle = Prefab(name);
            Entity entity = Add<Entity>(particle);
            EntityVisual visual = Add<EntityVisual>(particle, v => v.particleSystem = particle.AddComponent<ParticleSystem>());
            GameObject death = Prefab("Death Condition", particle.transform);
            entity.visual = visual;
            entity.actions = new ActionBase[] { Add<DeathConditionParticle>(death, d => d.noParticleDieAtTime = 0.5f) };
            if (sound != null)
                entity.actions = new[] { entity.actions[0], Add<ActionPlaySound>(Prefab("Sound", particle.transform), a => a.playSFX = sound) };
            // Particles, like float text, use a max amount of 3.
            return SpawnerData(particle, entity, 3);
        }

        static EntitySpawnerData FloatTextPrefab()
        {
            GameObject text = Prefab("Float Text");
            Entity entity = Add<Entity>(text);
            TextMesh mesh = Add<TextMesh>(text);
            // FloatText is pointed at the TextMesh on the same object.
            Add<FloatText>(text, f => f.textMesh = mesh);
            return SpawnerData(text, entity, 3);
        }

        static EntitySpawnerData WeaponThrowPrefab()
        {
            GameObject bullet = Prefab("Thrown Weapon");
            Entity entity = Add<Entity>(bullet);
            Transform holder = Prefab("Holder", bullet.transform).transform;
            // The holder gets a "Nothing Held" child as its initial hold transform.
            Add<BulletTest>(bullet, b => { b.entity = entity; b.holder = holder; b.hold = Prefab("Nothing Held", holder).transform; });
            return SpawnerData(bullet, entity, 2);
        }

        static EntitySpawnerData PickupPrefab(string name, bool heal)
        {
            GameObject pickup = Prefab(name);
            Entity entity = Add<Entity>(pickup);
            // heal chooses the model object: "Soul" for the heal pickup, "Pipe Model" for the
            // pipe.
            GameObject model = Prefab(heal ? "Soul" : "Pipe Model", pickup.transform);
            NPC npc = Add<NPC>(pickup);
            PickupLogic logic = Add<PickupLogic>(pickup, l => { l.NPC = npc; l.healPickup = heal; });
            npc.entity = entity;
            npc.logic = logic;
            npc.mainObject = model;
            // Pickups are driven by PickupLogic and marked not grabbable; their health holds only
            // the name.
            npc.isGrabbable = false;
            npc.health = new InteractableObject { name = name };
            // Only the heal pickup gets the soul blob and its shadow as sprite children, billboard
            // only, driven by SoulBlob on the model.
            if (heal)
            {
                GameObject blob = Prefab("Soul Blob", model.transform);
                GameObject shadow = Prefab("Soul Shadow", model.transform);
                Add<SoulBlob>(model, s => { s.soulBlob = blob.AddComponent<SpriteRenderer>(); s.soulBlobShadow = shadow.AddComponent<SpriteRenderer>(); s.billBoardOnly = true; });
            }
            return SpawnerData(pickup, entity, 2);
        }

        /// <summary>The player object made for each input device: its PlayerInput, event system and input routing.</summary>
        static GameObject DevicePlayer()
        {
            GameObject player = Prefab("Device Player");
            PlayerInput input = Add<PlayerInput>(player);
            // The event system and UI input module go on the same object as PlayerInput, so each
            // device player carries its own UI navigation.
            ControllerDevice device = Add<ControllerDevice>(player, d =>
            {
                d.playerInput = input;
                d.eventSystem = player.AddComponent<MultiplayerEventSystem>();
                d.uiInputModule = player.AddComponent<InputSystemUIInputModule>();
            });
            // ControllerPlayer is given the ControllerDevice created just above.
            Add<ControllerPlayer>(player, c => c.controllerDevice = device);
            return player;
        }
    }
}
