/*
 * Spawns floating text through the static current instance, set by the constructor, and returns
 * its FloatText after GetTxt resets it, or null if no instance exists or the spawn fails.
 */
using UnityEngine;

public class SpecialEffects : MonoBehaviour
{
    public static SpecialEffects current;
    public EntitySpawnerData floatTextData;

    public SpecialEffects()
    {
        current = this;
    }

    public static FloatText SpawnText(string txt, Vector3 position)
    {
        if (current == null)
            return null;

        EntityBase temp = EntityBase.SpawnStatic(current.floatTextData);
        if (temp != null)
        {
            temp.SetPosition(position);
            FloatText ft = temp.GetComponent<FloatText>();   
            ft.GetTxt(txt, position);
            return ft;
        }        
        return null;
    }
}
