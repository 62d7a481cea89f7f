/*
 * Script group whose actions are the ActionData components on its direct children, collected on
 * validation or lazily while the array is empty. Before the loop runs, the preActionStack actions
 * run in order, each receiving the value the previous one returned.
 */
using System.Collections;
using System;
using UnityEngine;
using System.Collections.Generic;


public class ScriptGroup : ScriptGroupBase
{
	public ActionData[] preActionStack;

	
	public ActionData[] actions;

	public void OnValidate()
	{
		ScriptName("LOOP FOR: " + loop.ToString());
		InitAction();
	}

	public bool IsInitialized() {
		if (actions.Length == 0) {
			return false;
		}
		return true;
	}

	public override ActionData[] GetActionsGroup()
	{
		if (!IsInitialized())
		{
			InitAction();
		}

		return actions;
	}
	public void InitAction()
	{
		// GetComponentsNoRoot sets every direct child active while collecting.
		actions = this.GetComponentsNoRoot<ActionData>(gameObject);
	}
	public bool autoStart;
	public override void InitCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var) {
		if(autoStart)
			DoAction(ent, fromAction, actionData, var);
	}
	public override IEnumerator DoActionCoroutine(EntityBase ent, ActionData fromAction, ActionData actionData, object var, Action<object> results)
	{
		object callersVariable = var;
		foreach (var item in preActionStack)
		{
			if (item)
				callersVariable = item.DoAction(ent, fromAction, actionData, callersVariable);
		}
		// The value chained through the pre-actions replaces var for every action in the loop.
		yield return ent.StartCoroutine(LoopSystem(ent, fromAction, actionData, callersVariable,results));
	}
}
