/*
 * Sways its transform's local rotation. Each Euler angle is orbitScale times the sine of
 * speedScale * time * scale * 0.25, and time counts unscaled seconds, so the sway keeps running
 * while the game is paused.
 */
using NaughtyAttributes;
using UnityEngine;

public class UICameraCinemachine : MonoBehaviour
{
    [Slider(0.1f, 1f)]
    public float scale = 0.1f;
    public Vector3 orbitScale;
    public Vector3 speedScale = Vector3.one;
    public float time;
    private void OnValidate()
    {
        if (Application.isPlaying == false)
        {
            UpdateRot();
        }
    }
    public void OnEnable()
    {
        time = -1f*scale;
    }
    void Update()
    {
        time += Time.unscaledDeltaTime;
        UpdateRot();
    }
    private void UpdateRot()
    {
        // Example: scale 0.1, speed 1 and time 20 give 0.5 radians, sin ≈ 0.48, so an orbit of 10
        // yields about 4.8 degrees.
        var rot = speedScale * time * scale * 0.25f;

        rot.x = Mathf.Sin(rot.x);
        rot.y = Mathf.Sin(rot.y);
        rot.z = Mathf.Sin(rot.z);

        var orb = orbitScale;
        orb.x *= rot.x;
        orb.y *= rot.y;
        orb.z *= rot.z;

        transform.localRotation = Quaternion.Euler(orb);
    }
}
