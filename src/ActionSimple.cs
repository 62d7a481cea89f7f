/*
 * Adds nothing to ActionBase; ActionAutoPlay and ActionBasic build on it.
 */
using UnityEngine;

public class ActionSimple : ActionBase
{
}
