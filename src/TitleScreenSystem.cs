/*
 * Plays title-screen hit feedback: each hit tilts the UI panel at random, shakes the camera,
 * spawns a spark at the up or down marker and plays layered sounds. Shake instead spawns a landing
 * particle at the character. A static field exposes the instance constructed last.
 */
using UnityEngine;

public class TitleScreenSystem : MonoBehaviour
{
    public static TitleScreenSystem current;

    public Transform mainCharacter;
    public Transform hitSparkUp;
    public Transform hitSparkDown;
    public SimpleCameraShakeInCinemachine simpleCameraShakeInCinemachine;
    public Transform uiPanel;

    private int hitCount;

    /// <summary>
    /// Set in the constructor, so current is whichever instance was constructed most recently;
    /// nothing here clears it.
    /// </summary>
    public TitleScreenSystem()
    {
        current = this;
    }

    public void ShakeUI()
    {
        // The rotation is replaced rather than added to, so the tilt always stays within ±4.5
        // degrees around z.
        uiPanel.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(-4.5f, 4.5f));
    }

    public void HitUp()
    {
        ShakeUI();
        simpleCameraShakeInCinemachine.Shake(1);
        BulletSettings.AddHitParticle(hitSparkUp.position, true);
        AudioManager.PlayAudioStereo("whiff", transform.position);
        hitCount++;
        // HitUp and HitDown share hitCount, so the extra grunt plays on every second hit of either
        // kind, such as the second and fourth calls overall.
        if (hitCount % 2 == 0)
        {
            AudioManager.PlayAudioStereo("hero grunt 1", transform.position);
        }
        AudioManager.PlayAudioStereo("hero grunt 2", transform.position);
        AudioManager.PlayAudioStereo("enemy hit 1", transform.position);
    }

    public void HitDown()
    {
        ShakeUI();
        simpleCameraShakeInCinemachine.Shake(1);
        BulletSettings.AddHitParticle(hitSparkDown.position, true);
        AudioManager.PlayAudioStereo("whiff", transform.position);
        hitCount++;
        if (hitCount % 2 == 0)
        {
            AudioManager.PlayAudioStereo("hero grunt 1", transform.position);
        }
        AudioManager.PlayAudioStereo("hero grunt 2", transform.position);
        AudioManager.PlayAudioStereo("enemy hit 2", transform.position);
    }

    public void Shake()
    {
        ShakeUI();
        BulletSettings.AddLandParticle(mainCharacter.position);
        simpleCameraShakeInCinemachine.Shake(1);
    }
}
