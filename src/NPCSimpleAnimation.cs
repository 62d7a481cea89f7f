/*
 * Spins mainObject about the Y axis while orbitRotate is set.
 */
using UnityEngine;

public class NPCSimpleAnimation : MonoBehaviour
{
    public Transform mainObject;
    public bool orbitRotate;
    internal float spinner;

    private void Update()
    {
        if (orbitRotate)
        {
            spinner = spinner + Time.deltaTime;
            // Spinner counts seconds, giving 100 degrees per second.
            mainObject.rotation = Quaternion.Euler(0f, spinner * 100f, 0f);
        }
    }
}
