/*
 * Describes one spawnable entity type, which registers itself in an EntityLibrary on first enable
 * and keeps the ID the library returns. An allocatedID of -1 means not yet registered, and
 * ResetData returns to that state. GetEntity prefers entityDebug over entity, names lists aliases
 * that IsName matches exactly, and Instantiate hands the work to EntityManager.current.
 */
using UnityEngine;

public class EntitySpawnerData : MonoBehaviour
{
    public Mesh mesh;
    public Material material;
    public bool simulate;
    public EntityBase entity;
    public EntityBase entityDebug;
    public int defaultMaxAmount = 10;
    public int allocatedID = -1;
    public SpawnType spawnType = SpawnType.Misc;
    public static bool IsVisualDebugMode;
    /// <summary>
    /// The base version returns just this object; subclasses can supply several.
    /// </summary>
    public virtual EntitySpawnerData[] EntitySpawnerDatasRaw()
    {
        return new EntitySpawnerData[1] { this };
    }
    public virtual EntitySpawnerData GetLowestEntitySpawnerData()
    {
        return this;
    }
    public GameObject gameObject;

    public Material replaceMesh;
    public string[] names;
    public EntityBase GetEntity()
    {
        if (entityDebug != null)
            return entityDebug;
        return entity;
    }
    public int GetDefaultMaxAmount()
    {
        return defaultMaxAmount;
    }

    public void ResetData()
    {
        allocatedID = -1;
    }
    public void SetId(int id)
    {
        allocatedID = id;
    }
    public int GetId()
    {
        return allocatedID;
    }
    public bool IsInitialized()
    {
        return allocatedID != -1;
    }
    public enum SpawnType
    {
        Special = -1,
        Misc = 0,
        Player = 1,
        Enemy = 2,
        Particle = 3,
        Background = 4,
        Doodad = 5,
        System = 100,
        Spawner = 900
    }
    public string GetName()
    {
        // Uses the first alias, or the object name when names is empty; names must not be null.
        return names.Length > 0 ? names[0] : name;
    }
    public bool IsName(string name)
    {
        foreach (var alias in names)
            if (alias == name)
                return true;

        return false;
    }
    public GameObject Instantiate()
    {
        return EntityManager.current.Instantiate(this);
    }

    public EntityLibrary library;
    bool added = false;
    private void OnEnable()
    {
        // added stays true after registration, so disabling and re-enabling does not register the
        // object again.
        if (!added && library != null)
        {
            SetId(library.AddToLibrary(this));
            added = true;
        }
    }
}
