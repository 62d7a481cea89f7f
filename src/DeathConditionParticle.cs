/*
 * Deactivates the entity noParticleDieAtTime seconds after Init. On Init it also fast-forwards the
 * entity visual's particle system by particleStartTime seconds before playing it.
 */
using UnityEngine;

public class DeathConditionParticle : DeathCondition
{
	public float particleStartTime;
	public float noParticleDieAtTime = 5f;

    public override void Init(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		ent.StartCoroutine(DoActionCoroutine(ent, fromAction, actionData, var, delegate
		{

		}));
		// A negative particleStartTime skips the fast-forward. A value of 0.5 starts the effect as
		// if it had already run for half a second.
		if (particleStartTime >= 0f && ent != null && ent.GetVisual() != null && ent.GetVisual().particleSystem != null)
		{
			ParticleSystem particleSystem = ent.GetVisual().particleSystem;
			particleSystem.Simulate(particleStartTime, true);
			particleSystem.Play();
		}
	}

	public override System.Collections.IEnumerator DoActionCoroutine(EntityBase ent, ActionData fromAction, ActionData actionData, object var, System.Action<object> results)
	{
		yield return new WaitForSeconds(noParticleDieAtTime);
		ent.Deactivate();
	}
}
