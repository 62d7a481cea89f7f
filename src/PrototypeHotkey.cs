/*
 * Clicks the linked prototype button when its key is pressed, or on every frame while debugMash is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrototypeHotkey : MonoBehaviour {
    public PrototypeButton prototypeButton;
    public KeyCode keyCode;

    public bool debugMash = false;

    public void Update() {
        if (Input.GetKeyDown(keyCode) || debugMash) {
            prototypeButton.Click();
        }
    }

}
