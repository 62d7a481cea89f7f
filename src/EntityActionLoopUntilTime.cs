/*
 * Times an action as a coroutine: doAction runs once after a frame, then once per frame while a
 * countdown from time stays above zero, getting the remaining time in var slot 1 and the previous
 * result in slot 2. results receives null right after the first run or, with waitTillEnd and a
 * positive time, when the countdown ends; without doAction it only waits out the time.
 */
using System.Collections;
using UnityEngine;

public class EntityActionLoopUntilTime : EntityActionBackground
{
	public float time;

	public bool waitTillEnd;

	public override IEnumerator DoActionCoroutine(EntityBase ent, ActionData fromAction, ActionData actionData, object var, System.Action<object> results)
	{
		Debug.LogError("EntityActionLoopUntilTime this" + base.transform.name);
		float currentTimer = time;
		if (doAction)
		{
			yield return new WaitForEndOfFrame();
			object prevResult = doAction.DoAction(ent, this, null, new object[3] { null, currentTimer, null });
			Debug.LogError("1");
			if (currentTimer > 0f)
			{
				Debug.LogError("2");
				object[] prevArray = prevResult as object[];
				ActionData actionToUse = null;
				// Later calls get that first result's slot 0 as target only when its exact type is
				// ActionData; otherwise they send null there.
				if (prevArray != null && prevArray[0] != null && prevArray[0].GetType() == typeof(ActionData))
				{
					actionToUse = (ActionData)prevArray[0];
					Debug.Log("gel");
				}
				Debug.LogError("3");
				if (!waitTillEnd)
				{
					results(null);
				}
				while (true)
				{
					Debug.LogError("EntityActionLoopUntilTime this" + base.transform.name + "currentTimer" + currentTimer);
					if (!Application.isPlaying)
					{
						Debug2Mono.DrawText(ent.transform.position, "Wait:" + currentTimer.ToString("F2"));
					}
					if (!(currentTimer > 0f))
					{
						break;
					}
					prevResult = doAction.DoAction(ent, this, actionToUse, new object[3] { actionToUse, currentTimer, prevResult });
					// E.g. time 1 with DeltaTime 0.25 runs the loop at 1, 0.75, 0.5 and 0.25, then
					// stops at 0.
					currentTimer -= Game.DeltaTime;
					yield return new WaitForEndOfFrame();
				}
				Debug.LogError("4");
				if (waitTillEnd)
				{
					results(null);
				}
			}
			else
			{
				Debug.LogError("5");
				results(null);
				yield return new WaitForEndOfFrame();
			}
		}
		else
		{
			while (true)
			{
				if (!Application.isPlaying)
				{
					Debug2Mono.DrawText(ent.transform.position, "Wait:" + currentTimer.ToString("F2"));
				}
				if (!(currentTimer > 0f))
				{
					break;
				}
				currentTimer -= Game.DeltaTime;
				yield return new WaitForEndOfFrame();
			}
			Debug.LogError("done");
			results(null);
		}
		yield return null;
	}
}
