/*
 * Runs its own loop settings over the actions of another group, useExternalGroup.
 */
using UnityEngine;


public class ScriptGroupExternal : ScriptGroupBase
{
	public ScriptGroupBase useExternalGroup;
	public override ActionData[] GetActionsGroup()
	{

		return useExternalGroup.GetActionsGroup();
	}
}
