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
		state = newState;
		return state;
	}

	/// <summary>
	/// A global state from EntityManager, when present, overrides this entity's own state.
	/// </summary>
	public override EntityStateData GetState()
	{
		if ((bool)EntityManager.GetState())
		{
			return EntityManager.GetState();
		}
		return state;
	}

	/// <summary>
	/// entityOnly bypasses the EntityManager override.
	/// </summary>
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
		Statistic[] array = new Statistic[999];
		int length = AddActionsToArray(0, ref array, actionsModifiers);
		Statistic[] currentStateActions = GetCurrentStateActions();
		if (currentStateActions != null)
		{
			length = AddActionsToArray(length, ref array, currentStateActions);
		}
		length = AddActionsToArray(length, ref array, actions);
		return TrimActionArray(array, length);
	}

	/// <summary>
	/// Returns the actions of the first entry whose state equals the current state, or null when
	/// none matches.
	/// </summary>
	public Statistic[] GetCurrentStateActions()
	{
		EntityActionState[] array = stateActions;
		foreach (EntityActionState entityActionState in array)
		{
			if (entityActionState.state == GetState())
			{
				return entityActionState.actions;
			}
		}
		return null;
	}

	/// <summary>
	/// Copies the first length entries; length must not exceed actionArray.Length.
	/// </summary>
	public Statistic[] TrimActionArray(Statistic[] actionArray, int length)
	{
		Statistic[] array = new Statistic[length];
		for (int i = 0; i < length; i++)
		{
			array[i] = actionArray[i];
		}
		return array;
	}

	/// <summary>
	/// Flattens actionSet into addTo from startAt. A statistic with its own action set contributes
	/// its members instead of itself, and nulls are skipped. addTo must be large enough. Returns
	/// the next free index, e.g. startAt 2 plus three single actions returns 5.
	/// </summary>
	public virtual int AddActionsToArray(int startAt, ref Statistic[] addTo, Statistic[] actionSet)
	{
		int num = startAt;
		for (int i = 0; i < actionSet.Length; i++)
		{
			if (actionSet[i] == null)
			{
				continue;
			}
			Statistic[] actionSet2 = actionSet[i].GetActionSet();
			if (actionSet2 != null)
			{
				Debug.Log("llelllo");
				for (int j = 0; j < actionSet2.Length; j++)
				{
					addTo[num] = actionSet2[j];
					num++;
				}
			}
			else
			{
				addTo[num] = actionSet[i];
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Initializes the given modifier first, then rebuilds the cache from GetActionsForce.
	/// </summary>
	public void RefreshGetActionsCache(ActionBase modifier)
	{
		if ((bool)modifier)
		{
			modifier.Init(this, this, modifier, null);
		}
		actionsArrayCache = null;
		actionsArrayCache = GetActionsForce();
	}

	public override Statistic[] GetActions()
	{
		if (actionsArrayCache == null)
		{
			actionsArrayCache = GetActionsForce();
		}
		return actionsArrayCache;
	}

	/// <summary>
	/// Names match through Animator.StringToHash, the same hash EntityActionDataPassable.GetHash
	/// uses.
	/// </summary>
	private ActionBase GetAction(string actionString)
	{
		return GetAction(Animator.StringToHash(actionString));
	}

	/// <summary>
	/// The first non-null action that accepts the hash wins.
	/// </summary>
	private ActionBase GetAction(int actionHash)
	{
		foreach (ActionBase actionBase in GetActions())
		{
			if ((bool)actionBase && actionBase.IsActionData(actionHash))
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
			// IsSubclassOf excludes instances of exactly EntityActionUpdate; only derived types
			// get late updates.
			if (!(actions[i] == null) && ((object)actions[i]).GetType().IsSubclassOf(typeof(EntityActionUpdate)) && (bool)(EntityActionUpdate)(object)actions[i])
			{
				(actions[i] as EntityActionUpdate).ActionLateUpdate();
			}
		}
	}

	/// <summary>
	/// Returns the first non-null value in action order.
	/// </summary>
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

	/// <summary>
	/// Coroutines are reset and the cache cleared before every non-null action is re-initialized.
	/// </summary>
	public override void InitActions()
	{
		ResetAllCoroutine();
		if ((bool)visual)
		{
			visual.Init();
		}
		actionsArrayCache = null;
		foreach (ActionData actionData in GetActions())
		{
			if ((bool)actionData)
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

	/// <summary>
	/// Runs only while a replay frame advance is pending, or always when forceNoReplayUpdate is
	/// set.
	/// </summary>
	public virtual void Update()
	{
		if (!forceNoReplayUpdate && !AE_ReplayPort.FrameAdvance)
		{
			return;
		}
		UpdateFrame();
	}

	/// <summary>
	/// A state change re-initializes all actions before this frame's conditions and updates.
	/// Conditions always run before updates.
	/// </summary>
	public override void UpdateFrame()
	{
		if (lastGameState != GetState())
		{
			actionsInitialize = false;
			InitActions();
			lastGameState = GetState();
		}
		CheckConditions();
		CheckUpdates();
		SimulateIfFromEditor();
	}

	/// <summary>
	/// Outside play mode, late updates run here right after the updates.
	/// </summary>
	public void SimulateIfFromEditor()
	{
		if (!Application.isPlaying)
		{
			CheckLateUpdates();
		}
	}

	public override EntityVisual GetVisual()
	{
		return visual;
	}

	/// <summary>
	/// A ModifierSlot of exactly that type with a non-empty slotName replaces the modifier in the
	/// same slot. Otherwise, or when no slot matches, it is pushed onto the stack.
	/// </summary>
	public override void AddModifier(ActionBase modifier)
	{
		if (modifier.GetType() == typeof(ModifierSlot))
		{
			ModifierSlot modifierSlot = (ModifierSlot)(object)modifier;
			if (modifierSlot.slotName != "" && ReplaceGear(modifierSlot))
			{
				return;
			}
		}
		AddModifierStack(modifier);
	}

	/// <summary>
	/// Replaces the first ModifierSlot with an equal slotName and returns true; returns false when
	/// none matches.
	/// </summary>
	public bool ReplaceGear(ModifierSlot modifier)
	{
		for (int i = 0; i < actionsModifiers.Length; i++)
		{
			ActionBase actionBase = actionsModifiers[i];
			if (actionBase.GetType() == typeof(ModifierSlot) && modifier.slotName == ((ModifierSlot)(object)actionBase).slotName)
			{
				actionsModifiers[i] = modifier;
				RefreshGetActionsCache(modifier);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// New modifiers go to index 0, e.g. [A, B] plus C gives [C, A, B].
	/// </summary>
	public void AddModifierStack(ActionBase modifier)
	{
		ActionBase[] array = new ActionBase[actionsModifiers.Length + 1];
		array[0] = modifier;
		for (int i = 1; i < array.Length; i++)
		{
			array[i] = actionsModifiers[i - 1];
		}
		actionsModifiers = array;
		RefreshGetActionsCache(modifier);
	}

	/// <summary>
	/// Removes only the first occurrence, so duplicates stay. The refresh passes null, so nothing
	/// is re-initialized.
	/// </summary>
	public override void RemoveModifier(ActionBase modifier)
	{
		if (!HasModifier(modifier))
		{
			return;
		}
		ActionBase[] array = new ActionBase[actionsModifiers.Length - 1];
		int num = 0;
		bool flag = false;
		for (int i = 0; i < actionsModifiers.Length; i++)
		{
			if (!flag && actionsModifiers[i] == modifier)
			{
				flag = true;
				continue;
			}
			array[num] = actionsModifiers[i];
			num++;
		}
		actionsModifiers = array;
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
