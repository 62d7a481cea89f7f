/*
 * Holds a named hit-point counter that can be damaged, healed, refilled to hpMax or emptied, with
 * Attack and Heal keeping hp between 0 and hpMax.
 */
using UnityEngine;

[System.Serializable]
public class InteractableObject {
    public Sprite icon;

    public string name = "Kiki Kicker";
    public int hp = 100;
    public int hpMax = 100;
    public InteractableObject() {

    }
    public InteractableObject(string objectName) {
        name = objectName;
        hp = 80;
    }
    /// <summary>
    /// This overload starts hp at 0, as the super meter uses it.
    /// </summary>
    public InteractableObject(string objectName, int v1) {
        name = objectName;
        hp = 0;
    }

    public bool Attack(int damage = 1) {
        hp -= damage;
        if (hp < 0) {
            hp = 0;
        }
        // For example, hp 1 with Attack(3) gives -2, which is clamped to 0, so this returns true.
        return hp <= 0;
    }

    public void Reset() {
        hp = hpMax;
    }

    public void Heal(int amount) {
        hp += amount;
        if (hp > hpMax) {
            hp = hpMax;
        }
    }

    public void Clear() {
        hp = 0;
    }
}
