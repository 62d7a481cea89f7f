/*
 * Enemy variant whose Update reports its position to InvisibleWallSystem as a wall boundary.
 */
using UnityEngine;

public class WallLogic : EnemyLogic
{
    private void Update()
    {
        InvisibleWallSystem.AddBoundary(transform.position);
    }
}
