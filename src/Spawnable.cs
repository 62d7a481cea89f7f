/*
 * Editor-created asset holding spawner data, a display name and two spawn flags.
 */
using UnityEngine;

[CreateAssetMenu]
public class Spawnable : ScriptableObject
{
    public EntitySpawnerData spawnerData;
    public bool noLanding = false;
    public bool noCharacter = false; //don't summon character bullet
    public string displayName = "Untitled";
}
