/// <summary>
/// Runs doAction through the entity and, only when it returns a non-null result, also spawns
/// spawnThis; returns that result.
/// </summary>
public class EntityActionWithEffect : ActionBase
{
	public EntitySpawnerData spawnThis;

	public ActionData doAction;

	public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		object result = ent.DoAction(ent, fromAction, doAction, var);
		if (result != null)
		{
			ent.Spawn(spawnThis);
		}
		return result;
	}
}
