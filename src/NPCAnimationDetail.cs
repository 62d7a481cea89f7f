/*
 * Decides, from a state name string, which pose objects and which facial expression object are
 * active on an NPC. Animate first turns the alternate names Idle, Throw_Flung_Up, Throw_Flung_Down
 * and Final_Boss_Floor into pose names with PoseName. It then passes the result to
 * SetAnimationForce to toggle the pose objects, and finally enables exactly one expression: sad,
 * angry or normal. With isBossWall set, each call also drives the hit object and rewrites every
 * pose object. Without it, unrecognised states leave the current pose untouched.
 */
using UnityEngine;

/// <summary>
/// In this file states are compared only by their names through ToString, so the explicit numeric
/// values never affect which objects are shown.
/// </summary>
public enum AnimState
{
    Standing,
    Walk,
    Run = 60,
    Turn = 100,
    Jumping = 2,
    Falling,
    Hit1 = 50,
    Hit2 = 51,
    FlungUp = 5,
    FlungDown,
    Knockdown,
    Grabbing,
    Grabbed,
    Throw,
    Attack1,
    Attack2,
    Attack3,
    AttackJump = 30,
    RunAttack = 101,
    Idle,
    Throw_Flung_Up,
    Throw_Flung_Down,
    Final_Boss_Floor,
    Jump,
    Guard,
    Block,
    Block2,
    Punch,
    Stun,
    DashAttack,
    JumpAttack
}

public class NPCAnimationDetail : MonoBehaviour
{
    public GameObject animObjectStanding;
    public GameObject animObjectFlungUp;
    public GameObject animObjectFlungDown;
    public GameObject animObjectKnockdown;
    public GameObject animObjectHit1;
    public GameObject animObjectHit2;
    public GameObject expressionNormal;
    public GameObject expressionAngry;
    public GameObject expressionSad;
    public bool isBossWall;

    /// <summary>
    /// Compares against the pose names, so callers must translate alternate names with PoseName
    /// first, as Animate does.
    /// </summary>
    private void SetAnimationForce(string animState)
    {
        // In boss-wall mode all five objects are set on every call, so an unmatched name such as
        // "Walk" hides every pose.
        if (isBossWall)
        {
            Common.EnableObject(animObjectStanding, animState == "Standing");
            Common.EnableObject(animObjectFlungUp, animState == "FlungUp");
            Common.EnableObject(animObjectFlungDown, animState == "FlungDown");
            Common.EnableObject(animObjectKnockdown, animState == "Knockdown");
            // Hit1 and Hit2 both show the single Hit1 object.
            if (animState == AnimState.Hit1.ToString() || animState == AnimState.Hit2.ToString())
                Common.EnableObject(animObjectHit1, true);
            else
                Common.EnableObject(animObjectHit1, false);
        }
        else
        {
            // Outside boss-wall mode only these four names change anything; any other name, for
            // example "Attack1", keeps whichever pose was last enabled.
            if (animState == "Standing")
            {
                Common.EnableObject(animObjectStanding, true);
                Common.EnableObject(animObjectFlungUp, false);
                Common.EnableObject(animObjectFlungDown, false);
                Common.EnableObject(animObjectKnockdown, false);
            }
            else
                if (animState == "FlungUp")
                {
                    Common.EnableObject(animObjectStanding, false);
                    Common.EnableObject(animObjectFlungUp, true);
                    Common.EnableObject(animObjectFlungDown, false);
                    Common.EnableObject(animObjectKnockdown, false);
                }
                else
                    if (animState == "FlungDown")
                    {
                        Common.EnableObject(animObjectStanding, false);
                        Common.EnableObject(animObjectFlungUp, false);
                        Common.EnableObject(animObjectFlungDown, true);
                        Common.EnableObject(animObjectKnockdown, false);
                    }
                    else
                        if (animState == "Knockdown")
                        {
                            Common.EnableObject(animObjectStanding, false);
                            Common.EnableObject(animObjectFlungUp, false);
                            Common.EnableObject(animObjectFlungDown, false);
                            Common.EnableObject(animObjectKnockdown, true);
                        }
        }
    }

    /// <summary>
    /// NPC plays Idle, Throw_Flung_Up, Throw_Flung_Down and Final_Boss_Floor for the standing, flung
    /// and knocked-down poses.
    /// </summary>
    static string PoseName(string animState)
    {
        if (animState == AnimState.Idle.ToString())
            return "Standing";
        if (animState == AnimState.Throw_Flung_Up.ToString())
            return "FlungUp";
        if (animState == AnimState.Throw_Flung_Down.ToString())
            return "FlungDown";
        if (animState == AnimState.Final_Boss_Floor.ToString())
            return "Knockdown";
        // Any other name comes back unchanged, so pose names or attack names passed directly still
        // reach the checks in Animate.
        return animState;
    }

    /// <summary>
    /// The translated name is used for both pose and expression, so "Idle" becomes "Standing" and
    /// gets the normal face.
    /// </summary>
    public void Animate(string animStateQueue)
    {
        animStateQueue = PoseName(animStateQueue);
        var isAngry = false;
        var isSad = false;
        SetAnimationForce(animStateQueue);
        // Hit and flung states count as sad, and sad is checked before angry below. For example,
        // "Throw_Flung_Up" becomes "FlungUp", is marked sad and shows the sad face.
        if (animStateQueue == AnimState.Hit1.ToString() || animStateQueue == AnimState.Hit2.ToString() || animStateQueue == AnimState.FlungUp.ToString() || animStateQueue == AnimState.FlungDown.ToString())
            isSad = true;

        // "Super" and "Hard Attack" are plain strings with no AnimState member, so names outside
        // the enum can still select the angry face.
        if (animStateQueue == AnimState.Attack1.ToString() ||
            animStateQueue == AnimState.Attack2.ToString() ||
            animStateQueue == AnimState.Attack3.ToString() ||
            animStateQueue == AnimState.Attack3.ToString() ||
            animStateQueue == "Super" ||
            animStateQueue == "Hard Attack" ||
            animStateQueue == AnimState.Throw.ToString() ||
            animStateQueue == AnimState.RunAttack.ToString() ||
            animStateQueue == AnimState.AttackJump.ToString())
            isAngry = true;

        // Each branch enables one expression and disables the other two, so a single face is
        // visible afterwards.
        if (isSad)
        {
            Common.EnableObject(expressionNormal, false);
            Common.EnableObject(expressionAngry, false);
            Common.EnableObject(expressionSad, true);
        }
        else
            if (isAngry)
            {
                Common.EnableObject(expressionNormal, false);
                Common.EnableObject(expressionAngry, true);
                Common.EnableObject(expressionSad, false);
            }
            else
            {
                Common.EnableObject(expressionNormal, true);
                Common.EnableObject(expressionAngry, false);
                Common.EnableObject(expressionSad, false);
            }
    }
}
