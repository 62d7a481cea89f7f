using UnityEngine;

public class ItemDropSystem : MonoBehaviour
{
    public GameObject[] itemDrops;
    public GameObject debugDrop;

    /// <summary>
    /// Holds the most recently constructed instance, which GetRandomItem reads.
    /// </summary>
    public static ItemDropSystem current;

    public ItemDropSystem()
    {
        current = this;
    }

    public static GameObject GetRandomItem()
    {
        if (current == null)
        {
            return null;
        }

        // The integer range excludes its upper bound, so with four drops the index is 0 to 3.
        return current.itemDrops[Random.RandomRange(0, current.itemDrops.Length)];
    }
}
