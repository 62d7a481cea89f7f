/*
 * Makes a particle trail, and an optional trail renderer, follow the from transform. Reset queues
 * a restart. Finish clears from, so that Update stops emission and then deactivates the owning
 * entity once no particles remain.
 */
using UnityEngine;

public class CharacterShadowTrail : MonoBehaviour
{
    public EntityBase ent;
    public Transform from;
    public ParticleSystem fireTrail;
    public TrailRenderer trailRenderer;

    public bool alive;
    private bool play;

    public bool limitOnBoundary;

    internal void Reset(bool force = false)
    {
        if (fireTrail.isPlaying || force)
        {
            fireTrail.Clear();
            fireTrail.Stop();
            if (trailRenderer != null)
            {
                trailRenderer.Clear();
            }
            // Update reads this flag on the next frame that has a valid from, then starts the
            // particles and the renderer again.
            play = true;
        }
    }

    internal void Finish()
    {
        from = null;
    }

    private void Update()
    {
        if(from == null)
        {
            if (trailRenderer != null)
            {
                trailRenderer.emitting = false;
            }
            if (fireTrail.isPlaying)
			{
				fireTrail.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            }
            else
            {
				// Deactivation waits until the particle count reaches zero, so particles already
				// emitted can finish their lifetime.
				if (fireTrail.particleCount <= 0)
				{
					ent.Deactivate();
				}
			}
            return;
        }
        transform.position = from.position;
        if (limitOnBoundary)
        {
            Game.GetBoundaryLength();
        }
        if (play)
        {
            play = false;
            fireTrail.Play();
            if (trailRenderer != null)
            {
                trailRenderer.emitting = true;
            }
        }
        alive = false;
    }
}
