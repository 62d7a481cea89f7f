/*
 * Keeps the audio source disabled until 0.1 seconds of frame time have passed.
 */
using UnityEngine;
public class AudioDelay : MonoBehaviour
{
    public AudioSource audioSource;
    float start = 0.1f;
    void Start()
    {

    }
    void Update()
    {
        start -= Time.deltaTime;
        audioSource.enabled = start < 0f;
    }
}
