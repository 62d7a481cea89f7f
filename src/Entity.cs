/*
 * Builds an entity's behaviour from action lists and runs them. GetActions caches one flat list of
 * modifiers, then the current state's actions, then the entity's own; adding, replacing or
 * removing a modifier rebuilds it. Update runs a frame only when forceNoReplayUpdate is set or
 * AE_ReplayPort signals a frame advance, and a frame re-initialises the cached actions whenever
 * GetState changes, then runs condition checks and updates. The late pass reaches only
 * EntityActionUpdate subclasses.
 */
using UnityEngine;

[AddComponentMenu("-Entity/Entity")]
[DisallowMultipleComponent]
[SelectionBase]
[System.Serializable]
public class Entity : EntityBase
{
	[System.Serializable]
	public class EntityActionState
	{
		public EntityStateData state;

		public ActionBase[] actions;
	}

	public EntityVisual visual;

	public EntityActionState[] stateActions;

	public ActionBase[] actions;

	public EntityStateData state;

	public ActionBase[] actionsModifiers;

	public EntityMovement movement;

	private Statistic[] actionsArrayCache;

	private bool actionsInitialize;

	private EntityStateData lastGameState;

	public bool forceNoReplayUpdate;

	public override EntityMovement GetMovement()
	{
		return movement;
	}

	public override EntityStateData ChangeState(EntityStateData newState)
	{
		// Only the entity's own field changes; GetState keeps reporting EntityManager's state
		// while one is set.
		state = newState;
		return state;
	}

	public override EntityStateData GetState()
	{
		// A state from EntityManager overrides every entity's own state; GetState(true) reads the
		// field alone.
		if (EntityManager.GetState())
		{
			return EntityManager.GetState();
		}
		return state;
	}

	public override EntityStateData GetState(bool entityOnly)
	{
		if (entityOnly)
		{
			return state;
		}
		return GetState();
	}

	public void SetMovementShortcut(EntityMovement entityMovement)
	{
	}

	/// <summary>
	/// Modifiers first, then the current state's actions, then the entity's own actions; at most
	/// 999 entries.
	/// </summary>
	public override Statistic[] GetActionsForce()
	{
		Statistic[] allActions = new Statistic[999];
		int length = AddActionsToArray(0, ref allActions, actionsModifiers);
		Statistic[] currentStateActions = GetCurrentStateActions();
		if (currentStateActions != null)
		{
			length = AddActionsToArray(length, ref allActions, currentStateActions);
		}
		length = AddActionsToArray(length, ref allActions, actions);
		return TrimActionArray(allActions, length);
	}

	public Statistic[] GetCurrentStateActions()
	{
		// stateActions must not be null; the first entry whose state equals GetState, which may be
		// EntityManager's, wins, and null means no state-specific actions.
		foreach (EntityActionState entityActionState in stateActions)
		{
			if (entityActionState.state == GetState())
			{
				return entityActionState.actions;
			}
		}
		return null;
	}

	public Statistic[] TrimActionArray(Statistic[] actionArray, int length)
	{
		Statistic[] trimmed = new Statistic[length];
		for (int i = 0; i < length; i++)
		{
			trimmed[i] = actionArray[i];
		}
		return trimmed;
	}

	public virtual int AddActionsToArray(int startAt, ref Statistic[] addTo, Statistic[] actionSet)
	{
		int nextIndex = startAt;
		// actionSet itself must not be null; null entries in it are skipped.
		for (int i = 0; i < actionSet.Length; i++)
		{
			if (actionSet[i] == null)
			{
				continue;
			}
			// A member that returns an action set is replaced by that set's entries, one level
			// deep; e.g. [A, S] where S returns [B, C] adds A, B, C.
			Statistic[] memberSet = actionSet[i].GetActionSet();
			if (memberSet != null)
			{
				Debug.Log("llelllo");
				for (int j = 0; j < memberSet.Length; j++)
				{
					addTo[nextIndex] = memberSet[j];
					nextIndex++;
				}
			}
			else
			{
				addTo[nextIndex] = actionSet[i];
				nextIndex++;
			}
		}
		return nextIndex;
	}

	public void RefreshGetActionsCache(ActionBase modifier)
	{
		// Only the incoming modifier gets Init; the rest of the rebuilt list is not
		// re-initialised.
		if (modifier)
		{
			modifier.Init(this, this, modifier, null);
		}
		actionsArrayCache = null;
		actionsArrayCache = GetActionsForce();
	}

	public override Statistic[] GetActions()
	{
		// Built on first use; InitActions and RefreshGetActionsCache null it to force a rebuild.
		if (actionsArrayCache == null)
		{
			actionsArrayCache = GetActionsForce();
		}
		return actionsArrayCache;
	}

	private ActionBase GetAction(string actionString)
	{
		return GetAction(Animator.StringToHash(actionString));
	}

	private ActionBase GetAction(int actionHash)
	{
		foreach (ActionBase actionBase in GetActions())
		{
			// First match wins, and modifiers come first in the list, so a modifier answering the
			// hash shadows a state or own action.
			if (actionBase && actionBase.IsActionData(actionHash))
			{
				return actionBase;
			}
		}
		return null;
	}

	private ActionBase GetAction(ActionBase from)
	{
		return base.GetAction(from.GetActionData());
	}

	public virtual void CheckConditions()
	{
		foreach (Statistic statistic in GetActions())
		{
			statistic.DoAction_Condition(this, this, null, null);
		}
	}

	public virtual void CheckUpdates()
	{
		foreach (Statistic statistic in GetActions())
		{
			statistic.ActionUpdate();
		}
	}

	public virtual void CheckLateUpdates()
	{
		Statistic[] actions = GetActions();
		for (int i = 0; i < actions.Length; i++)
		{
			// Null and destroyed entries are skipped, and only subclasses of EntityActionUpdate
			// get the late call.
			if (actions[i] != null && actions[i].GetType().IsSubclassOf(typeof(EntityActionUpdate)) && actions[i])
			{
				(actions[i] as EntityActionUpdate).ActionLateUpdate();
			}
		}
	}

	private object GetStatisticValue(string statName)
	{
		foreach (Statistic statistic in GetActions())
		{
			object value = statistic.GetValue(statName);
			if (value != null)
			{
				return value;
			}
		}
		return null;
	}

	public override void InitActions()
	{
		ResetAllCoroutine();
		if (visual)
		{
			visual.Init();
		}
		// Clearing the cache makes GetActions rebuild it for the present state, so the actions
		// initialised are those of that state.
		actionsArrayCache = null;
		foreach (ActionData actionData in GetActions())
		{
			if (actionData)
			{
				actionData.Init(this, this, actionData, null);
			}
		}
		actionsInitialize = true;
	}

	public virtual void LateUpdate()
	{
		CheckLateUpdates();
	}

	public virtual void Update()
	{
		if (!forceNoReplayUpdate && !AE_ReplayPort.FrameAdvance)
		{
			return;
		}
		UpdateFrame();
	}

	public override void UpdateFrame()
	{
		// lastGameState starts null, so the first frame with a non-null state initialises the
		// actions; any later change of GetState, EntityManager's included, does so again.
		if (lastGameState != GetState())
		{
			actionsInitialize = false;
			InitActions();
			lastGameState = GetState();
		}
		// Every condition check runs before any update in the same frame.
		CheckConditions();
		CheckUpdates();
		SimulateIfFromEditor();
	}

	public void SimulateIfFromEditor()
	{
		// Outside play mode the late pass runs here, right after the updates, so one call covers
		// all three passes.
		if (!Application.isPlaying)
		{
			CheckLateUpdates();
		}
	}

	public override EntityVisual GetVisual()
	{
		return visual;
	}

	public override void AddModifier(ActionBase modifier)
	{
		if (modifier.GetType() == typeof(ModifierSlot))
		{
			ModifierSlot modifierSlot = (ModifierSlot)modifier;
			// A ModifierSlot with a non-empty slotName swaps out the modifier in the same slot;
			// with an empty name, no match, or a subclass type, it is stacked instead.
			if (modifierSlot.slotName != "" && ReplaceGear(modifierSlot))
			{
				return;
			}
		}
		AddModifierStack(modifier);
	}

	public bool ReplaceGear(ModifierSlot modifier)
	{
		for (int i = 0; i < actionsModifiers.Length; i++)
		{
			ActionBase actionBase = actionsModifiers[i];
			if (actionBase.GetType() == typeof(ModifierSlot) && modifier.slotName == ((ModifierSlot)actionBase).slotName)
			{
				actionsModifiers[i] = modifier;
				RefreshGetActionsCache(modifier);
				return true;
			}
		}
		return false;
	}

	public void AddModifierStack(ActionBase modifier)
	{
		ActionBase[] newModifiers = new ActionBase[actionsModifiers.Length + 1];
		// New modifiers go in front, so [A, B] plus C becomes [C, A, B] and C's actions win hash
		// lookups.
		newModifiers[0] = modifier;
		for (int i = 1; i < newModifiers.Length; i++)
		{
			newModifiers[i] = actionsModifiers[i - 1];
		}
		actionsModifiers = newModifiers;
		RefreshGetActionsCache(modifier);
	}

	public override void RemoveModifier(ActionBase modifier)
	{
		if (!HasModifier(modifier))
		{
			return;
		}
		// Only the first occurrence goes: [C, A, C] minus C gives [A, C].
		ActionBase[] remaining = new ActionBase[actionsModifiers.Length - 1];
		int nextIndex = 0;
		bool removed = false;
		for (int i = 0; i < actionsModifiers.Length; i++)
		{
			if (!removed && actionsModifiers[i] == modifier)
			{
				removed = true;
				continue;
			}
			remaining[nextIndex] = actionsModifiers[i];
			nextIndex++;
		}
		actionsModifiers = remaining;
		RefreshGetActionsCache(null);
	}

	public bool HasModifier(ActionBase modifier)
	{
		for (int i = 0; i < actionsModifiers.Length; i++)
		{
			if (actionsModifiers[i] == modifier)
			{
				return true;
			}
		}
		return false;
	}

	public override bool IsVisible()
	{
		if (GetVisual() == null)
		{
			return false;
		}
		return GetVisual().IsVisible();
	}
}
