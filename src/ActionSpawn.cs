/// <summary>
/// Runs a spawn through the entity; OnValidate names the object after spawnThis, which ScriptName
/// applies only on layer 31.
/// </summary>
public class ActionSpawn : ActionData
{
	public EntitySpawnerData spawnThis;

	public void OnValidate()
	{
		if (spawnThis != null)
		{
			ScriptName("SPAWN: " + spawnThis.GetName());
		}
	}

	public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		// Spawns spawnThis and returns the spawn result.
		return ent.Spawn(spawnThis);
	}
}
