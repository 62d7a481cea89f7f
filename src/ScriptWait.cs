/*
 * Action that reports completion after time seconds, counted down by Game.DeltaTime once per
 * frame; zero or negative time reports at once. Outside play mode it draws the remaining time at
 * the entity's position.
 */
using System.Collections;
using UnityEngine;
using System;

public class ScriptWait : ActionData
{
	public float time;

	public void OnValidate()
	{
		ScriptName("WAIT: " + time.ToString());
	}

	public override IEnumerator DoActionCoroutine(EntityBase ent, ActionData fromAction, ActionData actionData, object var, Action<object> results)
	{

		float currentTimer = time;
		if (currentTimer > 0) {
			while (true) {
				if(currentTimer <= 0) {
					break;
				}
				currentTimer -= Game.DeltaTime;
				if(!Application.isPlaying)
					Debug2Mono.DrawText(ent.transform.position, "Wait:" + currentTimer.ToString("F2"), null);
				yield return null;
			}
			results(null);
		} else {
			results(null);
		}
		yield return null;
	}
}
