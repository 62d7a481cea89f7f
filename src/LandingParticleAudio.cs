/*
 * Plays the playSFX sound at this object's position once each time the lightning sprite becomes
 * visible. It rearms only when the sprite's alpha returns to exactly zero.
 */
using UnityEngine;

public class LandingParticleAudio : MonoBehaviour
{
	public SpriteRenderer lightning;

    public string playSFX = "Generic Enemy Spawn";

	public AudioClip clip;
	public float volume = 1f;

    private bool playedAudio;

	private void Update()
	{
		if (lightning.color.a == 0f)
		{
			playedAudio = false;
		}
		else
		{
			if (playedAudio)
				return;
			PlayAudio();
            playedAudio = true;
		}
	}

    private object PlayAudio()
	{
		AudioManager.PlayAudioStereo(playSFX, base.transform.position);
		return null;
    }
}
