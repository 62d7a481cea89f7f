/*
 * Forwards every 2D and 3D collision and trigger enter on this object to the assigned entity,
 * which runs passedAction with the contact wrapped in a one-element array; the latest contact is
 * also kept in result.
 */
using UnityEngine;

public class EntityCollider : EntityCondition
{
	public EntityBase entity;
	public object result;

	public virtual void OnCollisionEnter2D(Collision2D other)
	{
		result = other;
		entity.DoAction(entity, this, passedAction, new object[] { other });
	}

	public virtual void OnCollisionEnter(Collision other)
	{
		result = other;
		entity.DoAction(entity, this, passedAction, new object[] { other });
	}

	public virtual void OnTriggerEnter2D(Collider2D other)
	{
		result = other;
		entity.DoAction(entity, this, passedAction, new object[] { other });
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		result = other;
		entity.DoAction(entity, this, passedAction, new object[] { other });
	}
}
