/*
 * Base class for widgets that run a command through PrototypeSystem.Action each frame and show a
 * float, int or string result in their Text. UpdateUI returns the raw result so subclasses can
 * reuse it, and any exception makes it return null.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrototypeUI : MonoBehaviour {

    public string actionCommand;
    public string actionCommandParam;
    public Text text;
    public Image image;

    public bool replaceText;
    public bool scaleAnim;
    public bool useImageProgress;

    public virtual void Update() {
        UpdateUI();
    }

    public virtual object UpdateUI() {
        try {
            object ret = PrototypeSystem.Action(actionCommand, actionCommandParam, this);
            string text = null;
            if (replaceText && ret != null) {
                if (ret.GetType() == typeof(float)) {
                    text = ((float)ret).ToString();
                } else if (ret.GetType() == typeof(int)) {
                    text = ((int)ret).ToString();
                } else if (ret.GetType() == typeof(string)) {
                    text = ((string)ret).ToString();
                }
            }
            if (image != null) {
                // The image is hidden whenever there is no text, which includes every case where
                // replaceText is off.
                image.enabled = !string.IsNullOrEmpty(text);
            }
            if (scaleAnim) {
                // Changed text shrinks the widget to 0.9 scale and resets the fill to 0.7.
                // Unchanged text lets the fill rise at 2 per second up to 1.
                if (this.text.text != text) {
                    if (useImageProgress) {
                        image.fillAmount = 0.7f;
                    }
                    transform.localScale = Vector3.one * 0.9f;
                    this.text.text = text;
                } else {
                    if (useImageProgress) {
                        image.fillAmount += Time.deltaTime * 2;
                        if (image.fillAmount > 1) {
                            image.fillAmount = 1;
                        }
                    }
                }

                // Eases the scale back toward 1 each frame at a rate of 5 per second.
                transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime * 5);
            } else {
                this.text.text = text;
            }
            return ret;
        } catch {
            return null;
        }
    }
}
