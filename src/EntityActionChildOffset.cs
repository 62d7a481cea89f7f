using UnityEngine;

public class EntityActionChildOffset : ActionBase
{
	public Transform child;

	public float speed = 1f;

	/// <summary>
	/// var must be an object[] holding a Vector3 and a ManipulationType. AddWithDelta adds the
	/// vector times speed and Set assigns it; other types change nothing.
	/// </summary>
	public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		object[] vars = (object[])var;
		Vector3 offset = (Vector3)vars[0];
		ManipulationType manipulationType = (ManipulationType)vars[1];
		switch (manipulationType)
		{
		case ManipulationType.Set:
			child.localPosition = offset;
			break;
		case ManipulationType.AddWithDelta:
			child.localPosition += offset * speed;
			break;
		}
		return null;
	}
}
