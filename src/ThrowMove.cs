/*
 * Drives one throw option of a cinematic. UpdateCheckInput starts the throw timeline, and
 * UpdateCheck then runs it to its end. A throw starts either from the matching held or pressed
 * input, or automatically when the current ThrowTarget asks for this move's input. Forward and
 * Back are stored relative to the player's facing and are mirrored to screen directions when the
 * player faces left.
 */
using UnityEngine;
using UnityEngine.Playables;

public class ThrowMove : MonoBehaviour
{	
    public PlayableDirector timeline;
    public CinematicOption.AttackInput attackInput;

    /// <summary>
    /// Returns true while the timeline object is active, so the caller knows a throw is running.
    /// Once time reaches duration, it hides the timeline and calls Finish; otherwise it keeps the
    /// NPC's main object hidden.
    /// </summary>
    public bool UpdateCheck(CinematicOption cinematicOption)
    {
        if (timeline.gameObject.activeInHierarchy)
        {
            if (timeline.time >= timeline.duration)
            {
                timeline.gameObject.SetActive(false);
                cinematicOption.Finish();                    
            }
            else
            {
                cinematicOption.playerLogic.NPC.mainObject.SetActive(false);
            }
            return true;
        }
        return false;
    }

    public bool UpdateCheckInput(CinematicOption cinematicOption)
    {
        // The auto-throw check runs first, and GetInput runs only if it fails.
        if (CheckIfAutoThrow(cinematicOption) || GetInput(cinematicOption))
        {
            cinematicOption.SetActivateObjects(true);
            cinematicOption.playerLogic.NPC.mainObject.SetActive(false);
            timeline.gameObject.SetActive(true);

            return true;
        }
        return false;
    }

    private bool CheckIfAutoThrow(CinematicOption cinematicOption)
    {
        if (ThrowTarget.currentTarget != null)
        {
            // A Forward auto-throw is compared in screen terms: when facing left, only a Back move
            // matches it; when facing right, only a Forward move does.
            if (ThrowTarget.currentTarget.autoThrowAttackInput == CinematicOption.AttackInput.Forward)
            {
                if(cinematicOption.playerLogic.IsFacingLeft())
                {
                    if (attackInput == CinematicOption.AttackInput.Back)
                        return true;
                }
                else
                {
                    if (attackInput == CinematicOption.AttackInput.Forward)
                        return true;
                }                
            }
            else if (ThrowTarget.currentTarget.autoThrowAttackInput == attackInput)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Swaps Forward and Back when facing left, e.g. Forward becomes Back, and GetInput then reads
    /// HeldLeft.
    /// </summary>
    public CinematicOption.AttackInput Filter(CinematicOption cinematicOption)
    {
        if (cinematicOption.playerLogic.IsFacingLeft())
        {
            switch (attackInput)
            {
                case CinematicOption.AttackInput.Forward:
                    return CinematicOption.AttackInput.Back;
                case CinematicOption.AttackInput.Back:
                    return CinematicOption.AttackInput.Forward;
            }
        }
        return attackInput;
    }

    public bool GetInput(CinematicOption cinematicOption)
    {
        switch (Filter(cinematicOption))
        {
            case CinematicOption.AttackInput.Back:
                return UniversalInput.HeldLeft();
            case CinematicOption.AttackInput.Forward:
                // The shoulder and face buttons count only when their frame counters equal exactly
                // 1.
                return UniversalInput.HeldRight() || UniversalInput.shoulderL1Frames == 1 || UniversalInput.shoulderR1Frames == 1;
            case CinematicOption.AttackInput.UpBackground:
                return UniversalInput.HeldUp();
            case CinematicOption.AttackInput.Down:
                return UniversalInput.HeldDown();
            case CinematicOption.AttackInput.Jump:
                return UniversalInput.faceLeftFrames == 1;
            case CinematicOption.AttackInput.Punch:
                return UniversalInput.faceBottomFrames == 1;              
        }
        return false;
    }

    public Vector3 GetTiltAngle(CinematicOption cinematicOption)
    {
        // Uses the unfiltered attackInput, so the tilt does not change with facing; any other
        // input gives zero.
        switch (attackInput)
        {
            case CinematicOption.AttackInput.Back:
                return new Vector3(-20, -20, 0);
            case CinematicOption.AttackInput.Forward:
                return new Vector3(20, 20, 0);
            case CinematicOption.AttackInput.UpBackground:
                return new Vector3(0, 0, 40);
            case CinematicOption.AttackInput.Down:
                return new Vector3(20, 0, -20);
            case CinematicOption.AttackInput.Jump:
                return new Vector3(0, 0, -20);
            case CinematicOption.AttackInput.Punch:
                return new Vector3(0, 10, 0);
        }
        return Vector3.zero;
    }
}
