/*
 * Carries out a menu button's action and manages the game's scene set. Press runs the base press,
 * then switches on commonInteract. Start closes the window, stores the game type statically and
 * loads the gameplay scenes; lose and win swap gameplay for an end-screen scene; the title and
 * trailer options reload or replace scenes. The static helpers load additively only scenes not yet
 * loaded, load single scenes that replace everything, and unload by name. A linked video player
 * triggers Press when its playback ends.
 */
using System;
using UnityEngine;

public class UIInteractTemplate : UIWindowInteract
{
    public enum CommonInteract
    {
        None = 0,
        StartGame = 1,
        ExitGame = 2,
        TitleMenu = 3,
        Resume = 4,
        Replay = 5,
        LoseScreen = 10,
        WinScreen = 11,
        EndTrailer = 12,
        TitleMenuForce = 13,
        MenuTrailer = 14,
        Credits = 15,
    }
    public enum GameType
    {
        EasyMode, HardMode, UnlimitedLife, UnlimitedSuper, UnlimitedAll,
        NORMAL, Keyboard, Story, Boss, VsMe, VsMeStation, EndlessRuns,
    }

    public UIWindowButton button;
    public CommonInteract commonInteract;
    public static GameType gameTypeUsed;
    public GameType gameType;
    public UnityEngine.Video.VideoPlayer videoPlayer;
    float tapDelay = 3f;
    int timesFinished;
    bool isPlaying;
    public override void Press()
    {
        base.Press();
        Debug.Log(commonInteract);
        // None and Replay have no case and run only the base press.
        switch (commonInteract)
        {
            case CommonInteract.StartGame:
                button.window.Close();
                gameTypeUsed = gameType;
                LoadSceneMain();
                break;
            case CommonInteract.ExitGame:
                Application.Quit();
                break;
            case CommonInteract.Resume:
                if (!Game.gameOver && UIWindowPause.TogglePause())
                {
                    UniversalInputQueue.start = false;
                }
                break;
            case CommonInteract.LoseScreen:
                button.window.Close();
                // Passing true also unloads the title menu before the end screen loads additively.
                RemoveSceneMain(true);
                LoadScene("[Menu][Lose]");
                break;
            case CommonInteract.WinScreen:
                button.window.Close();
                RemoveSceneMain(true);
                LoadScene("[Menu][Win]");
                break;
            case CommonInteract.TitleMenu:
                LoadTitleScreen();
                break;
            case CommonInteract.EndTrailer:
                // tapDelay starts at 3 and drops by scaled frame time in Update, so presses in
                // about the first three seconds are ignored, and it stops counting while
                // Time.timeScale is 0.
                if(tapDelay < 0)
                {
                    LoadSceneSingle("Trailer Ending");
                }
                    break;
            case CommonInteract.TitleMenuForce:
                LoadSceneSingle("First Load");
                break;
            case CommonInteract.MenuTrailer:
                LoadSceneSingle("Trailer Intro");
                break;
            case CommonInteract.Credits:
                LoadSceneSingle("Credits");
                break;
        }
    }

    public void Awake()
    {
        if (commonInteract == CommonInteract.StartGame)
        {
            // Only start buttons read the stored finish count; the others keep 0.
            timesFinished = RotaryHeart.Lib.ProjectPreferences.SettingsPref.GetInt("Player", "Times Finished", 0);
        }
    }
    public void Update()
    {
        tapDelay -= Time.deltaTime;
        if(videoPlayer != null)
        {
            if (videoPlayer.isPlaying)
            {
                isPlaying = true;
            }
            else
            {
                // When a video that was playing stops, this fires Press once on that frame;
                // isPlaying is reset so it fires again only after the video plays once more.
                if (isPlaying && !videoPlayer.isPlaying)
                {
                    isPlaying = false;
                    Press();
                }
            }
        }
    }

    /// <summary>
    /// Returns to the title: clears completion, unpauses if paused, unloads the loaded scenes,
    /// loads the title set additively, then calls RemoveSceneMain(false).
    /// </summary>
    public static void LoadTitleScreen()
    {
        Game.gameComplete = false;
        if (UIWindowPause.IsPause)
        {
            UIWindowPause.TogglePause();
        }
        UnloadScenesAll("");
        LoadScenes("[Systems]", "[Main][Particles]", "[Shared][Camera]", "[Level1][Bg]", "[Main][Player]", "[Main][Pickups]", "[Main][Interface]", "[Title][Menu]", "[Level1][Game]");
        RemoveSceneMain(false);
    }
    /// <summary>
    /// endscreen picks the first name, true for the title menu and false for the end screen; the
    /// other six names are always requested.
    /// </summary>
    public static void RemoveSceneMain(bool endscreen)
    {
        UnloadScenes(endscreen ? "[Title][Menu]" : "end screen", "[Main][Player]", "[Main][Pickups]", "[Main][Interface]", "First Load", "[Pause]", "[Level1][Game]");
    }
    private void LoadSceneMain()
    {
        Game.gameComplete = false;
        Game.FromMenu = 5;
        LoadScenes("[Shared][Camera]", "[Main][Player]", "[Main][Pickups]", "[Main][Interface]", "[Main][Particles]", "[Systems]", "[Level1][Bg]", "[Level1][Game]");
        // Taken after queuing the loads and made active once the title menu is unloaded, so
        // objects created afterwards go into the camera scene.
        var tscene = UnityEngine.SceneManagement.SceneManager.GetSceneByName("[Shared][Camera]");
        UnloadScenes("[Title][Menu]");
        UnityEngine.SceneManagement.SceneManager.SetActiveScene(tscene);
    }
    public static void LoadScenes(params string[] loadScenes)
    {
        foreach (var loadScene in loadScenes)
        {
            LoadScene(loadScene, false);
        }
    }
    /// <summary>
    /// Loads additively and only when the scene isn't already loaded, so repeated calls don't stack
    /// copies.
    /// </summary>
    public static void LoadScene(string loadScene, bool removeCurrentScene = true)
    {
        var scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(loadScene);

        if (!scene.isLoaded)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(loadScene, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }
    }
    /// <summary>
    /// Single mode replaces every loaded scene; the loaded check keeps a request for the scene
    /// already showing from reloading it.
    /// </summary>
    public static void LoadSceneSingle(string loadScene, bool removeCurrentScene = true)
    {
        var scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(loadScene);

        if (!scene.isLoaded)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(loadScene, UnityEngine.SceneManagement.LoadSceneMode.Single);
        }
    }
    public static void UnloadScenesAll(string except)
    {
        // Works from a snapshot of the scenes present at the call before requesting any unloads.
        UnityEngine.SceneManagement.Scene[] scenes = new UnityEngine.SceneManagement.Scene[UnityEngine.SceneManagement.SceneManager.sceneCount];
        for (int i = 0; i < scenes.Length; i++)
        {
            scenes[i] = UnityEngine.SceneManagement.SceneManager.GetSceneAt(i);
        }

        for (int i = 0; i < scenes.Length; i++)
        {
            if (scenes[i].name != except)
            {
                UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(scenes[i]);
            }
        }
    }
    public static void UnloadScenes(params string[] loadScenes)
    {
        foreach (var loadScene in loadScenes)
        {
            UnloadScene(loadScene);
        }
    }
    public static void UnloadScene(string loadScene)
    {
        var scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(loadScene);
        // A failed unload request, such as for a name that isn't loaded, is swallowed so
        // UnloadScenes carries on with the remaining names.
        try
        {
            UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(scene);
        }
        catch
        {

        }
    }
}
