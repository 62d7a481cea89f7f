/// <summary>
/// Hands control to the npc's LoadGameover and changes nothing else.
/// </summary>
public class GameEffect_GameOver : GameEffect
{
    public override void ApplyEffect(NPC npc)
    {
        npc.LoadGameover();
    }
}
