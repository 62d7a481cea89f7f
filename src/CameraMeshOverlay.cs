/*
 * Each LateUpdate eases this object onto the vCam of CameraController.current and turns the camera
 * and mic meshes by how far the controller sits sideways from that vCam.
 */
using UnityEngine;

public class CameraMeshOverlay : MonoBehaviour
{
    public Transform cameraMesh,micMesh;
    public static CameraMeshOverlay current;
    public Vector3 move;
    private void LateUpdate()
    {

        current = this;
        if (CameraController.current==null)
        {
            return;
        }
        this.transform.position =Vector3.Lerp(this.transform.position, CameraController.current.vCam.position,Time.deltaTime*20);
        this.transform.rotation = Quaternion.Lerp(this.transform.rotation, CameraController.current.vCam.rotation, Time.deltaTime * 20);

        // An offset of 0 gives l = 0.5 and no yaw; an offset of +5.79 or more gives 1, which means
        // 17.62 and 44.05 degrees.
        float l=Mathf.InverseLerp(-5.79f,5.79f, CameraController.current.transform.position.x- CameraController.current.vCam.transform.position.x) +0.0f;


        Quaternion moveR = Quaternion.identity;
        // Rebuilt from identity every frame, so the tilt is a small fraction of move and does not
        // build up.
        moveR = Quaternion.Lerp(moveR, Quaternion.Euler(move.y * 50, move.x * 50, 0),Time.deltaTime*5);

        cameraMesh.transform.localRotation =Quaternion.Euler(0, Mathf.Lerp(-17.62f, 17.62f,l), 0)* moveR;
        micMesh.transform.localRotation =Quaternion.Euler(0, Mathf.Lerp(-44.050003f, 44.050003f, l), 0) * moveR;

    }
} 
