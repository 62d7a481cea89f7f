/*
 * Adds value to the looked-up action's result when that result is a float; any other result, null
 * included, is returned as is.
 */
using UnityEngine;

public class ModifierFloat : Modifier
{
    public float value;
    public override object DoModifier(EntityBase ent, ActionData fromAction, ActionData actionData, object var, ActionData doActionData)
    {
        object result = doActionData.DoAction(ent, fromAction, actionData, var);
        if (result is float)
        {
            result = value + (float)result;
        }
        return result;
    }
}
