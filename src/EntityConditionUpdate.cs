/*
 * Each frame runs every non-null condition against entity, passing that entity as both actor and
 * source action, with no action data or value.
 */
using UnityEngine;

public class EntityConditionUpdate : EntityBase
{
	public EntityBase entity;

	public EntityCondition[] conditions;

	public virtual void Update()
	{
		CheckConditions(entity, conditions);
	}

	public void CheckConditions(EntityBase ent, EntityCondition[] cond)
	{
		foreach (EntityCondition condition in cond)
		{
			if (!condition)
			{
				continue;
			}

			condition.DoAction(ent, ent, null, null);
		}
	}
}
