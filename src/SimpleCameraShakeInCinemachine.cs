/*
 * Drives the Perlin noise gains of the virtual camera at index 0 from a countdown. Shake sets the
 * countdown to ShakeDuration and stores a strength factor; Update lowers it each frame and scales
 * both gains by the time that is left.
 */
using UnityEngine;
using Cinemachine;

public class SimpleCameraShakeInCinemachine : MonoBehaviour
{
    public float ShakeDuration = 0.1f;

    public float ShakeAmplitude = 10f;

    public float ShakeFrequency = 2f;
    private float ShakeElapsedTime;

    public float multiply = 2;
    float multiplyOffset = 1;
    public float frequencyGainOffset;
    public float amplitudeGainOffset;
    public CinemachineVirtualCamera VirtualCamera;


    private CinemachineBasicMultiChannelPerlin virtualCameraNoise;


    private void Start()
    {
        if (VirtualCamera!=null)
        {
            virtualCameraNoise = VirtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        }
    }

    /// <summary>
    /// Both overloads ignore duration; the length always comes from ShakeDuration.
    /// </summary>
    public void Shake(float duration=1)
    {
        Shake(1,1);
    }

    public void Shake(float duration,float multiplyOffset=1)
    {
        this.multiplyOffset = multiplyOffset;
        ShakeElapsedTime = ShakeDuration * 1;
    }

    void Update()
    {
        // When the clear flag is set, any pending addCameraShake2 request is discarded.
        if (Game.addCameraShake2Clear==true)
        {
            Game.addCameraShake2 = false;
        }
        if (Game.addCameraShake2 == true)
        {
            Shake(1);
            Game.addCameraShake2 = false;
        }
        // VirtualCamera is replaced each frame by the camera at index 0.
        CinemachineVirtualCamera newVirtualCamera = (CinemachineVirtualCamera)CinemachineCore.Instance.GetVirtualCamera(0);
        CinemachineBasicMultiChannelPerlin newVirtualCameraNoise = newVirtualCamera != null ? newVirtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>() : null;
        this.VirtualCamera = newVirtualCamera;

        if (newVirtualCamera != null && newVirtualCameraNoise != null)
        {

            if (ShakeElapsedTime > 0)
                ShakeElapsedTime -= Time.deltaTime;
            else
                ShakeElapsedTime = 0;

            // Amplitude is 16 times the time left times multiply times multiplyOffset, and
            // frequency is half of that: with the defaults this starts at 3.2 and 1.6 and falls to
            // 0 over 0.1 s.
            newVirtualCameraNoise.m_AmplitudeGain = 0 + ((ShakeElapsedTime * 4) * (2*multiply*multiplyOffset)*2);
            newVirtualCameraNoise.m_FrequencyGain = 0 + ((ShakeElapsedTime * 4) * (multiply * multiplyOffset)*2);
        }
        
    }
}
