/*
 * Simulates vertical motion for a character. Fling and JumpUp launch it by setting force and an
 * immediate upward nudge. Update turns force into a per-frame step, decays it, detects landing on
 * y 0 or on a platform raycast, and runs the landing callbacks once. Horizontal momentum set at
 * launch is added every frame and fades while grounded. wasGrounded, firstFrame and isSuddenFall
 * carry state between frames.
 */
using System;
using UnityEngine;

public class Jump : MonoBehaviour
{
    public NPC test;

    private float speed = 0;

    private float gravity = 0;

    private float force = 0;
    public Action landAction;

    internal bool isFlung, isJump;

    public float GetDefaultSpeed()
    {
        return 9;
    }

    /// <summary>
    /// Ground is y 0 or below; with platforming on, a ray is cast from fall above pos down a
    /// distance of 2*fall. The default fall is collisionGap.
    /// </summary>
    public bool IsGroundedPos(Vector3 pos, float fall = float.NegativeInfinity)
    {
        if (pos.y <= 0){
            return true;
        }
    
        if(fall == float.NegativeInfinity){
            fall = MultiGame.collisionGap;
        }

        if (MultiGame.hasPlatforming)
        {
            pos.y += fall;
            if (Physics.Raycast(pos, Vector3.down, fall * 2f))
            {
                return true;
            }
        }

        return false;
    }

    public bool IsGrounded()
    {
        return IsGroundedPos(transform.position);
    }
    internal Vector3 momentum = Vector3.zero;

    private void OnEnable()
    {
        speed = GetDefaultSpeed();
        gravity = -GetDefaultSpeed();

        landAction = null;

        isThrown = false;
    }

    /// <summary>
    /// isJump makes the landing call test.TriggerLanding.
    /// </summary>
    public void JumpUp(Action action = null, float momentumSpeed = 2)
    {
        Fling(action, momentumSpeed, 1);
        isFlung = false;
        isJump = true;
        BulletSettings.AddLandParticle(transform.position);
    }

    /// <summary>
    /// With the default speed 9 and multiplier 1, force is 14.4 and the body is raised 0.216 at
    /// once. firstFrame is cleared, so landing effects wait until the body has risen above y 1.
    /// </summary>
    public void Fling(Action action, float momentumSpeed = 2, float flungMultiplier = 1f)
    {
        isFlung = true;
        momentum = Vector3.right * momentumSpeed;
        landAction = action;
        force = speed * flungMultiplier;

        force *= 1.6f;

        Vector3 pos = transform.position;
        pos.y += force * 0.015f;
        fallSpeed = force * 0.015f;
        transform.position = pos;

        firstFrame = false;
        fastFall = false;
    }


    private float fallSpeed = 0;

    public void Update()
    {
        // fallSpeed is a per-frame displacement. Force drops by 4*speed per second, 36 at speed 9,
        // and by a further 0.5*speed once negative.
        fallSpeed = force * Time.deltaTime;
        force -= speed * Time.deltaTime * 2;
        force -= speed * Time.deltaTime * 2;
        if (force < 0)
        {
            force -= speed * Time.deltaTime * 0.5f;
        }

        if (fallSpeed < -10)
        {
            fallSpeed = -10;
        }

        if (force < -100)
        {
            force = -100;
        }

        // Fast fall removes another 4*speed per second, 36 at speed 9.
        if (fastFall)
        {
            force -= speed * Time.deltaTime * 2 * 2;
        }

        Vector3 pos = transform.position;
        pos.y += fallSpeed;

        // Landing happens at y 0 or below, or when descending with ground found within this
        // frame's fall distance.
        if (pos.y <= 0 || (fallSpeed <= 0 && IsGroundedPos(transform.position, -fallSpeed)))
        {
            isSuddenFall = false;
            if (pos.y <= 0)
            {
                pos.y = 0;
            }
            else
            {
                RaycastHit hit;
                // The body snaps to the platform surface the ray hit.
                if (Physics.Raycast(transform.position + Vector3.up * -fallSpeed, transform.TransformDirection(Vector3.down), out hit, -fallSpeed * 2))
                {
                    pos.y = hit.point.y;
                }
            }


            fallSpeed = 0;
            force = 0;
            momentum = Vector3.Lerp(momentum, Vector3.zero, Time.deltaTime * 3);

            // The landing callbacks run once per airborne phase, and only after the body has gone
            // above y 1.
            if (firstFrame)
            {
                if (isJump && test != null)
                {
                    test.TriggerLanding();
                }

                if (landAction != null)
                {
                    landAction();
                }

                landAction = null;
                isFlung = false;
                isJump = false;
                fastFall = false;

                if(test != null && !test.dead)
                {
                    BulletSettings.AddLandParticle(transform.position);
                }

                firstFrame = false;
            }

            wasGrounded = true;
        }
        else
        {
            if (pos.y > 0)
            {
                if (fallSpeed < 0)
                {
                    // Starting to descend right after being grounded, with no ground below, marks
                    // a walk-off fall rather than a jump.
                    if (wasGrounded)
                    {
                        Debug.Log(fallSpeed);
                        RaycastHit hit;
                        if (!Physics.Raycast(transform.position + Vector3.up * -fallSpeed, transform.TransformDirection(Vector3.down), out hit, -fallSpeed * 2))
                        {
                            isSuddenFall = true;
                        }
                    }

                    wasGrounded = false;
                }
            }

            if (pos.y > 1f)
            {
                firstFrame = true;
            }
        }

        pos += momentum * Time.deltaTime;

        transform.position = pos;
    }

    private bool firstFrame = false;

    internal bool isThrown;

    /// <summary>
    /// Also true while resting, because landing sets fallSpeed to 0.
    /// </summary>
    internal bool IsFlungUp()
    {
        return fallSpeed >= 0;
    }

    internal bool wasGrounded;

    internal bool isSuddenFall;
    internal bool fastFall;
}
