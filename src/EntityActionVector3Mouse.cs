/*
 * Reads the mouse axes into x and z, times 10, and sends that to a target action only under
 * AddWithDelta, scaled by Game.DeltaTime when var slot 1 is above zero; the target comes back in a
 * one-slot array.
 */
using UnityEngine;

public class EntityActionVector3Mouse : ActionData
{
	public ManipulationType type;

	public ActionData actionDataToManipulate;

	public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		// E.g. Mouse X 0.3 and Mouse Y -0.1 give (3, 0, -1).
		Vector3 value = new Vector3(Input.GetAxis("Mouse X"), 0f, Input.GetAxis("Mouse Y")) * 10f;
		Debug.Log("actioning this" + base.transform.name);
		float deltaScale = 1f;
		object[] vars = (object[])var;
		if (vars != null && vars.Length > 1 && (float)vars[1] > 0f)
		{
			deltaScale = Game.DeltaTime;
		}
		Debug.Log("Doing Action");
		ActionData action;
		if (vars == null || vars[0] == null)
		{
			// Here the entity looks the target up directly, with no passable check.
			action = ent.GetAction(actionDataToManipulate);
		}
		else
		{
			action = (ActionData)vars[0];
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
				value * deltaScale,
				type
			});
			break;
		}
		return new object[1] { action };
	}
}
