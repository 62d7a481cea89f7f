/*
 * Shows cameraTransition only while Game.FromMenu is above zero.
 */
using UnityEngine;

public class IngameCameraTransition : MonoBehaviour
{
    public GameObject cameraTransition;

    void Update()
    {
        Common.EnableObject(cameraTransition, Game.FromMenu>0);
    }
}
