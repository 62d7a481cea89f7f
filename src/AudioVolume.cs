using UnityEngine;
public class AudioVolume : MonoBehaviour
{
    public float volume = 1;
    public AudioType audioSetting;
    public AudioSource audioSource;

    void Update()
    {
        // GetVolume defaults to the type volume multiplied by overall.
        if (AudioManager.current != null)
            audioSource.volume = volume * AudioManager.GetVolume(audioSetting);
    }
}
