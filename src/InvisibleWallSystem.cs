/*
 * Collects the wall positions and NPCs reported during each frame into lists on the instance that
 * Update makes current. LateUpdate clears both lists only on every second call, so entries from
 * two frames can pile up. GetXBoundary and GetCollision read these lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class InvisibleWallSystem : MonoBehaviour
{
    public List<NPC> npcs = new List<NPC>();
    public List<Vector3> walls = new List<Vector3>();

    public static InvisibleWallSystem current;

    /// <summary>
    /// Reports are dropped when no instance has become current yet.
    /// </summary>
    public static void AddBoundary(Vector3 wall)
    {
        if (current != null)
        {
            current.walls.Add(wall);
        }
    }

    public static void AddCollision(NPC NPC)
    {
        if (current != null)
        {
            current.npcs.Add(NPC);
        }
    }

    private bool refresh = false;
    public static float maxCollision = 1f;

    /// <summary>
    /// Returns the x of the first listed wall that posX lies right of, otherwise posX itself; list
    /// order decides. For example, walls at x 5 then 2 with posX 6 give 5.
    /// </summary>
    public static float GetXBoundary(float posX)
    {
        if(current != null)
        {
            foreach(Vector3 wall in current.walls)
            {
                if(posX > wall.x)
                {
                    return wall.x;
                }
            }
        }
        return posX;
    }

    private void Update()
    {
        current = this;
    }

    private void LateUpdate()
    {
        refresh = !refresh;
        if (refresh)
        {
            walls.Clear();
            npcs.Clear();
        }
    }

    /// <summary>
    /// Pushes pos out to maxCollision from the first other NPC that is too close; for example, a
    /// point 0.4 away along x ends up 1 away. Only one NPC is resolved per call.
    /// </summary>
    internal static Vector3 GetCollision(Vector3 pos, NPC fromNPC)
    {
        if (current != null)
        {
            foreach (NPC npc in current.npcs)
            {
                if (npc != fromNPC)
                {
                    Vector3 offset = pos - npc.transform.position;
                    if (offset.magnitude < maxCollision)
                    {
                        return npc.transform.position + offset.normalized * maxCollision;
                    }
                }
            }
        }

        return pos;
    }
}
