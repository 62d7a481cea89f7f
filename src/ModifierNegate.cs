/*
 * Runs the action found through EntityActionDataPassable as Modifier does, but negateType can
 * first end the call with null or clear the incoming argument before the wrapped action sees it.
 */
using UnityEngine;

public class ModifierNegate : Modifier
{
    /// <summary>
    /// AlwaysReturnNull returns at once, skipping the wrapped action and WasModifier;
    /// RemoveVariableParam runs the wrapped action with a null argument.
    /// </summary>
    public enum NegateType
    {
        AlwaysReturnNull = 0,
        RemoveVariableParam = 10,
    }
    public NegateType negateType;

    public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
    {
        if (negateType == NegateType.AlwaysReturnNull)
        {
            return null;
        }
        // Any negateType other than the two named values behaves exactly like the base Modifier.
        if(negateType == NegateType.RemoveVariableParam)
        {
            var = null;
        }
        ent.WasModifier();
        ActionData action = EntityActionDataPassable.GetDoActionData(ent, this.actionData);
        // With RemoveVariableParam, this path returns null, because var was cleared above.
        if (action == null)
        {
            return var;
        }
        return DoModifier(ent, fromAction, actionData, var, action);
    }
    public override object DoModifier(EntityBase ent, ActionData fromAction, ActionData actionData, object var, ActionData doActionData)
    {
        return doActionData.DoAction(ent, fromAction, actionData, var);
    }
}
