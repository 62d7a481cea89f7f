/*
 * Animates a camera-facing blob and its shadow. On enable the shadow becomes opaque, the blob is
 * scaled to 3, and unless billBoardOnly both return to their local origin. Update then lifts the
 * blob while fading the shadow, and afterwards pulls the blob toward world origin and hides it.
 * billBoardOnly keeps only the facing rotation; startAtEnd begins in the pull phase and skips the
 * spin.
 */
using UnityEngine;

public class SoulBlob : MonoBehaviour
{
    public SpriteRenderer soulBlob;
    public SpriteRenderer soulBlobShadow;
    public bool billBoardOnly;
    public bool startAtEnd;

    public float time;

    public void OnEnable()
    {
        soulBlobShadow.color = Color.white;
        if (!billBoardOnly)
        {
            soulBlobShadow.transform.localPosition = soulBlob.transform.localPosition = Vector3.zero;
        }
        soulBlob.transform.rotation = Common.BillboardAngle();
        soulBlob.transform.localScale = Vector3.one * 3f;
        soulBlob.gameObject.SetActive(true);
        soulBlobShadow.gameObject.SetActive(true);

        time = 0f;
        if (startAtEnd)
        {
            time = 0.5f;
        }
    }

	private void Update()
    {
        if (billBoardOnly)
        {
            soulBlob.transform.rotation = Common.BillboardAngle();
            return;
        }
        if (!soulBlob.gameObject.activeSelf)
        {
			return;
		}
        
        time += Time.deltaTime;
        // Phases by elapsed time: from 0 to 0.1 s nothing moves; from 0.1 to 0.3 s the blob rises
        // toward 10 units up while the shadow fades; after that the pull begins.
        if (time >= 0.1f)
        {
            if (time < 0.3f)
            {
                soulBlobShadow.color = Color.Lerp(soulBlobShadow.color, Color.clear, Time.deltaTime * 20f);
                soulBlob.transform.localPosition = Vector3.Lerp(soulBlob.transform.localPosition, Vector3.up * 10f, Time.deltaTime * 20f);
            }
            else
            {
                soulBlobShadow.color = Color.clear;
                Vector3 position = Vector3.Lerp(soulBlob.transform.position, Vector3.zero, Time.deltaTime * 5f);
                soulBlob.transform.position = position;
                if (!startAtEnd)
                {
                    soulBlob.transform.RotateAround(Vector3.zero, Vector3.up, (1000f * Time.deltaTime));
                }
                // Within 0.5 units of world origin the blob is disabled, and the activeSelf check
                // above then skips all later updates.
                if (position.magnitude < 0.5f)
                {
                    soulBlob.gameObject.SetActive(false);
                }
            }
        }
        soulBlob.transform.rotation = Common.BillboardAngle(); ;
	}
}
