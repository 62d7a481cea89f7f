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
		    // The from and to values are reversed, so alpha falls from 1 at diedAt to 0 one second
		    // earlier. It is 0 at or before diedAt - 1 and 1 at or after diedAt.
		    float a = Mathf.InverseLerp(Game.diedAt, Game.diedAt - 1f, Game.chapterSeek);
			spriteRenderer.color = new Color(1f, 0f, 0f, a);
            if (a <= 0f)
            {
                entityBase.Deactivate();
            }
		}
	}
}
