/*
 * Reading the value returns it and resets it to false, so a true is seen only once.
 */
using UnityEngine;


public class StatisticBoolTrigger : StatisticBool {
	public override object GetValue(object extendedData) {
		bool currentValue = value;
		value = false;
		return currentValue;
	}
}
