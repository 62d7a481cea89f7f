/*
 * A condition action that chooses between passedAction and failedAction. DoActionCustom runs one
 * of them on the entity once, while DoActionCoroutine re-checks every frame. The check is
 * IsConditionPassedCustom, which subclasses override and which returns false here. When
 * forceConditionPass is set, the next check passes and the flag clears itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EntityCondition : Statistic
{
	public bool forceConditionPass;

	public ActionData passedAction;
	public ActionData failedAction;

	private EntityBase LookForPossibleEnt()
	{
		// Climbs to the root transform and returns the entity of the first EntityConditionUpdate
		// found under it.
		Transform ending = transform;
		for (; ending.parent != null; ending = ending.parent)
		{
		}

		return ending.GetComponentInChildren<EntityConditionUpdate>().entity;
	}

	public virtual bool IsConditionPassedCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		return false;
	}

	bool IsConditionPassed(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		if (forceConditionPass)
		{
			forceConditionPass = false;
			return true;
		}


		// The custom check always receives passedAction as actionData, whatever was passed in.
		return IsConditionPassedCustom(ent, fromAction, passedAction, var);
	}

	// for better or for worst.. use this with action condition and results instead of actions
	public override object DoAction_Condition(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		return DoAction(ent, fromAction, actionData, var);
	}

	public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		object results = null;
		// Whichever branch runs, its hook is called even when that branch's action is null;
		// results then stays null.
		if (IsConditionPassed(ent, fromAction, passedAction, var))
		{
			if (passedAction != null)
			{
				results = ent.DoAction(ent, fromAction, passedAction, var);
			}

			ActionWhenPassed();
		}
		else
		{
			if (failedAction != null)
			{
				results = ent.DoAction(ent, fromAction, failedAction, var);
			}

			ActionWhenFailed();
		}

		return results;
	}


	// nested coroutine support didn't happen
	public override IEnumerator DoActionCoroutine(EntityBase ent, ActionData fromAction, ActionData actionData, object var, System.Action<object> results)
	{
		// The loop never ends on its own; it has to be stopped from outside, and each pass waits one
		// frame.
		while (true)
		{
			IEnumerator coroutine = null;
			IEnumerator currentInner = null;
			bool pass = IsConditionPassed(ent, fromAction, actionData, var);
			ActionData playAction = null;
			if (pass)
			{
				playAction = passedAction;
			}
			else
			{
				playAction = failedAction;
			}

			if (playAction == null)
			{
				yield return null;
			}
			else
			{
				// The callback stores an inner enumerator when the played action reports one. Both
				// that enumerator and the started coroutine are then passed to
				// ScriptGroupBase.StopNestedCoroutine before the next frame.
				coroutine = playAction.DoActionCoroutine(
				ent, fromAction, actionData, var,
				(playedResults) =>
				{
					if (playedResults is System.Collections.IEnumerator)
					{
						currentInner =
							(System.Collections.IEnumerator)playedResults;
					}
				});


				ent.StartCoroutine(coroutine);
				ScriptGroupBase.StopNestedCoroutine(ent, coroutine);
				ScriptGroupBase.StopNestedCoroutine(ent, currentInner);
				yield return null;
			}
		}
	}

	public virtual void ActionWhenPassed()
	{
	}

	public virtual void ActionWhenFailed()
	{
	}
}
