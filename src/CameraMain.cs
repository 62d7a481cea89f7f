/*
 * Runs the menu-to-game handoff, a field of view kick and the frame freeze counter. Game.FromMenu
 * drops by one per frame, and the shake object stays disabled until it reaches zero.
 */
using UnityEngine;

public class CameraMain: MonoBehaviour
{
    public void Awake()
    {
        if (Game.FromMenu>0)
        {
            Common.EnableObject(simpleCameraShakeInCinemachine.gameObject, false);
        }
        // The starting field of view is the rest value that zoomShake eases back to.
        zoomShake= zoomShakeStart = simpleCameraShakeInCinemachine.VirtualCamera.m_Lens.FieldOfView;
    }
    public static CameraMain current;
    public static int frameFreeze=0;
    public SimpleCameraShakeInCinemachine simpleCameraShakeInCinemachine;
    float zoomShake = 60;
    float zoomShakeStart = 60;
    public CameraMain()
    {
        current = this;
    }
    public void Update()
    {
        if (Game.FromMenu>0)
        {
            Game.FromMenu--;
        }
        else
        {
            Common.EnableObject(simpleCameraShakeInCinemachine.gameObject, true);
        }
        zoomShake = Mathf.Lerp(zoomShake, zoomShakeStart, Time.deltaTime * 5);
        simpleCameraShakeInCinemachine.VirtualCamera.m_Lens.FieldOfView=zoomShake;

        // A shake request is consumed once: it starts a shake with Game.addCameraShakeStrength,
        // narrows the view by 0.5 and holds about 5 frames before timeScale is set back to 1.
        if (Game.addCameraShake==true)
        {
            frameFreeze = 5;
            simpleCameraShakeInCinemachine.Shake(3,Game.addCameraShakeStrength);
            Game.addCameraShake = false;
            zoomShake = zoomShakeStart-0.5f;
        }
        if (frameFreeze>0)
        {
            frameFreeze--;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    public void ShakeQuick()
    {
        simpleCameraShakeInCinemachine.Shake(1);
    }
}
