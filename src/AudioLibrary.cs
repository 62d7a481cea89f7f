/*
 * Stores named sound entries, looked up by name with the first match winning, and throttles each
 * entry per frame, in edit mode too. Update counts each allowedFrame down to -10 and only then
 * raises fader by 0.05 per frame up to 1.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AudioLibrary : MonoBehaviour
{
    [System.Serializable]
    public class SoundClip
    {
        public string name;
        public AudioClip clip;
        public AudioClip[] clips;
        public float[] clipsVolume;
        public AudioClip[] variations;
        public int allowedFrame;
        public float cameraShake;
        public float clipVolume = 1f;
        public bool playDebug;
        public float fader = 0f;
        public bool audoFader;
        internal int playedFrame;

        public void CheckCameraShake()
        {
            if (cameraShake > 0)
            {
                Game.addCameraShake = true;
                Game.addCameraShakeStrength = cameraShake;
            }
        }
        internal AudioClip GetClip()
        {
            return clip;
        }

        /// <summary>
        /// Blocks while the countdown is above zero, then rearms it to 5, so one entry plays about
        /// once every five frames.
        /// </summary>
        public bool CanPlay()
        {
            if (allowedFrame > 0)
                return false;
            allowedFrame = 5;
            return true;
        }
    }

    public SoundClip[] soundClips;
    public void Update()
    {
        foreach (SoundClip c in soundClips)
        {
            // Outside play mode this leaves allowedFrame at -1 each frame, so CanPlay never blocks
            // and fader never rises.
            if (!Application.isPlaying)
                c.allowedFrame = 0;
            if (c.allowedFrame > -10)
                c.allowedFrame--;
            else
            if (c.fader < 1f)
                c.fader += 0.05f;
            else
                c.fader = 1f;
        }
    }

    public SoundClip GetClip(string name)
    {
        foreach (SoundClip c in soundClips)
        {
            if (c.name == name)
                return c;
        }
        Debug.Log("cant play " + name);
        return null;
    }

}
