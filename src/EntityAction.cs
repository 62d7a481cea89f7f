/// <summary>
/// Adds nothing to ActionBasic; it wraps one actionData like its base.
/// </summary>
public class EntityAction : ActionBasic
{
}
