/*
 * Holds the scene's effect prefabs and offers static helpers that play land and step sounds and
 * spawn land, step, hit, pickup and shot entities at a point through EntityBase.SpawnStatic. The
 * helpers read these prefabs through the static current, which the constructor sets, so they spawn
 * nothing until an instance exists. Pickups are rationed by a schedule kept in Game.
 */
using UnityEngine;

public class BulletSettings : MonoBehaviour
{
    /// <summary>
    /// Last constructed instance; every helper reads its prefabs from here and skips spawning while
    /// it is null.
    /// </summary>
    public static BulletSettings current;
    public SpawnableBullet bullet;
    public Spawnable shootParticle;
    public Spawnable hitParticle;
    public Spawnable hitParticleNoBlood;
    public Spawnable enemyHitParticle;
    public Spawnable pickup;

    public EntitySpawnerData landParticle;
    public EntitySpawnerData stepParticle;


	public BulletSettings()
	{
		current = this;
	}

    /// <summary>
    /// Spawns one no-blood hit, blood hit and enemy hit entity, plus a pickup when one is assigned,
    /// and moves each to y = 100, since Vector3.down * -100 points up.
    /// </summary>
    public void OnEnable()
    {
        EntityBase temp = EntityBase.SpawnStatic(hitParticleNoBlood.spawnerData);
        temp.SetPosition(Vector3.down * -100);
        temp = EntityBase.SpawnStatic(hitParticle.spawnerData);
        temp.SetPosition(Vector3.down * -100);
        temp = EntityBase.SpawnStatic(enemyHitParticle.spawnerData);
        temp.SetPosition(Vector3.down * -100);
        if (pickup != null)
        {
            temp = EntityBase.SpawnStatic(pickup.spawnerData);
            temp.SetPosition(Vector3.down * -100);
        }
    }

    // Public Helper Functions that you can call from other scripts.
    static bool altStep;
    public static void AddLandParticle(Vector3 to)
    {
        AudioManager.PlayAudioStereo("land", to);
        // The sound plays regardless; the particle needs play mode, a live current and an assigned
        // landParticle.
        if (Application.isPlaying && current && current.landParticle)
        {
            Debug.Log("temp");
            EntitySpawnerData landParticle = current.landParticle;
            if (PickupMaxReached())
            {
                return;
            }
            EntityBase temp = EntityBase.SpawnStatic(landParticle);
            if (temp != null)
            {
                temp.SetPosition(to);
            }
        }
    }    
    public static void AddStepParticle(Vector3 to)
    {
        // altStep starts false, so the first call plays "step 2", then "step 1", alternating; it
        // flips before the particle checks, so the sounds alternate even when no particle spawns.
        AudioManager.PlayAudioStereo("step " + (altStep ? 1 : 2), to);

        altStep = !altStep;
        if (Application.isPlaying && current && current.stepParticle)
        {
            EntitySpawnerData stepParticle = current.stepParticle;
            if (PickupMaxReached())
            {
                return;
            }
            EntityBase temp = EntityBase.SpawnStatic(stepParticle);
            if (temp != null)
            {
                temp.SetPosition(to);
            }
        }
    }

    public static void AddHitParticle(Vector3 to, bool hasBlood)
    {
        if (Application.isPlaying && current && current.hitParticle)
        {
            Debug.Log("temp");
            EntitySpawnerData hitParticle = current.hitParticle.spawnerData;
            if (!hasBlood)
                hitParticle = current.hitParticleNoBlood.spawnerData;

            if (PickupMaxReached())
            {
                return;
            }
            EntityBase temp = EntityBase.SpawnStatic(hitParticle);
            if (temp != null)
            {
                temp.SetPosition(to);
            }
        }
    }

    static bool PickupMaxReached()
    {
        return false;
    }

    /// <summary>
    /// Advances a shared schedule: when no next spawn is set (0) or chapterSeek has passed it, sets
    /// the next point a gap ahead and allows one spawn. With chapterSeek 30, gap 10 and next 0,
    /// next becomes 40 and it returns true; at chapterSeek 35 it returns false.
    /// </summary>
    public bool IsPickupSpawn()
    {
        if (Game.pickupSpawn_Next == 0 || Game.pickupSpawn_Next < Game.chapterSeek)
        {
            Game.pickupSpawn_Next = Game.chapterSeek + Game.pickupSpawn_Gap;
            return true;
        }
        return false;
    }

    public static void AddPickup(Vector3 to)
    {
        // IsPickupSpawn is checked last, so the schedule only advances once the other checks pass;
        // Game.pickup still counts the spawn even if SpawnStatic returns null.
        if (Application.isPlaying && current != null && current.pickup != null && current.IsPickupSpawn())
        {
            EntityBase temp = EntityBase.SpawnStatic(current.pickup.spawnerData);
            if (temp != null)
            {
                temp.SetPosition(to);
            }
            Game.pickup++;
        }
    }

    public void AddShootParticle(Vector3 to)
    {
        if (Application.isPlaying && current && current.shootParticle)
        {
            EntityBase temp = EntityBase.SpawnStatic(current.shootParticle.spawnerData);
            if (temp != null)
            {
                temp.SetPosition(to);
            }
        }
    }
}
