/*
 * One arena fight. Before it is registered with SpawnerSystem, it registers itself once its x
 * falls behind the camera's. While registered, it finishes when its spawn budget is spent and
 * every spawned NPC that is still active is dead, then it unregisters and destroys itself.
 * SpawnerSystem lowers spawns and passes each new NPC back through Add.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnerArena : MonoBehaviour
{
    public int spawns = 10;
    public bool firstSpawn;
    /// <summary>
    /// With infiniteSpawn, spawns is never lowered, so such an arena finishes only if its count
    /// starts at zero or less.
    /// </summary>
    public bool infiniteSpawn;
    public EntitySpawnerData forceSpawn;
    public Transform forceSpawnPosition;
    public List<NPC> spawned = new List<NPC>();
    public bool notLocked;
    bool spawnsCut;
    public void OnEnable()
    {
        if (!notLocked && !spawnsCut)
        {
            // Locked arenas spawn a third fewer enemies, cut toward zero: 10 becomes 6; only on
            // the first enable.
            spawnsCut = true;
            spawns = (int)(spawns / 1.5f);
        }
    }

    public void Update()
    {
        if (SpawnerSystem.current.HasArena(this))
        {
            if (IsDone())
            {
                Finish();
            }
        }
        else
        {
            if (transform.position.x < CameraController.current.transform.position.x)
            {
                ForceSpawn();
            }
        }
    }

    public void Finish()
    {
        SpawnerSystem.current.spawnerArenas.Remove(this);
        Destroy(gameObject);
    }

    public void ForceSpawn()
    {
        SpawnerSystem.current.SetArena(this);
    }

    /// <summary>
    /// Destroyed or inactive NPCs count as finished.
    /// </summary>
    bool IsDone()
    {
        if (spawns <= 0)
        {
            foreach (var spawn in spawned)
            {
                if (spawn != null)
                {
                    if (spawn.gameObject.activeInHierarchy)
                    {
                        if (!spawn.dead)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        return false;
    }

    internal void Add(NPC entity)
    {
        spawned.Add(entity);
    }
}
