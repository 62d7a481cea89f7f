/*
 * Drives the game through Play's scripted input and frame steps, then checks the visible side of
 * combat and presentation. It covers camera shake, field-of-view punch and frame freeze on a hit,
 * title camera sway, depth-of-field easing and VR canvas parenting, title-screen hit feedback,
 * pooled particles, floating and banner text, instanced bullet drawing, and effect components that
 * track their objects. Two helpers are shared: one spawns a set-up enemy beside the main
 * character, and one throws a punch. Most tests start with Play.StartGame, step a fixed number of
 * frames and read static counters, clearing the sound list or draw counters first when they count
 * them.
 */
using System.Linq;
using Cinemachine;
using Example;
using UnityEngine;
using Xunit;

namespace GameTests
{
    public class EffectsTests
    {
        /// <summary>
        /// Spawns through the pool for Scenes.EnemyData, so the instance may be a reused one; hp is
        /// overwritten so every test starts from a known value. With the default 30, a result of 20
        /// after one punch means the hit dealt 10. Placing the enemy 1.2 units to the right of the
        /// player keeps it within punch reach.
        /// </summary>
        static NPC EnemyNextToPlayer(int hp = 30)
        {
            EntityBase enemy = EntityBase.SpawnStatic(Scenes.EnemyData);
            enemy.SetPosition(PlayerLogic.mainCharacter.transform.position + Vector3.right * 1.2f);
            NPC npc = enemy.GetComponent<NPC>();
            npc.health.hp = hp;
            return npc;
        }

        /// <summary>
        /// Press and release go in back to back with no frame between them, so callers step frames
        /// afterwards before they check the hit.
        /// </summary>
        static void Punch()
        {
            Play.Do("press FaceBottom");
            Play.Do("release FaceBottom");
        }

        [Fact]
        public void AHitShakesTheCameraPunchesTheFieldOfViewAndHoldsTheFrame()
        {
            Play.StartGame();
            CinemachineVirtualCamera live = (CinemachineVirtualCamera)CinemachineCore.Instance.GetVirtualCamera(0);
            CinemachineBasicMultiChannelPerlin noise = live.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
            NPC enemy = EnemyNextToPlayer();
            Punch();
            Play.Frames(2);
            Assert.Equal(20, enemy.health.hp);
            // The punched field of view is kept to check later that the lens eased back from it.
            float punched = live.m_Lens.FieldOfView;
            Assert.True(punched < 60f);
            Assert.True(noise.m_AmplitudeGain > 0f);
            Assert.True(CameraMain.frameFreeze > 0);
            // Twelve frames after the punch, the shake amplitude is back to 0 and the freeze
            // counter has run out.
            Play.Frames(10);
            Assert.Equal(0f, noise.m_AmplitudeGain);
            // The lens must have recovered at least 0.1 degree from the punch but not gone past
            // the 60 baseline, so the check proves easing and not a snap back.
            Assert.InRange(live.m_Lens.FieldOfView, punched + 0.1f, 60f);
            Assert.Equal(0, CameraMain.frameFreeze);
        }
    

        [Fact]
        public void CameraHelpersEaseFocusAttachTheVrCanvasAndSwayTheTitleCamera()
        {
            Play.Start();
            Transform titleCamera = GameObject.Find("Title VCam").transform;
            float sway = titleCamera.localEulerAngles.y;
            Play.Frames(60);
            // The angle is read raw, so the 0.1 to 1 degree window after 60 frames holds only if
            // the sway does not wrap across 0/360 during that time.
            Assert.InRange(titleCamera.localEulerAngles.y - sway, 0.1f, 1f);
            Play.Do("ui submit");
            Play.Frames(10);
            FocusPoint focus = Play.Find<FocusPoint>();
            // Ten frames after leaving the title, the focus offset must sit strictly inside 0.1 to
            // focusTo minus 0.1, which shows it is still easing toward focusTo.
            Assert.InRange(focus.cinemachinePostProcessing.m_FocusOffset, 0.1f, focus.focusTo - 0.1f);
            Assert.Same(VrCamera.current.innerCamera.transform, Play.Find<VrCanvasToWorld>().transform.parent);
            // A canvas created at run time, with no parent, must be parented to the VR inner
            // camera within three frames.
            Transform placed = new GameObject("Placed Canvas").transform;
            placed.localPosition = new Vector3(0f, 1f, 2f);
            placed.gameObject.AddComponent<VrCanvasToWorld>();
            Play.Frames(3);
            Assert.Same(VrCamera.current.innerCamera.transform, placed.parent);
            // The local offset (0, 1, 2) must survive parenting; Assert.Equal compares through
            // IEquatable Equals, which is exact per component, not the tolerant == operator.
            Assert.Equal(new Vector3(0f, 1f, 2f), placed.localPosition);
        }

        [Fact]
        public void TitleScreenHitsTiltTheUiSparkAndSound()
        {
            Play.Start();
            TitleScreenSystem title = Play.Find<TitleScreenSystem>();
            // Clearing the list first leaves only the sounds that HitUp starts.
            AudioSource.startedSounds.Clear();
            title.HitUp();
            Assert.NotEqual(Quaternion.identity, title.uiPanel.localRotation);
            // The sequence comparison is ordered, so the four clips must start in exactly this
            // order.
            Assert.Equal(new[] { "enemy hit 2", "whiff", "hero grunt 2", "enemy hit 1" }, AudioSource.startedSounds.Select(s => s.clip));
            // The spark is matched by Vector3 ==, which allows squared distances below about 1e-10
            // around hitSparkUp.
            Assert.Contains(Object.FindObjectsOfType<Entity>(), e => e.name.StartsWith("Hit Particle") && e.transform.position == title.hitSparkUp.position);
        }

        [Fact]
        public void HitsAndLandingsSpawnPooledParticlesThatReturnToThePool()
        {
            Play.StartGame();
            AudioSource.startedSounds.Clear();
            // Ten frames of walking right must leave a step particle and a clip whose name starts
            // with "step ".
            Play.Do("press LeftStick 1 0");
            Play.Frames(10);
            Play.Do("release LeftStick");
            Assert.Contains(Object.FindObjectsOfType<Entity>(), e => e.name.StartsWith("Step Particle"));
            Assert.Contains(AudioSource.startedSounds, s => s.clip.StartsWith("step "));
            NPC enemy = EnemyNextToPlayer();
            Punch();
            Play.Frames(2);
            // Hit and land particles are snapshotted two frames after the punch, before any of
            // them can return to the pool.
            Entity[] live = Object.FindObjectsOfType<Entity>().Where(e => e.name.StartsWith("Hit Particle") || e.name.StartsWith("Land Particle")).ToArray();
            // The hit particle appears within one unit of the point one unit above the enemy.
            Assert.Contains(live, e => e.name.StartsWith("Hit Particle") && (e.transform.position - enemy.transform.position - Vector3.up).magnitude < 1f);
            Assert.Contains(live, e => e.name.StartsWith("Land Particle"));
            // A particle counts as returned once it is seen inactive in any of the 40 frames, so
            // one that the pool reused later still counts.
            System.Collections.Generic.HashSet<Entity> returned = new System.Collections.Generic.HashSet<Entity>();
            for (int i = 0; i < 40; i++)
            {
                Play.Frames(1);
                returned.UnionWith(live.Where(e => !e.gameObject.activeSelf));
            }
            Assert.Equal(live.Length, returned.Count);
            // At least one snapshotted particle is listed in the Scenes.HitData pool, so returned
            // hit particles stay in that pool.
            EntityLibrary.EntityData pool = EntityManager.instance.library.entityData.First(d => d.spawnerData == Scenes.HitData);
            Assert.Contains(pool.spawnedEntities, e => live.Contains(e));
        }

        [Fact]
        public void FloatTextRisesFadesAndReturnsAndTheBannerShowsThePopupText()
        {
            Play.StartGame();
            FloatText text = SpecialEffects.SpawnText("LIFE UP", Vector3.zero);
            Play.Frames(30);
            Assert.Equal("LIFE UP", text.textMesh.text);
            // After 30 frames the text has risen above y = 0.3 and is mid-fade, with alpha between
            // 0.01 and 0.7.
            Assert.True(text.transform.position.y > 0.3f);
            Assert.InRange(text.textMesh.color.a, 0.01f, 0.7f);
            Play.Frames(40);
            // By frame 70 it has deactivated and so has returned to its pool.
            Assert.False(text.gameObject.activeSelf);
            GeneralPopupText.PopupText("GO RIGHT");
            Play.Frames(2);
            GeneralPopupText banner = Play.Find<GeneralPopupText>();
            Assert.Equal("GO RIGHT", banner.text.text);
            // Two frames after PopupText, the banner holds the text and the static Game.PopupText
            // reads empty; 200 more frames must fade the canvas group to zero alpha.
            Assert.Equal("", global::Game.PopupText);
            Play.Frames(200);
            Assert.True(banner.canvasGroup.alpha <= 0f);
        }

        [Fact]
        public void InstancedBulletsArePlacedAndDrawnWithinTheLimit()
        {
            Play.StartGame();
            SpawnableBullet bullet = BulletSettings.current.bullet;
            Graphics.ResetCounts();
            // Five bullets at y = 1 and one at y = -1 draw 15 instances, three for each of the
            // five; the bullet below y = 0 is not drawn.
            for (int i = 0; i < 5; i++)
                bullet.PlaceBullet(1f, 0f, Vector3.right, new Vector3(i, 1f, 0f), false);
            bullet.PlaceBullet(1f, 0f, Vector3.right, new Vector3(0f, -1f, 0f), false);
            bullet.DrawAll();
            Assert.Equal(5 * 3, Graphics.instancesDrawn);
            Graphics.ResetCounts();
            // All bulletLimit + 10 bullets placed with the final flag set to true are drawn, three
            // instances each, spread over at least six instanced batches.
            for (int i = 0; i < SpawnableBullet.bulletLimit + 10; i++)
                bullet.PlaceBullet(1f, 0f, Vector3.right, new Vector3(0f, 1f, 0f), true);
            bullet.DrawAll();
            Assert.Equal((SpawnableBullet.bulletLimit + 10) * 3, Graphics.instancesDrawn);
            Assert.True(Graphics.instancedBatches >= 6);
        }
    

        [Fact]
        public void EffectComponentsFollowTheirObjects()
        {
            Play.StartGame();
            Play.Do("press LeftStick 1 0");
            Play.Frames(20);
            Play.Do("release LeftStick");
            // Position and rotation checks are exact, through Equals, not approximate.
            Assert.Equal(PlayerLogic.mainCharacter.transform.position, Play.Find<CharacterShadowTrail>().transform.position);
            SoulBlob soul = Play.Find<SoulBlob>();
            Assert.Equal(Camera.main.transform.rotation, soul.soulBlob.transform.rotation);
            NPCSimpleAnimation sign = Play.Find<NPCSimpleAnimation>();
            float turned = sign.mainObject.eulerAngles.y;
            Play.Frames(6);
            // The sign turns 10 degrees over six frames; Mathf.Repeat wraps the difference into 0
            // to 360, so a turn across 360 (for example 355 to 5) still reads 10, compared to two
            // decimals.
            Assert.Equal(10f, Mathf.Repeat(sign.mainObject.eulerAngles.y - turned, 360f), 2);
            EnemyLight light = Play.Find<EnemyLight>();
            // The light reads 20 by default; with four enemies on screen and tutorial on, it drops
            // to 5 within one frame and hides the first removeOnTutorial object.
            Assert.Equal(20f, light.enemyLight.intensity);
            global::Game.enemiesOnScreen = 4;
            global::Game.tutorial = true;
            Play.Frames(1);
            Assert.Equal(5f, light.enemyLight.intensity);
            Assert.False(light.removeOnTutorial[0].activeSelf);
            NPC enemy = EnemyNextToPlayer();
            enemy.GetComponent<EnemyVarieties>().varietyIndex = 0;
            SpriteFlipOnRotate flip = enemy.GetComponentInChildren<SpriteFlipOnRotate>(true);
            // Turning the enemy 180 degrees about y must flip the sprite on Y only, not on X.
            enemy.ChangeDirection(Quaternion.Euler(0f, 180f, 0f));
            Play.Frames(2);
            Assert.True(flip.spriteRenderer.flipY && !flip.spriteRenderer.flipX);
            // Single throws unless exactly one hint exists, counting inactive ones; it must be
            // hidden once 1800 frames have passed.
            InstructionObject hint = Object.FindObjectsOfType<InstructionObject>(true).Single();
            Play.Frames(30 * 60);
            Assert.False(hint.obj.activeSelf);
        }
    }
}
