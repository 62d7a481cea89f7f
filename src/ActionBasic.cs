/*
 * Wraps one actionData and delegates identity questions to it: GetActionData returns it, and both
 * IsActionData checks ask it, answering false when anything involved is null.
 */
using UnityEngine;

public class ActionBasic : ActionSimple
{
	public ActionData actionData;

	public override bool IsBaseActionData()
	{
		return false;
	}

	public override ActionData GetActionData()
	{
		if (actionData == null)
		{
			return null;
		}
		return actionData;
	}

	public override bool IsActionData(ActionData from)
	{
		if (from == null)
		{
			return false;
		}
		if (actionData == null)
		{
			return false;
		}
		return actionData.IsActionData(from.GetActionData());
	}

	public virtual bool IsActionData(int from)
	{
		if (actionData == null)
		{
			return false;
		}
		return actionData.IsActionData(from);
	}
}
