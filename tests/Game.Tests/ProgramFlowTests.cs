/*
 * These xUnit tests drive the game through the Play harness and check the main flow by reading the
 * list of loaded scenes. The flow covers the first-load delay into the title menu, starting a
 * level, game over when the player dies, the ending after the boss dies, and returning to first
 * load from play. Each test starts a fresh run with Play.Start or Play.StartGame. Time then moves
 * only through Play.Frames, so the frame counts in each test set the timing it expects.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace GameTests
{
    public class ProgramFlowTests
    {
        [Fact]
        public void FirstLoadCountsItsDelayDownThenBringsUpTheTitleScreen()
        {
            Play.Start(toTitle: false);
            Assert.Equal(new[] { "First Load" }, Play.Scenes());
            // After 50 frames First Load is still the only scene. Twenty more frames, 70 in all,
            // pass its delay, so the five title scenes replace it.
            Play.Frames(50);
            Assert.Equal(new[] { "First Load" }, Play.Scenes());
            Play.Frames(20);
            Assert.Equal(new[] { "[Systems]", "[Main][Particles]", "[Shared][Camera]", "[Level1][Bg]", "[Title][Menu]" }, Play.Scenes());
            Assert.Equal("Start", Play.Selected());
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void StartGameLoadsTheLevelWithTheCameraTransition()
        {
            Play.Start();
            // Submit on the selected Start button makes the shared camera scene active at once,
            // with FromMenu at 5. The counter reads 0 five frames later, when the transition
            // overlay is hidden again.
            Assert.True(Host.Events().Submit());
            Assert.Equal("[Shared][Camera]", SceneManager.GetActiveScene().name);
            Assert.Equal(5, global::Game.FromMenu);
            Assert.Equal(UIInteractTemplate.GameType.NORMAL, UIInteractTemplate.gameTypeUsed);
            Play.Frames(1);
            Assert.Contains("[Level1][Game]", Play.Scenes());
            Assert.DoesNotContain("[Title][Menu]", Play.Scenes());
            GameObject overlay = Play.Find<IngameCameraTransition>().cameraTransition;
            Assert.True(overlay.activeSelf);
            Play.Frames(5);
            Assert.Equal(0, global::Game.FromMenu);
            Assert.False(overlay.activeSelf);
            Assert.NotNull(PlayerLogic.mainCharacter);
            Assert.True(GameObject.Find("Easy Mode Hint").activeSelf);
        }

        [Fact]
        public void ThePlayersDeathLeadsToGameOver()
        {
            Play.StartGame();
            PlayerLogic.mainCharacter.NPC.health.hp = 3;
            Play.Do("press LeftStick 1 0");
            // With 3 hp, walking right is expected to kill the player. The loop waits at most 1200
            // frames for GameOver, so a run that never dies ends at the assertion rather than
            // looping on.
            for (int i = 0; i < 1200 && !Play.Scenes().Contains("GameOver"); i++)
                Play.Frames(1);
            Assert.Equal(new[] { "GameOver" }, Play.Scenes());
            Assert.False(global::Game.gameComplete);
            GameOverMarkParticle mark = Play.Find<GameOverMarkParticle>();
            Play.Frames(1);
            Assert.True(mark.gameObject.activeSelf);
            Assert.Equal(1f, mark.spriteRenderer.color.a);
            // Seeking half a unit before diedAt turns the mark's alpha from 1 to 0.5 on the next
            // frame.
            global::Game.chapterSeek = global::Game.diedAt - 0.5f;
            Play.Frames(1);
            Assert.Equal(0.5f, mark.spriteRenderer.color.a, 3);
        }

        [Fact]
        public void TheFinalBossDeathLeadsToTheEndingAndCountsTheFinish()
        {
            Play.StartGame();
            Transform player = PlayerLogic.mainCharacter.transform;
            EntityBase boss = EntityBase.SpawnStatic(Scenes.BossData);
            // The boss stands 1.2 units right of the player with 5 hp, so one attack press and
            // release finishes it within two frames and adds a finish to Settings.ini.
            boss.SetPosition(player.position + Vector3.right * 1.2f);
            boss.GetComponent<NPC>().health.hp = 5;
            Play.Do("press FaceBottom");
            Play.Do("release FaceBottom");
            Play.Frames(2);
            Assert.True(global::Game.gameComplete);
            Assert.Contains("end screen", Play.Scenes());
            Assert.DoesNotContain("[Level1][Game]", Play.Scenes());
            Assert.Contains("Times Finished = 1", File.ReadAllText(Path.Combine(Play.Folder, "Settings.ini")));
        }

        [Fact]
        public void StartOrEscapeInPlayReturnsToFirstLoad()
        {
            Play.StartGame();
            Play.Do("key Escape");
            Play.Frames(1);
            Assert.Equal(new[] { "First Load" }, Play.Scenes());
            // Seventy frames pass the first-load delay again before submitting the title. Pressing
            // Start in play then returns to First Load, just as Escape did.
            Play.Frames(70);
            Play.Do("ui submit");
            Play.Frames(5);
            Play.Do("press Start");
            Play.Frames(1);
            Assert.Equal(new[] { "First Load" }, Play.Scenes());
        }
    }
}
