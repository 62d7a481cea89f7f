using UnityEngine;

[System.Serializable]
public class EntityActionMakeCollidedDoAction : ActionBasic
{
	public ActionData doAction;

	/// <summary>
	/// var slot 0 must be a Collider. Its EntityBase, if any, runs doAction with the same var.
	/// </summary>
	public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		EntityBase component = ((Collider)((object[])var)[0]).GetComponent<EntityBase>();
		if ((bool)component)
		{
			component.DoAction(component, fromAction, doAction, var);
		}
		return null;
	}
}
