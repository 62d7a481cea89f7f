/*
 * Passes when lookFor, run with var as input, returns anything but null; lookFor must be assigned.
 */
using UnityEngine;

public class EntityConditionNotNull : EntityCondition
{
	public ActionData lookFor;
	public override bool IsConditionPassedCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		object result = var;
		result = lookFor.DoAction(ent, fromAction, actionData, result);

		return result != null;
	}
}
