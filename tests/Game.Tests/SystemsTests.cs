/*
 * These tests cover sound and music, volume and accessibility settings, menu language files,
 * controller devices and players, and the on-screen virtual stick. Each test starts a run through
 * Play, and Folder first builds a fresh temporary run folder when settings or language files must
 * already exist. Results are read from scenes and components, from the Settings.ini and Menu.ini
 * files the game writes into Play.Folder, and from the text that Play.Do("show") returns. Sounds
 * drains AudioSource.startedSounds, so each check sees only the clips started since the previous
 * call. CaptureLog sends Debug output to a writer whose text the tests search.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using Xunit;

namespace GameTests
{
    /// <summary>Sound, volume settings, language, controllers and the touch stick (J15–J19).</summary>
    public class SystemsTests
    {
        /// <summary>
        /// Returns the clip names started since the last call and then clears the record. Calling
        /// it and ignoring the result is how tests reset the list before a check.
        /// </summary>
        static string[] Sounds()
        {
            string[] sounds = AudioSource.startedSounds.Select(s => s.clip).ToArray();
            AudioSource.startedSounds.Clear();
            return sounds;
        }

        /// <summary>A new run folder holding the given files (paths relative to it).</summary>
        static string Folder(params string[] pathsAndTexts)
        {
            // Each call makes a unique folder under the temp path, so runs never share settings
            // files. Arguments come as path and text pairs. With no arguments the loop does not
            // run, and the folder path is returned without the folder being created.
            string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            for (int i = 0; i < pathsAndTexts.Length; i += 2)
            {
                string path = Path.Combine(folder, pathsAndTexts[i]);
                // Creates any subfolders that the relative path names, such as a language folder,
                // before the file is written.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, pathsAndTexts[i + 1]);
            }
            return folder;
        }

        /// <summary>
        /// Builds the relative path assets, [Languages], the language, then Menu.ini. The result is
        /// given to Folder to seed a file, or to Read to inspect what the game wrote.
        /// </summary>
        static string MenuIni(string language) => Path.Combine("assets", "[Languages]", language, "Menu.ini");

        /// <summary>
        /// Reads from the current run's folder, so it sees files the game wrote or rewrote during
        /// the test.
        /// </summary>
        static string Read(string relative) => File.ReadAllText(Path.Combine(Play.Folder, relative));

        /// <summary>
        /// Selects and submits a button, then waits 10 frames, which is enough in these tests for
        /// the opened window to take the selection.
        /// </summary>
        static void OpenWindow(string button)
        {
            Play.Select(button);
            Play.Do("ui submit");
            Play.Frames(10);
        }

        /// <summary>
        /// Debug output goes to a new writer from this point on, and later log lines collect there
        /// for Contains checks.
        /// </summary>
        static StringWriter CaptureLog()
        {
            StringWriter log = new StringWriter();
            UnityEngine.Debug.Output = log;
            return log;
        }

        /// <summary>
        /// Returns the text of the first UI Text under the named object, which is where these
        /// windows keep their visible label.
        /// </summary>
        static string Label(string name) => GameObject.Find(name).GetComponentInChildren<UnityEngine.UI.Text>().text;

        /// <summary>
        /// This language name serves both as the folder name under [Languages] and as the value
        /// LanguageSystem reports.
        /// </summary>
        const string Arabic = "عربى";

        // ---- J15 sound and music ----

        [Fact]
        public void J15_PlayStartsTheNamedSoundsAndTheLevelMusicWhichPausesWithTheGame()
        {
            Play.StartGame();
            // Sixty frames give the level time to start its music, ambience and opening sounds
            // before they are read.
            Play.Frames(60);
            AudioManager audio = AudioManager.current;
            Assert.Equal("Stage Theme", audio.musicSourceLoop.clip.name);
            Assert.True(audio.musicSourceLoop.isPlaying);
            string[] started = Sounds();
            Assert.Contains("Stage Start", started);
            Assert.Contains("UI_ScreenChange", started);
            AudioSource ambience = GameObject.Find("Ambience").GetComponent<AudioSource>();
            Assert.True(ambience.enabled);
            // Ambience is at 0.5 with the overall volume full. The delayed-source test below
            // halves the overall volume and reads 0.25, so this value scales with that setting.
            Assert.Equal(0.5f, ambience.volume, 3);

            Play.Do("press FaceBottom");
            Play.Do("release FaceBottom");
            Play.Frames(5);
            // The raw list is checked here because the attack's whiff must be a one-shot, and
            // Sounds would return only names.
            Assert.Contains(AudioSource.startedSounds, s => s.clip == "whiff" && s.oneShot);
            // Walking right for 200 frames and then waiting 120 is expected to bring an enemy in
            // and hit it, starting its spawn and hit sounds.
            Play.Do("press LeftStick 1 0");
            Play.Frames(200);
            Play.Do("release LeftStick");
            Play.Frames(120);
            started = Sounds();
            Assert.Contains("Generic Enemy Spawn", started);
            Assert.Contains("enemy hit 2", started);

            // Submit during play opens the pause scene, which stops the loop music, and the show
            // dump reports it as stopped.
            Play.Do("ui submit");
            Play.Frames(5);
            Assert.Contains("[Pause]", Play.Scenes());
            Assert.False(audio.musicSourceLoop.isPlaying);
            Assert.Contains("music: Stage Theme stopped", Play.Do("show"));
        }

        [Fact]
        public void SoundsByNameAreDroppedWhenUnknownRepeatedTooSoonOrMuted()
        {
            Play.StartGame();
            // The capture starts before the unknown name is played, so the "cant play" message
            // lands in it.
            StringWriter log = CaptureLog();
            Sounds();
            AudioManager.PlayAudio("no such sound");
            Assert.Contains("cant play no such sound", log.ToString());
            AudioManager.PlayAudio("whiff");
            // A second whiff in the same frame is dropped, while one played three frames later is
            // started again.
            AudioManager.PlayAudio("whiff");
            Assert.Equal(new[] { "whiff" }, Sounds());
            Play.Frames(3);
            AudioManager.PlayAudio("whiff");
            Assert.Equal(new[] { "whiff" }, Sounds());

            Play.Frames(3);
            // Hard fall also requests a camera shake of strength 1.
            AudioManager.PlayAudio("hard fall");
            Assert.True(Game.addCameraShake);
            Assert.Equal(1f, Game.addCameraShakeStrength);
            Play.Frames(3);
            // With mute on, land is dropped, so the list still holds only hard fall from before.
            AudioManager.current.mute = true;
            AudioManager.PlayAudio("land");
            Assert.Equal(new[] { "hard fall" }, Sounds());
        }

        [Fact]
        public void LibraryClipsKeepACooldownFadeWhenAskedAndPanAcrossTheStereoSlots()
        {
            Play.Start();
            Play.Frames(60);
            AudioManager audio = AudioManager.current;
            AudioSource[] slots = audio.sfxSourceStereo;
            // There are 21 stereo slots, and slot 0's pan is not checked. The sampled pans are
            // uneven: slot 2 is already at -0.44 and slot 19 at 0.45. GetAudioStereo maps pans -1,
            // 0 and 1 to slots 1, 10 and 20.
            Assert.Equal(21, slots.Length);
            Assert.Equal(new[] { -1f, -0.44f, 0f, 0.25f, 0.45f, 1f }, new[] { 1, 2, 10, 15, 19, 20 }.Select(i => (float)Math.Round(slots[i].panStereo, 2)));
            Assert.Same(slots[1], AudioManager.GetAudioStereo(-1f));
            Assert.Same(slots[10], AudioManager.GetAudioStereo(0f));
            Assert.Same(slots[20], AudioManager.GetAudioStereo(1f));

            AudioLibrary.SoundClip whiff = audio.audioLibrary.GetClip("whiff");
            // With audoFader set, a second play in the same frame is dropped and the clip's fader
            // drops to 0.98. After 6 frames the clip plays again.
            whiff.audoFader = true;
            Sounds();
            AudioManager.PlayAudio(whiff);
            AudioManager.PlayAudio(whiff);
            Assert.Single(AudioSource.startedSounds);
            Assert.Equal(0.98f, whiff.fader, 3);
            Play.Frames(6);
            AudioManager.PlayAudio(whiff);
            Assert.Equal(2, Sounds().Length);
            // With the fader forced to 0.1, the next play, the only one since Sounds cleared the
            // list, comes out at 0.3 times the centre slot's volume.
            whiff.fader = 0.1f;
            Play.Frames(6);
            AudioManager.PlayAudio(whiff);
            Assert.Equal(slots[10].volume * 0.3f, AudioSource.startedSounds.Single().volume, 3);
        }

        [Fact]
        public void MusicStopsSwitchesAndPausesAsTheCodeAsks()
        {
            Play.StartGame();
            Play.Frames(30);
            AudioManager audio = AudioManager.current;
            MusicPlayer player = MusicPlayer.current;
            // stopMusic clears the loop clip and stops it on the next frame. Clearing the flag
            // brings Stage Theme back one frame later.
            player.stopMusic = true;
            Play.Frames(1);
            Assert.Null(audio.musicSourceLoop.clip);
            Assert.False(audio.musicSourceLoop.isPlaying);
            player.stopMusic = false;
            Play.Frames(1);
            Assert.True(audio.musicSourceLoop.isPlaying);
            Assert.Equal("Stage Theme", audio.musicSourceLoop.clip.name);

            audio.PlayMusic(Scenes.Clip("Enemy Down Theme"));
            Assert.Equal("Enemy Down Theme", audio.musicSourceLoop.clip.name);
            Assert.True(audio.musicSourceLoop.isPlaying);
            // With an ending clip given, the first PlayMusicEnd stops the loop and starts Stage
            // Ending. The second call starts nothing more.
            audio.PlayMusic(Scenes.Clip("Stage Theme"), Scenes.Clip("Stage Ending"));
            Assert.Equal("Stage Theme", audio.musicSourceLoop.clip.name);
            Assert.True(audio.musicSourceLoop.isPlaying);
            Sounds();
            audio.PlayMusicEnd();
            audio.PlayMusicEnd();
            Assert.Equal(new[] { "Stage Ending" }, Sounds());
            Assert.False(audio.musicSourceLoop.isPlaying);
            audio.PlayMusic(Scenes.Clip("Enemy Down Theme"));

            // Game.paused pauses the AudioListener and the loop on the next frame, and clearing it
            // resumes the loop.
            Game.paused = true;
            Play.Frames(1);
            Assert.True(AudioListener.pause);
            Assert.False(audio.musicSourceLoop.isPlaying);
            Game.paused = false;
            Play.Frames(1);
            Assert.True(audio.musicSourceLoop.isPlaying);

            audio.StopMusic();
            Play.Frames(1);
            Assert.False(audio.musicSourceLoop.isPlaying);
            // With playNextForce set, PlayStageMusic restarts the stopped loop within one frame.
            audio.playNextForce = true;
            audio.PlayStageMusic(Scenes.Clip("Stage Theme"));
            Play.Frames(1);
            Assert.True(audio.musicSourceLoop.isPlaying);
        }

        [Fact]
        public void DelayedSourceAndOnEnableSoundWaitTheirFramesAndAVolumeFollowsItsSetting()
        {
            Play.Start();
            Play.Do("ui submit");
            // Steps one frame at a time, with no upper limit, until the level's Ambience object
            // exists.
            while (GameObject.Find("Ambience") == null)
                Play.Frames(1);
            AudioSource ambience = GameObject.Find("Ambience").GetComponent<AudioSource>();
            // The delayed source is still disabled one frame after it appears and is enabled seven
            // frames after.
            Play.Frames(1);
            Assert.False(ambience.enabled);
            Play.Frames(6);
            Assert.True(ambience.enabled);

            Play.Frames(60);
            AudioPlayOnEnable jingle = Play.Find<AudioPlayOnEnable>();
            // With muteAudioClip set, re-enabling the object gives nothing on the first frame,
            // then UI_ScreenChange on the second, and no repeat over the next ten frames.
            jingle.muteAudioClip = true;
            jingle.gameObject.SetActive(false);
            jingle.gameObject.SetActive(true);
            Sounds();
            Play.Frames(1);
            Assert.Empty(Sounds());
            Play.Frames(1);
            Assert.Equal(new[] { "UI_ScreenChange" }, Sounds());
            Play.Frames(10);
            Assert.Empty(Sounds());

            // Halving the overall volume takes ambience from 0.5 to 0.25 on the next frame.
            AudioManager.SetAudioVolume(AudioType.Overall, 0.5f);
            Play.Frames(1);
            Assert.Equal(0.25f, ambience.volume, 3);
        }

        // ---- J16 volume and accessibility settings ----

        [Fact]
        public void J16_AVolumeSliderSetsTheSourcesSavesTheValueAndTheNextStartLoadsIt()
        {
            Play.Start();
            string folder = Play.Folder;
            OpenWindow("Options");
            // Two left presses take Music from 100 to 80, at 10 per press. The change reaches the
            // loop at once, is saved to Settings.ini and plays UI_Move.
            Play.Select("Music");
            Sounds();
            Play.Do("ui left");
            Play.Do("ui left");
            AudioManager audio = AudioManager.current;
            Assert.Equal(0.8f, audio.musicSourceLoop.volume, 3);
            Assert.Contains("Music = 80", Read("Settings.ini"));
            Assert.Contains("UI_Move", Sounds());
            Play.Select("Overall");
            // Five left presses take Overall to 50. The loop becomes 0.8 × 0.5 = 0.4, and every
            // SFX source becomes 0.4 (SFX) × 0.5 × 0.6 = 0.12.
            for (int i = 0; i < 5; i++)
                Play.Do("ui left");
            Assert.Equal(0.4f, audio.musicSourceLoop.volume, 3);
            Assert.Equal(0.4f * 0.5f * 0.6f, audio.sfxSource.volume, 3);
            Assert.All(audio.sfxSourceStereo, s => Assert.Equal(0.12f, s.volume, 3));
            Assert.Contains("Overall = 50", Read("Settings.ini"));

            // Restarting on the same folder reloads the saved values, so the volumes and the
            // slider label match before anything is touched.
            Play.Start(folder: folder);
            Assert.Contains("volume: SFX 40, Music 80, Overall 50", Play.Do("show"));
            Assert.Equal(0.4f, AudioManager.current.musicSourceLoop.volume, 3);
            OpenWindow("Options");
            Play.Select("Music");
            Assert.Contains("selected: MUSIC = 80", Play.Do("show"));
        }

        [Fact]
        public void NoManagerMeansFullVolumeAVolumeAtZeroIsKeptAndAccessibilityOptionsAreLoaded()
        {
            // The settings file mixes off, ON and No. Flashes and colour blindness come out false
            // and screen shake true, while camera movement and interface size, which the file
            // leaves out, are true.
            Play.Start(toTitle: false, folder: Folder("Settings.ini", "[Accessibility]\nFlash = off\nScreen Shake = ON\nColor Blindness = No\n"));
            // Before any AudioManager exists, GetVolume reports full volume.
            Assert.Equal(1f, AudioManager.GetVolume(AudioType.Music));
            Play.Frames(70);
            Assert.False(Game.accessibiltyFlashes);
            Assert.True(Game.accessibiltyScreenShake);
            Assert.False(Game.accessibiltyColorBlindness);
            Assert.True(Game.accessibiltyCameraMovement);
            Assert.True(Game.accessibiltyInterfaceSize);

            OpenWindow("Options");
            Play.Select("SFX");
            // Five left presses from SFX 40 reach 0. After the restart the zero is reloaded as
            // zero, both for the setting and for the centre stereo slot.
            for (int i = 0; i < 5; i++)
                Play.Do("ui left");
            Assert.Equal(0f, AudioManager.current.sfxSource.volume);
            Assert.Contains("SFX = 0", Read("Settings.ini"));
            Play.Start(folder: Play.Folder);
            Assert.Equal(0f, AudioManager.GetVolume(AudioType.SFX, false));
            Assert.Equal(0f, AudioManager.current.sfxSourceStereo[10].volume);
        }

        // ---- J17 language ----

        static bool ArabicMode() => (bool)typeof(LanguageSystem).GetField("ArabicMode", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        [Fact]
        public void J17_AMenuIniInTheRunFolderChangesALabelAndMissingKeysAreAddedWithTheirDefaults()
        {
            // The run folder's English Menu.ini overrides only start, and the selected label shows
            // it in upper case as BEGIN. The game rewrites the file with the missing title keys
            // and descriptions filled in with their defaults.
            Play.Start(folder: Folder(MenuIni("English"), "[Title]\nstart = Begin\n"));
            string show = Play.Do("show");
            Assert.Contains("selected: BEGIN", show);
            Assert.Contains("language: English", show);
            string ini = Read(MenuIni("English"));
            Assert.Contains("start = Begin", ini);
            Assert.Contains("options = Options", ini);
            Assert.Contains("Start_desc = Start.", ini);
            // This label has only a TextMesh and is filled when its object is enabled, taking the
            // same translation as the UI labels of its window.
            GameObject meshLabel = new GameObject("Mesh Label");
            meshLabel.SetActive(false);
            TextWithLanguage translated = meshLabel.AddComponent<TextWithLanguage>();
            translated.window = GameObject.Find("Main Window").GetComponent<UIWindow>();
            translated.textMesh = meshLabel.AddComponent<TextMesh>();
            translated.textMesh.text = "Start";
            meshLabel.SetActive(true); // a TextMesh label without a UI Text
            Assert.Equal("BEGIN", translated.textMesh.text);
            // Opening Options adds that window's keys, such as volume, to the same English file,
            // and the heading shows in upper case with its suffix.
            OpenWindow("Options");
            Assert.Equal("VOLUME %", Label("Volume Heading"));
            Assert.Contains("volume = Volume", Read(MenuIni("English")));
        }

        [Fact]
        public void ChangeLanguageSwitchesTheFileReadAndTheArabicTitleTurnsArabicModeOn()
        {
            // The Arabic file gives only the Options back key. Choosing Arabic switches the
            // language and turns ArabicMode on at once.
            Play.Start(folder: Folder(MenuIni(Arabic), "[Options]\nback = رجوع\n"));
            OpenWindow("Options");
            Play.Select("Arabic");
            Play.Do("ui submit");
            Assert.Equal(Arabic, LanguageSystem.GetLanguage());
            Assert.True(ArabicMode());
            Play.Select("Back");
            Play.Do("ui submit");
            // After Options is reopened, Back shows the translated text, and the untranslated sfx
            // and music keys are written into the Arabic file.
            Play.Frames(10);
            OpenWindow("Options");
            Play.Select("Back");
            Assert.Contains("selected: رجوع", Play.Do("show"));
            Assert.Contains("sfx = ", Read(MenuIni(Arabic)));
            Assert.Contains("music = Music", Read(MenuIni(Arabic))); // a reopened label's default is its own text

            Play.Select("English");
            Play.Do("ui submit");
            Assert.Equal("English", LanguageSystem.GetLanguage());
            Assert.False(ArabicMode());
            // A differently written form of the name still sets language to the Arabic constant
            // and turns ArabicMode on.
            LanguageSystem.ChangeLanguage("ﻰﺑﺮﻋ");
            Assert.Equal(Arabic, LanguageSystem.language);
            Assert.True(ArabicMode());
        }

        [Fact]
        public void TheSavedLanguageIsUsedAndOneWithoutAFileFallsBackToEnglish()
        {
            // A saved language that has its own Menu.ini is used from the first frame: its title
            // string, ArabicMode and its logo sprite.
            Play.Start(folder: Folder("Settings.ini", "[Language]\nLanguage = " + Arabic + "\n", MenuIni(Arabic), "[Title]\nstart = ابدأ\n"));
            Assert.Contains("selected: ابدأ", Play.Do("show"));
            Assert.True(ArabicMode());
            Assert.Equal("Logo Arabic", Play.Find<LanguageImageReplace>().image.sprite.name);

            // A saved language with no file keeps Deutsch as the language value, but GetLanguage
            // and the logo fall back to English. No folder is created for Deutsch.
            Play.Start(folder: Folder("Settings.ini", "[Language]\nLanguage = Deutsch\n"));
            Assert.Equal("Deutsch", LanguageSystem.language);
            Assert.Equal("English", LanguageSystem.GetLanguage());
            Assert.False(ArabicMode());
            Assert.Equal("Logo English", Play.Find<LanguageImageReplace>().image.sprite.name);
            Assert.False(Directory.Exists(Path.Combine(Play.Folder, "assets", "[Languages]", "Deutsch")));
            // An unknown key returns its default text unchanged. It is saved to the English file
            // with each newline written as a backslash followed by n, in both key and value.
            Assert.Equal("Two\nLines", LanguageSystem.GetString("Extras", "Two\nLines"));
            Assert.Contains("Two\\nLines = Two\\nLines", Read(MenuIni("English")));
        }

        // ---- J18 controllers and players ----

        [Fact]
        public void J18_EachDeviceButTheMouseGetsAPlayerThatNavigatesTheMenusAndTheTextsFollowTheDevices()
        {
            // At start the keyboard and the first gamepad each get a PlayerInput parented under
            // MultiplayerJoin, and the keyboard's event system is the host's. The mouse gets no
            // player, although the device list names it.
            Play.Start();
            MultiplayerJoin join = MultiplayerJoin.current;
            Assert.Equal(new[] { "Keyboard", "Gamepad" }, join.devices.Select(d => d.playerInput.devices.Single().name));
            Assert.Equal(2, PlayerInput.all.Count);
            Assert.All(join.devices, d => Assert.Same(join.transform, d.transform.parent));
            Assert.IsType<MultiplayerEventSystem>(Host.Events());
            Assert.Same(join.devices[0].eventSystem, Host.Events());
            Assert.Equal("Start", Play.Selected());

            OpenWindow("Players");
            Assert.All(join.devices, d => Assert.Equal("Join", d.eventSystem.currentSelectedGameObject.name));
            Assert.Equal("CONTROLLERS FOUND: Keyboard : Mouse : Gamepad ", Label("Devices"));
            // Plugging in a second gamepad adds a third player on the next frame, with Join
            // selected and the device list updated. All three report P1 because nobody has joined
            // yet.
            Assert.Equal("plugged in Gamepad1", Play.Do("device Gamepad"));
            Play.Frames(1);
            Assert.Equal(3, PlayerInput.all.Count);
            Assert.Equal("Join", join.devices[2].eventSystem.currentSelectedGameObject.name);
            Assert.Equal("CONTROLLERS FOUND: Keyboard : Mouse : Gamepad : Gamepad1 ", Label("Devices"));
            Assert.Contains("device players: Keyboard P1, Gamepad P1, Gamepad1 P1", Play.Do("show"));

            // The mouse hint is hidden after 90 frames. A click enters mouse mode and shows it,
            // and it hides again after 600 more frames.
            GameObject hint = GameObject.Find("Players Window").transform.Find("Mouse Hint").gameObject;
            Play.Frames(90);
            Assert.False(hint.activeSelf);
            Play.Do("pointer down 50 50");
            Play.Do("pointer up 50 50");
            Assert.True(hint.activeSelf);
            Assert.Contains("mouse mode", Play.Do("show"));
            Play.Frames(600);
            Assert.False(hint.activeSelf);
        }

        [Fact]
        public void GameplayActionsReachUniversalInputAndTheReceiverOfThePlayersIndex()
        {
            Play.StartGame();
            StringWriter log = CaptureLog();
            // Stick and shoulder values reach UniversalInput on press and reset on release. Fire
            // and Slow reach the player's receiver, which logs them, while the queue's anyButton
            // stays false.
            Play.Do("press LeftStick 0.5 -1");
            Assert.Equal(new Vector2(0.5f, -1f), UniversalInput.move);
            Play.Do("release LeftStick");
            Assert.Equal(Vector2.zero, UniversalInput.move);
            Play.Do("press L2");
            Assert.True(UniversalInput.shoulderL2);
            Play.Do("release L2");
            Assert.False(UniversalInput.shoulderL2);
            Play.Do("press Fire");
            Play.Do("press Slow");
            Assert.Contains("fire", log.ToString());
            Assert.Contains("slow", log.ToString());
            Assert.False(UniversalInputQueue.anyButton);
        }

        [Fact]
        public void NavigationWaitsAfterAConfirmAndStartOnThePlayersScreenJoinsAndTakesOutADevice()
        {
            // A click after 62 frames of first load leaves mouse mode off and the cursor confined.
            Play.Start(toTitle: false);
            Play.Frames(62);
            Play.Do("pointer down 50 50");
            Play.Do("pointer up 50 50");
            Assert.False(ActivateOnMouseMode.IsMouseUsed());
            Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
            Play.Frames(10);
            Play.Select("Players");
            // Just after a submit, navigation events are off, so the first down press selects
            // nothing and turns them back on.
            Play.Do("ui submit");
            Assert.False(Host.Events().sendNavigationEvents);
            Assert.Equal("nothing selected", Play.Do("ui down"));
            Assert.True(Host.Events().sendNavigationEvents);

            MultiplayerJoin join = MultiplayerJoin.current;
            ControllerDevice keys = join.devices[0], pad = join.devices[1];
            // Start on the Players screen joins the keyboard as player 2 and moves it under slot
            // 1's transform. The count stays ONE-PLAYER.
            Play.Do("press Start");
            Assert.True(UniversalInput.start);
            Play.Do("release Start"); // the release keeps the join
            Play.Frames(10);
            Assert.Equal(2, join.devices.Count);
            Assert.Equal(2, PlayerInput.all.Count);
            Assert.Contains("device players: Keyboard P2, Gamepad P1", Play.Do("show"));
            Assert.Contains("slots: Keyboard, empty; count ONE-PLAYER", Play.Do("show"));
            Assert.Same(ControllerSelect.current.controllers[1].slot.transform, keys.transform.parent);
            Assert.Equal("Join", Play.Selected()); // player 2's first selection
            // Start on the first gamepad fills the second slot. A third pad pressing Start after
            // both slots are taken keeps index 0.
            Play.Do("press Start Gamepad");
            Assert.Equal("Join", pad.eventSystem.currentSelectedGameObject.name); // player 3's first selection
            Play.Do("device Gamepad");
            Play.Frames(1);
            Play.Do("press Start Gamepad1"); // every slot is taken
            Assert.Equal(0, join.devices[2].playerIndex);
            Assert.Contains("slots: Keyboard, Gamepad; count", Play.Do("show"));

            // Start on the keyboard again takes it out: its slot empties, it returns under
            // MultiplayerJoin and its index goes back to 0.
            Play.Do("press Start");
            Assert.Contains("slots: empty, Gamepad; count", Play.Do("show"));
            Assert.Same(join.transform, keys.transform.parent);
            Assert.Equal(0, keys.playerIndex);
            // Two Players sets both the shown count and Game.IngamePlayers to 2.
            OpenWindow("Two Players");
            Assert.Contains("count TWO-PLAYERS", Play.Do("show"));
            Assert.Equal(2, global::Game.IngamePlayers);
            OpenWindow("Back");
            Play.Do("press Start"); // the add-player screen is closed
            Play.Do("release Start");
            Assert.Equal(0, keys.playerIndex);
            Assert.False(ControllerSelect.current.controllers[1].isUsed);
            Assert.Equal("Gamepad selected: Credits", Play.Do("ui down Gamepad")); // the joined Gamepad still navigates after Back

            // Starting the game with the Gamepad as P3 lets its stick move the character past x =
            // 1 within 30 frames, and its Fire raises no exception.
            OpenWindow("Start");
            Assert.Contains("device players: Keyboard P1, Gamepad P3", Play.Do("show"));
            Play.Do("press LeftStick 1 0 Gamepad");
            Play.Frames(30);
            Assert.True(PlayerLogic.mainCharacter.transform.position.x > 1f);
            Play.Do("press Fire Gamepad"); // player 3's ControllerReceiver
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void PlayerCountAndDeviceNamesAreTranslatedAndCut()
        {
            // The run folder translates TWO-PLAYERS and the Mouse device name.
            Play.Start(folder: Folder(MenuIni("English"), "[Ingame]\nTWO-PLAYERS = Two players\n[Controller]\nMouse = Pointer\n"));
            MultiplayerJoin join = MultiplayerJoin.current;
            Assert.Equal("ONE-PLAYER", MultiplayerJoin.GetPlayerCountString());
            join.UpdatePlayerCount(2);
            Assert.Equal("Two players", MultiplayerJoin.GetPlayerCountString());
            Assert.Equal(2, Game.IngamePlayers);
            // Setting PlayerCount to 3 directly leaves the shown string at the last updated value
            // while the raw string follows 3. UpdatePlayerCount(5) falls back to ONE-PLAYER.
            MultiplayerJoin.PlayerCount = 3;
            Assert.Equal("Two players", MultiplayerJoin.GetPlayerCountString());
            Assert.Equal("THREE-PLAYERS", MultiplayerJoin.GetPlayerCountStringRaw());
            join.UpdatePlayerCount(5);
            Assert.Equal("ONE-PLAYER", MultiplayerJoin.GetPlayerCountString());

            // Player 0 has the gamepad and player 1 has none. The mouse is named together with the
            // keyboard on two lines. A long device name is cut to 10 characters in per-player
            // names and to 16 in the full device list.
            Assert.Equal("Gamepad", join.GetDeviceNamesOfPlayer(0));
            Assert.Equal("No Controller", join.GetDeviceNamesOfPlayer(1));
            Assert.Equal("Keyboard\nPointer", MultiplayerJoin.GetDeviceName(InputSystem.devices.First(d => d.name == "Mouse")));
            Play.Do("device XboxWirelessController");
            Play.Frames(1);
            Assert.Equal("XboxWirele", MultiplayerJoin.GetDeviceName(InputSystem.devices.Last()));
            Assert.EndsWith(": XboxWirelessCont ", ControllerSelect.GetAllDeviceText());
            Assert.Equal("Gamepad XboxWirele", join.GetDeviceNamesOfPlayer(0));
        }

        // ---- J19 virtual stick ----

        [Fact]
        public void J19_PointerDownDragAndUpOnTheStickGiveItsVectorAndTheTouchAreaMovesIt()
        {
            // A press at (100, 140) holds the stick with vector (0, 1) and shows its frame.
            Play.StartGame();
            ControllerVirtualStick stick = Play.Find<ControllerVirtualStick>();
            Play.Do("pointer down 100 140");
            Assert.True(stick.IsHeld());
            Assert.Equal(new Vector2(0f, 1f), stick.InputVector);
            Assert.True(stick.analogFrame.gameObject.activeSelf);
            // The frame centre is at (100, 90), so dragging to (200, 140) gives the offset (100,
            // 50), which normalises to (0.894, 0.447).
            Play.Do("pointer drag 200 140");
            Assert.Equal(0.894f, stick.Horizontal, 3);
            Assert.Equal(0.447f, stick.Vertical, 3);
            Assert.Contains("stick: Held vector (0.89, 0.45, 0)", Play.Do("show"));
            Play.Do("pointer up 200 140");
            Assert.True(stick.IsIdle());
            Assert.Equal(Vector2.zero, stick.InputVector);
            Assert.Equal(Vector2.zero, stick.analogCircle.anchoredPosition);
            Assert.False(stick.analogFrame.gameObject.activeSelf);

            // A press elsewhere moves the stick to the press point. After a drag, the release
            // leaves it at the last pointer position.
            Play.Do("pointer down 400 300");
            Assert.Equal(new Vector3(400f, 300f, 0f), stick.transform.position);
            Play.Do("pointer drag 500 250");
            Play.Do("pointer up 500 250");
            Assert.Equal(new Vector3(500f, 250f, 0f), stick.transform.position);
            Assert.True(stick.IsIdle());

            // A stick without the optional tap mark still hides its frame and lets go when enabled again.
            Play.Do("pointer down 500 250");
            stick.tapTransform = null;
            stick.enabled = false;
            stick.enabled = true;
            Assert.False(stick.analogFrame.gameObject.activeSelf);
            Assert.True(stick.IsIdle());
        }

        [Fact]
        public void AStickPressIsATapTillTheFrameEndsADragPastTheRadiusPullsTheFrameAndAReleaseCentresTheKnob()
        {
            Play.StartGame();
            ControllerVirtualStick stick = Play.Find<ControllerVirtualStick>();
            RectTransform frame = stick.analogFrame;
            EventSystem events = Host.Events();
            StringWriter log = CaptureLog();
            // On press the frame is placed 50 below the pointer, at (100, 90), so the offset (0,
            // 50) is a full upward vector. The state stays Tap until the next frame.
            events.Pointer("down", new Vector2(100f, 140f));
            Assert.True(stick.IsTap());
            Assert.Contains("Tap (0.00, 1.00)", log.ToString());
            Assert.Equal(new Vector3(100f, 90f, 0f), frame.position);
            Play.Frames(1);
            Assert.True(stick.IsHeld());

            // The offset (20, 40) is within the radius of 50, giving (0.4, 0.8), and the frame
            // does not move.
            events.Pointer("drag", new Vector2(120f, 130f));
            Assert.Equal(new Vector3(100f, 90f, 0f), frame.position);
            Assert.Equal(new Vector2(0.4f, 0.8f), stick.InputVector);
            // The pointer is 150 above the frame centre, so the frame is pulled up by 100 to (100,
            // 190). That leaves the knob at the radius, (0, 50), and the vector at (0, 1).
            events.Pointer("drag", new Vector2(100f, 240f));
            Assert.Equal(new Vector3(100f, 190f, 0f), frame.position);
            Assert.Equal(new Vector2(0f, 50f), stick.analogCircle.anchoredPosition);
            Assert.Equal(new Vector2(0f, 1f), stick.InputVector);
            // Release gives the Released state with the frame hidden, and the stick turns Idle on
            // the next frame.
            events.Pointer("drag", new Vector2(130f, 190f));
            events.Pointer("up", new Vector2(130f, 190f));
            Assert.True(stick.IsReleased());
            Assert.False(frame.gameObject.activeSelf);
            Play.Frames(1);
            Assert.True(stick.IsIdle());

            // The next press lands 30 right of the frame placed at (70, 140), so (30, 0) over 50
            // gives (0.6, 0).
            events.Pointer("down", new Vector2(100f, 140f));
            Assert.Equal(new Vector3(70f, 140f, 0f), frame.position);
            Assert.Equal(new Vector2(0.6f, 0f), stick.InputVector);
            events.Pointer("up", new Vector2(100f, 140f));
            // A middle-button press leaves the stick in the Released state.
            stick.OnPointerDown(new PointerEventData(events) { button = PointerEventData.InputButton.Middle, position = new Vector2(100f, 140f) });
            Assert.True(stick.IsReleased());

            DragImage area = Play.Find<DragImage>();
            // With tapOnly set on the touch area, a drag no longer moves the stick, which stays at
            // the press point.
            area.tapOnly = true;
            Play.Do("pointer down 400 300");
            Play.Do("pointer drag 500 300");
            Play.Do("pointer up 500 300");
            Assert.Equal(new Vector3(400f, 300f, 0f), stick.transform.position);
        }
    }
}
