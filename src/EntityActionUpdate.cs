/*
 * Base for actions that persist across frames: Entity calls ActionUpdate on each run frame and
 * ActionLateUpdate in its late pass, and subclasses supply UpdateMore, LateUpdateMore,
 * ActivateMore and DeactivateMore. Init runs the action at once when autoStart is set, before
 * InitCustom.
 */
using UnityEngine;

public class EntityActionUpdate : ActionBasic
{
	public EntityBase entity;

	public bool autoStart;

	public bool forceActivate;

	public ActionData[] postActions;

	private bool isFinished;

	public void DoPostActions()
	{
		// Runs through the entity field, not the ent given to Init or DoAction, so that field must
		// be set.
		entity.DoActions(postActions, this, entity, null);
	}

	public override void Init(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		CheckIfAutoStart(ent, fromAction, actionData, var);
		InitCustom(ent, fromAction, actionData, var);
	}

	public void CheckIfAutoStart(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		if (autoStart)
		{
			DoAction(ent, fromAction, actionData, var);
		}
	}

	public void Activate()
	{
		ActivateMore();
		NotDone();
	}

	public virtual void ActivateMore()
	{
	}

	public void Deactivate()
	{
		DeactivateMore();
	}

	public virtual void DeactivateMore()
	{
	}

	public bool IsFinished()
	{
		return isFinished;
	}

	public void Done()
	{
		isFinished = true;
	}

	public void NotDone()
	{
		isFinished = false;
	}

	public override void ActionUpdate()
	{
		ForceActiveUpdate();
		UpdateMore();
	}

	public virtual void ActionLateUpdate()
	{
		LateUpdateMore();
	}

	public virtual void LateUpdateMore()
	{
	}

	public virtual void UpdateMore()
	{
	}

	public void ForceActiveUpdate()
	{
		// forceActivate is consumed on the next update: Activate runs once, clearing isFinished,
		// and the flag resets.
		if (forceActivate)
		{
			Activate();
			forceActivate = false;
		}
	}
}
