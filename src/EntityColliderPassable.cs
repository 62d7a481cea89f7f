/*
 * For each 2D or 3D collision or trigger enter, looks up an EntityBase on the other object and, if
 * one is there, makes it run passedAction with the contact in a one-element array. Unlike
 * EntityCollider, it does not store result.
 */
using UnityEngine;

public class EntityColliderPassable : EntityCollider
{
	public override void OnCollisionEnter2D(Collision2D other)
	{
		// GetComponent checks only that object itself, not its parents or children.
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

	public virtual void OnCollisionEnter(Collision other)
	{
		EntityBase ent = other.transform.GetComponent<EntityBase>();
		if (ent)
		{
			ent.DoAction(ent, this, passedAction, new object[] { other });
		}
	}
}
