/*
 * Boolean value held by an action. When var is given, it is an object[] whose first item sets the
 * value: a bool is used as is, an int counts as true above zero, and anything else counts as
 * false. An optional third item replaces the extended data, and the current value is returned
 * either way.
 */
using UnityEngine;


public class StatisticBool : ActionBase {
	public bool value = false;
	public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var) {
		object extendedData = actionData.GetExtendedData();

		if (var != null) {
			object[] vars = (object[])var;
			object input = vars[0];
			bool setter = false;
			if (input.GetType() == typeof(bool))
			{
				setter = (bool)input;
			}
			if (input.GetType() == typeof(int))
			{
				if ((int)input > 0)
				{
					setter = true;
				}
				else
				{
					setter = false;
				}
			}
			ManipulationType manipulationType = (ManipulationType)vars[1];

			if(vars.Length > 2)
				extendedData = vars[2];
			value = setter;
		}
		return GetValue(extendedData);
	}
	public override object GetValue(object extendedData) {
		return value;
	}
	public override object SetValue(object extendedData, object newValue) {

		value = (bool)newValue;
		return value;
	}

	public override object AddValue(object extendedData, object newValue) {
		value = (bool)newValue;
		return value;
	}

}
