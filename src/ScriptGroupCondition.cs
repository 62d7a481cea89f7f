/*
 * A ScriptGroup subtype that adds no behavior of its own.
 */
using UnityEngine;

public class ScriptGroupCondition : ScriptGroup
{
}
