/*
 * Builds a plain-text snapshot of what a player would see, one labelled line per topic. It reads
 * the loaded scenes and finds UI, audio, joystick, player and enemy objects with FindObjectsOfType
 * and the static current references. Most lines appear only when their objects exist. Reading the
 * started-sounds log also clears it, so each call reports only the sounds started since the
 * previous call.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>What a player would see: scenes, windows and selection, sounds, the player, enemies, HUD, volumes and language.</summary>
    public static class Show
    {
        /// <summary>
        /// Formats with invariant culture and at most two decimals, so 3.14159 gives "3.14" and 2.0
        /// gives "2" in any locale.
        /// </summary>
        static string F(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

        static string P(Vector3 position) => "(" + F(position.x) + ", " + F(position.y) + ", " + F(position.z) + ")";

        public static string Text()
        {
            StringBuilder text = new StringBuilder();
            List<string> scenes = new List<string>();
            // Lists every loaded scene, not just the active one.
            for (int i = 0; i < SceneManager.sceneCount; i++)
                scenes.Add(SceneManager.GetSceneAt(i).name);
            text.AppendLine("scenes: " + string.Join(", ", scenes) + " (active: " + SceneManager.GetActiveScene().name + ")");
            // A window whose fader object is active is tagged "(fader on)".
            text.AppendLine("windows: " + string.Join(", ", Object.FindObjectsOfType<UIWindow>().Select(w => w.name + (w.fader != null && w.fader.activeSelf ? " (fader on)" : ""))));
            // Host.Events() may be null, and the null-conditional then leaves selected null so the
            // selection line is skipped.
            GameObject selected = Host.Events()?.currentSelectedGameObject;
            if (selected != null)
            {
                UIWindowButton button = selected.GetComponent<UIWindowButton>();
                // A window button's own text is shown when it has one; anything else is shown by
                // object name.
                string label = button != null && button.buttonText != null ? button.buttonText.text : selected.name;
                text.AppendLine("selected: " + label + (selected.GetComponent<Slider>() is Slider slider ? " = " + F(slider.value) : ""));
            }
            foreach (UIWindow window in Object.FindObjectsOfType<UIWindow>())
                if (window.descriptionText != null && window.descriptionText.text != "")
                    text.AppendLine("description: " + window.descriptionText.text);
            foreach (UIPage_Info page in Object.FindObjectsOfType<UIPage_Info>())
                text.AppendLine("popup: " + page.titleTextUI.text + " / " + page.contentTextUI.text.Split('\n')[0]);
            foreach (UIWindow_Popup popup in Object.FindObjectsOfType<UIWindow_Popup>())
                text.AppendLine("popup: " + popup.titleText.text);
            // One-shot entries show just the clip; others are prefixed "music".
            List<string> sounds = AudioSource.startedSounds.Select(s => s.oneShot ? s.clip : "music " + s.clip).ToList();
            // Clearing after copying means the next call reports only sounds started after this
            // one.
            AudioSource.startedSounds.Clear();
            text.AppendLine("sounds: " + string.Join(", ", sounds));
            if (AudioManager.current != null)
            {
                AudioSource music = AudioManager.current.musicSourceLoop;
                text.AppendLine("music: " + (music.clip != null ? music.clip.name : "none") + (music.isPlaying ? " playing" : " stopped") + ", volume " + F(music.volume));
                // Volumes are scaled to percent, so 0.8 shows as "80".
                text.AppendLine("volume: SFX " + F(AudioManager.GetVolume(AudioType.SFX, false) * 100) + ", Music " + F(AudioManager.GetVolume(AudioType.Music, false) * 100) + ", Overall " + F(AudioManager.GetVolume(AudioType.Overall, false) * 100));
            }
            text.AppendLine("language: " + LanguageSystem.GetLanguage());
            if (MultiplayerJoin.current != null)
                text.AppendLine("device players: " + string.Join(", ", MultiplayerJoin.current.devices.Where(d => d != null).Select(d => d.playerInput.devices[0].name + " P" + (d.playerIndex + 1)))
                    + (ActivateOnMouseMode.IsMouseUsed() ? ", mouse mode" : ""));
            if (ControllerSelect.current && ControllerSelect.current.isActiveAndEnabled)
                text.AppendLine("slots: " + string.Join(", ", ControllerSelect.current.controllers.Skip(1).Select(c => c.text.text == "" ? "empty" : c.text.text)) + "; count " + MultiplayerJoin.GetPlayerCountString());
            foreach (ControllerDeviceAllText all in Object.FindObjectsOfType<ControllerDeviceAllText>())
                text.AppendLine("devices text: " + all.text.text);
            foreach (GameOverMarkParticle mark in Object.FindObjectsOfType<GameOverMarkParticle>())
                text.AppendLine("game over mark: alpha " + F(mark.spriteRenderer.color.a));
            foreach (NewJoystick stick in Object.FindObjectsOfType<NewJoystick>())
                text.AppendLine("stick: " + stick.Input + " vector " + P(stick.InputVector) + " at " + P(stick.transform.position) + " knob " + P(stick.analogCircle.anchoredPosition));
            PlayerLogic player = PlayerLogic.mainCharacter;
            // The player line, the enemy list and the combo line appear only while the main
            // character exists and is enabled.
            if (player != null && player.isActiveAndEnabled)
            {
                NPC npc = player.NPC;
                text.AppendLine("player: " + P(player.transform.position) + " HP " + npc.health.hp + "/" + npc.health.hpMax + " state " + npc.animator.currentState
                    + " super " + PrototypeSystem.current.superMeter.hp + (player.HasWeapon() ? " holding " + player.holded.name : ""));
                foreach (EnemyLogic enemy in Object.FindObjectsOfType<EnemyLogic>())
                    if (!(enemy is PlayerLogic) && enemy.NPC.health.hp > 0)
                        text.AppendLine("enemy " + enemy.NPC.health.name + ": " + P(enemy.transform.position) + " HP " + enemy.NPC.health.hp + "/" + enemy.NPC.health.hpMax);
                text.AppendLine("combo: " + Game.comboCurrent + " score: " + Game.endScore);
            }
            List<string> hud = new List<string>();
            // Only HUD texts that are not empty are listed, each after its object's name.
            foreach (PrototypeUI ui in Object.FindObjectsOfType<PrototypeUI>())
                if (!string.IsNullOrEmpty(ui.text.text))
                    hud.Add(ui.name + " " + ui.text.text);
            foreach (GeneralPopupText popup in Object.FindObjectsOfType<GeneralPopupText>())
                if (popup.text.text != "")
                    hud.Add("banner " + popup.text.text);
            if (hud.Count > 0)
                text.AppendLine("hud: " + string.Join(" | ", hud));
            // TrimEnd drops the final AppendLine's newline.
            return text.ToString().TrimEnd();
        }
    }
}
