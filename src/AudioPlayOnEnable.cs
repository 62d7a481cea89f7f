/*
 * Plays a clip and/or a named library sound on the second Update after the object is enabled, and
 * can clear or add camera shake; PlayAudio can also be called directly.
 */
using UnityEngine;
public class AudioPlayOnEnable : MonoBehaviour
{
    public AudioClip audioClip;
    public string audioString = "";
    public float volumeScale = 1f;
    public bool muteAudioClip;
    public bool forceCancelAnyCameraShake;
    public bool forceCameraShake;
    int frame;

    void OnEnable()
    {
        frame = 0;

    }
    void Update()
    {
        frame++;
        if (frame == 2)
            PlayAudio();
    }
    public void PlayAudio()
    {
        // Pushing the counter past 2 stops the automatic play from following a direct call.
        frame = 4;
        if (AudioManager.current)
        {
            if (muteAudioClip == false)
                AudioManager.current.PlayOneShot(AudioType.SFX, audioClip, volumeScale);
            if (audioString != "")
                AudioManager.PlayAudio(audioString, volumeScale);
            if (forceCancelAnyCameraShake)
                Game.ClearCameraShake();
        }
        if (forceCameraShake)
            Game.AddCameraShake(1f, 1f);
    }

}
