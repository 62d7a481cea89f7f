/*
 * Action that forwards action data queries and execution to its single modifier field, while
 * GetActionSet reports the separate modifiers array.
 */
using UnityEngine;

public class ModifierSlot : ActionBase
{
    public string slotName = "vitch";
    public Modifier modifier;
    public Modifier[] modifiers;

    public override Statistic[] GetActionSet()
    {
        return modifiers;
    }

    public override bool IsBaseActionData() {
        return modifier.GetActionData();
    }

    public override ActionData GetActionData() {
        return modifier.GetActionData();
    }

    public override bool IsActionData(ActionData from) {
        return modifier.IsActionData(from);
    }

    /// <summary>
    /// Runs the modifier's own DoActionCustom, so the lookup uses that modifier's actionData.
    /// </summary>
    public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
    {
        return modifier.DoActionCustom(ent, fromAction, actionData, var);
    }
}
