/*
 * Base class for effects run on an NPC when it dies; the base ApplyEffect does nothing.
 */
using UnityEngine;

public class GameEffect : MonoBehaviour
{
    public virtual void ApplyEffect(NPC npc)
    {

    }
}
