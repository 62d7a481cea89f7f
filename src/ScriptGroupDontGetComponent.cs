/*
 * ScriptGroup that uses its actions array exactly as assigned, never collects children and never
 * auto-starts.
 */
using UnityEngine;


public class ScriptGroupDontGetComponent : ScriptGroup
{
	public override ActionData[] GetActionsGroup()
	{
		return actions;
	}
	public override void InitCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var) {
	}
}
