/*
 * Float value held by an action. A float var is added to the value. An object[] var holds a float
 * amount, a ManipulationType and an optional extended data item: Set replaces the value, while Add
 * and AddWithDelta add the amount. The current value is returned either way.
 */
using UnityEngine;


public class StatisticFloat : ActionBasic {
	public float value;

	public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var) {
		object extendedData = null;
		if(actionData)
			extendedData = actionData.GetExtendedData();

			if (var != null) {
				if (var.GetType() == typeof(float)) {
					AddValue(extendedData, (float)var);
				} else if(var.GetType() == typeof(object[])) {
					object[] vars = (object[])var;
					// The first item must be a boxed float; an int there throws on the unboxing
					// cast.
					float setter = (float)vars[0];
					ManipulationType manipulationType = (ManipulationType)vars[1];
					Debug.LogError("array.Length" + vars.Length);
					if(vars.Length > 2)
						extendedData = vars[2];

					// With value 2 and var {3f, Add}, the result is 5; manipulation types other
					// than these three leave the value unchanged.
					switch (manipulationType) {
						case ManipulationType.Set:
							SetValue(extendedData, setter);
							break;
						case ManipulationType.AddWithDelta:
						case ManipulationType.Add:
							AddValue(extendedData, setter);
							break;
					}
				}
			}
		return GetValue(extendedData);
	}

	public override object GetValue(object extendedData) {
		return value;
	}
	public override object SetValue(object extendedData, object newValue) {
			value = (float)newValue;

		return value;
	}

	public override object AddValue(object extendedData, object newValue) {
			value = value + (float)newValue;

		return value;
	}
}
