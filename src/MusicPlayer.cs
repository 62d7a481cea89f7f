/*
 * Drives the manager's music from a scene object that becomes the static current on enable. Every
 * Update it copies the music time into timer and requests play or stop again. The playing field
 * skips repeat requests, which would otherwise restart the clip because no end clip is given, and
 * playOnce disables the component after one Update.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    public AudioClip music;
    public AudioClip musicEnding;
    public bool stopMusic;
    AudioClip playing;
    public bool playOnce;
    public float timer;

    public static MusicPlayer current;

    void OnEnable()
    {
        current = this;
        if (stopMusic)
            StopMusic();
        else
            PlayMusic(music);
    }

    public void StopMusic()
    {
        if (AudioManager.current)
            AudioManager.current.PlayMusic(null);
        playing = null;
    }

    public void PlayMusic(AudioClip sound = null)
    {
        if (playing == sound)
            return;
        if (AudioManager.current)
        {
            AudioManager.current.PlayMusic(sound);
            playing = sound;
        }
    }

    public void Update()
    {
        if (AudioManager.current)
            timer = AudioManager.GetMusicTime();

        if (stopMusic)
            StopMusic();
        else
            PlayMusic(music);
        if (playOnce)
            enabled = false;
    }
}
