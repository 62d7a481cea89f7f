/*
 * Drives a prop entity from the game clock. Update deactivates it in edit mode when
 * disableOnEditMode is set. Otherwise UpdateFrame checks the clock against the spawn window,
 * advances lifeTime, and moves an animator and a sprite colour fade to match the window's
 * progress. Enabling plays the named sound. FrameStart reseeds the particles at most once per
 * activation, and Deactivate clears that flag.
 */
using UnityEngine;

public class Entity_AsProp : Entity
{
	public ParticleSystem particleSystem;
	public Animator animator;
	public Animation animation;

	public AudioClip clip;
	public string playSFX = "";
	public float volume = 1f;
	private bool played;


	public bool disableOnEditMode;

	private int frame;

	[System.Serializable]
	public class AudioClass
	{
		public AudioClip clip;
		public float volume = 1f;
	}

	public AudioClass[] clips;

	public override bool Deactivate()
	{
		played = false;
		return base.Deactivate();
	}

	public override void Update()
	{
		if (disableOnEditMode)
		{
			if (Game.editMode)
			{
				Deactivate();
			}
		}
		else
		{
			UpdateFrame();
		}
	}


    public void OnEnable()
    {
        PlayAudio();
    }

    public override void FrameStart()
	{
        frame = 0;
        if (Game.justChanged)
        {
            return;
        }

        if (!played)
        {
            if (particleSystem != null)
            {
                particleSystem.randomSeed = (uint)UnityEngine.Random.Range(0, 100);
            }
            played = true;
        }
    }

    private void PlayAudio()
    {
        if (playSFX != "")
        {
            AudioManager.PlayAudioStereo(playSFX, transform.position);
        }
    }

    public override void UpdateFrame()
    {
        if (!withSpawnedTimer)
        {
            return;
        }

        frame += 1;

        float time = Game.chapterSeek;
        if (Game.IsPlayable)
        {
            time = Game.realTime;
        }
        if (useRealtime)
        {
            time = Game.realTime;
        }
        // Outside the spawnedAt to spawnedEnd window the prop is removed, so a clock before its
        // start or past its end hides it.
        if (time < spawnedAt || time > spawnedEnd)
        {
            Deactivate();
            return;
        }

        // A negative spawnedLife, or edit mode, takes lifeTime straight from the clock; otherwise
        // lifeTime grows by the frame's delta time.
        if (0f > spawnedLife)
        {
            lifeTime = time - spawnedAt;
        }
        else if (Game.editMode)
        {
            lifeTime = time - spawnedAt;
        }
        else
        {
            lifeTime += Game.DeltaTime;
        }

        lifeTimeWithoutExcess = lifeTime - Game.lockExcessSeek;

        if (animator != null)
        {
            animator.enabled = true;
            // The animator gets normalized progress: spawnedAt 10, spawnedEnd 14 and time 11 give
            // 0.25. It is then stepped by hand so the pose applies at once.
            animator.SetFloat("time", Mathf.InverseLerp(spawnedAt, spawnedEnd, time));
            animator.Update(0.01f);
        }

        if (spriteRenderer != null)
        {
            float lerpTime = Mathf.InverseLerp(spawnedAt, spawnedEnd, time);
            spriteRenderer.color = Color.Lerp(spriteRendererFrom, spriteRendererTo, lerpTime);
            if (lerpTime >= 1f)
            {
                Deactivate();
            }
        }
    }


    public Color spriteRendererFrom = Color.white;
    public Color spriteRendererTo = Color.clear;
    public bool useRealtime;
    public SpriteRenderer spriteRenderer;
}
