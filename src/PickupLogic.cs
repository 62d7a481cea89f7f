/*
 * Base per-frame logic for an NPC, whose defaults describe a pickup item: not a player, not a
 * boss, IsItem true. NPC.Update calls UpdateLogic, which runs Move. The base Move first consumes
 * any pickup found near this object, then registers a hurtbox. The hurtbox callback, when another
 * NPC touches it, marks this object as that NPC's nearPickup. UpdatePickup clears nearPickup at
 * the end of every call, so the hurtbox must set it again before the next check. A pickup is
 * either healing, which heals the main character and is hidden, or wieldable, which is copied into
 * holdParent while the original entity is deactivated.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using RotaryHeart.Lib.ProjectPreferences;

public class PickupLogic : MonoBehaviour
{
    public NPC NPC;
    /// <summary>
    /// Set by another object's hurtbox callback and consumed or cleared by UpdatePickup.
    /// hadNearPickup keeps the candidate seen in the last call that did not pick it up.
    /// </summary>
    internal PickupLogic nearPickup;
    internal PickupLogic hadNearPickup;
    public bool isWall = false;

    public Transform holdParent;
    public Transform holded;
    public bool wieldableMonster;
    public bool healPickup;
    public PickupLogic grabbing;
    public PickupLogic grabbedBy;

    /// <summary>
    /// Grab callbacks. ClearGrab nulls both of them together with both grab links.
    /// </summary>
    internal System.Func<bool> grabbedByAction;
    internal System.Func<bool> grabbingByAction;

    public virtual bool IsPlayer()
    {
        return false;
    }
    public virtual bool IsMainPlayer()
    {
        return false;
    }
    public virtual bool IsFinalBoss()
    {
        return false;
    }
    public virtual void OnEnable()
    {

    }
    public bool UpdateLogic()
    {
        return Move();
    }
    /// <summary>
    /// A frame count of 1 means the button went down this frame. UseSuperKeyHold and UseRunKey also
    /// accept longer holds.
    /// </summary>
    public static bool UseAttackKey()
    {
        return UniversalInput.faceBottomFrames == 1;
    }
    public static bool UseSuperKey()
    {
        return UniversalInput.faceRightFrames == 1;
    }
    public static bool UseSuperKeyHold()
    {
        return UniversalInput.faceRightFrames >= 1;
    }
    public static bool UseGrabKey()
    {
        return UniversalInput.shoulderL1Frames == 1;
    }
    public static bool UseRollKey()
    {
        return UniversalInput.shoulderR2Frames == 1;
    }
    public static bool UseRunKey()
    {
        return UniversalInput.shoulderL2Frames > 0 || UniversalInput.shoulderR2Frames > 0;
    }
    public virtual bool IsItem()
    {
        return true;
    }
    public virtual bool HasItemDrop()
    {
        return false;
    }
    /// <summary>
    /// Returns true when a pickup was taken this call. Heal pickups give 50 hp, or 100 in
    /// EndlessRuns, to PrototypeSystem's main character rather than to this object.
    /// </summary>
    public virtual bool UpdatePickup()
    {
        if (nearPickup != null)
        {
            if (UseAttackKey() || UseGrabKey())
            {
                if (nearPickup.healPickup)
                {
                    int healAmount = UIInteractTemplate.gameTypeUsed != UIInteractTemplate.GameType.EndlessRuns ? 50 : 100;
                    SpecialEffects.SpawnText("+" + healAmount + "HP", transform.position);
                    AudioManager.PlayAudioStereo("item pickup", transform.position);
                    PrototypeSystem.current.mainCharacter.Heal(healAmount);
                    nearPickup.gameObject.SetActive(false);
                }
                else
                {
                    SpecialEffects.SpawnText("Picked Up", transform.position);
                    AudioManager.PlayAudioStereo("item pickup", transform.position);
                    Wield(nearPickup);
                }
                nearPickup = null;
                return true;
            }
            else
            {
                hadNearPickup = nearPickup;
            }
        }
        else
        {
            hadNearPickup = null;
        }
        nearPickup = null;
        return false;
    }
    /// <summary>
    /// Returns false, so NPC.Update skips UpdateCollision for plain items.
    /// </summary>
    public virtual bool Move()
    {
        UpdatePickup();
        UpdateHurtbox(transform.position);
        return false;
    }
    /// <summary>
    /// Copies the pickup's visual model into the hold slot, then deactivates the original entity.
    /// The pickup given is the one taken, whether it was found nearby or grabbed.
    /// </summary>
    public void Wield(PickupLogic pickup)
    {
        Transform pickupObject = GameObject.Instantiate(pickup.NPC.mainObject.transform);
        // The pickup needs an NPC, a mainObject and an Entity. The copy sits under holdParent with
        // identity local transform and unit scale.
        pickupObject.parent = holdParent;
        pickupObject.localPosition = Vector3.zero;
        pickupObject.localScale = Vector3.one;
        pickupObject.localRotation = Quaternion.identity;
        holded = pickupObject;
        pickup.grabbedBy = this;
        pickup.NPC.entity.Deactivate();
    }
    /// <summary>
    /// The ground plane is y = 0, so anything at or below it counts as grounded.
    /// </summary>
    public bool IsGrounded()
    {
        return transform.position.y <= 0;
    }
    public void ClearGrab()
    {
        grabbing = null;
        grabbedBy = null;
        grabbedByAction = null;
        grabbingByAction = null;
    }
    /// <summary>
    /// No hurtbox is added while this NPC is dead or in a non-attackable animation state.
    /// </summary>
    public virtual void UpdateHurtbox(Vector3 pos)
    {
        if (NPC.IsAttackableAnimationState() == false)
        {
            return;
        }
        if(NPC.dead)
        {
            return;
        }
        HitBoxSystem.AddPickup(NPC, false,
                    pos, 0.5f, 2,
                    () =>
                    {
                        // The touching object comes from HitBoxSystem.From and is cast to NPC.
                        // Only NPCs with logic get this item as their nearPickup.
                        NPC npc = (NPC)HitBoxSystem.From.fromObject;
                        if (npc.logic != null)
                        {
                            npc.logic.nearPickup = this;
                        }
                        return false;
                    }
                    );
    }
    public virtual void ResetAttackLogic()
    {
    }
    public virtual void ResetAttackLogicHit()
    {
    }
    internal virtual string GetDeathAudio()
    {
        if (IsPlayer())
        {
            return "hero hit 3";
        }

        return "enemy hit 1";
    }
    internal virtual string GetHitAudio()
    {
        if (IsPlayer())
        {
            return "hero hit 1";
        }

        return "enemy hit 3";
    }
    public virtual void PunchRerollPause()
    {

    }
}
