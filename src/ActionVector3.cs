using UnityEngine;

public class ActionVector3 : ActionData
{
	public Vector3 value;

	public ManipulationType type;

	public ActionData actionDataToManipulate;

	public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		Debug.Log("actioning this" + base.transform.name);
		float num = 1f;
		object[] array = (object[])var;
		if ((array != null && array.Length > 1 && (float)array[1] > 0f) ? true : false)
		{
			num = Game.DeltaTime;
		}
		Debug.Log("Doing Action");
		ActionData action;
		// A target passed in var takes precedence over the configured action.
		if (array != null && array[0] != null)
		{
			action = (ActionData)array[0];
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
		// Only AddWithDelta sends anything. The value is scaled by num: 1 when untimed,
		// Game.DeltaTime when slot 1 is above 0.
		case ManipulationType.AddWithDelta:
			action.DoAction(ent, fromAction, actionData, new object[2]
			{
				value * num,
				type
			});
			break;
		}
		return new object[1] { action };
	}
}
