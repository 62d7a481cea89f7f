/*
 * Flips the sprite vertically when its yaw lies strictly between 80 and 280 degrees, and
 * horizontally otherwise, also in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteFlipOnRotate : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;

    private void Update()
	{
		float eulerY = transform.rotation.eulerAngles.y;
		if (eulerY > 80f && eulerY < 280f)
		{
			spriteRenderer.flipX = false;
			spriteRenderer.flipY = true;
		}
		else
		{
            spriteRenderer.flipX = true;
            spriteRenderer.flipY = false;
		}
    }
}
