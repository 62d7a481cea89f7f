/*
 * Runs passedAction on the entity found on the other collider's object rather than on an owner,
 * and ignores contacts without an EntityBase there. 3D collisions come from
 * EntityColliderPassable, whose handlers it repeats.
 */
using UnityEngine;

public class EntityColliderMakeCollidedDoAction : EntityColliderPassable
{
	public override void OnCollisionEnter2D(Collision2D other)
	{
		EntityBase ent = other.transform.GetComponent<EntityBase>();
		if (ent)
		{
			ent.DoAction(ent, this, passedAction, new object[] { other });
		}
	}

	public override void OnTriggerEnter2D(Collider2D other)
	{
		EntityBase ent = other.transform.transform.GetComponent<EntityBase>();
		if (ent)
		{
			ent.DoAction(ent, this, passedAction, new object[] { other });
		}
	}

	public override void OnTriggerEnter(Collider other)
	{
		EntityBase ent = other.transform.transform.GetComponent<EntityBase>();
		if (ent)
		{
			ent.DoAction(ent, this, passedAction, new object[] { other });
		}
	}
}
