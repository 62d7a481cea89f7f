using UnityEngine;

[System.Serializable]
public class EntityActionMakeCollidedDoAction : ActionBasic
{
	public ActionData doAction;

	/// <summary>
	/// var slot 0 is the Collider, Collider2D, Collision or Collision2D the collider message passed.
	/// Its EntityBase, if any, runs doAction with the same var.
	/// </summary>
	public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		object hit = ((object[])var)[0];
		GameObject hitObject = hit is Component collider ? collider.gameObject : hit is Collision collision ? collision.gameObject : ((Collision2D)hit).gameObject;
		EntityBase hitEntity = hitObject.GetComponent<EntityBase>();
		if (hitEntity)
		{
			hitEntity.DoAction(hitEntity, fromAction, doAction, var);
		}
		return null;
	}
}
