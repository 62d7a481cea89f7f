/*
 * Sends a float with its ManipulationType to a target action: AddWithDelta sends value times
 * Game.DeltaTime, Set and Add send value as is, and any other type sends nothing; the target comes
 * back in a one-slot array.
 */
using UnityEngine;

public class ActionFloat : ActionData
{
	public float value;

	public ManipulationType type;

	public ActionData actionDataToManipulate;

	public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		object[] vars = (object[])var;
		float deltaScale = 1f;
		if (vars != null && vars.Length > 1 && (float)vars[1] > 0f)
		{
			deltaScale = Game.DeltaTime;
		}
		ActionData action;
		// A target in var slot 0 is used directly; otherwise actionDataToManipulate is resolved
		// through the entity.
		if (vars != null && vars[0] != null)
		{
			action = (ActionData)vars[0];
		}
		else
		{
			action = EntityActionDataPassable.GetDoActionData(ent, actionDataToManipulate);
		}
		if (action == null)
		{
			return null;
		}
		switch (type)
		{
		case ManipulationType.AddWithDelta:
			action.DoAction(ent, fromAction, actionData, new object[2]
			{
				value * Game.DeltaTime,
				type
			});
			break;
		case ManipulationType.Set:
		case ManipulationType.Add:
			action.DoAction(ent, fromAction, actionData, new object[2] { value, type });
			break;
		}
		return new object[1] { action };
	}
}
