using UnityEngine;

public class EntityConditionNotNull : EntityCondition
{
	public ActionData lookFor;
	public override bool IsConditionPassedCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		object lol = var;
		// Passes when lookFor gives any non-null value; lookFor must be assigned.
		lol = lookFor.DoAction(ent, fromAction, actionData, lol);

		return lol != null;
	}
}
