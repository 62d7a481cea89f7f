/*
 * Copies a random item from ItemDropSystem at the npc's position, if that system exists.
 */
using UnityEngine;

public class GameEffect_ItemDrop : GameEffect
{
    public override void ApplyEffect(NPC npc)
    {
        if (ItemDropSystem.current != null)
        {
            GameObject drop = Object.Instantiate(ItemDropSystem.GetRandomItem());
            drop.transform.position = npc.transform.position;
            // The copy is activated only after it has been moved.
            drop.SetActive(true);
        }
    }
}
