/// <summary>
/// Empty ActionSimple subclass; its subclasses here each deactivate an entity.
/// </summary>
public class DeathCondition : ActionSimple
{

}
