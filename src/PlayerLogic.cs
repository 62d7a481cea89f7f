/*
 * Player-controlled fighter built on EnemyLogic: it turns input into walking, double-tap runs,
 * rolls, jumps, a three-hit combo, grabs, super and charge punches, weapon swings and weapon
 * throws, and it also handles item pickups. Every attack is started by AttackSlash, which stores a
 * closure in attackState; the closure advances the attack one frame per call, places slash
 * hitboxes and sets attackState back to null when its frames run out. Movement and new attack
 * input are read only while attackState is null. A held item lives in holded and is counted
 * through weaponUse until it breaks or is thrown. The static mainCharacter points at the most
 * recently enabled instance.
 */
using System;
using UnityEngine;

public class PlayerLogic : EnemyLogic
{
    public override bool ThrowState()
    {
        return false;
    }

    /// <summary>
    /// Set by the super key, or by the attack key while armed on the ground; AttackSlash reads it
    /// to choose a super or charge punch and then clears it.
    /// </summary>
    bool superAttack;

    /// <summary>
    /// Set in OnEnable, so with several instances it holds the one enabled last.
    /// </summary>
    public static PlayerLogic mainCharacter;

    public EntitySpawnerData bullet;

    /// <summary>
    /// Weapon hits landed with the held item; reset whenever the item is released.
    /// </summary>
    internal int weaponUse;
    int weaponUseMax = 2;

    public override bool IsPlayer()
    {
        return true;
    }

    public override bool IsMainPlayer()
    {
        return true;
    }

    public CameraController cameraController;
    public Jump jump;

    /// <summary>
    /// Frames left to press the same direction again for a double-tap run: a fresh press sets it to
    /// 20, every UpdateMove call lowers it by one, and turning around or leaving the ground zeroes
    /// it.
    /// </summary>
    int dashInputWindow;
    /// <summary>
    /// Set when a run is ended by turning around; cleared when an attack starts or the player
    /// leaves the ground.
    /// </summary>
    bool runEnd;
    /// <summary>
    /// Run key state from the previous move update, so that a release can be detected.
    /// </summary>
    bool runKeyHeld;
    /// <summary>
    /// True while airborne after leaving the ground mid-run; airborne speed is then scaled by 1.5.
    /// </summary>
    bool runJump;
    bool firstFrame;

    /// <summary>
    /// Drops both the pickup candidate and the grab target; UpdatePickup calls it on each early
    /// exit, so neither outlives a frame in which pickups are blocked.
    /// </summary>
    public void ClearPickup()
    {
        nearPickup = null;
        grabbing = null;
    }

    /// <summary>
    /// Returns true only on the frame the attack key uses nearPickup, by healing with it or
    /// wielding it. Every path through this method leaves nearPickup null, so a pickup can only be
    /// used on a frame in which it was set before this call; hadNearPickup keeps the last
    /// candidate.
    /// </summary>
    public override bool UpdatePickup()
    {
        if (!NPC.IsAttackableAnimationState())
        {
            ClearPickup();
            return false;
        }
        if (holded != null)
        {
            ClearPickup();
            return false;
        }
        if (NPC.animationAction != null)
        {
            ClearPickup();
            return false;
        }
        if (NotGrabbable())
        {
            ClearPickup();
            return false;
        }
        if (!IsGrounded())
        {
            ClearPickup();
            return false;
        }
        // A candidate that is not on the ground cannot be taken; it is only remembered in
        // hadNearPickup.
        if (nearPickup != null)
        {
            if (!nearPickup.IsGrounded())
            {
                hadNearPickup = nearPickup;
                ClearPickup();
                nearPickup = null;
                return false;
            }
        }
        if (nearPickup != null)
        {
            if (PickupLogic.UseAttackKey())
            {
                // A heal pickup restores health and is hidden rather than held.
                if (nearPickup.healPickup)
                {
                    SpecialEffects.SpawnText("LIFE UP", transform.position);
                    AudioManager.PlayAudioStereo("item pickup", transform.position);
                    run = false;
                    // Any game type other than the enum's default value heals 50; the default type
                    // heals 100.
                    if (UIInteractTemplate.gameTypeUsed != default(UIInteractTemplate.GameType))
                        PrototypeSystem.current.mainCharacter.Heal(50);
                    else
                        PrototypeSystem.current.mainCharacter.Heal(100);

                    nearPickup.gameObject.SetActive(false);
                    hadNearPickup = nearPickup;
                    nearPickup = null;
                    return true;
                }
                // Any other pickup becomes the held item through Wield, and the run stops.
                SpecialEffects.SpawnText("Picked Up", transform.position);
                AudioManager.PlayAudioStereo("item pickup", transform.position);
                run = false;
                Wield(nearPickup);
                hadNearPickup = nearPickup;
                nearPickup = null;
                return true;
            }
            else
            {
                hadNearPickup = nearPickup;
                nearPickup = null;
            }
        }
        else
        {
            // hadNearPickup is cleared only when there was no candidate at all.
            hadNearPickup = null;
        }
        nearPickup = null;
        return false;
    }

    /// <summary>
    /// Hit callback for a grab slash; it returns false on every path. It refuses items, walls, the
    /// final boss, targets that are not grabbable or are in an animation action, and any grab while
    /// one is already held. On success it cancels the attack, activates the player's cinematic
    /// option and gives the target a grabbedByAction that places it one unit in front of the
    /// player, on the side the player faces.
    /// </summary>
    bool GrabEnemy(NPC target)
    {
        Debug.LogError(target.logic.transform.name + " " + transform.name);
        if (target.logic.IsItem())
            return false;

        if (target.logic.isWall)
            return false;

        if (grabbing != null)
            return false;
        // nearPickup is set before the checks, so the refusal branch can copy it into
        // hadNearPickup.
        nearPickup = target.logic;
        if (!target.isGrabbable || target.logic.IsFinalBoss() || target.animationAction != null)
        {
            hadNearPickup = nearPickup;
            ClearPickup();
            nearPickup = null;
            return false;
        }
        Debug.LogError("grabbing");
        ResetAttackLogic();
        run = false;
        Debug.Log("test" + transform.name);
        AudioManager.PlayAudioStereo("grab", transform.position);
        AudioManager.PlayAudioStereo("hero grunt 1", transform.position);
        grabbing = nearPickup;
        NPC.cinematicOption.Activate();
        // The closure runs once right away to snap the target into place; it also sets the
        // target's grabbedBy to this player, and the target keeps it for later calls.
        grabbing.grabbedByAction = () =>
        {
            if (IsFacingLeft())
                grabbing.transform.position = transform.position + Vector3.left;
            else
                grabbing.transform.position = transform.position + Vector3.right;
            grabbing.grabbedBy = this;
            return false;
        };
        grabbing.grabbedByAction();
        grabbingByAction = () =>
        {
            return false;
        };
        return false;
    }

    /// <summary>
    /// True when the player's own NPC is not grabbable or the player is airborne; either case
    /// blocks pickups.
    /// </summary>
    bool NotGrabbable()
    {
        if (!NPC.isGrabbable)
            return true;
        return !IsGrounded();
    }

    /// <summary>
    /// Same test as HasWeapon: both mean an item is held.
    /// </summary>
    public bool HasEquipped()
    {
        return holded != null;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        mainCharacter = this;
    }

    /// <summary>
    /// Starts attacks only: while attackState is non-null nothing new begins, so the running
    /// closure must clear it before fresh input counts. When armed, the grab key throws the item
    /// and the attack key on the ground swings it; an armed player in the air starts nothing, not
    /// even a jump. Otherwise the roll, grab, super and attack keys are checked in that order and
    /// the first one pressed wins.
    /// </summary>
    public override void UpdateAttackState()
    {
        // In the VsMe game types the super meter is healed by 100 on every call, before any other
        // check.
        if (UIInteractTemplate.gameTypeUsed == UIInteractTemplate.GameType.VsMe ||
            UIInteractTemplate.gameTypeUsed == UIInteractTemplate.GameType.VsMeStation)
        {
            PrototypeSystem.current.superMeter.Heal(100);
        }
        // While attacks are disallowed, any running attack is dropped as well.
        if (!allowAttack)
        {
            attackState = null;
            return;
        }
        // No attack starts while the main character's cinematic option is active, which a
        // successful grab activates.
        if (mainCharacter.NPC.cinematicOption.IsActive())
        {
            return;
        }

        if (attackState == null)
        {
            // Reach doubles while an item is held: length 2 instead of 1.
            float length = 1;
            if (HasEquipped())
                length = 2;
            float offset = 0.5f;

            superAttack = false;
            if (HasWeapon())
            {
                // Because && short-circuits, Shoot runs only when the grab key is down; a throw
                // uses up the item and ends this frame's checks.
                if (PickupLogic.UseGrabKey() && Shoot())
                {
                    run = false;
                    AudioManager.PlayAudioStereo("hero grunt 1", transform.position);
                    StartThrow();
                    return;
                }
                if (!jump.IsGrounded())
                {
                    return;
                }
                if (PickupLogic.UseAttackKey())
                {
                    superAttack = true;
                    AttackSlash(IsPlayer(), new Vector3(0, 1, -1), new Vector3(0, 2, 1), offset, length, false);
                    return;
                }
            }
            // isRoll is set to 1 before AttackSlash so that the slash is built as a roll.
            if (PickupLogic.UseRollKey() && jump.IsGrounded())
            {
                isRoll = 1;
                AttackSlash(IsPlayer(), new Vector3(0, 1, -1), new Vector3(0, 2, 1), offset, length, true);
            }
            else if (PickupLogic.UseGrabKey() && jump.IsGrounded())
            {
                AttackSlash(IsPlayer(), new Vector3(0, 1, -1), new Vector3(0, 2, 1), offset, length, true);
            }
            else if (PickupLogic.UseSuperKey() && jump.IsGrounded())
            {
                superAttack = true;
                AttackSlash(IsPlayer(), new Vector3(0, 1, -1), new Vector3(0, 2, 1), offset, length, false);
            }
            else if (PickupLogic.UseAttackKey())
            {
                AttackDefault(HasEquipped() ? 2 : 1, 0.5f);
            }
            // The jump is checked after the attack keys, so it still fires on a frame where an
            // attack has just started.
            if (Input.GetKeyDown(KeyCode.Space) || UniversalInput.faceLeftFrames == 1 || UniversalInput.HeldUpJump())
            {
                if (jump.IsGrounded() && jump != null)
                    jump.JumpUp();
            }
        }
    }

    /// <summary>
    /// Takes length before offset, the reverse of AttackSlash's parameter order.
    /// </summary>
    void AttackDefault(float length, float offset)
    {
        AttackSlash(IsPlayer(), new Vector3(0, 1, -1), new Vector3(0, 2, 1), offset, length);
    }

    /// <summary>
    /// Cancels the running attack closure; GrabEnemy calls it when a grab succeeds.
    /// </summary>
    public override void ResetAttackLogic()
    {
        attackState = null;
    }

    /// <summary>
    /// Moves the camera on every call, then registers the hurtbox unless hasInvincibilityFrames is
    /// set. The flag lasts for a single call, because this method clears it, so the player stays
    /// unhittable only while something sets it again each frame, as the roll closure does. A hit
    /// plays the hit animation with shake and calls ForceHit with 10.
    /// </summary>
    public override void UpdateHurtbox(Vector3 pos)
    {
        cameraController.UpdateCamera(pos, move);
        if (hasInvincibilityFrames)
        {
            hasInvincibilityFrames = false;
            return;
        }
        HitBoxSystem.current.AddPlayer(NPC, pos, 0.5f, 2, () =>
        {
            NPC.StartHitAnimation(NPC.UpdateShake);
            NPC.ForceHit(10);
            return true;
        });
    }

    public bool HasWeapon()
    {
        return holded != null;
    }

    /// <summary>
    /// Throws the held item: it spawns a bullet at the player, moves the item's transform under the
    /// bullet's holder and sets a speed of 20 units in the facing direction. It returns true
    /// whenever an item was held, even if no bullet spawned; the item is released either way, and
    /// without a bullet its object is left where it is.
    /// </summary>
    bool Shoot()
    {
        if (holded == null)
            return false;
        var bulletEntity = EntityBase.SpawnStatic(bullet, null);
        AudioManager.PlayAudioStereo("item throw", transform.position);
        if (bulletEntity != null)
        {
            bulletEntity.SetPosition(transform.position);
            var bulletTest = bulletEntity.GetComponent<BulletTest>();

            if (bulletTest.hold != null)
                GameObject.Destroy(bulletTest.hold.gameObject);
            bulletTest.hold = null;
            bulletTest.fireSpeed = (Vector3.right * (IsFacingLeft() ? -10 : 10)) * 2;
            holded.parent = bulletTest.holder;
            bulletTest.hold = holded;
            holded.localPosition = Vector3.up * 1;
            holded.localScale = Vector3.one;
            holded.localRotation = Quaternion.identity;
        }
        ClearWeapon();
        return true;
    }

    public void ResetWeaponUse()
    {
        weaponUse = 0;
    }

    /// <summary>
    /// Always resets weaponUse, even with nothing held; destroy true removes the item's object,
    /// while false only lets go of it, as Shoot needs after reparenting it.
    /// </summary>
    void ClearWeapon(bool destroy = false)
    {
        ResetWeaponUse();
        if (holded == null)
            return;
        if (destroy)
            GameObject.Destroy(holded.gameObject);
        holded = null;
    }

    /// <summary>
    /// 0 means no roll, 1 a ground roll and 2 a roll jump chained from a roll; AttackSlash reads it
    /// once and resets it to 0.
    /// </summary>
    int isRoll;
    /// <summary>
    /// Set when the super key is released after a charge punch start; the next AttackSlash uses it
    /// up to build the release.
    /// </summary>
    bool chargePunchEnd;

    /// <summary>
    /// On the ground, input is read only while no attack runs, and move stays a raw direction of
    /// -1, 0 or 1 on each axis. In the air only facing can change; the kept direction is normalized
    /// and scaled by deltaTime times 5, or times 7.5 after a running jump. A running attack leaves
    /// move at zero.
    /// </summary>
    public override void UpdateMove()
    {
        if (jump.IsGrounded())
        {
            move = Vector3.zero;
            if (attackState == null)
            {
                if (UniversalInput.HeldLeft())
                {
                    move.x = -1;
                }
                if (UniversalInput.HeldRight())
                {
                    move.x = 1;
                }
                // Double tap: on a frame where moveFrames is 0, pressing a direction opens a
                // 20-frame window, and a second press of the same direction inside it starts a
                // run. For example, with presses 10 frames apart the window still holds 10, so run
                // becomes true.
                if (IsFacingLeft())
                {
                    //run backwards
                    if (UniversalInput.moveFrames == 0 && UniversalInput.HeldLeft())
                    {
                        if (dashInputWindow > 0)
                            run = true;
                        dashInputWindow = 20;
                    }
                    //turn around
                    if (UniversalInput.moveFrames == 0 && UniversalInput.HeldRight())
                    {
                        // A turn press while running only stops the run, faces the other way and
                        // spawns a land particle; move.x is zeroed so the player does not step on
                        // that frame.
                        if (run)
                        {
                            runEnd = true;
                            NPC.ChangeDirection(Quaternion.Euler(0, 0, 0));
                            BulletSettings.AddLandParticle(transform.position);
                            run = false;
                        }
                        dashInputWindow = 0;
                        move.x = 0;
                    }
                }
                else
                {
                    //turn around
                    if (UniversalInput.moveFrames == 0 && UniversalInput.HeldLeft())
                    {
                        if (run)
                        {
                            runEnd = true;
                            NPC.ChangeDirection(Quaternion.Euler(0, 180, 0));
                            BulletSettings.AddLandParticle(transform.position);
                            run = false;
                        }
                        move.x = 0;
                        dashInputWindow = 0;
                    }
                    //run 
                    if (UniversalInput.moveFrames == 0 && UniversalInput.HeldRight())
                    {
                        if (dashInputWindow > 0)
                            run = true;
                        dashInputWindow = 20;
                    }
                }
                // Holding the run key forces a run; letting go of it ends the run, while a run
                // started by a double tap goes on.
                if (PickupLogic.UseRunKey())
                {
                    run = true;
                }
                else if (runKeyHeld)
                {
                    run = false;
                }
                runKeyHeld = PickupLogic.UseRunKey();

                // Depth input is read only when the stage has a z axis.
                if (MultiGame.hasZ)
                {
                    if (UniversalInput.HeldUp())
                    {
                        move.z = 1;
                    }
                    if (UniversalInput.HeldDown())
                    {
                        move.z = -1;
                    }
                }


                // A run overrides the held direction: the player keeps moving the way it faces
                // even with no key held.
                if (run)
                {
                    move.x = IsFacingLeft() ? -1 : 1;
                }
                if (DisableMovementOnEnable.disableMovement)
                {
                    ResetMove();
                }
                // Holding crouch only turns the player toward the held direction and cancels all
                // movement.
                if (IsMainPlayer() && UniversalInput.HeldDownCrouch())
                {
                    if (UniversalInput.HeldLeft())
                    {
                        NPC.ChangeDirection(Quaternion.Euler(0, 180, 0));
                    }
                    if (UniversalInput.HeldRight())
                    {
                        NPC.ChangeDirection(Quaternion.Euler(0, 0, 0));
                    }
                    move = Vector3.zero;
                }
                RunProcess();
            }
            // Cleared on every grounded frame, so the 1.5 speed bonus lasts only for a jump begun
            // while running.
            runJump = false;
            if (DisableMovementOnEnable.disableMovement)
            {
                ResetMove();
            }
            if (IsMainPlayer() && UniversalInput.HeldDownCrouch())
            {
                if (UniversalInput.HeldLeft())
                {
                    NPC.ChangeDirection(Quaternion.Euler(0, 180, 0));
                }
                if (UniversalInput.HeldRight())
                {
                    NPC.ChangeDirection(Quaternion.Euler(0, 0, 0));
                }
                move = Vector3.zero;
            }
        }
        else
        {
            dashInputWindow = 0;
            if (attackState == null)
            {
                if (UniversalInput.HeldLeft())
                {
                    NPC.ChangeDirection(Quaternion.Euler(0, 180, 0));
                }
                if (UniversalInput.HeldRight())
                {
                    NPC.ChangeDirection(Quaternion.Euler(0, 0, 0));
                }
            }
            move.Normalize();

            // Leaving the ground mid-run turns the run into a running jump, which applies the
            // faster air speed until landing.
            if (run)
            {
                runEnd = false;
                runJump = true;
                run = false;
            }

            if (NPC.IsInCinematic())
            {
                ResetMove();
                runEnd = false;
                runJump = false;
                run = false;
            }

            // At 60 fps a unit direction becomes about 0.083 per frame, or 0.125 after a running
            // jump.
            if (runJump)
                move = move * Time.deltaTime * 5f * 1.5f;
            else
                move = move * Time.deltaTime * 5f;
        }

        // Lowered on every call, grounded or not; when idle it goes negative, which still counts
        // as a closed window.
        dashInputWindow--;

        // The overlay gets this frame's move plus a vertical term of 2.5% of the player's height:
        // at y = 4 its move.y is 0.1.
        if (CameraMeshOverlay.current != null)
        {
            CameraMeshOverlay.current.move = move;
            CameraMeshOverlay.current.move.y = transform.position.y * 0.025f;
        }
    }

    /// <summary>
    /// Builds one attack by choosing comboString (which picks both the animation and the hit
    /// rules), active frames, slide, timing and rolls from the current state. It then stores a
    /// closure in attackState that runs once per frame until it sets attackState back to null.
    /// Later settings override earlier ones in this order: run or A-key dash, then weapon or super,
    /// grab, roll, roll jump and charge punch end.
    /// </summary>
    public override void AttackSlash(bool player, Vector3 offsetFrom, Vector3 offsetTo, float offset, float length, bool grabbing = false)
    {
        int lingeringFrames = 15;
        float slide = 1;
        bool hasAttacked = false;
        bool groundAttacked = false;
        int comboString = 0;

        // Dash attack while running or holding the A key: 23 active frames and a large slide.
        if (run || Input.GetKey(KeyCode.A))
        {
            comboString = 10;
            lingeringFrames = 23;
            slide = 10;
            hasAttacked = false;
            BulletSettings.AddLandParticle(transform.position);
        }

        int attackLag = 0;
        // -999 means no timing window; any other value limits the frames on which a hitbox may be
        // placed.
        int attackWindow = -999;
        // Weapon swing: a hitbox may be placed only once attackLag has fallen below zero while
        // attackWindow is still zero or more. Counting down from 10 and 35, that allows frames 11
        // through 35 of the swing.
        if (HasWeapon())
        {
            comboString = 100;
            attackLag = 10;
            lingeringFrames = 40;
            attackWindow = 35;

            slide = 6;
            hasAttacked = false;
            BulletSettings.AddLandParticle(transform.position);
        }
        else if (superAttack)
        {
            superAttack = false;
            hasAttacked = false;

            // A full meter (100 or more) gives the super punch, comboString 20; otherwise
            // ChargePunchStart fills in the attack values.
            if (PrototypeSystem.current.superMeter.hp >= 100)
            {
                comboString = 20;
                attackLag = 20;
                lingeringFrames = 22;
                slide = 1;
                BulletSettings.AddLandParticle(transform.position);
            }
            else
            {
                ChargePunchStart(out lingeringFrames, out slide, out hasAttacked, out comboString, transform);
            }
        }

        // A grab uses comboString 24, and its hit callback hands the target to GrabEnemy.
        if (grabbing)
        {
            lingeringFrames = 20;
            slide = 4;
            hasAttacked = false;
            comboString = 24;
            BulletSettings.AddLandParticle(transform.position);
        }
        superAttack = false;
        run = false;
        runEnd = false;
        AudioManager.PlayAudioStereo("whiff", transform.position);
        AudioManager.PlayAudioStereo("hero grunt 1", transform.position);
        string forceMove = "";
        bool forceMoveOn = false;
        float slideSpeed = 10;
        bool alwaysSlide = false;
        // rollType is copied before isRoll is reset so that the closure still knows which roll it
        // is running. Rolls place no hitbox and cannot grab; their animation comes from forceMove.
        int rollType = isRoll;
        if (isRoll == 1)
        {
            forceMove = "Roll";
            forceMoveOn = true;
            attackWindow = -999;
            attackLag = 0;
            comboString = 50;
            lingeringFrames = 30;
            slide = 5;
            slideSpeed = 2;
            alwaysSlide = true;
            grabbing = false;
        }
        if (isRoll == 2)
        {
            grabbing = false;
            forceMove = "Roll Jump";
            forceMoveOn = true;
            attackWindow = -999;
            attackLag = 0;
            comboString = 50;
            lingeringFrames = 50;
            slide = 5;
            slideSpeed = 2;
            alwaysSlide = true;
        }
        if (chargePunchEnd)
        {
            chargePunchEnd = false;
            ChargePunchEnd(out lingeringFrames, out slide, out comboString, out attackLag, out attackWindow, out slideSpeed, transform);
        }

        isRoll = 0;

        // Combo and roll chaining inputs count only once this drops below zero, which happens on
        // the seventh run of the closure.
        int bufferDelay = 5;

        attackState = () =>
        {
            // While the game is paused, the attack is frozen and no counter moves.
            if (Time.timeScale == 0)
                return;
            Vector3 approxFrom, approxTo;
            GetSlashOffset(offsetFrom, offsetTo, offset, length, out approxFrom, out approxTo);
            bool canAttack = true;
            // Hitboxes stop being placed once a hit lands, until a combo step resets hasAttacked.
            if (!hasAttacked)
            {
                attackLag--;
                attackWindow--;
                if (attackWindow > -999)
                {
                    canAttack = false;
                    if (attackLag < 0 && attackWindow >= 0)
                    {
                        canAttack = true;
                    }
                }

                if (canAttack)
                {
                    if (rollType == 0)
                        HitBoxSystem.AddSlash(NPC, player, transform.position + approxFrom, transform.position + approxTo, () =>
                    {
                        // Hit rules: a weapon hit forces a critical final hit and counts toward
                        // breaking the item; the super punch plays the comic panel and empties the
                        // meter; comboString 22 forces a hard punch; targets with an item drop
                        // refuse both of those; any other hit with comboString 2 or more, such as
                        // the third combo hit or a dash, is marked as the last attack.
                        NPC npc = (NPC)HitBoxSystem.From.fromObject;
                        if (grabbing)
                        {
                            return GrabEnemy(npc);
                        }
                        hasAttacked = true;
                        BulletSettings.AddLandParticle(transform.position);
                        if (HasWeapon())
                        {
                            if (npc != null)
                            {
                                npc.forceLastAttack = true;
                                npc.forceCriticalHit = true;
                            }

                            // The third hit breaks the item: weaponUse reaches 3, which is above
                            // weaponUseMax of 2.
                            weaponUse++;
                            if (weaponUse > weaponUseMax)
                            {
                                ClearWeapon(true);
                            }
                            return true;
                        }
                        // Matches only comboString 20, the super punch chosen with a full meter.
                        if (comboString >= 20 && comboString < 21) //Super Punch!
                        {
                            if (npc.logic != null && npc.logic.HasItemDrop())
                                return false;

                            ComicPanel.Play(IsFacingLeft());
                            PrototypeSystem.current.superMeter.Clear();
                            if (npc != null)
                            {
                                npc.forceLastAttack = true;
                                npc.forceCriticalHit = true;
                            }
                            return true;
                        }
                        if (comboString == 22)
                        {
                            if (npc.logic != null && npc.logic.HasItemDrop())
                                return false;
                            if (npc != null)
                            {
                                npc.forceHardPunch = true;
                                npc.forceLastAttack = true;
                            }
                            return true;
                        }
                        if (npc != null)
                        {
                            npc.forceLastAttack = false;
                            if (comboString >= 2)
                                npc.forceLastAttack = true;
                            Debug.LogError("comboString" + comboString);
                        }
                        return true;
                    });
                }
            }

            // The state is set on every run; rolls (50) set none here because forceMove sets it
            // just below.
            switch (comboString)
            {
                case 0: NPC.SetState(AnimState.Attack1); break;
                case 1: NPC.SetState(AnimState.Attack2); break;
                case 2: NPC.SetState(AnimState.Attack3); break;
                case 10: NPC.SetState(AnimState.DashAttack); break;
                case 20: NPC.SetState("Super"); break;
                case 21: NPC.SetState("Charge Punch Start"); break;
                case 22: NPC.SetState("Hard Attack"); break;
                case 24: NPC.SetState("Throw Whiff"); break;
                case 100: NPC.SetState("Weapon Swing"); break;
                case 50: break;
            }
            // Rolls renew invincibility on every frame. After the buffer delay, a roll key press
            // during a ground roll chains into a roll jump, and an attack key press starts a plain
            // attack.
            if (forceMoveOn)
            {
                hasInvincibilityFrames = true;
                NPC.SetState(forceMove);
                if (bufferDelay < 0)
                {
                    if (PickupLogic.UseRollKey())
                    {
                        if (rollType == 1)
                        {
                            AllowDirectionalLook();
                            isRoll = 2;
                            // AttackSlash replaces attackState from inside the running closure;
                            // the rest of this run still executes with the old roll's values.
                            AttackSlash(IsPlayer(), new Vector3(0, 1, -1), new Vector3(0, 2, 1), offset, length, true);
                        }
                    }
                    else if (PickupLogic.UseAttackKey())
                    {
                        AttackDefault(HasEquipped() ? 2 : 1, 0.5f);
                    }
                }
            }
            if (jump != null)
            {
                // On the ground the attack slides forward while slide eases toward zero: with
                // slide 10 and slideSpeed 10 at 60 fps, the first frame moves about 0.5 units and
                // slide drops to about 8.3. A timed weapon swing does not slide until it can hit,
                // but rolls always do.
                if (jump.IsGrounded())
                {
                    groundAttacked = true;
                    if (canAttack || alwaysSlide)
                    {
                        transform.position = GetXCollision(Time.deltaTime * (Vector3.right * (IsFacingLeft() ? -1 : 1) * slide * 3f));
                        slide = Mathf.Lerp(slide, 0, Time.deltaTime * slideSpeed);
                    }

                    if (bufferDelay < 0)
                    {
                        // After the buffer delay, the attack key moves the combo from 0 to 1 to 2;
                        // each step resets active frames, slide and hasAttacked, and returns early
                        // so that frame's countdown is skipped. With comboString 2 or more the
                        // press only plays a whiff.
                        if (PickupLogic.UseAttackKey())
                        {
                            AudioManager.PlayAudioStereo("whiff", transform.position);
                            AllowDirectionalLook();
                            if (comboString < 2)
                            {
                                comboString++;
                                switch (comboString)
                                {
                                    case 1:
                                        AudioManager.PlayAudioStereo("hero grunt 2", transform.position);
                                        lingeringFrames = 20;
                                        slide = 2;
                                        hasAttacked = false;
                                        bufferDelay = 5;
                                        NPC.SetState(AnimState.Attack2);
                                        return;
                                    case 2:
                                        AudioManager.PlayAudioStereo("hero grunt 3", transform.position);
                                        lingeringFrames = 20;
                                        slide = 3;
                                        lingeringFrames = 22;
                                        attackLag = 5;
                                        slide = 8;
                                        bufferDelay = 5;
                                        hasAttacked = false;
                                        NPC.SetState(AnimState.Attack3);
                                        return;
                                }
                                return;
                            }
                        }
                    }
                    lingeringFrames--;
                }
                else
                {
                    // An attack started on the ground ends when the player leaves the ground. One
                    // started in the air becomes a jump attack with fast fall, forward momentum of
                    // 6 and a lower hitbox, because reassigning the captured parameters changes
                    // the slash for every later run; the landing callback ends it. Its frames are
                    // not counted down in the air.
                    if (groundAttacked)
                    {
                        attackState = null;
                    }
                    else
                    {
                        offsetFrom = new Vector3(0, -1, -1);
                        offsetTo = new Vector3(0, 1, 1);
                        NPC.SetState(AnimState.JumpAttack);
                        jump.fastFall = true;
                        jump.momentum = Vector3.right * (IsFacingLeft() ? -3 : 3) * 2;
                        jump.landAction = () =>
                        {
                            jump.momentum = Vector3.zero;
                            attackState = null;
                        };
                    }
                }
            }
            else
            {
                // Without a Jump component the attack simply counts down its frames.
                lingeringFrames--;
            }
            bufferDelay--;
            if (lingeringFrames <= 0)
            {
                // A charge punch start (21) stays on its last frame while the super key is held;
                // releasing the key sets chargePunchEnd and starts the release attack at once.
                if (comboString == 21)
                {
                    if (!PickupLogic.UseSuperKeyHold())
                    {
                        attackState = null;
                        chargePunchEnd = true;
                        AttackSlash(IsPlayer(), new Vector3(0, 1, -1), new Vector3(0, 2, 1), offset, length, false);
                    }
                }
                else
                {
                    attackState = null;
                }
            }
        };
    }

    /// <summary>
    /// Takes the next position from move, scaled by deltaTime times 50 through GetXCollision, and
    /// clamps it to the stage's x boundary, to invisible walls, inside the camera edges outside
    /// cinematics, and to the stage's depth limits.
    /// </summary>
    public override Vector3 UpdateBoundary()
    {
        Vector3 position = GetXCollision(move * Time.deltaTime * 20f * 2.5f);
        // The camera-edge margin depends on depth: z -4 gives 3 + 2 = 5, z -1 gives 3 - 0.5 = 2.5,
        // and z 2 gives 3 - 3 = 0; InverseLerp clamps any z beyond that range.
        float offset = 3f;

        float depth = Mathf.InverseLerp(-4f, 2f, position.z);
        offset += Mathf.Lerp(2f, -3f, depth);

        position.x = InvisibleWallSystem.GetXBoundary(position.x);
        // Wall collision is skipped on calls where invincibility frames are set, so a roll can
        // pass through invisible walls.
        if (!hasInvincibilityFrames)
            position = InvisibleWallSystem.GetCollision(position, NPC);

        if (!NPC.IsInCinematic())
        {
            if (position.x < CameraController.current.leftSide.position.x + offset)
            {
                position.x = CameraController.current.leftSide.position.x + offset;
            }
            if (position.x > CameraController.current.rightSide.position.x - offset)
            {
                position.x = CameraController.current.rightSide.position.x - offset;
            }
        }

        // Stages without depth pin z to a fixed value; the front and back limits are applied after
        // that either way.
        if (!MultiGame.hasZ)
        {
            position.z = MultiGame.noZOffset;
        }

        if (position.z > MultiGame.zBoundaryFront)
        {
            position.z = MultiGame.zBoundaryFront;
        }
        if (position.z < -MultiGame.zBoundaryBack)
        {
            position.z = -MultiGame.zBoundaryBack;
        }
        return position;
    }

    /// <summary>
    /// The empty body means the player runs no collision step here; clamping happens in
    /// UpdateBoundary.
    /// </summary>
    public override void UpdateCollision()
    {
    }
}
