using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects walls and fighters each frame; the newest enabled instance becomes current in Update.
/// </summary>
public class InvisibleWallSystem : MonoBehaviour
{
    public List<NPC> npcs = new List<NPC>();
    public List<Vector3> walls = new List<Vector3>();

    public static InvisibleWallSystem current;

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
    /// Returns the first listed wall lying left of posX, so list order decides which wall applies
    /// when several do.
    /// </summary>
    public static float GetXBoundary(float posX)
    {
        if(current != null)
        {
            foreach(Vector3 i in current.walls)
            {
                if(posX > i.x)
                {
                    return i.x;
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
        // Lists are cleared only every second LateUpdate, so entries from two frames, possibly
        // duplicates, are present at once.
        refresh = !refresh;
        if (refresh)
        {
            walls.Clear();
            npcs.Clear();
        }
    }

    /// <summary>
    /// Pushes pos out to exactly maxCollision from the first overlapping fighter; only one fighter
    /// is resolved per call.
    /// </summary>
    internal static Vector3 GetCollision(Vector3 pos, NPC fromNPC)
    {
        if (current != null)
        {
            foreach (NPC i in current.npcs)
            {
                if (i != fromNPC)
                {
                    Vector3 finalV = pos - i.transform.position;
                    if (finalV.magnitude < maxCollision)
                    {
                        return i.transform.position + finalV.normalized * maxCollision;
                    }
                }
            }
        }

        return pos;
    }
}
