/*
 * Statistic subclass matching no action data by default; DoTheseActions chains the non-null
 * actions in order, each result becoming the next var, and returns the final value.
 */
using UnityEngine;

public class ActionBase : Statistic
{
	public override bool IsBaseActionData()
	{
		return false;
	}

	public override ActionData GetActionData()
	{
		return null;
	}

	public override bool IsActionData(ActionData from)
	{
		return false;
	}

	public virtual bool IsActionData(int from)
	{
		return false;
	}

	public object DoTheseActions(ActionData[] actions, EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		var result = var;
		foreach (ActionData a in actions)
		{
			if ((Object)a)
			{
				result = a.DoAction(ent, fromAction, actionData, result);
			}
		}
		return result;
	}
}
