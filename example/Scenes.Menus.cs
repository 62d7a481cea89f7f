/*
 * Builds the menu scenes out of code. These are the title scene, with its main, options, extras,
 * players and controls windows, and the pause, result, game over, ending, credits, trailer and
 * popup scenes. Window makes an 800 by 900 rect holding a UIWindow, a CanvasGroup, a description
 * label and an inactive fader. MenuButton adds an Image, a Button, a translated label and a
 * UIWindowButton whose click calls PressButton. CommandButton and Interact add a component on top
 * of MenuButton and store it as gameModeButton. Popup scenes hide a window on its own canvas and
 * lock selection with Modal.
 */
using System;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using static UIInteractTemplate;

namespace Example
{
    /// <summary>The title menu, pause, result, game over, ending, credits, trailer and popup scenes.</summary>
    public static partial class Scenes
    {
        static UIWindow Window(string name, Transform canvas, string section, bool active = true, Action<UIWindow> init = null) => Window<UIWindow>(name, canvas, section, active, init);

        static T Window<T>(string name, Transform canvas, string section, bool active = true, Action<T> init = null) where T : UIWindow
        {
            RectTransform rect = Rect(name, canvas, 0f, 0f, 800f, 900f, active);
            // The window's standard parts are filled in first and the caller's init runs last.
            // Init can therefore read them or set more fields, such as noFirstButton, which only
            // counts if set before any MenuButton call on that window.
            return Add<T>(rect.gameObject, w =>
            {
                w.section = section;
                w.canvasGroup = rect.gameObject.AddComponent<CanvasGroup>();
                w.descriptionText = Label("Description", rect, 0f, -420f);
                w.fader = Rect("Fader", rect, 0f, 0f, active: false).gameObject;
                init?.Invoke(w);
            });
        }

        /// <summary>A menu button: its Button's click presses the UIWindowButton, and its label is translated.</summary>
        static UIWindowButton MenuButton(UIWindow window, string label, float y, Action<UIWindowButton> init = null, float x = 0f)
        {
            // The button object is named after its label. The label also serves as the language
            // key and the description, so Start gets the description Start. with a period.
            RectTransform rect = Rect(label, window.transform, x, y);
            Add<Image>(rect.gameObject);
            Button button = Add<Button>(rect.gameObject);
            Text text = Label("Label", rect, 0f, 0f, label);
            Add<TextWithLanguage>(text.gameObject, t => { t.window = window; t.text = text; });
            UIWindowButton windowButton = Add<UIWindowButton>(rect.gameObject, b =>
            {
                b.window = window;
                b.button = button;
                b.buttonText = text;
                b.languageKey = label;
                b.description = label + ".";
                // Each button gets its own ButtonClickedEvent, so listeners added later, such as
                // the English or Progress actions, belong to that button alone.
                b.gameModeInvoke = new Button.ButtonClickedEvent();
                // The caller's init runs inside the UIWindowButton setup, before the click
                // listener is attached and before the firstButton check.
                init?.Invoke(b);
            });
            button.onClick.AddListener(windowButton.PressButton);
            // The first MenuButton in a window becomes its firstButton unless noFirstButton is
            // set. That gives Start for main, English for options, Early Access for extras, Join
            // for players and Resume for pause.
            if (window.firstButton == null && !window.noFirstButton)
                window.firstButton = button;
            return windowButton;
        }

        /// <summary>
        /// The UIInteractTemplate holds the command, a game type that defaults to EasyMode, and an
        /// optional video.
        /// </summary>
        static UIWindowButton CommandButton(UIWindow window, string label, float y, CommonInteract command, GameType gameType = GameType.EasyMode, VideoPlayer video = null)
        {
            return MenuButton(window, label, y, b => b.gameModeButton = Add<UIInteractTemplate>(b.gameObject, t =>
            {
                t.button = b;
                t.commonInteract = command;
                t.gameType = gameType;
                t.videoPlayer = video;
            }));
        }

        /// <summary>
        /// Init receives both the interact and its button, so it can link one to the other.
        /// </summary>
        static UIWindowButton Interact<T>(UIWindow window, string label, float y, Action<T, UIWindowButton> init = null) where T : UIWindowInteract
        {
            return MenuButton(window, label, y, b => b.gameModeButton = Add<T>(b.gameObject, i => init?.Invoke(i, b)));
        }

        /// <summary>
        /// Back buttons carry the Back label and key and set buttonReturnToPreviousWindow instead
        /// of a gameModeButton.
        /// </summary>
        static UIWindowButton Back(UIWindow window, float y) => MenuButton(window, "Back", y, b => b.buttonReturnToPreviousWindow = true);

        static void TitleScene()
        {
            RectTransform canvas = ScreenCanvas("Title Canvas");
            Add<MainScene>(canvas.gameObject);
            RectTransform panel = Rect("Title Panel", canvas, 0f, 0f, 1920f, 1080f);
            CinemachineVirtualCamera vcam = VirtualCamera("Title VCam", null, 15, new Vector3(0f, 3f, -12f));
            Add<UICameraCinemachine>(vcam.gameObject, u => u.orbitScale = new Vector3(5f, 10f, 0f));
            SimpleCameraShakeInCinemachine shake = Add<SimpleCameraShakeInCinemachine>(vcam.gameObject, s => s.VirtualCamera = vcam);
            GameObject hero = Go("Title Hero", null, new Vector3(0f, 0f, 0f));
            // The title system gets the hero, two spark points on the hero at heights 2 and 0.5,
            // the camera shake, and the panel that holds the windows.
            Add<TitleScreenSystem>(Go("Title Screen System"), t =>
            {
                t.mainCharacter = hero.transform;
                t.hitSparkUp = Go("Spark Up", hero.transform, new Vector3(0.5f, 2f, 0f)).transform;
                t.hitSparkDown = Go("Spark Down", hero.transform, new Vector3(0.5f, 0.5f, 0f)).transform;
                t.simpleCameraShakeInCinemachine = shake;
                t.uiPanel = panel;
            });
            GameObject ripple = Rect("Ripple", canvas, 0f, 0f).gameObject;
            Add<UIRippleEffect>(ripple, r => r.animation = ripple.AddComponent<Animation>());
            Add<LanguageImageReplace>(Rect("Logo", panel, 0f, 420f, 600f, 150f).gameObject, l =>
            {
                l.image = l.gameObject.AddComponent<Image>();
                l.defaultSprite = new Sprite { name = "Logo English" };
                // The Arabic sprite is listed under the same language string that the Arabic
                // button passes to ChangeLanguage.
                l.languageImages = new[] { new LanguageImageReplace.LanguageImage { language = "عربى", sprite = new Sprite { name = "Logo Arabic" } } };
            });

            // Only the main window is created active. Options, extras, players and controls pass
            // false and start hidden.
            UIWindow main = Window("Main Window", panel, "Title");
            GameObject optionsBackdrop = Rect("Options Backdrop", panel, 0f, 0f, 1920f, 1080f, false).gameObject;
            UIWindow options = Window("Options Window", panel, "Options", false, w => { w.previousWindow = main; w.enableDisableWhenOpenClosed = optionsBackdrop; });
            UIWindow extras = Window("Extras Window", panel, "Extras", false, w => w.previousWindow = main);
            // Players goes back to main and sits 600 to the right of centre.
            UIWindow players = Window("Players Window", panel, "Players", false, w => { w.previousWindow = main; w.transform.localPosition = new Vector3(600f, 0f, 0f); });
            // Controls has no previous window and sets noFirstButton. It holds a text label and no
            // button of its own, and the options Controls toggle opens it.
            UIWindow controls = Window("Controls Window", panel, "Controls", false, w => w.noFirstButton = true);
            Label("Controls Text", controls.transform, 0f, 0f, "Stick: move  FaceBottom: punch  FaceLeft: jump  L1: grab  R2: roll");

            // Main's buttons are 70 apart, from y 200 down to -220. Start uses GameType.NORMAL,
            // while Credits and Trailer keep the EasyMode default.
            CommandButton(main, "Start", 200f, CommonInteract.StartGame, GameType.NORMAL);
            MenuButton(main, "Options", 130f, b => b.buttonNextWindow = options);
            MenuButton(main, "Extras", 60f, b => b.buttonNextWindow = extras);
            MenuButton(main, "Players", -10f, b => { b.buttonNextWindow = players; b.isPopup = true; });
            CommandButton(main, "Credits", -80f, CommonInteract.Credits);
            CommandButton(main, "Trailer", -150f, CommonInteract.MenuTrailer);
            // Quit holds the name of its confirmation scene as a string.
            Interact<UIWindowInteract_Quit>(main, "Quit", -220f, (q, b) => b.confirmWindow_LoadScene = "[Menu] [Popup] [Confirm]");

            UIWindowButton english = MenuButton(options, "English", 250f);
            english.gameModeInvoke.AddListener(() => LanguageSystem.ChangeLanguage("English"));
            UIWindowButton arabic = MenuButton(options, "Arabic", 180f);
            arabic.gameModeInvoke.AddListener(() => LanguageSystem.ChangeLanguage("عربى"));
            // A volume row starts as a MenuButton. Its Button is then destroyed at once and a
            // Slider ranging 0 to 100 becomes b.button. The click listener that MenuButton
            // attached is destroyed along with the Button.
            void VolumeSlider(string label, float y, AudioType type)
            {
                UIWindowButton b = MenuButton(options, label, y);
                UnityEngine.Object.DestroyImmediate(b.GetComponent<Button>());
                Slider slider = Add<Slider>(b.gameObject, s => s.maxValue = 100f);
                b.button = slider;
                Add<AudioSettingSlider>(b.gameObject, a => { a.slider = slider; a.audioSetting = type; });
            }
            Text volumeHeading = Label("Volume Heading", options.transform, 0f, 320f, "Volume");
            // The heading's text gets a trailing percent sign through postText.
            Add<TextWithLanguagePrefix>(volumeHeading.gameObject, t => { t.window = options; t.text = volumeHeading; t.postText = " %"; });
            VolumeSlider("SFX", 110f, AudioType.SFX);
            VolumeSlider("Music", 40f, AudioType.Music);
            VolumeSlider("Overall", -30f, AudioType.Overall);
            // Set by the Controls interact's init below. Reset is built after it, so Reset's init
            // already sees the toggle.
            UIWindowInteract_ToggleWindows toggle = null;
            Interact<UIWindowInteract_ToggleWindows>(options, "Controls", -100f, (t, b) =>
            {
                toggle = t;
                t.openWindows = new[] { controls };
                t.closeWindows = new UIWindow[0];
                // The toggle's value label is a child of the button, 200 to its right.
                t.text = Label("Value", b.transform, 200f, 0f);
            });
            Interact<UIWindowInteract_Resets>(options, "Reset", -170f, (r, b) => { r.windowButton = b; r.windowInteracts = new UIWindowInteract[] { toggle }; });
            Back(options, -240f);

            MenuButton(extras, "Early Access", 280f, b => b.disableOnEarlyAccess = true);
            MenuButton(extras, "Full Version", 210f, b => b.disableOnDemo = true);
            // Set by the Popup interact's init. Its button is assigned at the end of this block,
            // once Title Hit exists.
            UIWindowInteract_Popup popup = null;
            Interact<UIWindowInteract_Popup>(extras, "Popup", 140f, (p, b) => popup = p);
            Interact<UIWindowInteract_PopupAlert>(extras, "Alert", 70f, (a, b) => { a.button = b; a.section = "Extras"; a.keyTitle = "Alert Title"; a.keyBody = "Alert Body"; });
            UIWindowButton progress = MenuButton(extras, "Progress", 0f);
            // Progress opens the extras window's popup slider with the keys Progress and Loading.
            progress.gameModeInvoke.AddListener(() => extras.ShowPopupSlider(progress, "Progress", "Loading"));
            Interact<UIWindowInteract_NextWindowAsScene>(extras, "Next Scene", -70f, (n, b) => { n.window = extras; n.openScene = "[Menu] [Next Window]"; });
            Interact<UIWindowInteract_Debug>(extras, "Debug", -140f, (d, b) => d.debugBreak = false);
            // Swap Windows closes extras and players, then opens players.
            Interact<UIWindowInteract_CloseOpenWindows>(extras, "Swap Windows", -210f, (c, b) => { c.closeWindows = new[] { extras, players }; c.openWindows = new[] { players }; });
            TitleScreenSystem hits = null;
            UIWindowButton hitButton = MenuButton(extras, "Title Hit", -280f);
            // The TitleScreenSystem is looked up on the first click and kept in hits. Each click
            // runs HitUp, HitDown and Shake in that order.
            hitButton.gameModeInvoke.AddListener(() => { hits ??= UnityEngine.Object.FindObjectOfType<TitleScreenSystem>(); hits.HitUp(); hits.HitDown(); hits.Shake(); });
            popup.button = hitButton; // the popup's OK presses Title Hit
            // The stage list is added to extras before its Back button.
            StageList(extras);
            Back(extras, -350f);

            GameObject join = MenuButton(players, "Join", 200f).gameObject;
            // Three UIAutoFocusOnEnable share the Join object, one per player index, starting with
            // the default index.
            Add<UIAutoFocusOnEnable>(join);
            Add<UIAutoFocusOnEnable>(join, a => a.playerIndex = 1); // players 2 and 3's first selection once a device joins
            Add<UIAutoFocusOnEnable>(join, a => a.playerIndex = 2);
            Text deviceText = Label("Devices", players.transform, 0f, 100f);
            Add<ControllerDeviceAllText>(deviceText.gameObject, t => t.text = deviceText);
            GameObject slots = Go("Controller Select", players.transform);
            Add<ControllerSelect>(slots, c =>
            {
                // Needs MultiplayerJoin.current to have children named Slot 0, Slot 1 and Slot 2.
                // If one is missing, Find returns null and the GetComponent call throws.
                c.controllers = new ControllerSelect.Controller[3];
                for (int i = 0; i < c.controllers.Length; i++)
                {
                    ControllerPlayerSlot slot = MultiplayerJoin.current.transform.Find("Slot " + i).GetComponent<ControllerPlayerSlot>();
                    // Slot labels step down by 60 from y 40: 40, -20 and -80.
                    c.controllers[i] = new ControllerSelect.Controller { slot = slot, text = Label("Slot Text " + i, slots.transform, 0f, 40f - i * 60f) };
                }
            });
            GameObject mouseHint = Rect("Mouse Hint", players.transform, 0f, -150f, active: false).gameObject;
            // The mouse hint starts inactive and is handed to ActivateOnMouseMode.
            Add<ActivateOnMouseMode>(Go("Mouse Mode", players.transform), a => a.activateObjectOnMouse = new[] { mouseHint });
            // These two buttons set MultiplayerJoin.current's player count through their
            // gameModeInvoke.
            MenuButton(players, "One Player", -130f).gameModeInvoke.AddListener(() => MultiplayerJoin.current.UpdatePlayerCount(1));
            MenuButton(players, "Two Players", -190f).gameModeInvoke.AddListener(() => MultiplayerJoin.current.UpdatePlayerCount(2));
            Back(players, -250f);
        }

        /// <summary>A sideways list of stages that scrolls to keep the selected one in view.</summary>
        static void StageList(UIWindow window)
        {
            // The list sits 1000 to the right. Its viewport is 400 wide over 1000 of content, so
            // two 200-spaced stages fit at a time.
            RectTransform list = Rect("Stage List", window.transform, 1000f, 0f, 400f, 80f);
            RectTransform content = Rect("Content", list, 0f, 0f, 1000f, 80f);
            Add<ScrollRect>(list.gameObject, s => { s.viewport = list; s.content = content; });
            Add<EventSensitiveScrollRect>(list.gameObject, e => e.isHorizontal = true);
            // Items are placed at x = -900 + i * 200, i.e. -900, -700, -500, -300 and -100. Each
            // is 180 wide, leaving a gap of 20 between them.
            for (int i = 0; i < 5; i++)
            {
                RectTransform item = Rect("Stage " + (i + 1), content, -900f + i * 200f, 0f, 180f, 80f);
                Add<Image>(item.gameObject);
                ToggleMenu toggle = Add<ToggleMenu>(item.gameObject);
                // Stage buttons use a ToggleMenu as their selectable and skip MenuButton. They
                // never become firstButton, and no click listener is wired here.
                UIWindowButton button = Add<UIWindowButton>(item.gameObject, b => { b.window = window; b.button = toggle; b.languageKey = item.name; b.buttonText = Label("Label", item, 0f, 0f, item.name); });
                toggle.windowButton = button;
                // Each item has its own auto scroller watching the shared viewport.
                Add<UIWindowButton_ViewportAutoScroller>(item.gameObject, a => { a.viewport = list; a.button = button; });
            }
        }

        static void PauseScene()
        {
            RectTransform canvas = ScreenCanvas("Pause Canvas");
            UIWindow window = Window("Pause Window", canvas, "Pause");
            // The pause controller sits on the canvas as the main pause. It pauses music and has
            // no camera windows.
            Add<UIWindowPause>(canvas.gameObject, p => { p.isThisTheMainPause = true; p.pauseMusic = true; p.canvas = canvas.GetComponent<UnityEngine.Canvas>(); p.cameraWindows = new UIWindow[0]; });
            CommandButton(window, "Resume", 150f, CommonInteract.Resume);
            CommandButton(window, "Title Menu", 80f, CommonInteract.TitleMenu);
            CommandButton(window, "Lose Screen", 10f, CommonInteract.LoseScreen);
            CommandButton(window, "Win Screen", -60f, CommonInteract.WinScreen);
            CommandButton(window, "Exit Game", -130f, CommonInteract.ExitGame);
        }

        /// <summary>
        /// The name is used for the canvas, the window and the window's section; title is the
        /// heading text.
        /// </summary>
        static void ResultScene(string name, string title)
        {
            RectTransform canvas = ScreenCanvas(name + " Canvas");
            UIWindow window = Window(name + " Window", canvas, name);
            Label("Result", window.transform, 0f, 300f, title);
            CommandButton(window, "Title Menu", 100f, CommonInteract.TitleMenu);
            CommandButton(window, "Ending Trailer", 30f, CommonInteract.EndTrailer);
        }

        static void GameOverScene()
        {
            RectTransform canvas = ScreenCanvas("Game Over Canvas");
            UIWindow window = Window("Game Over Window", canvas, "Game Over");
            RectTransform flicker = Rect("Game Over", window.transform, 0f, 300f);
            Add<UI.CustomSelectable.GameOverFlickerCustomSelectable>(flicker.gameObject, f => f.flickerText = Label("Game Over Text", flicker, 0f, 0f, "GAME OVER"));
            CommandButton(window, "Title Menu", 150f, CommonInteract.TitleMenuForce);
            CommandButton(window, "Credits", 80f, CommonInteract.Credits);
            GameObject mark = Go("Game Over Mark");
            // The mark carries the Entity and SpriteRenderer that its GameOverMarkParticle points
            // to.
            Add<GameOverMarkParticle>(mark, m => { m.entityBase = mark.AddComponent<Entity>(); m.spriteRenderer = mark.AddComponent<SpriteRenderer>(); });
        }

        /// <summary>
        /// Creates a VideoPlayer on a new object, with its length set to the given seconds.
        /// </summary>
        static VideoPlayer Video(string name, double seconds) => Add<VideoPlayer>(Go(name), v => v.length = seconds);

        static void EndScreenScene()
        {
            RectTransform canvas = ScreenCanvas("End Screen Canvas");
            // The end screen's MainScene has endscreen set.
            Add<MainScene>(canvas.gameObject, m => m.endscreen = true);
            UIWindow window = Window("End Window", canvas, "End");
            Label("The End", window.transform, 0f, 300f, "THE END");
            CommandButton(window, "Win Screen", 150f, CommonInteract.WinScreen);
            CommandButton(window, "Title Menu", 80f, CommonInteract.TitleMenu);
            // Ending Trailer carries a 5 second video.
            CommandButton(window, "Ending Trailer", 10f, CommonInteract.EndTrailer, video: Video("Ending Video", 5));
        }

        static void CreditsScene()
        {
            RectTransform canvas = ScreenCanvas("Credits Canvas");
            UIWindow window = Window("Credits Window", canvas, "Credits");
            Label("Credits Text", window.transform, 0f, 300f, "THANK YOU FOR PLAYING");
            // The credits' only button goes to the title and carries a 10 second credits roll.
            CommandButton(window, "Title Menu", 100f, CommonInteract.TitleMenuForce, video: Video("Credits Roll", 10));
        }

        static void TrailerScene(string name, CommonInteract whenDone)
        {
            RectTransform canvas = ScreenCanvas(name + " Canvas");
            UIWindow window = Window(name + " Window", canvas, "Trailer");
            // Skip sits low, at y -400. It runs whenDone and carries a 5 second video named after
            // the scene.
            CommandButton(window, "Skip", -400f, whenDone, video: Video(name + " Video", 5));
        }

        /// <summary>A popup scene: its window opens over the window that loaded it.</summary>
        static T PopupWindow<T>(string name, string section) where T : UIWindow
        {
            RectTransform canvas = ScreenCanvas(name + " Canvas");
            // The window starts inactive and is the NextWindowAsSceneSystem's default window.
            T window = Window<T>(name + " Window", canvas, section, false);
            Add<NextWindowAsSceneSystem>(canvas.gameObject, n => n.defaultWindow = window);
            return window;
        }

        /// <summary>Keeps the selection inside a popup: its buttons lead only to each other, top to bottom.</summary>
        static void Modal(params UIWindowButton[] buttons)
        {
            // Explicit mode links each button only to its neighbours. In Modal(yes, no), yes goes
            // down to no and no goes up to yes, while the outer ends and both sides stay null. A
            // lone Back links to nothing.
            for (int i = 0; i < buttons.Length; i++)
                buttons[i].button.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnUp = i > 0 ? buttons[i - 1].button : null, selectOnDown = i + 1 < buttons.Length ? buttons[i + 1].button : null };
        }

        static void AlertScene()
        {
            UIWindow window = PopupWindow<UIWindow>("Alert", "Popup");
            // The info page's title sits at y 300 and its content at y 200.
            Add<UIPage_Info>(window.gameObject, p => { p.titleTextUI = Label("Title", window.transform, 0f, 300f); p.contentTextUI = Label("Content", window.transform, 0f, 200f); });
            Modal(Back(window, 0f));
        }

        static void NextWindowScene() => Modal(Back(PopupWindow<UIWindow>("Next", "Popup"), 0f));

        static void ConfirmScene()
        {
            UIWindow_Confirm window = PopupWindow<UIWindow_Confirm>("Confirm", "Confirm");
            Label("Question", window.transform, 0f, 300f, "ARE YOU SURE?");
            // Yes stores the confirm window itself as its gameModeButton.
            UIWindowButton yes = MenuButton(window, "Yes", 100f, b => b.gameModeButton = window);
            UIWindowButton no = Back(window, 30f);
            // The key becomes No, while the object name and the label text stay Back.
            no.languageKey = "No";
            Modal(yes, no);
        }

        static void ProgressScene()
        {
            UIWindow window = PopupWindow<UIWindow>("Progress", "Popup");
            Add<UIPage_PopupSlider>(window.gameObject, p =>
            {
                p.window = window;
                // The progress bar is a Slider placed 100 above centre.
                p.slider = Add<Slider>(Rect("Progress Bar", window.transform, 0f, 100f).gameObject);
                p.titleTextUI = Label("Title", window.transform, 0f, 300f);
                p.contentTextUI = Label("Content", window.transform, 0f, 200f);
            });
            Modal(Back(window, 0f));
        }

        static void PopupScene()
        {
            UIWindow_Popup window = PopupWindow<UIWindow_Popup>("Popup", "Popup");
            window.titleText = Label("Title", window.transform, 0f, 300f);
            // OK stores the popup window as its gameModeButton and sits above Back in the modal
            // order.
            Modal(MenuButton(window, "OK", 100f, b => b.gameModeButton = window), Back(window, 30f));
        }
    }
}
