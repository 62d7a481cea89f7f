/*
 * Exposes the most recently enabled instance statically so other components reach its cameras.
 */
using UnityEngine;
using Cinemachine;

public class VrCamera : MonoBehaviour
{
    public CinemachineBrain cinemachineBrain;
    public Camera innerCamera;

    public static VrCamera current;

    public void OnEnable()
    {
        current = this;
    }
}
