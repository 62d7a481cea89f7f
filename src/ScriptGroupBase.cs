/*
 * Runs a group's actions one after another as coroutines on the entity and repeats the whole
 * sequence according to loop. Each action reports through a callback, and what it reports can end
 * the loop, keep the group waiting, or pass an inner coroutine on to the caller's results
 * callback. Subclasses supply the actions through GetActionsGroup and can react in LoopEnded.
 */
using System.Collections;
using System;
using UnityEngine;
using System.Collections.Generic;

public class ScriptGroupBase : ActionBase
{
    /// <summary>
    /// Number of extra passes after the first: 0 runs the actions once, 2 runs them three times,
    /// and -999 repeats until the loop breaks.
    /// </summary>
    public int loop;
    /// <summary>
    /// While set, each action's wait ends at once and the loop breaks right after the current
    /// action starts.
    /// </summary>
    public bool forceCancel;
    public bool resetAllCoroutine = true;
    /// <summary>
    /// Count of LoopSystem runs in progress, incremented at the start and decremented after the
    /// final results call.
    /// </summary>
    public int playing;
    public virtual ActionData[] GetActionsGroup()
	{
		return null;
	}
	/// <summary>
	/// Collects T only from the direct children of root and sets each child active along the way;
	/// children without T are skipped.
	/// </summary>
	public T[] GetComponentsNoRoot<T>(GameObject root) where T : Component
    {
        List<T> results = new List<T>();
        foreach (Transform child in root.transform)
        {
            child.gameObject.SetActive(true);
            if (root.transform == child.parent)
            {
                T result = child.GetComponent<T>();
                if (result != null)
                {
                    results.Add(result);
                }
            }
        }
        return results.ToArray();
    }

	/// <summary>
	/// Starts the group as a coroutine on the entity and returns null at once; the results callback
	/// ignores its value.
	/// </summary>
	public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		if (resetAllCoroutine)
		{
			ent.ResetAllCoroutine();
		}
		ent.StartCoroutine(DoActionCoroutine(ent, fromAction, actionData, var,(results) =>
		{
			return;
		}));
		return null;
	}

	/// <summary>
	/// Like DoActionCustom, but returns the started LoopSystem enumerator so the caller can stop
	/// it, for example with StopNestedCoroutine.
	/// </summary>
	public IEnumerator StartScript(EntityBase ent, ActionData fromAction, ActionData actionData, object var) {
		IEnumerator loopSystemCoroutine = LoopSystem(ent, fromAction, actionData, var, (results) =>
		{
			return;
		});
		ent.StartCoroutine(loopSystemCoroutine);
		return loopSystemCoroutine;
	}

	public override IEnumerator DoActionCoroutine(EntityBase ent, ActionData fromAction, ActionData actionData, object var, Action<object> results)
	{
		yield return ent.StartCoroutine(LoopSystem(ent, fromAction, actionData, var, results));
	}
	/// <summary>
	/// Values an action may pass to its results callback to steer the loop.
	/// </summary>
	public enum SpecialAction
	{
		None = 0,
		EndLoop = 1,
    DontSkip = 2,
	}
	public virtual IEnumerator LoopSystem(EntityBase ent, ActionData fromAction, ActionData actionData, object var, Action<object> results)
	{
		playing += 1;
		ScriptGroupBase grp;
		if (var != null && var.GetType() == typeof(ScriptGroupBase))
			grp = (ScriptGroupBase)var;

		ActionData[] actions = GetActionsGroup();
		
		

		// Each action has one slot for its coroutine and one for any inner coroutine it exposes,
		// so both can be stopped before that action runs again on a later pass.
		IEnumerator[] enumerator = new IEnumerator[actions.Length];
		IEnumerator[] enumeratorInner = new IEnumerator[actions.Length];

		int loop = this.loop;
		int currentAction = 0;

		// A group without actions ends at once.
		bool loopBreak = actions.Length == 0;

		do {
			
			if (loopBreak) {
				break;
			}

			//reset results
			if (enumerator[currentAction] != null) {
				StopNestedCoroutine(ent, enumerator[currentAction]);
			}
			if (enumeratorInner[currentAction] != null) {
				StopNestedCoroutine(ent, enumeratorInner[currentAction]);
			}

			bool isCompleted = false;

			// The callback marks the action complete and inspects the reported value, either a
			// single value or an object[] handled item by item. An IEnumerator is stored as the
			// inner coroutine and passed to results, and EndLoop requests a break. DontSkip clears
			// the completion flag, so the wait continues until the action reports again.
			enumerator[currentAction] = actions[currentAction].DoActionCoroutine(ent, fromAction, actionData, var, new Action<object>((playedResultsRaw) => {
				isCompleted = true;
				object[] resultArray = null;
				if (playedResultsRaw != null && playedResultsRaw.GetType() == typeof(object[])) {
					resultArray = (object[])playedResultsRaw;
				}
					for (int i = 0; (resultArray != null && i < resultArray.Length) || i == 0; i++) {
						object playedResults = null;
						if (resultArray != null && i <resultArray.Length) {
							playedResults = resultArray[i];
						}

						if (playedResults == null) {
							playedResults = playedResultsRaw;
						}

						if (playedResults != null) {
							if (playedResults is IEnumerator) { //EXPOSE action now it is another coroutine
								enumeratorInner[currentAction] = (IEnumerator)playedResults;
								results(enumeratorInner[currentAction]);
							} else if (playedResults.GetType() == typeof(SpecialAction)) {
								switch ((SpecialAction)playedResults)
								{
								case SpecialAction.EndLoop:
									loopBreak = true;
									break;
							  case SpecialAction.DontSkip:
							    isCompleted = false;
							    continue;
								default:
									break;
								}
							}
						}
					}
				return;
			}));

			ent.StartCoroutine(enumerator[currentAction]);
			// Waits while the action is not done, unless forceCancel ends the wait for the cancel check
			// below.
			yield return new WaitWhile(()=>!isCompleted && !forceCancel);


			if (forceCancel)
			{
				loopBreak = true;
			}
			isCompleted = false;
			if (loopBreak) {
				break;
			}

			// Wrapping past the last action counts one pass. With loop 1, the second wrap makes it
			// -1 and the do-while exits; -999 never counts down.
			currentAction++;
			if (currentAction >= actions.Length) {
				if (loop != -999)
					loop--;
				currentAction = 0;
			}
		} while ((loop >= 0 || loop == -999));
		
		// On a break, every stored action coroutine is stopped, starting with its nested ones;
		// after a normal finish they are left running as they are.
		if (loopBreak) {
			for (int i = 0; i < enumerator.Length; i++) {
				if (enumerator[i] != null) {
					StopNestedCoroutine(ent, enumerator[i]);
				}
			}
		}
		// Tells the caller the group has finished, whether it broke off or ran out of passes.
		results(null);
		playing -= 1;
		LoopEnded(ent, fromAction, actionData, var);
		yield return null;
	}
	public virtual void LoopEnded(EntityBase ent, ActionData fromAction, ActionData actionData, object var) {
	}
    



    /// <summary>
    /// Follows the chain of Current values that are themselves enumerators, stopping the innermost
    /// first and the given coroutine last.
    /// </summary>
    public static void StopNestedCoroutine(EntityBase ent, IEnumerator coroutine)
    {
        if (coroutine != null)
        {
            if (coroutine.Current is IEnumerator)
            {
                ScriptGroupBase.StopNestedCoroutine(ent, (IEnumerator)coroutine.Current);
            }
            ent.StopCoroutine(coroutine);
        }
    }
}
