/// <summary>
/// Heals the main character by 50 and ignores the npc it receives.
/// </summary>
public class GameEffect_Heal : GameEffect
{
    public override void ApplyEffect(NPC npc)
    {
        PrototypeSystem.current.mainCharacter.Heal(50);
    }
}
