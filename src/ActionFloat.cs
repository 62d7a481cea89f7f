using UnityEngine;

public class ActionFloat : ActionData
{
	public float value;

	public ManipulationType type;

	public ActionData actionDataToManipulate;

	public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		object[] array = (object[])var;
		float num = 1f;
		// A var, when given, is an object[] whose slot 0 is a target action and slot 1 a boxed
		// float. A positive slot 1 marks a timed call.
		if ((array != null && array.Length > 1 && (float)array[1] > 0f) ? true : false)
		{
			num = Game.DeltaTime;
		}
		ActionData actionData2;
		// A target passed in slot 0 takes precedence over the configured actionDataToManipulate.
		if (array != null && array[0] != null)
		{
			actionData2 = (ActionData)array[0];
		}
		else
		{
			actionData2 = EntityActionDataPassable.GetDoActionData(ent, actionDataToManipulate);
		}
		if (actionData2 == null)
		{
			return null;
		}
		switch (type)
		{
		// Scales by Game.DeltaTime, e.g. a value of 2 at a delta of 0.02 sends 0.04.
		case ManipulationType.AddWithDelta:
			actionData2.DoAction(ent, fromAction, actionData, new object[2]
			{
				value * Game.DeltaTime,
				type
			});
			break;
		case ManipulationType.Set:
		case ManipulationType.Add:
			actionData2.DoAction(ent, fromAction, actionData, new object[2] { value, type });
			break;
		}
		// Returns the target in slot 0, the same shape this method reads from var.
		return new object[1] { actionData2 };
	}
}
