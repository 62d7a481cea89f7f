/*
 * Drives a health slider from a command result each frame. UpdateUI asks PrototypeSystem for a
 * float or int, sets the slider, and hides the canvas group when nothing comes back. UpdateBlood
 * then dips the fill image whenever the value changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrototypeHPInterface : PrototypeUI {
    public string actionCommandValue;
    public Slider slider;
    public CanvasGroup canvasGroup;
    public float lastValue = -1;

    public override object UpdateUI() {
        base.UpdateUI();
        try {
            // Uses actionCommandValue rather than actionCommand, because base.UpdateUI has already
            // run the text command.
            object ret = PrototypeSystem.Action(actionCommandValue, actionCommandParam, this);
            if (replaceText && ret != null) {
                if (ret.GetType() == typeof(float)) {
                    slider.value = (float)ret;
                } else if (ret.GetType() == typeof(int)) {
                    slider.value = (int)ret;
                }
                canvasGroup.alpha = 1;
                UpdateBlood();
                return ret;
            } else {
                if (ret == null) {
                    canvasGroup.alpha = 0;
                }
                UpdateBlood();
                return ret;
            }
        } catch (System.NullReferenceException) {
            // A missing reference hides the bar instead of breaking the frame.
            canvasGroup.alpha = 0;
            return null;
        }
    }

    void UpdateBlood() {
        if (useImageProgress) {
            // A changed value or slowed time (timeScale below 0.9) drops the fill to 0.3.
            // Otherwise the fill climbs back at 2 per second, capped at 0.5.
            if (lastValue != slider.value || Time.timeScale < 0.9f) {
                image.fillAmount = 0.3f;
            } else {
                image.fillAmount += Time.deltaTime * 2;
                if (image.fillAmount > 0.5f) {
                    image.fillAmount = 0.5f;
                }
            }
        }
        lastValue = slider.value;
    }
}
