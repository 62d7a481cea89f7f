/*
 * Base component for every action. DoAction and Init forward by default to DoActionCustom and
 * InitCustom, which here do nothing and return null. The IsActionData checks match nothing,
 * GetActionData returns null, GetPassableActionData returns the object itself, and
 * DoActionCoroutine offers the same call as a coroutine.
 */
using System.Collections;
using UnityEngine;

public class ActionData : MonoBehaviour
{
	public void ScriptName(string name)
	{
		// Renaming only happens on layer 31; elsewhere the call does nothing.
		if (base.gameObject.layer == 31)
		{
			base.transform.name = name;
		}
	}

	public virtual void CopyPropertiesFrom(ActionData from)
	{
	}

	public virtual object GetExtendedData()
	{
		return null;
	}

	public virtual bool IsBaseActionData()
	{
		return true;
	}

	public virtual ActionData GetPassableActionData()
	{
		return this;
	}

	public virtual ActionData GetActionData()
	{
		return null;
	}

	public virtual void Init(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		InitCustom(ent, fromAction, actionData, var);
	}

	public virtual void InitCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
	}

	public virtual bool IsActionData(ActionData from)
	{
		return false;
	}

	public virtual bool IsActionData(int from)
	{
		return false;
	}

	public virtual bool IsActionData(string from)
	{
		return false;
	}

	public void DoAction()
	{
		DoAction(null, this, this, null);
	}

	public virtual object DoAction(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		return DoActionCustom(ent, fromAction, actionData, var);
	}

	public virtual object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		return null;
	}

	public virtual IEnumerator DoActionCoroutine(EntityBase ent, ActionData fromAction, ActionData actionData, object var, System.Action<object> results)
	{
		// Runs synchronously and reports the result before the single yield.
		results(DoActionCustom(ent, fromAction, actionData, var));
		yield return results;
	}
}
