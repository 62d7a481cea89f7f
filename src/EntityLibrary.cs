/*
 * Keeps an indexed table of spawnable prefabs, where each entry holds its spawner data, a pool of
 * spawned instances and a default count. Spawner data is registered on its first request, and its
 * id becomes its index in entityData. Registering an entry pre-fills that entry's pool.
 * GetInstance hands out instances: it reuses an inactive pooled object when one exists and
 * otherwise creates a new one through GetInstanceForce.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.SceneManagement;
public class EntityLibrary : MonoBehaviour {
	[System.Serializable]
	public class EntityData {
		public EntitySpawnerData spawnerData;
		public EntityBase prefab;
        public List<EntityBase> spawnedEntities = new List<EntityBase>();
		public int maxAmount;

        /// <summary>
        /// Only forgets the tracked instances; the objects themselves stay in the scene.
        /// </summary>
        public void SimulationReset()
        {
            this.spawnedEntities.Clear();
        }
    }

	public EntityData[] entityData;
	internal static bool DontInitializeWithActive = false;

	/// <summary>
	/// Destroys every tracked instance that still exists, then drops all entries. Ids already held
	/// by spawner data then point past the end of the empty array, so GetSpawnableEntityID
	/// registers that data again.
	/// </summary>
	public void ClearEntity() {
		foreach (var item in entityData) {
			foreach (var spawned in item.spawnedEntities) {
				if (spawned != null)
					spawned.Destroy();
			}
			item.spawnedEntities.Clear();
		}
		entityData = new EntityData[0];
	}
	public void DeactivateSpawnedEntities() {
		foreach (var item in entityData) {
			foreach (var spawned in item.spawnedEntities) {
				if (spawned != null)
					spawned.Deactivate();
			}
		}
	}
	/// <summary>
	/// Only instances flagged fromTimeline are deactivated; the others keep running.
	/// </summary>
	public void DeactivateSpawnedTimelineEntities() {
		foreach (var item in entityData) {
			foreach (var spawned in item.spawnedEntities) {
				if (spawned != null)
					if(spawned.fromTimeline)
					spawned.Deactivate();
			}
		}
	}
	public void SimulationResetAll() {
		foreach (var item in entityData) {
			item.SimulationReset();
		}
	}
	/// <summary>
	/// Unlike GetSpawnableEntityID, an id that is already initialized is used directly as the index
	/// into entityData.
	/// </summary>
	public EntityBase GetSpawnableEntity(EntitySpawnerData spawnerData) {
		if (!spawnerData.IsInitialized())
			spawnerData.SetId(AddToLibrary(spawnerData));

		return entityData[spawnerData.GetId()].prefab;
	}
	/// <summary>
	/// Returns -999 when the given data or its lowest spawner data is null. The lowest data is
	/// registered again when it has no id, when its id is past the end of entityData (for example
	/// after ClearEntity), or when the entry at its id belongs to other spawner data.
	/// </summary>
	public int GetSpawnableEntityID(EntitySpawnerData spawnerDataMain) {
		if (spawnerDataMain == null)
			return -999;

		EntitySpawnerData spawnerData = spawnerDataMain.GetLowestEntitySpawnerData();

		if (spawnerData == null)
			return -999;

		if (!spawnerData.IsInitialized())
			spawnerData.SetId(AddToLibrary(spawnerData));
        else if (spawnerData.GetId() >= entityData.Length)
            spawnerData.SetId(AddToLibrary(spawnerData));
		else if (entityData[spawnerData.GetId()].spawnerData != spawnerData)
			spawnerData.SetId(AddToLibrary(spawnerData));

		return spawnerData.GetId();
	}
	/// <summary>
	/// Appends one entry per item of EntitySpawnerDatasRaw and copies the array one size larger
	/// each time. For three raw items on a library of 5 entries, ids 5, 6 and 7 are used. Returns
	/// the index of the entry whose data is spawnerDataMain itself, or -999 if the raw list doesn't
	/// contain it.
	/// </summary>
	public int AddToLibrary(EntitySpawnerData spawnerDataMain) {
		spawnerDataMain.enabled = false;
		EntitySpawnerData[] spawnerDatas = spawnerDataMain.EntitySpawnerDatasRaw();
		int newLibraryData = -999;

		for (int i = 0; i < spawnerDatas.Length; i++) {

			EntityData[] entityDataTemp = new EntityData[this.entityData.Length + 1];
			for (int j = 0; j < this.entityData.Length; j++) {
				entityDataTemp[j] = this.entityData[j];
			}
			EntitySpawnerData spawnerData = spawnerDatas[i];
			if (spawnerDataMain == spawnerData)
				newLibraryData = this.entityData.Length;

			entityDataTemp[this.entityData.Length] = new EntityData();
			entityDataTemp[this.entityData.Length].spawnerData = spawnerData;
			entityDataTemp[this.entityData.Length].prefab = spawnerData.GetEntity();
			entityDataTemp[this.entityData.Length].maxAmount = spawnerData.defaultMaxAmount;

			this.entityData = entityDataTemp;

			// Each registration pre-fills the pool of the entry it added with its own maxAmount.
			EntityData added = entityDataTemp[entityDataTemp.Length - 1];
			for (int k = added.maxAmount; k > 0; k--) {
				GetInstanceForce(added.spawnedEntities, transform, added.prefab, null).Activate();
			}
		}
		return newLibraryData;
	}

	/// <summary>
	/// Always creates a new instance, placed at tform's position and rotation when tform is given,
	/// and moves it into this library's scene. In play mode the instance is added to arr; outside
	/// play mode it is not tracked and is marked DontSave. Giving a parent also records the
	/// instance as that parent's child.
	/// </summary>
	public EntityBase GetInstanceForce(List<EntityBase> arr, Transform tform, EntityBase prefab, EntityBase parent) {
		EntityBase ent;

		if (tform == null)
			ent = Instantiate(prefab);
		else
			ent = Instantiate(prefab, tform.position, tform.rotation);

		if (Application.isPlaying)
			arr.Add(ent);
		else{
			ent.gameObject.hideFlags = HideFlags.DontSave;


		}
		if (ent != null && ent.gameObject != null && this.gameObject != null) {
			Scene scene = this.gameObject.scene;
			SceneManager.MoveGameObjectToScene(ent.gameObject, this.gameObject.scene);
		}

		if (parent) {
			ent.SetParent(parent);
			parent.AddToChildren(ent);
		} else {
			ent.SetParent(null);
		}
		// Both branches deactivate, so a new instance is always returned inactive.
		if (Application.isPlaying)
			ent.gameObject.SetActive(false);
		else
			ent.gameObject.SetActive(false);

		return ent;
	}
	/// <summary>
	/// Returns the first instance in arr whose GameObject is inactive, after reparenting it.
	/// Entries that throw null or missing reference exceptions, such as destroyed objects, are
	/// skipped. When no instance is free, a new one is created, so the pool grows beyond maxAmount
	/// on demand; either way the result is inactive.
	/// </summary>
	public EntityBase GetInstance(List<EntityBase> arr, Transform tform, EntityBase prefab, EntityBase parent) {
		for (int i = 0; i < arr.Count; i++) {
			try {
				if (arr[i].gameObject != null && !arr[i].gameObject.activeSelf) {
					if (parent) {
						arr[i].SetParent(parent);
						parent.AddToChildren(arr[i]);
					} else {
						arr[i].SetParent(null);
					}
					arr[i].gameObject.SetActive(false);
					return arr[i];
				}
			} catch(System.NullReferenceException) {
			} catch(MissingReferenceException) {
			}
		}
		return GetInstanceForce(arr, tform, prefab, parent);
	}
	/// <summary>
	/// Lists the entity from each entry's spawner data in id order, not the stored prefab.
	/// </summary>
	public EntityBase[] GetEntity() {
		List<EntityBase> returnEnts = new List<EntityBase>();
		for (int i = 0; i < entityData.Length; i++) {
			returnEnts.Add(entityData[i].spawnerData.GetEntity());
		}
		return returnEnts.ToArray();
	}
}
