/*
 * Places edge markers from the main camera's viewport and pushes a focus point forward after a
 * tracked position. OnEnable publishes the instance in current, and UpdateSides runs from Update
 * and again from UpdateCamera.
 */
using UnityEngine;
using Cinemachine;


public class CameraController : MonoBehaviour
{
    public static CameraController current;
    float delaySides = 2f;
    public void UpdateCamera(Vector3 pos, Vector3 move)
    {
        UpdateSides();

        float XAdd=1f;//1f - gap between players and camera

        if (pos.x > (cameraFocus.position + move).x && !isLocked)//sveti da može ići tek napred
        {

            // With forward movement the focus jumps by move and then eases toward this object;
            // otherwise it only eases. At 60 fps the ease covers about 0.8% of the gap per frame.
            if (move.x > 0)
            {
                cameraFocus.position = cameraFocus.position + move;

                cameraFocus.position = Vector3.Lerp
                          (cameraFocus.position, transform.position, Time.deltaTime * 0.5f);

            }
            else
            {
                cameraFocus.position = Vector3.Lerp
                          (cameraFocus.position, transform.position, Time.deltaTime * 0.5f);
            }
        }

        // Keeps pos.x at least XAdd inside the markers, e.g. leftSide at -10 turns -10.5 into -9.
        if (pos.x < (leftSide.position.x + XAdd))
        {
            pos.x = (leftSide.position.x + XAdd);
        }

        if (pos.x > (rightSide.position.x - XAdd))
        {
            pos.x = (rightSide.position.x - XAdd);
        }
    }

    public bool isLocked = false;
    public Transform cameraFocus,leftSide,rightSide,rightSideMoveGap;
    float delay = 0;
    public Transform vCam;

    public void OnEnable()
    {

        PrototypeSystem.ResetScore();
        current = this;

    }

    private void Update()
    {
        UpdateSides();
    }

    private void UpdateSides()
    {
        if (Game.FromMenu>0)
        {
            return;
        }

        // Both callers count this down, so frames that also call UpdateCamera shorten the 2 second
        // wait.
        if (delaySides > 0)
        {
            delaySides -= Time.deltaTime;
            return;

        }
        // Viewport x of -0.1 and 1.1 put the side markers just past the screen edges; z is the
        // negated camera z, used as the distance in front of the camera.
        Vector3 a = new Vector3(0,0.5f,-Camera.main.transform.position.z);
        a.x = -0.1f;
        leftSide.position = Camera.main.ViewportToWorldPoint(a);

        a.x = 1.1f;
        rightSide.position = Camera.main.ViewportToWorldPoint(a);

        a.x = 0.5f;
        rightSideMoveGap.position = Camera.main.ViewportToWorldPoint(a);
        Vector3 rp2 = rightSideMoveGap.localPosition;
        // Snaps the middle marker's local x out of the band from -0.5 to 0.5: 0.2 becomes 0.5 and
        // -0.3 becomes -0.5, while exactly -0.1 is left as it is.
        if (rightSideMoveGap.localPosition.x < -0.1f)
        {
            if (rightSideMoveGap.localPosition.x  > -0.5f)
            {
                rp2.x = -0.5f;
            }
        }
        else if (rightSideMoveGap.localPosition.x > -0.1f && rightSideMoveGap.localPosition.x < 0.5f)
        {
            rp2.x = 0.5f;
        }
        rightSideMoveGap.localPosition = rp2;
    }
}
