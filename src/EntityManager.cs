/*
 * Holds the scene's EntityLibrary and exposes the most recently assigned manager through the
 * static instance and current fields; the constructor, OnDrawGizmos and Awake all set these.
 * Instances are requested either by library index or by spawner data, which the library first
 * turns into an index. On first Awake, it pre-spawns and deactivates maxAmount entities for each
 * library entry. On every scene load, it adds the loaded scene's EntitySpawnerData components to
 * spawnables.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class EntityManager : MonoBehaviour {
	public EntityLibrary library;
	public static int EntityCount = 0;
	public static EntityManager instance;
	public static EntityManager current;
	/// <summary>
	/// Guards Awake's one-time pre-spawn, so CheckInit can call Awake without spawning the pools
	/// twice.
	/// </summary>
	private bool init = false;

    public static bool HasLibrary() {
        if (current && current.library) {
            return true;
        }
        return false;
    }

	/// <summary>
	/// Gizmo drawing also runs in the editor, so this keeps the statics pointing at this manager
	/// there.
	/// </summary>
	public void OnDrawGizmos()
	{
		current = instance = this;
	}

	public EntityManager()
	{
		current = instance = this;
	}
	/// <summary>
	/// Returns null when the entry has no pool list or no prefab, or when a destroyed reference
	/// throws MissingReferenceException. Entries are read through the static instance but handed
	/// out through this object's library.
	/// </summary>
	public EntityBase GetInstance(int prefabIndex, Transform tform, EntityBase parent = null) {
  
		try {
            if (instance.library.entityData[prefabIndex].spawnedEntities != null
			 && instance.library.entityData[prefabIndex].prefab != null) {

				return library.GetInstance(instance.library.entityData[prefabIndex].spawnedEntities, tform, 
					instance.library.entityData[prefabIndex].prefab, parent);
			}
		} catch (MissingReferenceException) {

		}
		return null;
	}
	/// <summary>
	/// -999 is the library's marker for null spawner data; here it becomes a null result.
	/// </summary>
	public EntityBase GetInstance(EntitySpawnerData spawnerData, Transform tform) {
		int id = instance.library.GetSpawnableEntityID(spawnerData);
        if (id == -999)
            return null;
		return GetInstance(id, tform, null);
	}
	public EntityBase GetInstance(EntitySpawnerData spawnerData, Transform tform, EntityBase parent) {
		int id = instance.library.GetSpawnableEntityID(spawnerData);
        if (id == -999)
            return null;

        return GetInstance(id, tform, parent);
	}
    
    void Awake() {
		Application.targetFrameRate = 60;
		instance = this;
		if (!init) {
			Initialize();
			init = true;
			EntitysEarlyInit();
		}
	}

	/// <summary>
	/// For each entry, spawns maxAmount entities through EntityBase.SpawnStatic and deactivates
	/// them. An entry with maxAmount 4 therefore has four pooled instances before gameplay; null
	/// spawn results are skipped.
	/// </summary>
	public void EntitysEarlyInit() {
		Debug.Log("initiatlize");
		for (int i = 0; i < library.entityData.Length; i++) {
			EntitySpawnerData spawnerData = library.entityData[i].spawnerData;
			var additionalEntityPool = new EntityBase[library.entityData[i].maxAmount];
			for (int ii = 0; ii < additionalEntityPool.Length; ii++) {
				additionalEntityPool[ii] = EntityBase.SpawnStatic(spawnerData, null, null, false);
				if (additionalEntityPool[ii] != null)
					additionalEntityPool[ii].Deactivate();
			}
		}
	}

	/// <summary>
	/// Lets a caller that runs before Awake force Awake's setup.
	/// </summary>
	public void CheckInit() {
		if (!init)
			Awake();
	}
	private void Initialize() {
		
	}

	/// <summary>
	/// With lookForScraps, immediately destroys every Entity in any loaded scene, inactive ones
	/// included, whose direct parent is this manager's transform. The library is cleared either
	/// way.
	/// </summary>
	public void ResetDeleteEntityManager(bool lookForScraps = false) {
		if (lookForScraps) {
			var all_objects = EntityManager.FindObjectsOfTypeAll<Entity>();
			foreach (var entity in all_objects) {
				if (this.transform == entity.transform.parent) {
					GameObject.DestroyImmediate(entity.gameObject);
				}
			}

		}
		library.ClearEntity();
	}
	/// <summary>
	/// Deactivates only the direct children of this transform and resets the static count; library
	/// entries stay registered.
	/// </summary>
	public void ResetEntityManager() {
		foreach (Transform child in transform) {
			if (child.gameObject.activeSelf)
				child.gameObject.SetActive(false);
			
		}
		EntityCount = 0;
	}

	public void RefreshSpawnables() {
	}

	private void OnEnable()
	{
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	private void OnDisable()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}
	public void Start() {
		RefreshSpawnables();
	}
	void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
		LookForSpawnDataInScene(scene);
	}
	/// <summary>
	/// Linear search by GameObject name: the first match wins, and null is returned when nothing
	/// matches.
	/// </summary>
	public EntitySpawnerData GetSpawnData(string objectName) {
		foreach (var item in spawnables) {
			if(item.transform.name == objectName)
				return item;
		}
		return null;
	}
	public GameObject GetEntity(string objectName) {
		return null;
	}
	public GameObject Instantiate(EntitySpawnerData spawnData) {
		Debug.Break();
		Debug.LogError("dont use this deprecated method");
		return Instantiate(spawnData.gameObject);
	}
	public GameObject Instantiate(string objectName) {		GameObject prefab = GetEntity(objectName);		if(prefab == null)
			return null;
		return Instantiate(prefab);
	}
	/// <summary>
	/// Copies spawnables into an array one longer with spawnData placed last; duplicates are not
	/// checked, and the result is always true.
	/// </summary>
	public bool Add(EntitySpawnerData spawnData) {
		int i = spawnables.Length;		EntitySpawnerData[] tempPrefab = new EntitySpawnerData[spawnables.Length + 1];
		tempPrefab[i] = spawnData;
		i = spawnables.Length - 1;
		for(; i >= 0; i--)
			tempPrefab[i] = spawnables[i];
		spawnables = tempPrefab;
		return true;
	}

	public EntitySpawnerData[] spawnables;

	/// <summary>
	/// Gathers components of type T from every loaded scene, including those on inactive objects,
	/// because GetComponentsInChildren is called with true.
	/// </summary>
	public static List<T> FindObjectsOfTypeAll<T>() {
		List<T> results = new List<T>();

		for (int i = 0; i < SceneManager.sceneCount; i++) {
			var scene = SceneManager.GetSceneAt(i);
			
			if (scene.isLoaded) {
				var allGameObjects = scene.GetRootGameObjects();
				for (int j = 0; j < allGameObjects.Length; j++) {
					var go = allGameObjects[j];
					results.AddRange(go.GetComponentsInChildren<T>(true));
				}
			}
		}
		return results;
	}
	/// <summary>
	/// Merges the scene's EntitySpawnerData components, inactive ones included, into spawnables.
	/// Existing order is kept and items already present are skipped; an unloaded scene leaves the
	/// list as it was.
	/// </summary>
	public void LookForSpawnDataInScene(Scene scene) {
		List<EntitySpawnerData> spawnablesTemp = new List<EntitySpawnerData>(spawnables);

		if (scene.isLoaded) {
			var allGameObjects = scene.GetRootGameObjects();
			for (int j = 0; j < allGameObjects.Length; j++) {
				var go = allGameObjects[j];
				var spawndatta = go.GetComponentsInChildren<EntitySpawnerData>(true);
				for (int i = 0; i < spawndatta.Length; i++) {
					var result = spawndatta[i];
					if(!spawnablesTemp.Contains(result)) {
						spawnablesTemp.Add(result);
					}
				}
			}
		}
		spawnables = spawnablesTemp.ToArray();
	}
	/// <summary>
	/// Does nothing unless a manager is current.
	/// </summary>
	public static void Kill(GameObject target) {
		if (EntityManager.current) {
			target.SetActive(false);
		}
	}
    public EntityStateData gameState;
    /// <summary>
    /// Null when no manager is current.
    /// </summary>
    public static EntityStateData GetState()
    {
        if (EntityManager.current) {
            return EntityManager.current.gameState;
        }
        return null;
    }

}
