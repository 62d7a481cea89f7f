/*
 * Plays a named sound effect at this object's position through AudioManager. It plays when the
 * object is enabled with playOnEnable set, or when the action runs through DoActionCustom, which
 * returns null.
 */
using UnityEngine;

public class ActionPlaySound : ActionBase
{
    public string playSFX;
	public AudioClip clip;
	public float volume = 1f;

    public bool playOnEnable;

    public void OnEnable()
    {
        if (playOnEnable)
        {
            PlayAudio();
        }
    }
	public override void Init(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		DoAction(ent, fromAction, actionData, var);
    }

    public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
    {
        return PlayAudio();
    }

    private object PlayAudio()
    {
        AudioManager.PlayAudioStereo(playSFX, transform.position);
        return null;
    }
}
