/*
 * Deactivates the entity it runs on, if there is one; returns null.
 */
using System;

[Serializable]
public class ActionDeath : ActionData
{
	public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		if (ent)
		{
			ent.Deactivate();
		}
		return null;
	}
}
