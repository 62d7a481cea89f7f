/*
 * Action that marks the entity as modified, then looks up the action data the entity provides for
 * this action's actionData and runs it through DoModifier. When the entity provides none, the
 * incoming value passes through unchanged.
 */
using UnityEngine;

public class Modifier : ActionBasic
{
    public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
    {
        ent.WasModifier();
        ActionData action = EntityActionDataPassable.GetDoActionData(ent, this.actionData);
        if (action == null)
        {
            return var;
            
        }
        return DoModifier(ent, fromAction, actionData, var, action);
    }
    public virtual object DoModifier(EntityBase ent, ActionData fromAction, ActionData actionData, object var, ActionData doActionData)
    {
        return doActionData.DoAction(ent, fromAction, actionData, var);
    }
}
