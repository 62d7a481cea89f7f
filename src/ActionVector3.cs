/*
 * Sends a Vector3 with its ManipulationType to a target action, logging each call, and returns the
 * target in a one-slot array.
 */
using UnityEngine;

public class ActionVector3 : ActionData
{
	public Vector3 value;

	public ManipulationType type;

	public ActionData actionDataToManipulate;

	public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		Debug.Log("actioning this" + base.transform.name);
		float deltaScale = 1f;
		object[] vars = (object[])var;
		if (vars != null && vars.Length > 1 && (float)vars[1] > 0f)
		{
			deltaScale = Game.DeltaTime;
		}
		Debug.Log("Doing Action");
		ActionData action;
		// A target in var slot 0 is used directly; otherwise actionDataToManipulate is resolved
		// through the entity, and a missing target ends the call with null.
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
		// Only AddWithDelta sends anything. The value is scaled by deltaScale: 1 when untimed,
		// Game.DeltaTime when slot 1 is above 0.
		case ManipulationType.AddWithDelta:
			action.DoAction(ent, fromAction, actionData, new object[2]
			{
				value * deltaScale,
				type
			});
			break;
		}
		return new object[1] { action };
	}
}
