using UnityEngine;

public class GameEffect_ChangeMusic : GameEffect
{
    public AudioClip clip;
    /// <summary>
    /// Applying this effect leaves the npc and the music unchanged.
    /// </summary>
    public override void ApplyEffect(NPC npc)
    {
    }
}
