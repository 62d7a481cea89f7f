/*
 * Once Game.Preload is true, spawns each non-null entity in preloadEntities a single time and
 * deactivates it; later frames do nothing.
 */
using UnityEngine;

public class PreloadEntities : MonoBehaviour {
	public EntitySpawnerData[] preloadEntities;
	private bool init = false;
	void Update () {
		if (init)
			return;
		if (Game.Preload) {
			for (int i = 0; i < preloadEntities.Length; i++) {
				if(preloadEntities[i] != null) {
					EntityBase ent = EntityBase.SpawnStatic(preloadEntities[i], null, null, false);
					if(ent != null)
						ent.Deactivate();
				}
			}
			init = true;
		}
	}
}
