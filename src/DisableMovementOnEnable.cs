/*
 * Holds a static flag true only while this component is enabled.
 */
using UnityEngine;

public class DisableMovementOnEnable : MonoBehaviour{
    public static bool disableMovement;
	void OnEnable(){
        disableMovement = true;
	}

    void OnDisable(){
        disableMovement = false;
    }
}
