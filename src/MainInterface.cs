/*
 * Shows the canvas only while Game.isMainPaused is false, checked every frame.
 */
using UnityEngine;

public class MainInterface : MonoBehaviour {
    public Canvas canvas;

    private void Update() {
        canvas.gameObject.SetActive(!Game.isMainPaused);
    }
}
