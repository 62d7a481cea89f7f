/*
 * As a coroutine, runs doAction every frame until stopped, each time with this as source and an
 * empty one-slot var, reporting each result.
 */
using System.Collections;
using UnityEngine;

public class EntityActionBackground : ActionData
{
	public ActionData doAction;

	public override IEnumerator DoActionCoroutine(EntityBase ent, ActionData fromAction, ActionData actionData, object var, System.Action<object> results)
	{
		while (true)
		{
			object result = null;
			result = doAction.DoAction(ent, this, actionData, new object[1]);
			results(result);
			yield return new WaitForEndOfFrame();
		}
	}
}
