/*
 * Once it is within the camera's right edge, spawns one enemy at its own position, after first
 * registering its arena if one is linked, then disables itself so that it fires only once.
 */
using UnityEngine;

public class SpawnerSingle : MonoBehaviour
{
    public SpawnerArena spawnerArena;
    public EntitySpawnerData enemy;
    public void Update()
    {
        float offset = 0;
        if (transform.position.x < CameraController.current.rightSide.position.x + offset)
        {
            if (spawnerArena != null)
                spawnerArena.ForceSpawn();

            var entity = EntityBase.SpawnStatic(enemy);
            if (entity != null)
            {
                entity.SetPosition(transform.position);
            }
            enabled = false;
        }
    }
}
