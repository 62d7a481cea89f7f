/*
 * Holds an int statistic that callers read, set or add to through DoActionCustom, which always
 * hands back the current value.
 */
using UnityEngine;

public class StatisticInt : ActionBase {
	public int value;

	public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var) {
		object extendedData = actionData.GetExtendedData();

			// Only Set, AddWithDelta and Add change the value; any other ManipulationType only
			// returns the current value.
			if (var != null) {
				// A non-null argument must be an object array holding a boxed int at index 0 and a
				// ManipulationType at index 1; a third element replaces the extended data.
				object[] vars = (object[])var;
				int setter = (int)vars[0];
				
				ManipulationType manipulationType = (ManipulationType)vars[1];
				if(vars.Length > 2)
					extendedData = vars[2];
				switch (manipulationType) {
					case ManipulationType.Set:
						SetValue(extendedData, setter);
					break;
					case ManipulationType.AddWithDelta:
					case ManipulationType.Add:
						// For example, a value of 5 with vars {3, Add} becomes 8.
						AddValue(extendedData, setter);
					break;
				}
			}

		return GetValue(extendedData);
	}
	public override object GetValue(object extendedData) {
		return value;
	}
	public override object SetValue(object extendedData, object newValue) {
			value = (int)newValue;

		return value;
	}

	public override object AddValue(object extendedData, object newValue) {
			value = value + (int)newValue;

		return value;
	}
}
