/*
 * Deactivates an entity once Game.renderFrame reaches its spawn time plus time. A coroutine
 * started by Init checks this once per frame.
 */
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeathConditionTimed : DeathCondition
{
    public float time = 5f;

    public override void Init(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
    {
        ent.StartCoroutine(DoActionCoroutine(ent, fromAction, actionData, var, delegate
        {

        }));
    }

    public override System.Collections.IEnumerator DoActionCoroutine(EntityBase ent, ActionData fromAction, ActionData actionData, object var, System.Action<object> results)
    {
        // With spawnedAt 2 and time 5, the entity is deactivated on the first frame where
        // renderFrame is at least 7.
        float killAt = ent.spawnedAt + time;
        while (killAt > Game.renderFrame)
        {
            yield return null;
        }
        ent.Deactivate();
    }
}
