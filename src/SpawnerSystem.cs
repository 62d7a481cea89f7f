/*
 * Runs the registered arenas. SetArena adds an arena and zeroes the timer so that the first wave
 * comes on the next Update; Update locks the camera while any registered arena is locked and
 * spawns waves once the timer has run out. The timer is shared: after one arena spawns it is
 * reset, so the other arenas wait for the next expiry.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnerSystem : MonoBehaviour
{
    public static SpawnerSystem current;
    /// <summary>
    /// Assigned in the constructor, so current holds the last instance constructed.
    /// </summary>
    public SpawnerSystem()
    {
        current = this;
    }
    public List<SpawnerArena> spawnerArenas;
    public EntitySpawnerData enemy;

    /// <summary>
    /// Spawns one enemy and deactivates it at once, without placing it or adding it to any arena.
    /// </summary>
    public void OnEnable()
    {
        EntityBase entity = EntityBase.SpawnStatic(enemy);
        if (entity != null)
        {
            entity.gameObject.SetActive(false);
        }
    }

    internal bool HasArena(SpawnerArena spawner)
    {
        return spawnerArenas.Contains(spawner);
    }

    float timer = 1;
    internal void SetArena(SpawnerArena spawner)
    {
        if (!spawnerArenas.Contains(spawner))
        {
            spawnerArenas.Add(spawner);
            timer = 0;
        }
    }

    internal bool HasLock()
    {
        foreach (var spawn in spawnerArenas)
        {
            if (spawn != null)
            {
                if (!spawn.notLocked)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void Update()
    {
        CameraController.current.isLocked = HasLock();

        // goAlert stays true only on frames with no registered arena.
        PrototypeSystem.goAlert = true;
        if (spawnerArenas.Count == 0)
            return;
        PrototypeSystem.goAlert = false;

        timer -= Time.deltaTime;
        Spawn();
    }

    void Spawn()
    {
        foreach (var spawn in spawnerArenas)
        {
            if (spawn != null)
            {
                // Infinite arenas wait 2 seconds between waves and keep their count; the others
                // wait 1 second and use up one count per wave.
                if (timer < 0 && spawn.spawns > 0)
                {
                    timer = 1f;
                    if (spawn.infiniteSpawn)
                    {
                        timer = 2;
                    }
                    else
                    {
                        spawn.spawns--;
                    }
                    // The first wave spawns at both edges; later waves pick side 0 or 1, since the
                    // int Range excludes its max.
                    if (spawn.firstSpawn)
                    {
                        spawn.firstSpawn = false;
                        Spawn(spawn, 0);
                        Spawn(spawn, 1);
                    }
                    else
                    {
                        Spawn(spawn, UnityEngine.Random.Range(0, 2));
                    }
                    // The forced enemy is added at forceSpawnPosition on every wave.
                    if (spawn.forceSpawn != null)
                    {
                        Spawn(spawn, spawn.forceSpawn);
                    }
                }
            }
        }
    }

    void Spawn(SpawnerArena spawnerArena, int side)
    {
        // Unlocked arenas always spawn at the left camera edge; only locked arenas use the side
        // argument.
        Transform edge = CameraController.current.leftSide;
        if (!spawnerArena.notLocked)
        {
            if (side == 0)
                edge = CameraController.current.leftSide;
            else
                edge = CameraController.current.rightSide;
        }

        var entity = EntityBase.SpawnStatic(enemy);
        if (entity != null)
        {
            Vector3 pos = edge.transform.position;
            if (MultiGame.hasZ)
                pos.z = UnityEngine.Random.Range(2, -4);
            entity.SetPosition(pos);
            spawnerArena.Add(entity.GetComponent<NPC>());
        }
    }

    public void Spawn(SpawnerArena spawnerArena, EntitySpawnerData enemy)
    {
        var entity = EntityBase.SpawnStatic(enemy);
        if (entity != null)
        {
            Vector3 pos = spawnerArena.forceSpawnPosition.position;
            pos.z = UnityEngine.Random.Range(2, -4);
            entity.SetPosition(pos);
            spawnerArena.Add(entity.GetComponent<NPC>());
        }
    }
}
