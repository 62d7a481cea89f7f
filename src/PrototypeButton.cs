/*
 * Overrides Update to do nothing, so the label changes only when Click runs its command through
 * PrototypeSystem.Action.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrototypeButton : PrototypeUI {
    public Button button;

    public override void Update() {
    }

    public void Click() {
        text.text = (string)PrototypeSystem.Action(actionCommand, actionCommandParam, this);
    }
}
