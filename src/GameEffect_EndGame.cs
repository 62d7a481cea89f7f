/// <summary>
/// Calls the npc's KillCharacter, then its LoadEnding, in that order.
/// </summary>
public class GameEffect_EndGame : GameEffect
{
    public override void ApplyEffect(NPC npc)
    {
        npc.KillCharacter();
        npc.LoadEnding();
    }
}
