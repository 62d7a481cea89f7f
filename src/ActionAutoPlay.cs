/*
 * On Init, has the entity run doAction, keeping fromAction and var.
 */
using UnityEngine;

public class ActionAutoPlay : ActionSimple
{
	public ActionData doAction;

	public override void Init(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		ent.DoAction(ent, fromAction, doAction, var);
	}
}
