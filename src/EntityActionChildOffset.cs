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
		object[] obj = (object[])var;
		Vector3 b = (Vector3)obj[0];
		ManipulationType manipulationType = (ManipulationType)obj[1];
		switch (manipulationType)
		{
		case ManipulationType.Set:
			child.localPosition = b;
			break;
		case ManipulationType.AddWithDelta:
			child.localPosition += b * speed;
			break;
		}
		return null;
	}
}
