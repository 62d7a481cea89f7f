/*
 * Shows messages posted to Game.PopupText: Update picks up a new non-empty string, Clear copies it
 * into the label and empties Game.PopupText, then three one-second phases run in order, zooming in
 * from scale 6 while fading in, holding at full alpha, then shrinking toward zero while fading
 * out.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneralPopupText : MonoBehaviour
{
    private string lastText = "";
    public Text text;
    public float animationIn = 0;
    public float animationDuration = 0;
    public float animationOut = 0;
    public CanvasGroup canvasGroup;


    public static void PopupText(string txt)
    {
        Game.PopupText = txt;
    }

    private void Awake()
    {
        Game.PopupText = "GAME START";
        Game.PopupText = "";
        lastText = "";
        text.text = lastText;
    }

    void Update()
    {
        // A repost of the text last shown is not picked up and stays in Game.PopupText.
        if (Game.PopupText != "" && lastText != Game.PopupText)
        {
            Clear();
        }

        float lerping = 10;
        // Each phase runs until its timer drops below zero and returns early, so later phases
        // wait; once all are spent Update only watches for new text.
        if (animationIn >= 0)
        {
            animationIn -= Time.deltaTime;
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime * lerping);
            canvasGroup.alpha += Time.deltaTime * 4;
            return;
        }

        if (animationDuration >= 0)
        {
            canvasGroup.alpha = 1;
            animationDuration -= Time.deltaTime;
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime * lerping * 2);
            canvasGroup.alpha = 1;
            return;
        }

        if (animationOut >= 0)
        {
            animationOut -= Time.deltaTime;
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * lerping / 2f);
            canvasGroup.alpha -= Time.deltaTime * 5;
            return;
        }
    }

    void Clear()
    {
        lastText = Game.PopupText;
        Game.PopupText = "";
        text.text = lastText;
        animationIn = 1;
        animationDuration = 1;
        animationOut = 1;
        transform.localScale = Vector3.one * 6f;
        canvasGroup.alpha = 0;
    }

}
