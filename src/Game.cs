/*
 * Keeps the game's session state as static fields, with the helpers that move it between modes.
 * Mode entry points such as Test, EditMode, Replay, Record, QueuePlay, QueueEdit and QueueUpdate
 * each rewrite a shared set of flags (playing, testing, editMode, viewReplay, record and others),
 * and Test, Replay and Record also mark the current section as the starting one. Reset helpers
 * nest: ResetOpenSettings and ResetGame both end by calling Restart, which clears per-run counters
 * and pickups. Other members read these flags to build titles, time strings, player counts and
 * boss-section checks. The random helpers reseed UnityEngine.Random from rngSeed and then put the
 * old seed back.
 */
using Cinemachine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Game
{
  public static bool GameBoothMode = false;
  public static bool EarlyAccessMode = true;
  public static bool DebugSpeedTest = false;
  public static bool DeviceDisconnected = false;
  public static bool PopupPause = false;
  public static string PopupText = "";
  public static string filename = "None";
  public static string filenameImport = "None";
  public static bool fullMode = true;
  public static bool customStage = true;
  public static int chapter = 1;
  public static int chapterTo = 0;
  public static bool endless = false;
  public static bool bossRush = false;
  public static bool bossRushDayOn = false;
  public static bool marathonMode = false;
  /// <summary>
  /// Static initializers run in textual order, so this call writes currentDay before the
  /// initializer two lines below assigns it again.
  /// </summary>
  public static int bossRushDay = Game.RandomSeedOfTheDay();
  public static string currentDayStr = Game.RandomSeedOfTheDayStr();
  public static System.DateTime currentDay = System.DateTime.UtcNow.Date;
  public static bool disableSave = false;
  public static bool fromMenu = false;
  public static bool resetScore = false;
  public static float chapterSeek = 0.0f;
  public static int renderFrame = 0;
  public static bool paused = false;
  /// <summary>
  /// Base for every GetRandomExternal helper. RandomizeSeed overwrites it and then reduces it
  /// modulo 100.
  /// </summary>
  public static int rngSeed = 0;
  public static Difficulty difficulty = Difficulty.Easy;
  public static int section = 0;
  public static int sectionIdOfChangeArea = 0;
  public static bool queuePlay = false;
  public static bool queuePlayToEdit = false;
  public static bool queueForceWin = false;
  public static bool tutorial = false;
  public static bool fromTutorial = false;
  public static bool playing = false;
  public static bool testing = false;
  public static bool gameOver = false;
  public static bool editMode = false;
  public static bool editMode_Replay = false;
  public static bool usedEditMode = false;
  public static bool viewReplay = false;
  public static bool record = false;
  public static bool muteReplaySystem = false;
  public static bool justChanged = false;
  public static bool resetEntity = true;
  public static bool ingame_UI = true;
  public static bool ingame_Gizmos = false;
  public static bool isMainPaused = false;
  public static bool KillSkip = false;
  public static bool ShowOnlyCurrent = false;
  public static int ShowPreviewPlayers = 0;
  public static int IngamePlayers = 1;
  public static bool CharacterActivated = true;
  public static bool ActivatedSlowdown = false;
  public static float TimeScale = 1f;
  public static float DeltaTime_default = 0.0167f;
  public static float DeltaTime_changed = 0.0167f;
  public static float sectionDuration = 10f;
  public static float realTime = 0.0f;
  public static bool justResetFromDeath = false;
  public static bool hidePrior = false;
  public static int startingSection = 0;
  public static bool playFromStart = false;
  public static bool startedEditMode = false;
  public static bool cameraMode = false;
  public static int areaID = 0;
  public static bool hasBoss = false;
  public static Vector3 boss_pos = new Vector3(0.0f, 10f, 0.0f);
  public static Vector3 boss_rot = new Vector3(-10f, 60f, 0.0f);
  public static float boss_zoom = 0.3f;
  public static Vector3 boss_pos2 = new Vector3(0.0f, 0.0f, 0.0f);
  public static Vector3 boss_rot2 = new Vector3(0.0f, 0.0f, 0.0f);
  public static float boss_zoom2 = 0.0f;
  public static bool lockSection = true;
  public static bool sectionExcessSkippable = true;
  public static float lockExcessSeek = 0.0f;
  public static float lockExcessSeek_End = 0.0f;
  public static float lastSectionExcess = 0.0f;
  public static float fullTimeTillBeforeSection = 0.0f;
  public static bool LoadScenesLoaded = true;
  public static bool HasLoadScenesSystem = false;
  public static bool forceNewEditMap = false;
  public static bool outsideGameplay = false;
  public static int endScore = 0;
  public static bool allowScoreSave = false;
  public static bool loadingEnding = false;
  public static int pickup = 0;
  public static int pickup_collected = 0;
  public static float pickupSpawn_Next = 0.0f;
  public static int pickupSpawn_Gap = 1;
  public static float timeShaveFull = 0.0f;
  public static float timeShaveSection = 0.0f;
  public static string cacheArea = "";
  public static string cacheSpiral = "";
  public static string cacheTutorial = "";
  public static string cacheGoodKnightComplete = "";
  public static string cacheBossRush = "";
  public static string cacheMapOfTheDay = "";
  public static string cacheMarathon = "";
  public static bool Preload = true;
  public static int SectionsAmount = 0;
  public static float diedAt = 0.0f;
  public static bool scrubbing = false;
  public static string cacheChapter = "";
  public static string cacheModeShort = "";
  public static string cacheModeFull = "";
  public static string cacheDifficultyHardest = "";
  public static string cacheDifficultyHeaven = "";
  public static string cacheDifficultyHell = "";
  public static string cacheDifficultyHard = "";
  public static float orbit = 0.0f;
  public static bool subliminal = false;
  public static bool bossTimed = false;
  public static bool editorGizmos = true;
  public static bool cameraModeStatic = false;
  public static bool editHasChanges = false;
  public static bool cameraModeStaticTop = false;
  public static bool cameraModeStaticOrbit = false;
  public static int sectionIdOfBossEnd = 0;
  public static int sectionIdOfBossStart = 0;
  /// <summary>
  /// One slot per player index, 0 to 3. Loops over players are bounded by GetPlayerCount, not by
  /// these lengths.
  /// </summary>
  public static Vector3[] char_positions = new Vector3[4];
  public static bool[] char_dead = new bool[4];
  public static int[] char_dead_count = new int[4];
  public static bool character_oneRemaining = true;
  public static bool autoPlayAI = false;
  public static bool hasPickupItemsEnabled = true;
  public static Vector3 autoCameraOrbit = Vector3.zero;
  public static bool ShowOnlyHittingBullets = false;
  public static bool useSimpleBG = false;
  public static bool ShowForceCameraOff = false;
  public static bool ShowInterfaceOff = false;
  public static bool Edit_JumpTypeStart = false;
  public static bool Edit_PlayTypeNormal = false;
  public static bool Edit_BossLoopNone = false;
  public static float Edit_PlaySpeed = 1f;
  public static float GetOrbitBoundaryExcess = 7f;
  public static float GetOrbitBoundary = 5f;
  public static bool EnableGroundText = true;
  public static int chapter_count_enemy = 60;
  public static Vector3 currentEnemyPosition = Vector3.forward;
  public static bool justFinishedTutorial = false;
  public static bool DeathRewind = false;
  /// <summary>
  /// Holds the section index where kill skip is allowed; IsAllowKillSkip compares it with section.
  /// ResetPickup and ResetKillSkip put it back to -1, which matches no non-negative section.
  /// </summary>
  public static int AllowKillSkip = -1;
  public static float addCameraShakeStrength = 0.0f;
  public static bool accessibiltyFlashes = true;
  public static bool accessibiltyScreenShake = true;
  public static bool accessibiltyColorBlindness = true;
  public static bool accessibiltyCameraMovement = true;
  public static bool accessibiltyInterfaceSize = true;
  public static string MainMenuScene = "[Attract Menu]";
  public static bool disablePause = false;
  public static bool GodMode = false;
  public static bool hasBoundaryFall = true;
  public static int comboMax = 0;
  public static bool postTutorialIntroSkip = false;
  public static int randomTemp = 0;
  public static bool practiceMode = false;
  public static bool practiceModeLoop = false;
  public static bool queueForceSkipFromCinematic = true;
  public static bool allowCinematics = false;
  public static bool queueForceSkipFromReset = false;
  public static int CurrentPlayerRank = 0;
  public static float areaEndScreenStatsMusicDuration = 5f;
  public static bool isEndscreen = false;
  public static string DiscordLink = "https://discord.gg/exampleinvite";
  public static float areaEndScreenStatsMusicDurationPopup = -1f;
  public static bool CameraTransitioning = false;
  public static bool[] IsChicken = new bool[5];
  public static bool allowAutoSave = true;
  public static float RhythmTapOk = 0.0f;
  /// <summary>
  /// When positive, RandomizeSeed replaces the random value with this number.
  /// </summary>
  public static int ForceRestartSeed = 10;
  public static bool customMapSelect = true;
  public static int BossDamage;
  public static string DeviceDisconnectedName;
  public static bool ingame_Pause;
  public static bool ingame_GameOver;
  public static bool justChangedSection;
  public static bool justChangedSection_confirmed;
  public static int tapCount;
  public static float fullSeek;
  public static float areaSeek;
  public static float sessionTime;
  public static float areaFinishTime;
  public static int comboCurrent;
  public static Quaternion CameraDebug;
  public static bool forceSkip;
  public static bool areaEndScreenStats;
  public static bool ShowPreviewPlayersReset;
  public static string MapName;
  public static bool skipSection;
  public static float sectionDurationRaw;
  public static float farthestCharacterMagnitude;
  public static Vector3 farthestCharacterPosition;
  public static int enemiesOnScreen;
  public static Vector3 CameraFirstAngle;
  public static float deathSlowmotion;
  public static float KillSkipTime;
  public static bool AllowKillSkipConfirm;
  public static float KillSkipTimeSurvive;
  public static bool AllowBossKillConfirm;
  public static bool AllowBossKillConfirm2;
  public static bool AllowBossKill;
  public static bool pacifistMode;
  public static bool addCameraShake;
  public static bool addCameraShake2;
  public static bool addCameraShake2Clear;
  public static bool fromLogoScreen;
  internal static bool isDoingScreenShot;
  public static int timeSkipCount;
  public static float playerFireCharge;
  public static string CinematicText;
  public static bool hasCharacterCinematic;
  public static bool IsBossSecondForm;
  public static bool playerFireChargeAllow;
  public static int savedSection;
  public static bool loadAutosave;
  public static bool loadAutosaveCheckLeaderboard;
  public static bool loadAutosaveCheckScore;
  public static int savedScore;
  public static bool OnCharacterSelect;
  public static int deathCount;
  public static bool replayAndSkip;
  public static bool gameComplete;
  public static int FromMenu;

  public static float GetPlayArea() => 60f;

  /// <summary>
  /// Recomputes both day values from the current UTC date, so a session that runs past midnight UTC
  /// gets the new day, and leaves both boss rush modes.
  /// </summary>
  public static void ResetBossRush()
  {
    Game.bossRushDay = Game.RandomSeedOfTheDay();
    Game.currentDayStr = Game.RandomSeedOfTheDayStr();
    Game.bossRush = false;
    Game.bossRushDayOn = false;
  }

  public static bool IsAllowAutoSave()
  {
    return !Game.tutorial && Game.allowAutoSave;
  }

  public static string RandomSeedOfTheDayStr()
  {
    // Uses the UTC date, not local time. Month comes first, and month and day are not zero-padded.
    Game.currentDay = System.DateTime.UtcNow.Date;
    return $"{Game.currentDay.Month}/{Game.currentDay.Day}/{Game.currentDay.Year}";
  }

  public static int RandomSeedOfTheDay()
  {
    Game.currentDay = System.DateTime.UtcNow.Date;
    // Day-of-year never exceeds 366, so it fits below the thousands and each UTC day gets its own
    // number; day 45 gives Year*1000 + 45.
    return Game.currentDay.Year * 1000 + Game.currentDay.DayOfYear;
  }

  /// <summary>
  /// A full reset back to section 0. RestartDeath clears score state and death counts, and Restart
  /// then clears combo, pickups and practice flags.
  /// </summary>
  public static void ResetGame()
  {
    Game.BossDamage = 0;
    Game.playFromStart = true;
    Game.justResetFromDeath = true;
    Game.startingSection = 0;
    Game.RestartDeath();
    Game.Restart();
  }

  public static void RestartDeath()
  {
    Game.resetScore = true;
    Game.realTime = 0.0f;
    // Clears death counts for all four slots, not only the players in play.
    for (int index = 0; index < Game.char_dead_count.Length; ++index)
      Game.char_dead_count[index] = 0;
  }

  public static void RemoveAllDebug()
  {
    Game.ResetOpenSettings();
    Cheats.ResetAllCheats();
  }

  /// <summary>
  /// editable picks between a custom stage that is queued for editing with saving on, and a
  /// non-custom, unsaved setup. Restart runs last, so per-run counters are cleared after the mode
  /// fields are set.
  /// </summary>
  public static void ResetOpenSettings(bool editable = false)
  {
    Game.allowAutoSave = true;
    Game.loadAutosave = false;
    Game.loadAutosaveCheckLeaderboard = false;
    Game.loadAutosaveCheckScore = false;
    Game.ShowInterfaceOff = false;
    Game.justFinishedTutorial = false;
    Game.queuePlay = false;
    Game.queuePlayToEdit = editable;
    Game.queueForceWin = false;
    Game.disableSave = !editable;
    Game.customStage = editable;
    Game.endless = false;
    Game.tutorial = false;
    Game.chapter = 1;
    Game.section = 0;
    Game.startingSection = 0;
    Game.fullMode = true;
    Game.difficulty = Difficulty.Easy;
    Game.chapterTo = 0;
    Game.startedEditMode = false;
    Game.editMode = false;
    Game.Restart();
  }

  /// <summary>
  /// Shared tail of ResetOpenSettings, ResetGame and PlayMainGame. It clears per-run counters and
  /// leaves mode flags such as editMode and playing alone.
  /// </summary>
  public static void Restart()
  {
    Game.comboMax = 0;
    Game.timeShaveFull = 0.0f;
    Game.timeSkipCount = 0;
    Game.ResetPickup();
    Game.realTime = 0.0f;
    Game.tapCount = 0;
    Game.customMapSelect = true;
    Game.practiceMode = false;
    Game.practiceModeLoop = false;
  }

  public static int PlayerDeathAverage(int currentScore)
  {
    int averageScore = Game.PlayerDeathAverage();
    // Returns the larger of the two values. In chapter 3, a score of 650 gives 700 and a score of
    // 800 gives 800.
    return currentScore >= averageScore ? currentScore : averageScore;
  }

  public static int PlayerDeathAverage()
  {
    // Chapters 2 to 4 have their own baselines. Every other chapter number, including 0 and
    // negatives, falls through to 500.
    switch (Game.chapter)
    {
      case 2:
        return 600;
      case 3:
        return 700;
      case 4:
        return 900;
      default:
        return 500;
    }
  }

  public static bool IsSimpleBG()
  {
    // All three conditions are needed: edit mode, useSimpleBG set, and customMapSelect cleared.
    return !Game.customMapSelect && Game.useSimpleBG && Game.editMode;
  }

  public static void ChangeToEditMode()
  {
    Game.queuePlayToEdit = true;
    // Input is cleared before the change is confirmed. ConfirmChange zeroes realTime and sets
    // editHasChanges.
    UniversalInputQueue.Reset();
    Game.ConfirmChange();
  }

  public static void RandomizeSeed()
  {
    // Range's int overload excludes the upper bound, so the value is 0 to 999999 before the tick
    // count is added.
    Game.rngSeed = UnityEngine.Random.Range(0, 1000000);
    Game.rngSeed += (int) System.DateTime.Now.Ticks;
    // Overrides everything above. With the default of 10, rngSeed comes out as 10, and 10 % 100
    // keeps it 10.
    if (Game.ForceRestartSeed > 0)
      Game.rngSeed = Game.ForceRestartSeed;
    Debug.LogError("RandomizeSeed()+" + Game.rngSeed.ToString());
    Game.LimitSeed();
  }

  /// <summary>
  /// C# remainder keeps the sign of the dividend, so the result lies between -99 and 99. A negative
  /// sum after the tick cast gives a negative seed.
  /// </summary>
  private static void LimitSeed() => Game.rngSeed %= 100;

  public static float GetBossDamage()
  {
    // Truncated to an int and then returned as a float. A sectionDurationRaw of 10.26 gives 205.2,
    // which becomes 205.
    return (int) (Game.sectionDurationRaw * 10f * 2f);
  }

  /// <summary>
  /// Gameplay time step. It is zero while paused, so anything scaled by it stops moving.
  /// </summary>
  public static float DeltaTime => Game.paused ? 0.0f : Game.DeltaTime_changed;

  public static bool IsPlayable => Game.playing && Game.testing;

  public static float FullSeekIfIngame
  {
    // Once outsideGameplay is set, for example by LoadYourAsyncScene after the ending loads, this
    // switches from the game's seek time to Unity's real time since startup.
    get => !Game.outsideGameplay ? Game.fullSeek : Time.realtimeSinceStartup;
  }

  public static int GetPlayerCount()
  {
    // In edit mode, the preview count is used when positive, otherwise 1. In play, IngamePlayers
    // is used, and zero or a negative value becomes 1.
    if (Game.editMode)
    {
      if (Game.ShowPreviewPlayers > 0)
        return Game.ShowPreviewPlayers;
      return 1;
    }
    return Game.IngamePlayers <= 0 ? 1 : Game.IngamePlayers;
  }

  public static string GetAreaFinishTime()
  {
    float areaFinishTime = Game.areaFinishTime;
    // Minutes are padded to at least two digits and seconds are truncated. 125.7 gives 02:05, and
    // 3725 gives 62:05.
    return Mathf.Floor(areaFinishTime / 60f).ToString("00") + ":" + Mathf.FloorToInt(areaFinishTime % 60f).ToString("00");
  }

  public static bool IsAchievementAchieved(int i) => i % 3 == 0;

  /// <summary>
  /// The folder one level above Unity's data path.
  /// </summary>
  public static string GetRootPath() => Application.dataPath + "/..";

  public static void TestAll() => Game.Test();

  /// <summary>
  /// Enters live play. playing and testing are both set, so IsPlayable becomes true, the replay
  /// system is muted, and the current section becomes startingSection.
  /// </summary>
  public static void Test()
  {
    Game.playing = true;
    Game.testing = true;
    Game.editMode = false;
    Game.gameOver = false;
    Game.paused = false;
    Game.viewReplay = false;
    Game.record = false;
    Game.muteReplaySystem = true;
    Game.justChanged = true;
    Game.justResetFromDeath = false;
    Game.resetEntity = true;
    Game.SetStartSectionToThis();
  }

  public static void EditMode_Replay()
  {
    // EditMode clears editMode_Replay, so the flag has to be set after the call.
    Game.EditMode();
    Game.editMode_Replay = true;
  }

  public static void EditMode()
  {
    // Leaves play, test, replay and record states. startedEditMode stays set and makes HasEnd
    // return false from then on.
    Game.editMode_Replay = false;
    Game.startedEditMode = true;
    Game.playing = false;
    Game.testing = false;
    Game.editMode = true;
    Game.gameOver = false;
    Game.paused = false;
    Game.viewReplay = false;
    Game.record = false;
    Game.muteReplaySystem = false;
    Game.justChanged = true;
    Game.resetEntity = true;
    Game.justResetFromDeath = false;
  }

  public static string GetTitle()
  {
    // Same choice as GetChapterSceneString, except that the word "Chapter" goes through
    // Common.TranslateCache.
    if (Game.bossRush)
    {
      if (Game.bossRushDayOn)
        return Game.currentDayStr + " Challenge";
      return "Boss Rush";
    }
    if (Game.customStage)
      return Game.filenameImport;
    return Common.TranslateCache(ref Game.cacheChapter, "Chapter", "Chapter") + " " + Game.chapter.ToString();
  }

  public static float GetBoundaryLength() => 18f;

  public static bool IsBossLocked(int i, bool includeLast = true)
  {
    // If either boss id is negative, no section is locked. Otherwise the result is true only for
    // start <= i < end: with start 5 and end 8, sections 5, 6 and 7 are locked, while 4 and 8 are
    // not.
    if (Game.sectionIdOfBossStart < 0 || Game.sectionIdOfBossEnd < 0)
      return false;
    includeLast = false;
    if (Game.sectionIdOfBossEnd >= 0)
    {
      if (includeLast)
      {
        if (i > Game.sectionIdOfBossEnd)
          return false;
      }
      else if (i >= Game.sectionIdOfBossEnd)
        return false;
    }
    return i >= Game.sectionIdOfBossStart;
  }

  public static bool IsBossLockedOnlyEnd(int i, bool includeLast = true)
  {
    includeLast = false;
    // Checks only the upper bound. With end 8, every i below 8 is true, even below the boss start,
    // and 8 or above is false.
    if (Game.sectionIdOfBossStart < 0 || Game.sectionIdOfBossEnd < 0)
      return false;
    if (Game.sectionIdOfBossEnd >= 0)
    {
      if (includeLast)
      {
        if (i > Game.sectionIdOfBossEnd)
          return false;
      }
      else if (i >= Game.sectionIdOfBossEnd)
        return false;
    }
    return true;
  }

  public static void Replay()
  {
    // Replay viewing with the replay system unmuted. It differs from Record only in setting
    // viewReplay instead of record.
    Game.playing = false;
    Game.testing = false;
    Game.editMode = false;
    Game.gameOver = false;
    Game.paused = false;
    Game.viewReplay = true;
    Game.record = false;
    Game.muteReplaySystem = false;
    Game.justChanged = true;
    Game.resetEntity = true;
    Game.justResetFromDeath = false;
    Game.SetStartSectionToThis();
  }

  public static void Record()
  {
    // Recording state: play and replay flags are cleared, record is set, and the current section
    // becomes the start.
    Game.playing = false;
    Game.testing = false;
    Game.editMode = false;
    Game.gameOver = false;
    Game.paused = false;
    Game.viewReplay = false;
    Game.record = true;
    Game.muteReplaySystem = false;
    Game.justChanged = true;
    Game.resetEntity = true;
    Game.justResetFromDeath = false;
    Game.SetStartSectionToThis();
  }

  public static void FirstInitialize()
  {
    // Sets the entity reset and death reset flags and clears game-over and pause. It leaves mode
    // flags untouched.
    Game.justResetFromDeath = true;
    Game.resetEntity = true;
    Game.gameOver = false;
    Game.paused = false;
  }

  public static bool QueueUpdate(bool initialized)
  {
    // Does nothing outside Unity play mode or when no play is queued. queuePlay is left set, so
    // the method keeps returning true until QueueEdit or ResetOpenSettings clears it.
    if (!Application.isPlaying || !Game.queuePlay)
      return false;
    // Entities are reset only when coming from edit mode.
    if (Game.editMode)
      Game.resetEntity = true;
    Game.playing = true;
    Game.editMode = false;
    Game.muteReplaySystem = true;
    Game.testing = true;
    return true;
  }

  public static bool HasGizmos()
  {
    // customMapSelect hides gizmos in every mode. Otherwise edit mode uses editorGizmos, and play
    // uses ingame_Gizmos.
    if (Game.customMapSelect)
      return false;
    if (Game.editMode)
      return Game.editorGizmos;
    return Game.ingame_Gizmos;
  }

  public static bool IsSectionRecordable()
  {
    // True only in play, and only once the section has moved past the one recorded by
    // SetStartSectionToThis.
    return !Game.editMode && Game.section != Game.startingSection;
  }

  public static void SetStartSectionToThis() => Game.startingSection = Game.section;

  public static void QueueEdit()
  {
    Game.paused = false;
    Game.queuePlay = false;
    Game.playing = false;
    Game.editMode = true;
    Debug.Log("queueedit mode");
  }

  public static void QueuePlay()
  {
    // Only arms the queue. QueueUpdate completes the switch by setting testing and muting replays.
    Game.paused = false;
    Game.queuePlay = true;
    Game.playing = true;
    Game.editMode = false;
    Game.editMode = false;
  }

  public static void PlayMainGame(bool editmode = false)
  {
    if (editmode)
      Game.QueueEdit();
    else
      Game.QueuePlay();
    Game.fromMenu = true;
    Game.viewReplay = false;
    Game.outsideGameplay = false;
    Shader.SetGlobalInt("_TitleScreen", 0);
    Game.useSimpleBG = false;
    // In Single mode the load finishes on a later frame, so the startingSection reset and the
    // Restart call below still happen before the new scene runs.
    SceneManager.LoadScene("[Load All]", LoadSceneMode.Single);
    Game.startingSection = 0;
    Game.Restart();
  }

  public static bool AllowSave()
  {
    // Boss rush never saves. Otherwise saving depends only on customStage, unlike
    // Accessibility.AllowSave, which checks the accessibility toggles.
    if (Game.bossRush)
      return false;
    return Game.customStage;
  }

  public static bool HasEnd()
  {
    // Endless mode has no end, and neither does any session where EditMode has run.
    if (Game.endless)
      return false;
    return !Game.startedEditMode;
  }

  public static void ClearCameraShake()
  {
    // Clears addCameraShake and the strength. addCameraShake2 keeps its value.
    Game.addCameraShake = false;
    Game.addCameraShakeStrength = 0.0f;
  }

  public static void AddCameraShake(float duration = 1f, float multiply = 1f)
  {
    // The multiply value becomes the strength, and both shake flags are raised.
    Game.addCameraShake = true;
    Game.addCameraShakeStrength = multiply;
    Game.addCameraShake2 = true;
  }

  public static bool LoadEnding()
  {
    // loadingEnding guards against starting a second async load. Nothing in this method clears it;
    // in this class only LoadYourAsyncScene does.
    if (Game.loadingEnding)
      return false;
    SceneManager.LoadSceneAsync("[Ending]", LoadSceneMode.Single);
    Game.loadingEnding = true;
    Game.allowScoreSave = true;
    return true;
  }

  /// <summary>
  /// Coroutine: keeps loadingEnding set on each frame while the scene loads, then clears it, marks
  /// play as outside gameplay and drops the load-scenes flag.
  /// </summary>
  public static IEnumerator LoadYourAsyncScene()
  {
    AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("[Ending]");
    while (!asyncLoad.isDone)
    {
      Game.loadingEnding = true;
      yield return null;
    }
    Game.loadingEnding = false;
    Game.HasLoadScenesSystem = false;
    Game.outsideGameplay = true;
  }

  public static string GetPremadeFolder() => "premade";

  public static string GetChapterFilename(int i)
  {
    // Chapter 3 gives premade/chapter3.
    return $"{Game.GetPremadeFolder()}/chapter{i}";
  }

  public static void SetToAllChapter()
  {
    // ResetOpenSettings has to run first, because it sets chapter, chapterTo and customStage,
    // which the lines below overwrite to run chapters 1 to 4.
    Game.ResetOpenSettings();
    Game.chapter = 1;
    Game.filename = Game.GetChapterFilename(1);
    Game.chapterTo = 4;
    Game.customStage = false;
    Game.disableSave = true;
  }

  public static string GetAreaText(bool textLess = false)
  {
    // Checked in order: boss rush modes, marathon, tutorial areas 0 and 1, textLess, then the area
    // number.
    if (Game.bossRush)
    {
      if (Game.bossRushDayOn)
        return Common.TranslateCache(ref Game.cacheBossRush, "Mode Select", "Daily Map");
      return Common.TranslateCache(ref Game.cacheMapOfTheDay, "Mode Select", "Boss Rush Mode");
    }
    if (Game.marathonMode)
      return Common.TranslateCache(ref Game.cacheMarathon, "Mode Select", "Marathon Mode");
    if (Game.fromTutorial && Game.areaID <= 1)
      return Common.TranslateCache(ref Game.cacheTutorial, "Area", "Tutorial");
    if (textLess)
      return Common.TranslateCache(ref Game.cacheSpiral, "Area", "Spiral");
    if (Game.areaID <= 0)
      return Common.TranslateCache(ref Game.cacheSpiral, "Area", "Spiral");
    // Area 0 or below gives the plain Spiral label, areas 1 to 11 add the number (Spiral 4), and
    // area 12 or above gets its own title.
    return Game.areaID >= 12 ? Common.TranslateCache(ref Game.cacheGoodKnightComplete, "Area", "Goodbye my Knight") : Common.TranslateCache(ref Game.cacheSpiral, "Area", "Spiral") + " " + Game.areaID.ToString();
  }

  public static void PlayEndless()
  {
    // ResetOpenSettings clears endless, so endless is set only after it.
    Game.ResetOpenSettings();
    Game.endless = true;
    Game.disableSave = true;
    Game.customStage = false;
    Game.filename = Game.GetPremadeFolder() + "/endless";
  }

  public static void ResetPickupTimer() => Game.pickupSpawn_Next = 0.0f;

  public static void ResetPickup()
  {
    // Also turns off kill skip, so a pickup reset always disables IsAllowKillSkip for non-negative
    // sections.
    Game.AllowKillSkip = -1;
    Game.pickupSpawn_Next = 0.0f;
    Game.pickup = Game.pickup_collected = 0;
  }

  /// <summary>
  /// Minutes are unpadded. Without millisec, seconds are truncated.
  /// </summary>
  public static string GetTimeString(float timer, bool millisec = false)
  {
    float minutes = Mathf.Floor(timer / 60f);
    float secs = timer % 60f;
    // The format 00.00 rounds to two decimals. 125.678 gives 2:05.68 with millisec and 2:05
    // without.
    return millisec ? minutes.ToString() + ":" + secs.ToString("00.00") : minutes.ToString() + ":" + Mathf.FloorToInt(secs).ToString("00");
  }

  public static void ResetKillSkip() => Game.AllowKillSkip = -1;

  public static void ConfirmGameOver() => Game.gameOver = true;

  public static string GetTimeStringShort(float timer)
  {
    Mathf.Floor(timer / 60f);
    // Keeps only the seconds within the current minute, rounded to two decimals, and drops whole
    // minutes: 125.678 gives 5.68.
    return (timer % 60f).ToString("0.00");
  }

  public static string GetTimeStringShorter(float timer)
  {
    Mathf.Floor(timer / 60f);
    // Whole seconds within the minute: 125.678 gives 5.
    return ((int) (timer % 60f)).ToString();
  }

  /// <summary>
  /// Total seconds truncated toward zero: 125.678 gives 125.
  /// </summary>
  public static string GetTimeStringSeconds(float timer) => ((int) timer).ToString();

  public static string GetChapterSceneString()
  {
    if (Game.bossRush)
    {
      if (Game.bossRushDayOn)
        return Game.currentDayStr + " Challenge";
      return "Boss Rush";
    }
    // filenameImport can be null. GetChapterSceneStringAll turns that into an empty string.
    if (Game.customStage)
      return Game.filenameImport;
    return "Chapter " + Game.chapter.ToString();
  }

  public static string GetDifficultyString() => Game.GetDifficultyString((int) Game.difficulty);

  public static string GetDifficultyString(int difficulty)
  {
    // Takes the enum cast to its underlying int. Values 1 to 3 have their own labels, and any
    // other value, 0 included, gets the Hard label.
    switch (difficulty)
    {
      case 1:
        return Common.TranslateCache(ref Game.cacheDifficultyHardest, nameof (Difficulty), "Hardest");
      case 2:
        return Common.TranslateCache(ref Game.cacheDifficultyHeaven, nameof (Difficulty), "Heaven");
      case 3:
        return Common.TranslateCache(ref Game.cacheDifficultyHell, nameof (Difficulty), "Hell");
      default:
        return Common.TranslateCache(ref Game.cacheDifficultyHard, nameof (Difficulty), "Hard");
    }
  }

  public static string GetChapterSceneStringAll() => Game.GetChapterSceneString() ?? "";

  public static bool HasSubliminal() => Game.subliminal;

  public static void ClearChange() => Game.editHasChanges = false;

  public static void ConfirmChange()
  {
    // Zeroes realTime as well as flagging the edit. ClearChange clears the flag again.
    Game.realTime = 0.0f;
    Debug.LogError("ConfirmChange");
    Game.editHasChanges = true;
  }

  public static bool IsAutoPlayAI(bool isPlayer1 = false)
  {
    // Edit mode always counts as AI play, whatever autoPlayAI holds.
    if (Game.autoPlayAI)
      return true;
    return Game.editMode;
  }

  public static bool IsOrbitOuter() => Game.orbit > 6f;

  public static bool IsAllowKillSkip()
  {
    // Needs both a live game and AllowKillSkip equal to the current section, so a section change
    // or ResetKillSkip turns it off.
    return !Game.gameOver && Game.AllowKillSkip == Game.section;
  }

  public static int GetSceneID(int sceneId) => sceneId;

  public static int GetSceneIDLoad(int sceneId)
  {
    // For positive ids, 3 is added for each chapter past the first: chapter 3 with id 2 gives 2 +
    // 3 + 3 = 8. Zero or negative ids, and chapter 1, are returned unchanged.
    if (sceneId > 0 && Game.chapter > 1)
    {
      for (int index = 2; index <= Game.chapter; ++index)
        sceneId += 3;
    }
    return sceneId;
  }

  public static int GetRandomExternal_int(int min, int max)
  {
    // The global seed is saved and put back around the draw, so other users of UnityEngine.Random
    // still see the value they had set. The seed depends on Time.time in hundredths, so calls
    // within the same hundredth of a second return the same value.
    int seed = UnityEngine.Random.seed;
    UnityEngine.Random.seed = Game.rngSeed + (int) (Time.time * 100f);
    // The int Range excludes max, so GetRandomExternal_bool's (0, 2) yields 0 or 1.
    int result = UnityEngine.Random.Range(min, max);
    UnityEngine.Random.seed = seed;
    return result;
  }

  public static float GetRandomExternal_float(float min, float max)
  {
    int seed = UnityEngine.Random.seed;
    UnityEngine.Random.seed = Game.rngSeed + (int) (Time.time * 100f);
    float result = UnityEngine.Random.Range(min, max);
    UnityEngine.Random.seed = seed;
    return result;
  }

  public static float GetRandomExternal_float2(float min, float max)
  {
    // The incrementing counter goes into the seed, so repeated calls within the same hundredth of
    // a second still get different seeds.
    ++Game.randomTemp;
    int seed = UnityEngine.Random.seed;
    UnityEngine.Random.seed = Game.randomTemp + Game.rngSeed + (int) (Time.time * 100f);
    float result = UnityEngine.Random.Range(min, max);
    UnityEngine.Random.seed = seed;
    return result;
  }

  public static float GetRandomExternalWithID_float(int extraId, float min, float max)
  {
    int seed = UnityEngine.Random.seed;
    // The seed ignores time, so the same rngSeed and extraId always give the same value for the
    // same range.
    UnityEngine.Random.seed = Game.rngSeed + extraId;
    float result = UnityEngine.Random.Range(min, max);
    UnityEngine.Random.seed = seed;
    return result;
  }

  public static bool GetRandomExternal_bool() => Game.GetRandomExternal_int(0, 2) == 0;

  public static bool IsLockExcessSeekOvertime() => Game.lockExcessSeek > 0f;

  public static Vector3 GetClosestCharacterPosition(Vector3 position)
  {
    int closestIndex = 0;
    // Starts at 100000. If every character is dead, or all are at least that far away, index 0 is
    // returned.
    float closestDistance = 100000f;
    for (int playerIndex = 0; playerIndex < Game.GetPlayerCount(); ++playerIndex)
    {
      if (!Game.char_dead[playerIndex])
      {
        float magnitude = (position - Game.char_positions[playerIndex]).magnitude;
        if (magnitude < closestDistance)
        {
          closestDistance = magnitude;
          closestIndex = playerIndex;
        }
      }
    }
    return Game.char_positions[closestIndex];
  }

  public static Vector3 GetAliveCharacterPosition()
  {
    // First living character in index order. If all are dead, slot 0's position is returned
    // anyway.
    for (int playerIndex = 0; playerIndex < Game.GetPlayerCount(); ++playerIndex)
    {
      if (!Game.char_dead[playerIndex])
        return Game.char_positions[playerIndex];
    }
    return Game.char_positions[0];
  }

  public static bool IsLowestQuality() => QualitySettings.GetQualityLevel() <= 4;

  public static void StartForceSkip()
  {
    // Sets both skip flags at once. QueueForceSkip only sets queueForceSkipFromReset.
    Game.forceSkip = true;
    Game.skipSection = true;
  }

  public static void QueueForceSkip() => Game.queueForceSkipFromReset = true;

  public static void StartPracticeMode() => Game.practiceMode = true;

  public static void SetPracticeLoop(bool loop = false) => Game.practiceModeLoop = loop;
}
