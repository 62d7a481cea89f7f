/*
 * Keeps one persistent audio manager, reached through the static current, that owns the volume
 * settings, the sound-effect sources and a three-part music player. Awake makes the first instance
 * current and keeps it across scene loads, loads stored volumes and accessibility flags, then
 * clones the main effect source into a row of panned copies. Play requests pass gates for scene
 * loading, forced silence, mute and repeats, and LateUpdate clears the repeat memory once a short
 * gap has passed. Music runs on intro, loop and end sources, and Update pauses the listener or, in
 * edit mode, scrubs the loop source to the seek time.
 */
using UnityEngine;
using UnityEngine.UI;
using RotaryHeart.Lib.ProjectPreferences;
/// Class used to control audio settings and set audio sources
public class AudioManager : MonoBehaviour
{
    public static AudioManager current;
    float allowedGap = 0.04f;
    public AudioLibrary audioLibrary;
    public AudioSource sfxSource;
    public AudioSource[] sfxSourceStereo;
    public AudioSource musicSourceLoop;
    public AudioSource musicSourceStart;
    public AudioSource musicSourceEnd;
    public AudioSource narrationSource;
    public AudioSource voiceSource;

    public static bool NoNewAudio = false;
    public static bool ForceAudioOff = false;
    public bool mute;
    public AudioClip defaultMusic;
    AudioClip lastPlayed;
    string lastPlayedName;
    float refreshTime;
    private AudioClip musicEnd;
    private AudioClip musicLoop;
    private AudioClip musicStart;
    public bool playNextForce;
    bool musicEndPlayed;
    bool isNormal;
    bool wasPaused;
    private float volumeSFX = 0.8f;
    private float volumeMusic = 0.5f;
    private float volumeNarration = 1f;
    private float volumeOverall = 1f;
    private float volumeVoice = 1f;
    double checkPointTime;
    public static int stereoMax = 20;


    /// <summary>
    /// Reports the playhead of the first playing source, checking end, then intro, then loop, and
    /// returns 0 when there is no manager or nothing plays.
    /// </summary>
    public static float GetMusicTime()
    {
        if (current)
        {
            if (current.musicSourceEnd && current.musicSourceEnd.isPlaying)
                return current.musicSourceEnd.time;
            if (current.musicSourceStart && current.musicSourceStart.isPlaying)
                return current.musicSourceStart.time;
            if (current.musicSourceLoop && current.musicSourceLoop.isPlaying)
                return current.musicSourceLoop.time;
        }
        return 0f;
    }

    public void Awake()
    {
        // These resets run before the duplicate check, so even an instance about to be destroyed
        // clears the static ForceAudioOff flag.
        ForceAudioOff = false;
        mute = false;
        if (current == null)
        {
            current = this;
            // DontDestroyOnLoad acts only on root objects, so the object is detached from any
            // parent first.
            transform.parent = null;
            DontDestroyOnLoad(gameObject);
            // Settings load before cloning, so the copies below inherit the main effect source
            // with its volume already set.
            LoadSettings();

            // With stereoMax 20 this makes 21 copies; slot 0 stays centred and GetAudioStereo
            // never picks it.
            sfxSourceStereo = new AudioSource[stereoMax + 1];
            int mid = stereoMax / 2;
            int half = stereoMax / 2;

            // Effect sources ignore AudioListener.pause, so they keep sounding while Update pauses
            // the listener.
            sfxSource.ignoreListenerPause = true;
            for (int r = 0; r <= stereoMax; r++)
            {
                GameObject stereo = GameObject.Instantiate(sfxSource.gameObject);
                sfxSourceStereo[r] = stereo.GetComponent<AudioSource>();
                sfxSourceStereo[r].ignoreListenerPause = true;
            }
            // Parenting is a separate pass because cloning sfxSource after copies were attached to
            // it would clone those copies as children too.
            for (int r = 0; r <= stereoMax; r++)
            {
                sfxSourceStereo[r].transform.parent = sfxSource.transform;
            }
            sfxSourceStereo[0].panStereo = 0f;
            float max = 0.5f;
            // With stereoMax 20, mid is 10: slots 1..10 pan from -0.5 to 0 and slots 10..20 from 0
            // to 0.5.
            for (int i = 1; i <= half; i++)
                sfxSourceStereo[i].panStereo = Mathf.Lerp(-max, 0f, Mathf.InverseLerp(1, mid, i));

            // Slot mid is set to 0 by both loops. Example: slot 5 gives InverseLerp 4/9 ≈ 0.44 and
            // pan about -0.28; slot 15 gives 0.5 and pan 0.25.
            for (int i = half; i <= stereoMax; i++)
                sfxSourceStereo[i].panStereo = Mathf.Lerp(0f, max, Mathf.InverseLerp(mid, stereoMax, i));
            // The end slots are then forced to hard left and right, so only slots 1 and stereoMax
            // reach full pan, while their neighbours sit near ±0.44.
            sfxSourceStereo[1].panStereo = -1f;
            sfxSourceStereo[mid].panStereo = 0f;
            sfxSourceStereo[stereoMax].panStereo = 1f;
        }
        else Destroy(gameObject);
    }

    /// <summary>
    /// Stored values are whole percentages, so the defaults give SFX 0.4, Music 1 and Overall 1,
    /// and each SetAudioVolume call writes the value back. Narration and voice are not loaded and
    /// keep their field values.
    /// </summary>
    void LoadSettings()
    {
        string section = "Audio Volume";
        SetAudioVolume(AudioType.SFX, SettingsPref.GetInt(section, "SFX", 40) * 0.01f);
        SetAudioVolume(AudioType.Music, SettingsPref.GetInt(section, "Music", 100) * 0.01f);
        // SFX and Music are first applied with the field's overall value; loading Overall last
        // reapplies both with the stored overall factor.
        SetAudioVolume(AudioType.Overall, SettingsPref.GetInt(section, "Overall", 100) * 0.01f);
        section = "Accessibility";
        Game.accessibiltyFlashes = GetBool(section, "Flash");
        Game.accessibiltyScreenShake = GetBool(section, "Screen Shake");
        Game.accessibiltyColorBlindness = GetBool(section, "Color Blindness");
        Game.accessibiltyCameraMovement = GetBool(section, "Camera Scale");
        Game.accessibiltyInterfaceSize = GetBool(section, "Interface Size");
    }

    /// <summary>
    /// Compares the stored text with On, ignoring case; a missing key reads as On, so every flag
    /// defaults to true, and any other text gives false.
    /// </summary>
    static bool GetBool(string section, string key)
    {
        return (string.Compare(SettingsPref.GetString(section, key, "On"), "On", true) == 0);
    }

    /// <summary>
    /// Maps stereo -1..1 onto slots 1..stereoMax, truncating, with values outside that range
    /// clamped by InverseLerp. Example: 0 gives percent 0.5 and Lerp 10.5, so slot 10 with pan 0;
    /// -1 gives slot 1 and 1 gives slot 20.
    /// </summary>
    public static AudioSource GetAudioStereo(float stereo)
    {
        if (current == null)
            return null;

        int index = 0;
        {
            float percent = Mathf.InverseLerp(-1f, 1f, stereo);
            index = (int)Mathf.Lerp(1, stereoMax, percent);
        }

        return current.GetStereo(index);
    }

    private AudioSource GetStereo(int index)
    {
        return sfxSourceStereo[index];
    }

    /// <summary>
    /// Only Narration and Voice get their own sources; SFX, Music and Overall all use the main
    /// effect source. A current manager is required.
    /// </summary>
    public static AudioSource GetAudioSource(AudioType audioSetting)
    {
        AudioSource audio = current.sfxSource;
        switch (audioSetting)
        {
            case AudioType.Narration:
                audio = current.narrationSource;
                break;
            case AudioType.Voice:
                audio = current.voiceSource;
                break;
        }
        return audio;
    }

    /// <summary>
    /// When addOverall is false the raw per-type value is returned; when it is true it is
    /// multiplied by the overall volume. With no manager the result is 1.
    /// </summary>
    public static float GetVolume(AudioType audioSetting, bool addOverall = true)
    {
        if (!addOverall && (current != null))
        {
            switch (audioSetting)
            {
                case AudioType.SFX:
                    return current.volumeSFX;
                case AudioType.Music:
                    return current.volumeMusic;
                case AudioType.Narration:
                    return current.volumeNarration;
                case AudioType.Voice:
                    return current.volumeVoice;
                case AudioType.Overall:
                    return current.volumeOverall;
            }
        }

        if (current != null)
        {
            switch (audioSetting)
            {
                case AudioType.SFX:
                    return current.volumeSFX * current.volumeOverall;
                case AudioType.Music:
                    return current.volumeMusic * current.volumeOverall;
                case AudioType.Narration:
                    return current.volumeNarration * current.volumeOverall;
                case AudioType.Voice:
                    return current.volumeVoice * current.volumeOverall;
                case AudioType.Overall:
                    return current.volumeOverall;
            }
        }

        return 1f;
    }
    /// <summary>
    /// Only SFX, Music and Overall are written to settings, as whole percentages rounded to the
    /// nearest, so 0.4 is stored as 40. Narration and voice change only in memory and touch no source.
    /// </summary>
    public static void SetAudioVolume(AudioType audioSetting, float volume)
    {
        if (current == null)
            return;

        string section = "Audio Volume";
        switch (audioSetting)
        {
            case AudioType.SFX:
                SettingsPref.SetInt(section, "SFX", Mathf.RoundToInt(volume * 100));
                current.volumeSFX = volume;
                SetAudioSourceVolume(AudioType.SFX, volume);
                break;
            case AudioType.Music:
                SettingsPref.SetInt(section, "Music", Mathf.RoundToInt(volume * 100));
                current.volumeMusic = volume;
                SetAudioSourceVolume(AudioType.Music, volume);
                break;
            case AudioType.Narration:
                current.volumeNarration = volume;
                break;
            case AudioType.Voice:
                current.volumeVoice = volume;
                break;
            // Overall is stored before the sources are refreshed because SetAudioSourceVolume
            // reads it; music and effect sources are then recomputed from their own saved levels.
            case AudioType.Overall:
                current.volumeOverall = volume;
                SettingsPref.SetInt(section, "Overall", Mathf.RoundToInt(volume * 100));
                SetAudioSourceVolume(AudioType.Music, current.volumeMusic);
                SetAudioSourceVolume(AudioType.SFX, current.volumeSFX);
                break;
        }
    }

    /// <summary>
    /// Effect sources get an extra 0.6 factor: SFX 0.4 with overall 1 sets 0.4 × 1 × 0.6 = 0.24 on
    /// the main source and every panned copy.
    /// </summary>
    private static void SetAudioSourceVolume(AudioType audioSetting, float volume)
    {
        AudioSource audio = current.sfxSource;
        switch (audioSetting)
        {
            case AudioType.SFX:
                audio.volume = volume * current.volumeOverall * 0.6f;
                foreach (AudioSource source in current.sfxSourceStereo)
                    source.volume = volume * current.volumeOverall * 0.6f;
                break;
            case AudioType.Music:
                current.musicSourceLoop.volume = volume * current.volumeOverall;
                current.musicSourceEnd.volume = volume * current.volumeOverall;
                current.musicSourceStart.volume = volume * current.volumeOverall;
                break;
            case AudioType.Narration:
                audio = current.narrationSource;
                audio.volume = volume * current.volumeOverall;
                break;
            case AudioType.Voice:
                audio = current.voiceSource;
                audio.volume = volume * current.volumeOverall;
                break;
        }
    }


    public static void PlayAudio(AudioClip clip, float volumeScale = 1f)
    {
        PlayAudio(AudioType.SFX, clip, volumeScale);
    }

    /// <summary>
    /// The checks run in order and each returns silently: a load-scene system present, scenes not
    /// yet loaded, audio forced off, no manager, or muted.
    /// </summary>
    public static void PlayAudio(AudioType audioSetting, AudioClip clip, float volumeScale = 1f)
    {
        if (Game.HasLoadScenesSystem)
            return;
        if (!Game.LoadScenesLoaded)
            return;
        if (ForceAudioOff)
            return;

        if (current == null)
            return;
        if (current.mute)
            return;
        current.PlayOneShot(audioSetting, clip, volumeScale);
    }


    /// <summary>
    /// Named requests go through the library lookup in the string PlayOneShot, which plays on the
    /// main effect source, not a panned copy.
    /// </summary>
    public static void PlayAudio(string clip, float volumeScale = 1f)
    {
        PlayAudio(AudioType.SFX, clip, volumeScale);
    }

    public static void PlayAudio(AudioType audioSetting, string clip, float volumeScale = 1f)
    {
        if (Game.HasLoadScenesSystem)
            return;
        if (!Game.LoadScenesLoaded)
            return;
        if (ForceAudioOff)
            return;

        if (current == null)
            return;
        if (current.mute)
            return;
        current.PlayOneShot(audioSetting, clip, volumeScale);
    }

    AudioClip GetIngameMusic()
    {
        return defaultMusic;
    }

    /// <summary>
    /// Listener pause halts sources that do not ignore it, while the effect sources set up in Awake
    /// keep playing.
    /// </summary>
    public static void PauseMusic()
    {
        AudioListener.pause = true;
    }
    public static void UnpauseMusic()
    {
        AudioListener.pause = false;
    }

    /// <summary>
    /// Returns early when the intro and loop clips are already assigned and either is playing, so
    /// repeated calls do not restart the music. Otherwise it plays the intro once, stops the end
    /// source and queues the loop.
    /// </summary>
    public void PlayMusicStart()
    {
        if (current.musicSourceStart.clip == musicStart)
            if (current.musicSourceLoop.clip == musicLoop)
                if (current.musicSourceStart.isPlaying || current.musicSourceLoop.isPlaying)
                    return;

        current.musicSourceStart.Stop();
        current.musicSourceStart.clip = musicStart;
        current.musicSourceStart.loop = false;
        current.musicSourceStart.Play();

        current.musicSourceEnd.Stop();

        current.musicSourceLoop.Stop();
        current.musicSourceLoop.clip = musicLoop;
        current.musicSourceLoop.loop = true;
        // The loop is scheduled on the DSP clock to begin exactly when the intro ends, for a
        // gapless join; with no intro it begins at once.
        current.musicSourceLoop.PlayScheduled(AudioSettings.dspTime + (musicStart ? musicStart.length : 0f));

        // Clearing musicEndPlayed lets PlayMusicEnd run once more for this piece.
        checkPointTime = 0;
        musicEndPlayed = false;
        Debug.LogError("PlayMusicStart()");
    }
    public void PlayMusicEnd()
    {
        // The guard means the ending plays only once per PlayMusicStart; intro and loop stop and
        // the end clip fires as a one-shot on the end source.
        if (musicEndPlayed)
            return;

        musicEndPlayed = true;

        current.musicSourceStart.Stop();
        current.musicSourceLoop.Stop();
        current.musicSourceEnd.PlayOneShot(musicEnd, 1f);
    }
    /// <summary>
    /// A null clip stops and clears the loop source. The same-clip check needs a non-null end clip,
    /// so with clipEnd null every call restarts playback from the beginning.
    /// </summary>
    public void PlayMusic(AudioClip clip, AudioClip clipEnd = null, float volumeScale = 1f, bool loop = true)
    {
        isNormal = true;
        if (clip == null)
        {
            current.musicSourceLoop.Stop();
            current.musicSourceLoop.clip = null;
            return;
        }

        Debug.Log("test play");
        if ((clip == musicStart) && (clipEnd != null) && (clipEnd == musicEnd))
            return;

        // The clip fills both the intro and loop slots. When playNextForce is set PlayMusicStart
        // runs first, but the block below then stops both sources and plays the clip directly on
        // the loop source with the loop flag passed in.
        musicStart = clip;
        musicLoop = clip;
        musicEnd = clipEnd;
        if (playNextForce)
        {
            playNextForce = false;
            PlayMusicStart();
        }

        if ((current != null) && (current.musicSourceLoop != null))
        {
            current.musicSourceLoop.loop = loop;
            current.musicSourceStart.Stop();
            current.musicSourceLoop.Stop();
            current.musicSourceLoop.clip = clip;
            if (clip != null)
                current.musicSourceLoop.Play();
        }
    }

    public void StopMusic()
    {
        current.musicSourceStart.Stop();
        current.musicSourceLoop.Stop();
        current.musicSourceEnd.Stop();
    }

    public void PlayStageMusic(AudioClip clip, AudioClip clipStart = null, AudioClip clipEnd = null)
    {
        // Nothing changes when the loop source is playing and all three clips match the stored
        // ones.
        if (current.musicSourceLoop.isPlaying && musicLoop == clip && musicStart == clipStart && musicEnd == clipEnd)
            return;

        isNormal = true;

        if (clip == null)
        {
            current.musicSourceLoop.Stop();
            current.musicSourceLoop.clip = null;
            return;
        }

        // The clips are only stored here; playback starts at once only when playNextForce is set,
        // otherwise on a later PlayMusicStart call.
        musicLoop = clip;
        musicStart = clipStart;
        musicEnd = clipEnd;

        if (playNextForce)
        {
            playNextForce = false;
            PlayMusicStart();
            return;

        }
    }

    /// Method that plays a sound from the selected audio source 
    /// (type of sound)
    public void PlayOneShot(AudioType audioType, AudioClip clip, float volumeScale = 1)
    {
        if (NoNewAudio)
            return;

        // Music requests go to PlayMusic, which restarts the clip; other types play on the source
        // returned by GetAudioSource.
        if (audioType == AudioType.Music)
            PlayMusic(clip, null, volumeScale);
        else
        {
            if (lastPlayed == clip)//if last clip palyed is the same as the one we are about to play return
                return;
            GetAudioSource(audioType).PlayOneShot(clip, volumeScale);
            // Example: a clip played at time 3.00 sets refreshTime to 3.04, and the same clip is
            // skipped until LateUpdate runs in a frame later than 3.04.
            lastPlayed = clip;
            refreshTime = Time.time + allowedGap;
        }
    }
    /// <summary>
    /// Drops the request when new audio is blocked, scenes are loading, the name is unknown, the
    /// frame took over a second, or the level loaded less than a second ago.
    /// </summary>
    public void PlayOneShot(AudioType audioType, string clipname, float volumeScale = 1)
    {
        if (NoNewAudio)
            return;
        if (Game.HasLoadScenesSystem)
            return;
        if (!Game.LoadScenesLoaded)
            return;

        AudioLibrary.SoundClip soundClip = audioLibrary.GetClip(clipname);
        if (soundClip == null)
            return;


        if (Time.deltaTime > 1f)
            return;
        if (Time.timeSinceLevelLoad < 1f)
            return;

        AudioClip clip = soundClip.clip;

        if (lastPlayedName == clipname)
            return;
        lastPlayedName = clipname;
        float vol = soundClip.clipVolume;

        // Camera shake is applied before the same-frame check below, so it still fires when that
        // check stops playback.
        if (soundClip != null)
            soundClip.CheckCameraShake();

        //add clip if not alreadt playing this frame
        if (soundClip.playedFrame == Time.frameCount)
            return;
        soundClip.playedFrame = Time.frameCount;
        // The main clip plays only when clipVolume is positive, at volumeScale × clipVolume; a
        // Music-type request here still lands on the main effect source.
        if (soundClip.clipVolume > 0f)
            GetAudioSource(audioType).PlayOneShot(clip, volumeScale * soundClip.clipVolume);
        for (int r = 0; r < soundClip.clips.Length; r++)
        {
            // Extra clips use volumeScale, treated as 1 when it is 0, times their clipsVolume
            // entry if one exists. Example: scale 0 and entry 0.5 give 0.5; a clip past the end of
            // clipsVolume plays at the bare scale.
            vol = volumeScale;
            if (vol == 0) vol = 1f;
            if (r < soundClip.clipsVolume.Length)
                vol *= soundClip.clipsVolume[r];
            if (soundClip.clips[r] != null)
                if (vol > 0f)
                    GetAudioSource(audioType).PlayOneShot(soundClip.clips[r], vol);
        }
        // Recording the main clip also stops the AudioClip overload from replaying it within the
        // gap.
        lastPlayed = clip;
        refreshTime = Time.time + allowedGap;
    }

    /// <summary>
    /// Stores the current DSP clock; PlayMusicStart resets this value to 0.
    /// </summary>
    public void SaveCheckPointTime()
    {
        checkPointTime = AudioSettings.dspTime;
    }

    public void Update()
    {
        // Audio pauses on game over or pause. In edit mode it stays paused unless scrubbing or
        // playing, and while not playing the loop source is pinned to the seek time every frame.
        bool pause = Game.gameOver || Game.paused;
        float timescale = Game.TimeScale;
        if (Game.editMode)
        {
            pause = true;
            if (Game.scrubbing)
            {
                Scrub();
                pause = false;
            }

            if (Game.playing)
                pause = false;
            else
                Scrub();
        }

        wasPaused = pause;
        if (pause)
        {
            PauseMusic();
            return;
        }
        else
            UnpauseMusic();

    }

    public void ResetToCheckPoint()
    {
    }
    /// <summary>
    /// Moves the loop source's playhead, and clamps seeks past the end to 0.01 s before it so the
    /// time stays inside the clip. Example: a 120 s clip with seek 130 gives 119.99.
    /// </summary>
    public void Scrub(float seek)
    {

        if ((musicSourceLoop.clip != null) && (seek > musicSourceLoop.clip.length))
        {
            musicSourceLoop.time = musicSourceLoop.clip.length - 0.01f;
        }
        else
            musicSourceLoop.time = seek;
    }

    public void Scrub()
    {
        Scrub(Game.areaSeek);
    }


    /// <summary>
    /// Once the gap has passed, forgets the last clip and name so both PlayOneShot paths accept
    /// repeats again.
    /// </summary>
    public void LateUpdate()
    {
        if (refreshTime < Time.time)
        {
            lastPlayed = null;
            lastPlayedName = "";
        }
    }

    /// <summary>
    /// Plays the named sound at scale 1 through the string path, which uses the main effect source
    /// rather than a panned copy.
    /// </summary>
    public static void PlayAudioStereo(string clipName, Vector3 position)
    {
        PlayAudio(clipName, 1);
    }

    public static void PlayAudio(AudioLibrary.SoundClip clipProp)
    {
        // In play mode camera shake is triggered before the mute and force-off checks, so it
        // happens even when no sound plays; outside play mode the call goes straight to the stereo
        // path.
        if (Application.isPlaying)
        {
            if (clipProp != null)
                if (clipProp != null)
                    clipProp.CheckCameraShake();

            if (ForceAudioOff || current == null)
                return;
            if (current.mute)
                return;
        }

        PlayOneShotStereo(AudioType.SFX, clipProp);
    }

    /// <summary>
    /// The default stereo of 0 picks the centre slot. Outside play mode the source may be null and
    /// clips go to EditorSFX; in play mode nothing plays without a manager.
    /// </summary>
    public static void PlayOneShotStereo(AudioType audioType, AudioLibrary.SoundClip clipProp, float volumeScale = 1, float stereo = 0)
    {
        if (Application.isPlaying)
        {
            if (clipProp == null)
                return;
        }
        clipProp.CheckCameraShake();

        AudioClip clip = clipProp.clip;
        float vol = clipProp.clipVolume;

        AudioSource source = GetAudioStereo(stereo);
        if (Application.isPlaying == false || source != null)
        {
            if (clipProp.CanPlay())
            {
                // Fader is floored at 0.3, so an entry with fader 0.1 still plays at 0.3 of its
                // scaled volume.
                float fader = clipProp.fader;
                if (fader <= 0.3f)
                    fader = 0.3f;
                if (clipProp.clipVolume > 0f)
                    PlayAudio(clip, volumeScale * clipProp.clipVolume * fader, source);
                // Extra clips here use volumeScale times their clipsVolume entry and the fader,
                // without the string path's substitution of 1 for a scale of 0.
                for (int r = 0; r < clipProp.clips.Length; r++)
                {
                    vol = volumeScale;
                    if (r < clipProp.clipsVolume.Length)
                        vol *= clipProp.clipsVolume[r];
                    if (vol > 0f)
                        if (clipProp.clips[r] != null)
                            PlayAudio(clipProp.clips[r], vol * fader, source);
                }
                // Each play lowers fader by 0.02; AudioLibrary.Update raises it again by 0.05 per
                // frame once the entry's countdown reaches -10.
                if (clipProp.audoFader)
                    clipProp.fader -= 0.02f;
            }

        }
        // Recording the clip feeds the same repeat gap that the AudioClip PlayOneShot checks.
        if (Application.isPlaying)
        {
            if (current != null)
            {
                current.lastPlayed = clip;
                current.refreshTime = Time.time + current.allowedGap;
            }
        }
    }

    private static void PlayAudio(AudioClip clip, float vol, AudioSource source)
    {
        // Outside play mode clips go to EditorSFX instead of a source, since the source may be
        // null there.
        if (Application.isPlaying == false)
        {
            EditorSFX.PlayClip(clip);
            return;
        }
        source.PlayOneShot(clip, vol);
    }
}
public static class EditorSFX
{
    static public void PlayClip(AudioClip clip, int startSample = 0, bool loop = false)
    {
    }

    static public void StopAllClips()
    {
    }
}
