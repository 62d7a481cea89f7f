/*
 * Empty marker; ControllerSelect parents each joined device under its transform.
 */
using UnityEngine;

public class ControllerPlayerSlot : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
