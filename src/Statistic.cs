/*
 * Base for value-holding actions. The virtual Get, Set, Add and Reset members return null here for
 * subclasses to override, and the overloads without extended data pass null for it.
 */
using UnityEngine;

public class Statistic : ActionData {
	public enum Method {
		Get = 0,
		Set = 1,
		Add = 2,
	}
	public virtual void ActionUpdate() {
	}

	public virtual object DoAction_Condition(EntityBase ent, ActionData fromAction, ActionData actionData, object var) {
		return null;
	}
	public override bool IsBaseActionData() {
		return false;
	}

	public virtual Statistic[] GetActionSet() {
		return null;
	}
	public virtual object SetValue(object extendedData, object newValue) {
		return null;
	}
	public virtual object AddValue(object extendedData, object newValue) {
		return null;
	}

	public virtual object GetValue(object extendedData) {
		return null;
	}
	public virtual object ResetValue(object extendedData) {
		return null;
	}
	public object SetValue(object newValue) {
		return SetValue(null, newValue);
	}
	public object AddValue(object newValue) {
		return AddValue(null, newValue);
	}
	public object GetValue() {
		return GetValue(null);
	}
	/// <summary>
	/// Expects var to be an object[] whose first item is a Method. Set passes item 1 and Add passes
	/// item 2 to the value methods; Get or a null var returns null. A var that is not an object[]
	/// throws on the cast.
	/// </summary>
	public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var) {
		object[] vars = (object[])var;
		if (vars != null) {
			switch ((Method)vars[0]) {
				case Method.Set:
					return SetValue(vars[1]);
				case Method.Add:
					return AddValue(vars[2]);
			}
		}
		return null;
	}
}
