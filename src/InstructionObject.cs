/*
 * Hides the assigned object after 30 seconds of unscaled time, then disables this component so the
 * countdown stops.
 */
using UnityEngine;

public class InstructionObject : MonoBehaviour
{
    public GameObject obj;
    private float disableTimer = 30;
    void Update()
    {
        disableTimer -= Time.unscaledDeltaTime;
        
        if (disableTimer <= 0)
        {
            obj.SetActive(false);
            enabled = false;
        }
    }
}
