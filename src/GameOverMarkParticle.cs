using UnityEngine;

public class GameOverMarkParticle : MonoBehaviour
{
    public EntityBase entityBase;
    public SpriteRenderer spriteRenderer;

    private bool replayed;

	private void Update()
	{
        if (Game.gameOver)
        {
            spriteRenderer.color = new Color(1f, 0f, 0f, 1f);
        }
        else
        {
		    // Alpha rises from 0 one second before diedAt to 1 at diedAt.
		    // It is 0 at or before diedAt - 1 and 1 at or after diedAt.
		    float a = Mathf.InverseLerp(Game.diedAt - 1f, Game.diedAt, Game.chapterSeek);
			spriteRenderer.color = new Color(1f, 0f, 0f, a);
            if (a <= 0f)
            {
                entityBase.Deactivate();
            }
		}
	}
}
