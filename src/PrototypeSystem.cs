/*
 * Acts as a message-based command table for prototype UI. Action stores the parameter, sends the
 * command name as a Unity message to the current instance, and returns whatever the handler put in
 * LastResult. Handlers read LastActionParam to pick the main character, super meter or enemy, and
 * leave LastResult null when they cannot answer. The static current field ties every caller to the
 * most recently constructed instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrototypeSystem : MonoBehaviour {
    public static PrototypeSystem current;
    public static object LastResult;
    public static string LastActionParam;

    public InteractableObject mainCharacter = new InteractableObject();
    public InteractableObject superMeter = new InteractableObject("Super Meter", 0);
    public InteractableObject mainEnemy;

    private float timer = 261.0f;
    public static bool goAlert = false;
    public static int FullScreenDamage;

    public PrototypeSystem() {
        PrototypeSystem.current = this;
    }

    /// <summary>
    /// Both statics are reset first, so a handler that writes nothing yields null. SendMessage
    /// passes prototypeUI as the handler's argument.
    /// </summary>
    public static object Action(string actionCommand, string actionCommandParam, PrototypeUI prototypeUI) {
        LastResult = null;
        LastActionParam = null;
        LastActionParam = actionCommandParam;
        PrototypeSystem.current.SendMessage(actionCommand, prototypeUI);
        return LastResult;
    }

    public void Hello() {
    }

    public void AttackEnemy() {
        mainEnemy.Attack(1);
    }

    public void GetTimer() {

    }

    public void OnEnable() {
        superMeter = new InteractableObject("Kiki Kicker Meter", 0);
        Game.comboCurrent = 0;

        mainEnemy = null;
    }

    public void GetCombo() {
        try {
            if (Game.comboCurrent > 1) {
                LastResult = Game.comboCurrent.ToString() + "x";
            }
        } catch {

        }
    }

    public void GetGoText() {
        if (!goAlert) {
            LastResult = "";
            return;
        }
        try {
            float beat = 0.75f;
            // With a 0.75 s beat, the first 0.375 s of each beat shows three marks and the rest
            // shows four, which makes the text blink.
            LastResult = ((Time.time % beat) < beat / 2) ? "Go!!!" : "Go!!!!";
        } catch {

        }
    }

    public void GetHPName() {
        try {
            LastResult = string.Format("{0} {1}/{2}", GetCalledInteractable().name, GetCalledInteractable().hp, GetCalledInteractable().hpMax).ToUpper();
        } catch {

        }
    }

    InteractableObject GetCalledInteractable() {
        InteractableObject interactable = mainEnemy;
        // Any parameter other than "Super" or "Main" falls back to mainEnemy, which may be null
        // and then ends in the catch.
        if (LastActionParam == "Super") {
            interactable = superMeter;
        }
        if (LastActionParam == "Main") {
            interactable = mainCharacter;
        }

        return interactable;
    }

    public void GetHP() {
        try {

            // Yields a float from 0 to 1. For example, hp 40 of hpMax 100 gives 0.4.
            LastResult = Mathf.InverseLerp(0, GetCalledInteractable().hpMax, GetCalledInteractable().hp);
        } catch {
        }
    }

    public static void ResetScore() {
        Game.endScore = 0;
    }

    public void GetScore() {
        // The format pads the score to six digits, so 42 shows as 000042.
        LastResult = "SCORE: <color=white>" + Game.endScore.ToString("000000") + "</color>";
    }

    public void Hello2(PrototypeUI prototypeUI) {
        prototypeUI.text.text = "zzz12";
    }

    public void Update() {
        FullScreenDamage--;

        if (UniversalInputQueue.start || Input.GetKeyDown(KeyCode.Escape)) {
            UIInteractTemplate.LoadSceneSingle("First Load", true);
        }
    }
}
