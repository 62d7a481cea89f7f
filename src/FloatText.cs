/*
 * Animates a text label that turns to Common.BillboardAngle(), holds in place, then rises and
 * fades before deactivating itself; GetTxt resets it for each new message.
 */
using UnityEngine;

public class FloatText : MonoBehaviour {

    float timer = 1;
    float pauseTimer = 0.5f;
    public TextMesh textMesh;
    Vector3 pos;

    void Update () {
        transform.rotation = Common.BillboardAngle();

        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime * 7);

        if (pauseTimer > 0) {
            transform.position = pos;
            pauseTimer -= Time.deltaTime;
        } else {    
            // Rises as timer falls from 1 to 0, ending 1 unit above pos, while alpha follows
            // timer.
            transform.position = pos + Vector3.up * (1 - timer);
            timer -= Time.deltaTime;
            textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, timer);

            if (timer < 0) {
                gameObject.SetActive(false);
            }
        }
    }

    internal void GetTxt(string txt, Vector3 position)
    {
        this.timer = 1;
        this.pauseTimer = 0.5f;
        this.pauseTimer = 0;
        textMesh.color = Color.white;
        transform.position = pos = position;
        transform.localScale = Vector3.one * 2;
        textMesh.text = txt;
    }
}
