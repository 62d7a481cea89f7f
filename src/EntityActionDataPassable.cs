/*
 * Stands for an action by identity: it matches itself, its object name, or that name's Animator
 * hash, and when run forwards to whatever action the entity resolves for it. GetDoActionData uses
 * a passable reference as a lookup key on the entity and returns any other reference unchanged.
 */
using UnityEngine;

public class EntityActionDataPassable : ActionData
{
	public int hash = -999;

	public static ActionData GetDoActionData(EntityBase ent, ActionData actionDataToManipulate)
	{
		ActionData result = null;
		actionDataToManipulate = actionDataToManipulate.GetPassableActionData();
		if (!IsPassable(actionDataToManipulate))
		{
			result = actionDataToManipulate;
		}
		else if (ent)
		{
			// Without an entity a passable reference resolves to null.
			result = ent.GetAction(actionDataToManipulate);
		}
		return result;
	}

	public static ActionData GetDoActionDataModifier(EntityBase ent, ActionData actionDataToManipulate, ActionBase modifier)
	{
		ActionData result = null;
		actionDataToManipulate = actionDataToManipulate.GetPassableActionData();
		if (!IsPassable(actionDataToManipulate))
		{
			result = actionDataToManipulate;
		}
		else if (ent)
		{
			result = ent.GetActionModifier(actionDataToManipulate, modifier);
		}
		return result;
	}

	public static bool IsPassable(ActionData actionDataToManipulate)
	{
		// Passable means this class, any subclass, or a plain ActionData; every other action type
		// counts as concrete.
		if (actionDataToManipulate.GetType().IsSubclassOf(typeof(EntityActionDataPassable)))
		{
			return true;
		}
		if (actionDataToManipulate.GetType() == typeof(EntityActionDataPassable))
		{
			return true;
		}
		if (actionDataToManipulate.GetType() == typeof(ActionData))
		{
			return true;
		}
		return false;
	}

	public int GetHash()
	{
		// -999 marks an unset hash; the name is hashed on first use, so later renames are not
		// seen.
		if (hash == -999)
		{
			hash = Animator.StringToHash(base.transform.name);
		}
		return hash;
	}

	public override ActionData GetActionData()
	{
		return this;
	}

	public override bool IsActionData(ActionData from)
	{
		return from == this;
	}

	public override bool IsActionData(int from)
	{
		return from == GetHash();
	}

	public override bool IsActionData(string from)
	{
		return from == base.transform.name;
	}

	public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		ActionData doActionData = GetDoActionData(ent, this);
		if (doActionData == null)
		{
			// With nothing resolved, var passes through unchanged, so a DoTheseActions chain keeps
			// its value.
			return var;
		}
		return doActionData.DoAction(ent, fromAction, this, var);
	}
}
