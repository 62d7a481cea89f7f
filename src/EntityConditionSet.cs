/*
 * Runs every condition in order and returns, as an array, those whose result was non-null.
 * Example: results null, x and y from three conditions give the second and third conditions. If no
 * result is non-null, the array is empty, never null.
 */
using UnityEngine;



public class EntityConditionSet : EntityCondition
{
	public EntityCondition[] conditions;

	public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		EntityCondition[] notNulls = new EntityCondition[conditions.Length];

		int counter = 0;
		foreach (EntityCondition condition in conditions)
		{
			object res = condition.DoAction(ent, fromAction, actionData, var);
			if (res != null)
			{
				notNulls[counter] = condition;
				counter++;
			}
		}

		EntityCondition[] ret = new EntityCondition[counter];
		for (int i = 0; i < counter; i++)
		{
			ret[i] = notNulls[i];
		}

		return ret;
	}
}
