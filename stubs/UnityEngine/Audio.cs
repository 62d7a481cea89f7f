// Stand-in for UnityEngine's audio: clips are names with a length (blank placeholders); a source plays for the clip's length and what started is visible to the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class AudioSettings
    {
        /// <summary>
        /// Here dspTime is the stub's frame-stepped Time.realtimeSinceStartup, not the audio
        /// system's own clock as in Unity.
        /// </summary>
        public static double dspTime => Time.realtimeSinceStartup;
    }

    public class AudioSource : Behaviour
    {
        public struct Started
        {
            public string clip;
            public string source;
            public float volume;
            public bool oneShot;
        }

        /// <summary>Every sound started since the host last cleared the list.</summary>
        public static readonly List<Started> startedSounds = new List<Started>();

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float panStereo;
        public bool ignoreListenerPause;
        public float time;
        bool playing;
        double scheduledAt = -1;

        public bool isPlaying => playing && !(AudioListener.pause && !ignoreListenerPause);

        void Record(AudioClip sound, float scale, bool oneShot)
        {
            if (sound != null)
                startedSounds.Add(new Started { clip = sound.name, source = name, volume = volume * scale, oneShot = oneShot });
        }

        public void Play()
        {
            time = 0f;
            playing = clip != null;
            scheduledAt = -1;
            Record(clip, 1f, false);
        }

        /// <summary>
        /// The start is checked once per frame in EngineUpdate, so playback begins on the first
        /// frame at or past dspTime, not on the exact sample as in Unity.
        /// </summary>
        public void PlayScheduled(double dspTime)
        {
            time = 0f;
            playing = false;
            scheduledAt = dspTime;
        }

        public void Stop()
        {
            playing = false;
            scheduledAt = -1;
        }

        public void PlayOneShot(AudioClip sound, float volumeScale = 1f) => Record(sound, volumeScale, true);

        internal override bool UpdatedByEngine => true;

        internal override void EngineUpdate()
        {
            if (scheduledAt >= 0 && AudioSettings.dspTime >= scheduledAt)
            {
                scheduledAt = -1;
                Play();
            }
            if (!isPlaying)
                return;
            time += Time.unscaledDeltaTime;
            if (time >= clip.length)
            {
                if (loop)
                    time -= clip.length;
                else
                    playing = false;
            }
        }
    }
}
