/*
 * Reports this object's position to InvisibleWallSystem as a wall boundary each frame.
 */
using UnityEngine;

public class InvisibleWall : MonoBehaviour
{
    private void Update()
    {
        InvisibleWallSystem.AddBoundary(transform.position);
    }
}
