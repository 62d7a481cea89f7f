/*
 * Tests the title menu, popups, pause window and end screens by driving the game with typed
 * commands through Play and checking windows, selection, scenes, sounds and static game flags.
 * Each test starts from the title or from gameplay, then moves through windows with OpenWindow or
 * Submit. Submit waits ten frames so the next press is not swallowed by the new window's press
 * mute. AudioSource.startedSounds is shared state that Sounds drains, so each sound check sees
 * only what played since the last drain.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using UI.CustomSelectable;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace GameTests
{
    /// <summary>Menus, popups and pause (J5–J7) and the menu commands of J3/J4, driven by typed commands from the start.</summary>
    public class MenuTests
    {
        /// <summary>
        /// The five scenes loaded at the title, in load order; tests compare the whole list to show
        /// that returning to the title replaced the gameplay scenes.
        /// </summary>
        static readonly string[] TitleScenes = { "[Systems]", "[Main][Particles]", "[Shared][Camera]", "[Level1][Bg]", "[Title][Menu]" };

        /// <summary>
        /// Searches every loaded object of type T, inactive ones included, so hidden windows and
        /// buttons can be checked; First throws when no name matches, and among duplicates the
        /// first one returned wins.
        /// </summary>
        static T Get<T>(string name) where T : Object => Object.FindObjectsOfTypeAll<T>().First(o => o.name == name);

        /// <summary>
        /// activeInHierarchy is false when the window or any parent is inactive, so a window counts
        /// as open only if it is actually shown.
        /// </summary>
        static bool Open(string window) => Get<UIWindow>(window).gameObject.activeInHierarchy;

        /// <summary>Presses the selected button, then waits past the new window's 0.1 s press mute.</summary>
        static void Submit(int frames = 10)
        {
            Play.Do("ui submit");
            Play.Frames(frames);
        }

        /// <summary>
        /// Joins the started clips with commas and empties the list, so Assert.Contains on the
        /// result matches one clip name anywhere in everything played since the previous call.
        /// </summary>
        static string Sounds()
        {
            string sounds = string.Join(",", AudioSource.startedSounds.Select(s => s.clip));
            AudioSource.startedSounds.Clear();
            return sounds;
        }

        /// <summary>
        /// Selecting first matters because "ui submit" presses whatever is selected.
        /// </summary>
        static void OpenWindow(string button)
        {
            Play.Select(button);
            Submit();
        }

        [Fact]
        public void WindowsOpenGoBackAndFocusWithTranslatedDescriptions()
        {
            // Each run writes to its own folder, named by a 32-digit Guid, so runs never read each
            // other's language files.
            string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "assets", "[Languages]", "English"));
            // Only Options_desc is written, so the later "English." and "Extras." descriptions
            // come from somewhere other than this file.
            File.WriteAllText(Path.Combine(folder, "assets", "[Languages]", "English", "Menu.ini"), "[Title]\nOptions_desc = Sound, language and controls\n");
            Play.Start(folder: folder);
            Play.Select("Options");
            Assert.Equal("Sound, language and controls", Get<UIWindow>("Main Window").descriptionText.text);
            Assert.Contains("UI_Move", Sounds());
            // The ripple animation is captured once so its play count builds up over the test: 1
            // after the first press, still 1 after the muted press, 2 after Back.
            Animation ripple = UIRippleEffect.current.animation;
            Play.Do("ui submit");
            Assert.Equal(1, ripple.timesPlayed);
            Assert.Equal(Get<Transform>("Options").position, UIRippleEffect.current.transform.position);
            Assert.False(Open("Main Window"));
            Assert.True(Open("Options Window"));
            Assert.True(Get<Transform>("Options Backdrop").gameObject.activeSelf);
            Assert.Equal("English", Play.Selected());
            Assert.Equal("English.", Get<UIWindow>("Options Window").descriptionText.text);
            Assert.Contains("UI_ScreenChange", Sounds());
            // Pressed with no frames waited after the window opened, so the press mute is still in
            // effect.
            Play.Do("ui submit");
            Assert.Equal(1, ripple.timesPlayed); // within 0.1 s of the window opening: ignored
            Play.Frames(10);

            OpenWindow("Back");
            Assert.True(Open("Main Window"));
            Assert.False(Open("Options Window"));
            Assert.False(Get<Transform>("Options Backdrop").gameObject.activeSelf);
            Assert.Equal("Options", Play.Selected()); // the button that left the window is selected again
            Assert.Equal(2, ripple.timesPlayed);

            // Back with no previous window only closes the window.
            UIWindow controls = Get<UIWindow>("Controls Window");
            // Controls is opened directly rather than through a button, so it has no previous
            // window to return to; Main Window was already open after Back, and it is still open
            // afterwards.
            controls.Open();
            controls.ReturnToPreviousWindow();
            Assert.False(Open("Controls Window"));
            Assert.True(Open("Main Window"));

            // Drains the sounds played so far, so the next Contains check sees only the hover
            // sound.
            Sounds();
            Play.Do("pointer up 960 600"); // the pointer moves onto Extras: hover selects it
            Assert.Equal("Extras", Play.Selected());
            Assert.Equal("Extras.", Get<UIWindow>("Main Window").descriptionText.text);
            Assert.Contains("UI_Move", Sounds());
        }

        [Fact]
        public void LockedButtonsShowTheirComingSoonPopup()
        {
            Play.Start();
            OpenWindow("Extras");
            Assert.Equal("Early Access", Play.Selected());
            Submit();
            // Pressing Early Access sets the static EarlyAccessMode flag and loads the Alert
            // popup, while Extras Window stays open underneath.
            Assert.True(global::Game.EarlyAccessMode);
            Assert.Contains("[Menu] [Popup] [Alert]", Play.Scenes());
            UIPage_Info info = Play.Find<UIPage_Info>();
            Assert.Equal("EARLY ACCESS", info.titleTextUI.text);
            Assert.Equal("This content will be coming soon.", info.contentTextUI.text);
            Assert.True(Open("Extras Window"));
            // The popup takes the selection to its Back button; closing it hands the selection
            // back to Early Access and clears HasPopup.
            Assert.Equal("Back", Play.Selected());
            Submit();
            Assert.DoesNotContain("[Menu] [Popup] [Alert]", Play.Scenes());
            Assert.False(UIPage_Info.HasPopup);
            Assert.Equal("Early Access", Play.Selected());

            Play.Select("Full Version");
            Submit(); // not a demo build: the button acts, no popup
            Assert.DoesNotContain("[Menu] [Popup] [Alert]", Play.Scenes());
            // The same button is pressed twice: once with booth mode off, when it acts, then with
            // booth mode on, when it shows the full-version popup instead.
            global::Game.GameBoothMode = true;
            Submit();
            Assert.Equal("FULL VERSION ONLY", Play.Find<UIPage_Info>().titleTextUI.text);
            Assert.Equal("Get the full version to unlock this.", Play.Find<UIPage_Info>().contentTextUI.text);
        }

        [Fact]
        public void SelectionScrollsTheStageListAndFocusesThePlayersPopup()
        {
            Play.Start();
            OpenWindow("Extras");
            ScrollRect scroll = Play.Find<ScrollRect>();
            // A non-zero vertical position is set first, so the later checks show that horizontal
            // scrolling never changes y.
            scroll.normalizedPosition = new Vector2(0f, 0.25f);
            Play.Do("ui right");
            Assert.Equal("Stage 2", Play.Selected());
            // The selected flag is true only while the button is the current selection; moving on
            // clears it.
            Assert.True(Get<UIWindowButton>("Stage 2").selected);
            Assert.Equal(new Vector2(0f, 0.25f), scroll.normalizedPosition); // still in view
            Play.Do("ui right");
            Assert.False(Get<UIWindowButton>("Stage 2").selected);
            Assert.Equal(244f / 600f, scroll.normalizedPosition.x, 4); // right edge -410 past the view's -600, plus margin
            Assert.Equal(0.25f, scroll.normalizedPosition.y);
            Play.Do("ui right");
            Play.Do("ui right");
            Assert.Equal("Stage 5", Play.Selected());
            // Stage 5 is the last stage, so the horizontal position stops at 1.
            Assert.Equal(1f, scroll.normalizedPosition.x);
            Play.Do("ui left");
            Play.Do("ui left");
            Assert.Equal(356f / 600f, scroll.normalizedPosition.x, 4); // left edge -590 before the view's -400
            // Stage 5 sticks out past the screen margin: the list slides left until it is inside.
            Play.Do("ui right");
            Play.Do("ui right");
            // 120 frames let the list finish sliding; the expected x works out to 1000 - (1950 -
            // 1785.6) = 835.6, checked to one decimal place.
            Play.Frames(120);
            Assert.Equal(1000f - (1950f - 1920f * 0.93f), scroll.transform.localPosition.x, 1);

            Play.Select("Back");
            Submit();
            OpenWindow("Players"); // a popup button: the main window stays open behind its fader
            Assert.True(Open("Main Window"));
            Assert.True(Get<UIWindow>("Main Window").fader.activeSelf);
            Assert.True(Open("Players Window"));
            Assert.Equal("Join", Play.Selected());
            // The popup's first selection for player 0 must be the Join button that was selected
            // on opening.
            Assert.Same(Get<Transform>("Join").gameObject, MultiplayerJoin.current.GetFirstSelect(0));
            OpenWindow("Back");
            Assert.False(Get<UIWindow>("Main Window").fader.activeSelf);
            Assert.Equal("Players", Play.Selected());
        }

        [Fact]
        public void ExtrasButtonsRunTheirInteracts()
        {
            Play.Start();
            OpenWindow("Extras");
            // The Popup button closes Extras Window and shows a UIWindow_Popup titled "Title" with
            // OK selected.
            OpenWindow("Popup");
            Assert.False(Open("Extras Window"));
            UIWindow_Popup popup = Play.Find<UIWindow_Popup>();
            Assert.Equal("Title", popup.titleText.text);
            Assert.Equal("OK", Play.Selected());
            Sounds();
            Submit(); // OK runs the press the popup stood for: Title Hit
            Assert.False(popup.gameObject.activeSelf);
            Assert.DoesNotContain("[Menu] [Popup]", Play.Scenes());
            Assert.True(Open("Extras Window"));
            Assert.Equal("Title Hit", Play.Selected());
            // Pressing OK plays the interact behind the popup; its whiff sound proves Title Hit
            // ran, not just that the popup closed.
            Assert.Contains("whiff", Sounds());

            OpenWindow("Alert");
            Assert.Equal("ALERT TITLE", Play.Find<UIPage_Info>().titleTextUI.text);
            Assert.Equal("Alert Body", Play.Find<UIPage_Info>().contentTextUI.text);
            Submit();

            OpenWindow("Next Scene");
            Assert.False(Open("Extras Window"));
            // Skip(5) passes over the five scenes already loaded, so Next Window must be the only
            // scene added after them.
            Assert.Equal(new[] { "[Menu] [Next Window]" }, Play.Scenes().Skip(5));
            Assert.True(Open("Next Window"));
            Submit();
            Assert.DoesNotContain("[Menu] [Next Window]", Play.Scenes());
            Assert.True(Open("Extras Window"));
            Assert.Equal("Next Scene", Play.Selected());

            // Debug output goes into a StringWriter so the error logged by the Debug interact can
            // be checked.
            StringWriter log = new StringWriter();
            UnityEngine.Debug.Output = log;
            OpenWindow("Debug");
            Assert.Contains("Error: UIWindowInteract Debug", log.ToString());

            // A single press both closes Extras Window and opens Players Window.
            OpenWindow("Swap Windows");
            Assert.False(Open("Extras Window"));
            Assert.True(Open("Players Window"));
        }

        [Fact]
        public void ToggleLabelFollowsItsWindowAndProgressPopupFollowsItsValue()
        {
            Play.Start();
            OpenWindow("Options");
            Play.Select("Controls");
            // The label follows whether Controls Window is open, not the number of presses: Reset
            // in between leaves it ON, and the second press closes the window and sets it to OFF.
            Text label = Get<UIWindowInteract_ToggleWindows>("Controls").text;
            Assert.Equal("OFF", label.text);
            Submit();
            Assert.True(Open("Controls Window"));
            Assert.Equal("ON", label.text);
            OpenWindow("Reset"); // no interact of the project changes on Reset
            Assert.True(Open("Controls Window"));
            OpenWindow("Controls");
            Assert.False(Open("Controls Window"));
            Assert.Equal("OFF", label.text);

            OpenWindow("Back");
            OpenWindow("Extras");
            OpenWindow("Progress");
            UIPage_PopupSlider progress = Play.Find<UIPage_PopupSlider>();
            Assert.Equal("Progress", progress.titleTextUI.text);
            Assert.StartsWith("Loading (0%)", progress.contentTextUI.text);
            // The static value is set directly, not through the UI; one frame later the slider and
            // the text both follow, 0.5 showing as 50%.
            UIPage_PopupSlider.value = 0.5f;
            Play.Frames(1);
            Assert.Equal(0.5f, progress.slider.value);
            Assert.StartsWith("Loading (50%)", progress.contentTextUI.text);
            Assert.True(UIPage_Info.HasPopup);
            UIPage_PopupSlider.value = 1f;
            // Reaching 1 closes the Progress popup within two frames, clears HasPopup and returns
            // the selection to the Progress button.
            Play.Frames(2);
            Assert.DoesNotContain("[Menu] [Popup] [Progress]", Play.Scenes());
            Assert.False(UIPage_Info.HasPopup);
            Assert.True(Open("Extras Window"));
            Assert.Equal("Progress", Play.Selected());
        }

        [Fact]
        public void QuitAsksForConfirmationThenEndsTheProgram()
        {
            Play.Start();
            OpenWindow("Quit");
            Assert.False(Open("Main Window"));
            Assert.True(UIWindow_Confirm.IsActive);
            Assert.Equal("Yes", Play.Selected());
            // Moves the selection from Yes down to No, so the next press declines.
            Play.Do("ui down");
            Submit(); // No
            Assert.DoesNotContain("[Menu] [Popup] [Confirm]", Play.Scenes());
            Assert.False(UIWindow_Confirm.IsActive);
            Assert.True(Open("Main Window"));
            Assert.Equal("Quit", Play.Selected());
            Assert.False(EngineHost.QuitRequested);

            OpenWindow("Quit");
            Submit(); // Yes
            Assert.True(EngineHost.QuitRequested);
            Assert.DoesNotContain("[Menu] [Popup] [Confirm]", Play.Scenes());
            // Once quit is requested, the wait command returns this message instead of running
            // more frames.
            Assert.Equal("quit by the game", Play.Do("wait"));
        }

        [Fact]
        public void ThePauseButtonPausesAndResumeUndoesIt()
        {
            Play.StartGame();
            Assert.Equal("Pause Button", Play.Selected());
            Submit();
            Assert.Contains("[Pause]", Play.Scenes());
            // Pausing sets all three pause flags, pauses AudioListener and hides both the game
            // canvas and the Interface Canvas.
            Assert.True(global::Game.paused && global::Game.isMainPaused && UIWindowPause.IsPause);
            Assert.True(AudioListener.pause);
            Assert.False(UIWindowMainGame.current.canvas.enabled);
            Assert.False(Get<Canvas>("Interface Canvas").gameObject.activeSelf);
            Assert.Equal("Resume", Play.Selected());
            Submit();
            Assert.False(global::Game.paused || global::Game.isMainPaused || UIWindowPause.IsPause);
            Assert.False(AudioListener.pause);
            Assert.True(UIWindowMainGame.current.canvas.enabled);
            Assert.False(UIWindowPause.current.gameObject.activeSelf);
            // Resume turns the game canvas on at once, but the Interface Canvas only comes back
            // one frame later.
            Play.Frames(1);
            Assert.True(Get<Canvas>("Interface Canvas").gameObject.activeSelf);
        }

        [Fact]
        public void PauseTogglesAreSpacedAndRefusedAfterGameOver()
        {
            Play.StartGame();
            // With the game confirmed over, pressing the Pause Button opens no pause window and
            // the HUD is hidden.
            global::Game.ConfirmGameOver();
            Submit();
            Assert.DoesNotContain("[Pause]", Play.Scenes());
            Assert.False(Get<Transform>("HUD").gameObject.activeSelf); // game over hides the HUD
            // Clearing gameOver by hand lets the next press pause again after the ten-frame wait.
            global::Game.gameOver = false;
            Play.Frames(10);
            Submit();
            UIWindowPause pause = UIWindowPause.current;
            // TogglePause returns whether it acted: the first call resumes, an immediate second
            // one is refused, and after 31 frames it pauses again.
            Assert.True(UIWindowPause.TogglePause()); // resume
            Assert.False(UIWindowPause.TogglePause()); // within half a second
            Play.Frames(31);
            Assert.True(UIWindowPause.TogglePause());
            Assert.True(pause.gameObject.activeSelf && global::Game.paused);

            // Frame advance: a press lets one frame through, held past 30 frames every frame, a release none;
            // camera sync lets one through per camera update.
            for (int held = 0; held < 32; held++)
            {
                // held counts frames of holding; FrameAdvance must be true on the press frame (0)
                // and again at 31, once the hold passes 30 frames.
                Play.Frames(1);
                pause.AdvanceFrameHeld();
                Assert.Equal(held == 0 || held == 31, UIWindowPause.FrameAdvance);
            }
            // Two frames with no AdvanceFrameHeld call count as a release, so no frame goes
            // through.
            Play.Frames(2);
            Assert.False(UIWindowPause.FrameAdvance);
            // With camera sync on, one camera update lets one frame through, and that frame
            // consumes CameraUpdated.
            pause.ToggleSyncCamera();
            UIWindowPause.UpdateCamera();
            Play.Frames(1);
            Assert.True(UIWindowPause.FrameAdvance);
            Assert.False(UIWindowPause.CameraUpdated);

            // Game over while paused makes Resume do nothing, so the game stays paused with the
            // window shown.
            global::Game.ConfirmGameOver();
            Play.Frames(10);
            Submit(); // Resume
            Assert.True(global::Game.paused && pause.gameObject.activeSelf);
        }

        [Fact]
        public void PauseCommandsLeadToTheTitleTheResultScreensAndExit()
        {
            Play.StartGame();
            Submit();
            OpenWindow("Title Menu");
            // Title Menu swaps the gameplay scenes for the title set, clears both pause flags and
            // selects Start.
            Assert.Equal(TitleScenes, Play.Scenes());
            Assert.False(global::Game.paused || global::Game.isMainPaused);
            Assert.Equal("Start", Play.Selected());

            Submit();
            Submit();
            OpenWindow("Lose Screen");
            Assert.Equal(new[] { "[Systems]", "[Main][Particles]", "[Shared][Camera]", "[Level1][Bg]", "[Menu][Lose]" }, Play.Scenes());
            // Tapped at once after the lose screen loads, so the tap delay keeps the lose scene
            // loaded.
            OpenWindow("Ending Trailer"); // before its 3 s tap delay: nothing
            Assert.Contains("[Menu][Lose]", Play.Scenes());
            // 180 frames pass the tap delay; Submit(1) waits only one frame, so the trailer is
            // checked as soon as it loads.
            Play.Frames(180);
            Submit(1);
            Assert.Equal(new[] { "Trailer Ending" }, Play.Scenes());
            Play.Frames(300); // the video ends and presses its button
            Assert.Equal(new[] { "First Load" }, Play.Scenes());

            // Waits 70 frames in First Load before pressing, the same wait the credits test uses
            // before its next button.
            Play.Frames(70);
            Submit();
            Submit();
            OpenWindow("Win Screen");
            Assert.Contains("[Menu][Win]", Play.Scenes());
            OpenWindow("Title Menu");
            Assert.Equal(TitleScenes, Play.Scenes());

            Submit();
            Submit();
            // Exit Game from the pause commands requests a quit directly, with no confirm popup in
            // between.
            OpenWindow("Exit Game");
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void TitleCreditsAndTrailerReturnThroughFirstLoad()
        {
            Play.Start();
            OpenWindow("Credits");
            Assert.Equal(new[] { "Credits" }, Play.Scenes());
            Play.Frames(600); // the credits roll ends
            Assert.Equal(new[] { "First Load" }, Play.Scenes());
            Play.Frames(70);
            OpenWindow("Trailer");
            Assert.Equal(new[] { "Trailer Intro" }, Play.Scenes());
            Submit(1); // Skip
            Assert.Equal(new[] { "First Load" }, Play.Scenes());
        }

        [Fact]
        public void GameOverPulsesOnNavigationAndLeavesByItsCommands()
        {
            Play.StartGame();
            // Loading game over replaces every loaded scene with the single GameOver scene,
            // selecting Title Menu.
            PlayerLogic.mainCharacter.NPC.LoadGameover();
            Play.Frames(10);
            Assert.Equal(new[] { "GameOver" }, Play.Scenes());
            Assert.Equal("Title Menu", Play.Selected());
            Transform text = Play.Find<GameOverFlickerCustomSelectable>().flickerText.transform;
            Play.Do("ui up");
            Assert.Equal("Game Over", Play.Selected());
            // Moving onto Game Over leaves the flicker text at scale 1 at this point.
            Assert.Equal(1f, text.localScale.x, 3);
            Play.Do("ui up"); // nothing above, still a pulse
            // A press with nothing above still restarts the pulse; the expected scale is 1.2 - 0.2
            // * 5 / 60, about 1.1833.
            Assert.Equal(1.2f - 0.2f * 5f / 60f, text.localScale.x, 3);
            Play.Frames(120);
            Play.Do("ui down");
            Assert.Equal("Title Menu", Play.Selected());
            // After 120 frames a move down pulses the text again, so its scale is back above 1.18.
            Assert.True(text.localScale.x > 1.18f);
            OpenWindow("Credits");
            Assert.Equal(new[] { "Credits" }, Play.Scenes());
        }

        [Fact]
        public void EndScreenCommands()
        {
            Play.StartGame();
            // The ending loads on top of the gameplay scenes, replacing only the fifth one with
            // "end screen".
            PlayerLogic.mainCharacter.NPC.LoadEnding();
            Play.Frames(10);
            Assert.Equal(new[] { "[Systems]", "[Main][Particles]", "[Shared][Camera]", "[Level1][Bg]", "end screen" }, Play.Scenes());
            Assert.Equal("Win Screen", Play.Selected());
            // The end screen keeps time running at normal speed.
            Assert.Equal(1f, Time.timeScale);
            Play.Frames(300); // the ending video ends and presses Ending Trailer
            Assert.Equal(new[] { "Trailer Ending" }, Play.Scenes());

            // Waits through the trailer and then the 70 frames in First Load before pressing to
            // start another game.
            Play.Frames(310 + 70);
            Submit();
            PlayerLogic.mainCharacter.NPC.LoadEnding();
            Play.Frames(10);
            // The video is stopped before its tap delay has passed, so 200 more frames go by
            // without it pressing Ending Trailer.
            Play.Find<UnityEngine.Video.VideoPlayer>().Stop(); // stops before the tap delay: no press later
            Play.Frames(200);
            Assert.Contains("end screen", Play.Scenes());
            // Pressing the selected Win Screen button opens the win menu.
            Submit();
            Assert.Contains("[Menu][Win]", Play.Scenes());
            OpenWindow("Title Menu");
            Assert.Equal(TitleScenes, Play.Scenes());
        }
    }
}
