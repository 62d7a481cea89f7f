using UnityEngine;

public class GameEffect_ChangeMusic : GameEffect
{
    public AudioClip clip;
    /// <summary>
    /// Plays clip as the music; the npc is left unchanged.
    /// </summary>
    public override void ApplyEffect(NPC npc)
    {
        if (AudioManager.current)
            AudioManager.current.PlayMusic(clip);
    }
}
