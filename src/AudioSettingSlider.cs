/*
 * Binds a 0–100 slider to one volume type. Enabling shows the raw stored volume without counting
 * as a change, and each later move saves the value as a fraction and plays UI_Move.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioSettingSlider : MonoBehaviour
{
    public AudioType audioSetting = AudioType.Voice;
    public Slider slider;
    float lastVolume = -1f;

    void OnEnable()
    {
        lastVolume = slider.value = AudioManager.GetVolume(audioSetting, false) * 100;
    }
    void Update()
    {
        if (lastVolume != slider.value)
        {
            lastVolume = slider.value;
            AudioManager.SetAudioVolume(audioSetting, lastVolume * 0.01f);
            AudioManager.PlayAudio("UI_Move");
        }
    }
}
