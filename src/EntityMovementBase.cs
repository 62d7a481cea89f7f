/*
 * Subclass of EntityMovement that adds no members of its own.
 */
using UnityEngine;


public class EntityMovementBase : EntityMovement
{


}
