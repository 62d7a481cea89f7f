/*
 * Gives an enemy a random look each time it is enabled: it picks a variety (or the debug index
 * when debug is zero or more), hides all of allObjects, shows only that variety's objects and
 * copies its name and icon onto the NPC's health. Update reapplies that choice every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyVariety
{
    public string name;
    public GameObject[] objects;
    public Sprite icon;
}

public class EnemyVarieties : MonoBehaviour
{
    public int debug = -1;

    public NPC NPC;
    public GameObject[] allObjects;
    public EnemyVariety[] enemyVariety;

    public int varietyIndex;

    private void OnEnable()
    {
        varietyIndex++;
        varietyIndex = UnityEngine.Random.Range(0, enemyVariety.Length);
        if (debug >= 0)
        {
            varietyIndex = debug;
        }
        Common.EnableObject(allObjects, false);
        // The modulo keeps a debug index in range: with 3 varieties, debug 4 selects variety 1.
        Common.EnableObject(enemyVariety[varietyIndex % enemyVariety.Length].objects, true);
        NPC.health.icon = enemyVariety[varietyIndex % enemyVariety.Length].icon;
        NPC.health.name = enemyVariety[varietyIndex % enemyVariety.Length].name;
    }

    private void Update()
    {
        Common.EnableObject(allObjects, false);
        Common.EnableObject(enemyVariety[varietyIndex % enemyVariety.Length].objects, true);
        NPC.health.name = enemyVariety[varietyIndex % enemyVariety.Length].name;
        NPC.health.icon = enemyVariety[varietyIndex % enemyVariety.Length].icon;
    }
}
