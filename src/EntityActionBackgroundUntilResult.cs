/*
 * Runs doAction each frame, reporting every result, and ends after the first non-null result;
 * doAction always runs at least once.
 */
using System.Collections;
using UnityEngine;

public class EntityActionBackgroundUntilResult : EntityActionBackground
{
	public override IEnumerator DoActionCoroutine(EntityBase ent, ActionData fromAction, ActionData actionData, object var, System.Action<object> results)
	{
		object result;
		do
		{
			result = doAction.DoAction(ent, this, actionData, new object[1]);
			results(result);
			yield return new WaitForEndOfFrame();
		}
		while (result == null);
	}
}
