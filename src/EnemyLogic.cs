/*
 * Drives an enemy each frame through Move, which checks knockdown, grab, pause and animation
 * state, steers toward the camera position, clamps the step to the stage's z bounds, registers
 * hurtbox and pickup zones, and then runs the current attack. An attack is a per-frame closure
 * stored in attackState. AttackSlash, HardAttack, StartThrow and StartPickup each replace that
 * closure with a countdown that sets attackState back to null when it ends. The chargePunchEnd
 * field links the charge phase started by AttackSlash to the finishing HardAttack that follows it.
 * Update separately reports the enemy to InvisibleWallSystem, adding a boundary when isWall is
 * set.
 */
using System;
using UnityEngine;

public class EnemyLogic : PickupLogic
{
    /// <summary>
    /// removeBoundary makes UpdateBoundary skip z clamping, and isFinalBoss is the value
    /// IsFinalBoss reports.
    /// </summary>
    public bool throwTargetEnemy, removeBoundary, hasItemDrop, isFinalBoss;

    public override bool IsFinalBoss()
    {
        return isFinalBoss;
    }

    public override bool HasItemDrop()
    {
        return false;
    }

    public override bool IsItem()
    {
        return false;
    }

    /// <summary>
    /// pause is the number of scaled seconds Move waits before acting; pausePunch is counted down
    /// in UpdateMove while in attack range before an attack may start.
    /// </summary>
    private float pause = 0, pausePunch = 0;
    public float speed = 3;

    /// <summary>
    /// While this is non-null, Move calls it once per frame and UpdateDirection is skipped, so the
    /// enemy keeps its facing for the whole attack.
    /// </summary>
    public Action attackState;

    bool allowWaitState = true;

    /// <summary>
    /// Makes the first grounded UpdateMove call start running; it is cleared right after.
    /// </summary>
    bool firstSpawn = true;

    /// <summary>
    /// A wall enemy enabled to the left of the camera focus, where the focus x exceeds its own, is
    /// killed at once.
    /// </summary>
    public override void OnEnable()
    {
        firstSpawn = true;
        Reroll();
        PunchReroll();

        if (isWall && CameraController.current.cameraFocus.transform.position.x > transform.position.x)
        {
            NPC.KillCharacter();
        }
    }

    private void Reroll()
    {
        pause = UnityEngine.Random.Range(0f, 2f);
        pause = 0f;
    }

    /// <summary>
    /// AttackSlash's closure calls this every frame, so pausePunch stays at 1 until the slash ends.
    /// </summary>
    public override void PunchRerollPause()
    {
        pausePunch = 1f;
    }

    /// <summary>
    /// Leaves pausePunch at 0, so an in-range UpdateMove spends one frame taking it below zero and
    /// can attack on the next frame.
    /// </summary>
    private void PunchReroll()
    {
        pausePunch = 1f + UnityEngine.Random.Range(0.5f, 1f);
        pausePunch = UnityEngine.Random.Range(0.5f, 1f);

        if (Input.GetKey(KeyCode.Alpha2))
        {
            pausePunch = 0;
        }
        pausePunch = 0;
    }

    /// <summary>
    /// Clearing attackState cancels any attack closure in progress; Move runs nothing more from it.
    /// </summary>
    public override void ResetAttackLogicHit()
    {
        Debug.LogError("ResetAttackLogicHit");
        attackState = null;
    }

    /// <summary>
    /// Runs the slash as an animation-only closure that adds no hitbox itself. With chargePunchEnd
    /// false it becomes a 40-frame charge (comboString 21) that ends by calling HardAttack. With
    /// chargePunchEnd true it keeps the defaults: 15 frames, comboString 0 and no follow-up.
    /// </summary>
    public virtual void AttackSlash(bool player, Vector3 offsetFrom, Vector3 offsetTo, float offset, float length, bool grab = false)
    {
        Debug.LogError("attacking" + Time.frameCount);
        int lingeringFrames = 15;
        float slide = 1;
        bool hasAttacked = false;
        int comboString = 0;

        int attackLag = 0;
        int attackWindow = -999;
        bool attack = false;
        attackWindow = 10;
        attackLag = 5;

        // ChargePunchStart's 20 frames are overridden to 40 here, so the charge lasts 40 closure
        // calls, about 0.67 s at 60 fps.
        if (!chargePunchEnd)
        {
            ChargePunchStart(out lingeringFrames, out slide, out hasAttacked, out comboString, transform);
            lingeringFrames = 40;
            slide = 0;
            hasAttacked = true;
            comboString = 21;
            BulletSettings.AddLandParticle(transform.position);
        }

        AudioManager.PlayAudioStereo("whiff", transform.position);

        int bufferDelay = 5;

        bufferDelay += UnityEngine.Random.Range(0, 5);

        int comboLimit = UnityEngine.Random.Range(0, 3);
        if (UIInteractTemplate.gameTypeUsed != UIInteractTemplate.GameType.Keyboard && NPC.logic != null)
        {
            if (NPC.logic.IsFinalBoss())
            {
                comboLimit = 2;
            }
        }

        attackState = () =>
        {
            Vector3 approxFrom;
            Vector3 approxTo;
            GetSlashOffset(offsetFrom, offsetTo, offset, length, out approxFrom, out approxTo);

            switch (comboString)
            {
                case 0: NPC.SetState(AnimState.Guard); break;
                case 1: NPC.SetState(AnimState.Block); break;
                case 2: NPC.SetState(AnimState.Block2); break;
                case 10: NPC.SetState(AnimState.Punch); break;
                case 20: NPC.SetState("Super"); break;
                case 21: NPC.SetState("Charge Punch Start"); break;
                case 22: NPC.SetState("Hard Attack"); break;
                default:
                    break;
            }

            NPC.SetState("Charge Punch Start");

            // Because pausePunch is refreshed to 1 every frame, an enemy still in range waits
            // about one second after the slash before UpdateMove starts another attack, unless a
            // PunchReroll call resets the timer.
            PunchRerollPause();

            lingeringFrames--;
            bufferDelay--;

            // attackState is cleared before HardAttack runs, because HardAttack assigns its own
            // closure; the reverse order would wipe it. chargePunchEnd is set first so HardAttack
            // takes its finishing branch.
            if (lingeringFrames <= 0)
            {
                attackState = null;

                if(comboString == 21)
                {
                    chargePunchEnd = true;
                    HardAttack(IsPlayer(), new Vector3(0f, 0f + 0.5f, -1f), new Vector3(0f, 2f, 1f), offset, length, false);
                }
            }
        };
    }
    /// <summary>
    /// Builds a sliding attack closure. After ChargePunchStart the values are 20 frames, slide 0,
    /// comboString 21, with hasAttacked true and therefore no hitbox. The grabbing branch switches
    /// to 20 frames, slide 4 and comboString 24 with hits enabled. The chargePunchEnd branch
    /// switches to the finishing values from ChargePunchEnd (comboString 22, attackWindow 10) with
    /// slide 3 and slideSpeed 9.
    /// </summary>
    public void HardAttack(bool player, Vector3 offsetFrom, Vector3 offsetTo, float offset, float length, bool grabbing = false)
    {
        int lingeringFrames = 15;
        float slide = 1;
        bool hasAttacked = false;
        int comboString = 0;

        if (run || Input.GetKey(KeyCode.A))
        {
            comboString = 10;
            lingeringFrames = 23;
            slide = 10;
            hasAttacked = false;
            BulletSettings.AddLandParticle(transform.position);
        }

        // attackWindow stays at -999 unless ChargePunchEnd sets it. Once the closure decrements it
        // to -1000, the window checks never apply, so a slash is added every frame until something
        // is hit.
        int attackLag = 0;
        int attackWindow = -999;
        hasAttacked = false;

        ChargePunchStart(out lingeringFrames, out slide, out hasAttacked, out comboString, transform);

        if (grabbing)
        {
            lingeringFrames = 20;
            slide = 4;
            hasAttacked = false;
            comboString = 24;
            BulletSettings.AddLandParticle(transform.position);
        }

        AudioManager.PlayAudioStereo("whiff", transform.position);
        AudioManager.PlayAudioStereo("hero grunt 1", transform.position);
        float slideSpeed = 10;
        if (chargePunchEnd)
        {
            ChargePunchEnd(out lingeringFrames, out slide, out comboString, out attackLag, out attackWindow, out slideSpeed, transform);

            slide = 3;
            slideSpeed = 9;
            hasAttacked = false;
        }

        int bufferDelay = 5;

        attackState = () =>
        {
            // Returning while time is frozen also stops the frame countdown, so the attack resumes
            // where it was after an unpause.
            if(Time.timeScale == 0)
            {
                return;
            }
            // Slides along x in the facing direction at slide*3 units per second; GetXCollision
            // only adds the offset to the current position.
            transform.position = GetXCollision(Time.deltaTime * Vector3.right * (IsFacingLeft() ? -1 : 1) * slide * 3);

            // The slide decays toward 0 each frame. For example, slideSpeed 9 at 60 fps lerps by
            // 0.15, so 3 becomes 2.55.
            slide = Mathf.Lerp(slide, 0, Time.deltaTime * slideSpeed);

            Vector3 approxFrom;
            Vector3 approxTo;
            GetSlashOffset(offsetFrom, offsetTo, offset, length, out approxFrom, out approxTo);

            bool setAttack = true;
            if (!hasAttacked)
            {
                attackLag--;
                attackWindow--;

                // Worked example for the finishing hit, with attackLag 0 and attackWindow 10: on
                // the first frame lag is -1 and window is 9, so a slash is added; this continues
                // while the window is at least 0, which gives 10 frames of hitbox.
                if (attackWindow > -999)
                {
                    setAttack = false;

                    if (attackLag < 0 && attackWindow >= 0)
                    {
                        setAttack = true;
                    }
                }

                if (attackWindow > -999)
                {
                    setAttack = false;

                    if (attackLag < 0 && attackWindow >= 0)
                    {
                        setAttack = true;
                    }
                }

                if (setAttack)
                {
                    // On a hit the victim is turned toward this enemy, a victim to the right
                    // getting the 180-degree (left) facing. hasAttacked stops further slashes, and
                    // comboString 2 or above (22 or 24 here) sets forceLastAttack on the victim.
                    HitBoxSystem.AddSlash(NPC, player, transform.position + approxFrom, transform.position + approxTo, () =>
                    {
                        NPC hitObject = (NPC)HitBoxSystem.From.fromObject;
                        if (transform.position.x < hitObject.transform.position.x)
                        {
                            hitObject.ChangeDirection(Quaternion.Euler(0, 180, 0));
                        }
                        else
                        {
                            hitObject.ChangeDirection(Quaternion.Euler(0, 0, 0));
                        }

                        hasAttacked = true;
                        BulletSettings.AddLandParticle(transform.position + Vector3.up * -0.5f);

                        if (hitObject != null)
                        {
                            hitObject.forceLastAttack = false;
                            if(comboString >= 2)
                            {
                                hitObject.forceLastAttack = true;
                            }
                        }

                        return true;
                    });
                }
            }

            switch (comboString)
            {
                case 21: NPC.SetState("Charge Punch Start"); break;
                case 22: NPC.SetState("Hard Attack"); break;
                default: break;
            }

            lingeringFrames--;
            bufferDelay--;


            // Ending a comboString 21 run sets chargePunchEnd, so the next HardAttack or
            // AttackSlash goes to the finishing branch.
            if (lingeringFrames <= 0)
            {
                attackState = null;

                if (comboString == 21)
                {
                    chargePunchEnd = true;
                }
            }
        };

    }

    /// <summary>
    /// Clears chargePunchEnd, so the AttackSlash after a finisher starts charging again.
    /// </summary>
    public void ChargePunchEnd(out int lingeringFrames, out float slide, out int comboString, out int attackLag, out int attackWindow, out float slideSpeed, Transform transform)
    {
        attackLag = 0;
        comboString = 22;
        lingeringFrames = 20;
        attackWindow = 10;
        slide = 10;
        slideSpeed = 3;
        chargePunchEnd = false;
        BulletSettings.AddLandParticle(transform.position);
    }

    private bool chargePunchEnd = false;

    /// <summary>
    /// hasAttacked true means a HardAttack using these values adds no slash hitbox during the
    /// charge.
    /// </summary>
    public static void ChargePunchStart(out int lingeringFrames, out float slide, out bool hasAttacked, out int comboString, Transform transform)
    {
        lingeringFrames = 20;
        slide = 0;
        hasAttacked = true;
        comboString = 21;
        BulletSettings.AddLandParticle(transform.position);
    }

    /// <summary>
    /// Keeps the y and z of the given offsets and makes x run from the body out to offset+length on
    /// the facing side. For example, offset 0.5 and length 1 give x from 0 to 1.5 facing right, or
    /// from -1.5 to 0 facing left.
    /// </summary>
    public void GetSlashOffset(Vector3 offsetFrom, Vector3 offsetTo, float offset, float length, out Vector3 from, out Vector3 to)
    {
        from = offsetFrom;
        to = offsetTo;

        if (!IsFacingLeft())
        {
            from.x = 0;
            to.x = offset + length;
        }
        else
        {
            to.x = 0;

            from.x = (-offset - length);
        }
    }

    /// <summary>
    /// Displacement for this frame, already scaled by deltaTime in RunProcess; UpdateBoundary adds
    /// it to the position.
    /// </summary>
    internal Vector3 move = Vector3.zero;

    public void ResetMove()
    {
        move = Vector3.zero;
    }

    /// <summary>
    /// Counts down with unscaledDeltaTime, so the 0.3 s throw state ends even while timeScale is 0,
    /// unlike HardAttack.
    /// </summary>
    public void StartThrow()
    {
        float shaking = 0.3f;
        AudioManager.PlayAudioStereo("throw", transform.position);

        attackState = () =>
        {
            NPC.SetState(AnimState.Throw);
            shaking -= Time.unscaledDeltaTime;

            if (shaking <= 0)
            {
                attackState = null;
            }
        };
    }

    public void StartPickup()
    {
        float shaking = 0.3f;

        attackState = () =>
        {
            NPC.SetState("Pickup");
            shaking -= Time.unscaledDeltaTime;

            if (shaking <= 0)
            {
                attackState = null;
            }
        };
    }

    /// <summary>
    /// Order of work each frame: gates, movement, boundary clamp, facing, hurtbox, position commit,
    /// then attack. It returns false on every path.
    /// </summary>
    public override bool Move()
    {
        if (NPC.IsKnockDown())
        {
            return false;
        }

        // While the grabbing action reports false, the enemy is stunned and the held character is
        // given the opposite facing to this enemy.
        if (grabbingByAction != null && !grabbingByAction())
        {
            NPC.SetState(AnimState.Stun);
            grabbing.NPC.ChangeDirection(!IsFacingLeft() ? Quaternion.Euler(0, 180, 0) : Quaternion.Euler(0, 0, 0));
            return false;
        }

        // Returning here also skips hurtbox registration, so no hurtbox is registered while
        // paused.
        if (pause > 0)
        {
            pause -= Time.deltaTime;
            return false;
        }

        bool whileAttack = true;

        if (!ThrowState())
        {
            whileAttack = true;
        }
        else
        {
            PunchReroll();
        }

        if (NPC.IsHitAnim())
        {
            whileAttack = false;
        }

        if (NPC.IsKnockDown())
        {
            whileAttack = false;
        }


        // allowAttack records the result before the cinematic, animation, jump and disableMovement
        // checks.
        allowAttack = whileAttack;

        if (NPC.IsInCinematic())
        {
            whileAttack = false;
        }

        if (!NPC.IsAttackableAnimationStateForThrow(true)){
            whileAttack = false;
        }

        // Jumping re-enables movement even after the earlier checks disabled it; only the global
        // disableMovement flag below overrides this.
        if (NPC.IsJumping()){
            whileAttack = true;
        }

        if (DisableMovementOnEnable.disableMovement){
            whileAttack = false;
            allowAttack = false;
        }

        if(NPC.IsInCinematic())
        {
            ResetMove();
        }

        if (whileAttack)
        {
            UpdateMove();
        }
        else
        {
            run = false;
            ResetMove();
        }

        // A pickup replaces this frame's attack processing with StartPickup.
        bool pickedUp = UpdatePickup();

        Vector3 newPos = UpdateBoundary();

        if (attackState == null)
        {
            UpdateDirection();
        }

        // While grabbed, no hurtbox is registered and this frame's computed position is not
        // applied.
        if (grabbedByAction != null && !grabbedByAction())
        {
            NPC.SetState(AnimState.Grabbed);
            PunchReroll();
        }
        else
        {
            // The hurtbox is placed at the new position before it is committed, so hits test where
            // the enemy ends up.
            UpdateHurtbox(newPos);

            transform.position = newPos;

            if(!pickedUp)
            {
                UpdateAttackState();

                if (attackState != null)
                {
                    attackState();
                }
            }
            else
            {
                StartPickup();
            }
        }

        return false;

    }



    /// <summary>
    /// If both directions are held, right is checked last and wins.
    /// </summary>
    public void AllowDirectionalLook()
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

    public Vector3 GetXCollision(Vector3 moveTo)
    {
        return transform.position + moveTo;
    }

    /// <summary>
    /// Clamps z into the range from -zBoundaryBack to zBoundaryFront; for example, with front 3 and
    /// back 2, z 5 becomes 3 and z -4 becomes -2. Without z, z is pinned to noZOffset.
    /// </summary>
    public virtual Vector3 UpdateBoundary()
    {
        Vector3 tpos = GetXCollision(move);

        if(removeBoundary)
        {
            return tpos;
        }

        if(!MultiGame.hasZ)
        {
            tpos.z = MultiGame.noZOffset;
        }

        if (tpos.z > MultiGame.zBoundaryFront)
        {
            tpos.z = MultiGame.zBoundaryFront;
        }
        if (tpos.z < -MultiGame.zBoundaryBack)
        {
            tpos.z = -MultiGame.zBoundaryBack;
        }

        return tpos;
    }



    /// <summary>
    /// A facing of Euler(0,180,0), as set by ChangeDirection, reads as left; 0 reads as right.
    /// </summary>
    public bool IsFacingLeft()
    {
        return NPC.mainObject.transform.eulerAngles.y > 90;
    }

    /// <summary>
    /// Airborne enemies and zero horizontal movement keep the current facing.
    /// </summary>
    internal void UpdateDirection()
    {
        if (NPC.jump != null && !NPC.jump.IsGrounded()){
            return;
        }

        if (move.x != 0)
        {
            NPC.ChangeDirection(Quaternion.Euler(0, (move.x < 0) ? 180 : 0, 0));
        }
    }

    /// <summary>
    /// Example: with comboCurrent at 4 this gives 1000 points.
    /// </summary>
    public virtual int GetScorePoint()
    {
        return 250 * Game.comboCurrent;
    }

    /// <summary>
    /// Set true, this skips hurtbox registration for one UpdateHurtbox call and then clears itself.
    /// </summary>
    internal bool hasInvincibilityFrames;

    private void Update()
    {
        UpdateCollision();
    }

    public virtual void UpdateCollision()
    {
        InvisibleWallSystem.AddCollision(NPC);

        // A wall adds a boundary 1 unit to its left only while it is in an attackable animation
        // state.
        if (isWall)
        {
            if (NPC.IsAttackableAnimationState(false))
            {
                InvisibleWallSystem.AddBoundary(transform.position - Vector3.right * 1f);
            }
        }
    }

    /// <summary>
    /// The hurtbox is registered only when the enemy is attackable, not dead and not in its single
    /// skipped invincibility call.
    /// </summary>
    public override void UpdateHurtbox(Vector3 pos)
    {
        if (!NPC.IsAttackableAnimationState(true))
        {
            return;
        }

        if(NPC.dead)
        {
            return;
        }

        if (hasInvincibilityFrames)
        {
            hasInvincibilityFrames = false;
            return;
        }

        HitBoxSystem.AddItem(NPC, pos, 0.5f, 2f, () =>
        {
            if(NPC.isBossWall)
            {
                return false;
            }

            if (ComicPanel.current != null)
            {
                if (!ComicPanel.current.useSuper)
                {
                    PrototypeSystem.current.superMeter.Heal(5);
                }
            }

            // The combo is incremented before scoring, so a hit at combo 2 becomes combo 3 and
            // adds 750.
            Game.comboCurrent++;
            Game.endScore += GetScorePoint();
            ComboSystem.ResetTimer();

            NPC.ChangeDirection(Quaternion.Euler(0, (PlayerLogic.mainCharacter.transform.position.x > transform.position.x) ? 0 : 180, 0));
            NPC.ForceHit(10);
            return true;
        }, isWall);

        // Walls get no pickup zone; for other enemies, the callback returns false on every path.
        if (!isWall)
        {
            HitBoxSystem.AddPickup(NPC, false, pos, 0.5f, 2f, () =>
            {
                NPC npc = (NPC)HitBoxSystem.From.fromObject;

                if(npc.logic != null)
                {
                    if (npc.logic != null)
                    {
                        if (npc.logic.IsItem())
                        {
                            return false;
                        }
                    }

                    if (npc.logic != null)
                    {
                        if (npc.logic.HasItemDrop())
                        {
                            //have item drops
                            return false;
                        }
                    }
                }
                return false;
            });
        }
    }

    /// <summary>
    /// allowAttack is written by Move each frame; canAttack decides whether UpdateMove may start
    /// attacks at all.
    /// </summary>
    internal bool allowAttack;
    public bool canAttack = false;


    /// <summary>
    /// Hook called by Move on each frame without a pickup, just before attackState runs.
    /// </summary>
    public virtual void UpdateAttackState()
    {

    }

    /// <summary>
    /// When an override returns true, Move calls PunchReroll.
    /// </summary>
    public virtual bool ThrowState()
    {
        return false;
    }


    /// <summary>
    /// Steering example with the camera at x 10: an enemy at x 5 walks right; at x 3, which is past
    /// the 6-unit threshold, it also runs; between x 8 and 12 it does not move horizontally and
    /// stops running.
    /// </summary>
    public virtual void UpdateMove()
    {
        if(stationary)
        {
            return;
        }

        if(isWall)
        {
            return;
        }

        if (!IsGrounded())
        {
            move = Vector3.zero;
            return;
        }

        // Running started here lasts until the enemy is within 2 units of the camera's x or enters
        // attack range.
        if (firstSpawn)
        {
            run = true;
        }

        firstSpawn = false;

        move = Vector3.zero;

        float awayFromCameraThreshold = 2f;

        if (transform.position.x < CameraController.current.transform.position.x - awayFromCameraThreshold)
        {
            move.x = 1;
        }
        else if (transform.position.x > CameraController.current.transform.position.x + awayFromCameraThreshold)
        {
            move.x = -1;
        }
        else
        {
            run = false;
        }

        float runThreshold = 6f;

        if(transform.position.x < CameraController.current.transform.position.x - runThreshold)
        {
            run = true;
        }
        else if (transform.position.x > CameraController.current.transform.position.x + runThreshold)
        {
            run = true;
        }

        if(hasZ)
        {
            if (transform.position.z < CameraController.current.transform.position.z - awayFromCameraThreshold)
            {
                move.z = 1;
            }

            if (transform.position.z > CameraController.current.transform.position.z + awayFromCameraThreshold)
            {
                move.z = -1;
            }

            // A diagonal step of (1,0,1) normalizes to about (0.707,0,0.707).
            move.Normalize();
            move.z *= 1f;
        }

        float attackThreshold = awayFromCameraThreshold + 0.5f;

        if (canAttack)
        {
            // Attack range is the full 3D distance to the camera transform, at most 2.5 units.
            if ((transform.position - CameraController.current.transform.position).magnitude <= attackThreshold)
            {
                run = false;

                if (NPC.IsHitAnim())
                {
                    PunchReroll();
                }
                if (NPC.IsKnockDown())
                {
                    PunchReroll();
                }
                if (PlayerLogic.mainCharacter.NPC.IsHitAnim())
                {
                    PunchReroll();
                }
                if (PlayerLogic.mainCharacter.NPC.IsKnockDown())
                {
                    PunchReroll();
                }
                if (PlayerLogic.mainCharacter.NPC.cinematicOption.IsActive())
                {
                    PunchReroll();
                    pausePunch = 0.5f;
                }
                move = Vector3.zero;

                if (attackState != null)
                {
                    return;
                }

                if (pausePunch >= 0)
                {
                    pausePunch -= Time.deltaTime;
                    return;

                }

                // With these arguments GetSlashOffset spans 1.5 units of x when walking and 2.5
                // units when running.
                int runAdd = run ? 2 : 1;

                float length = 0.5f;

                PunchReroll();

                AttackSlash(IsPlayer(), new Vector3(0f, 0f + 0.5f, -1f), new Vector3(0f, 2f, 1f), length, runAdd);
                return;
            }
        }

        // Outside attack range pausePunch is reset to 0, so an enemy that walks into range can
        // attack after a one-frame countdown.
        PunchReroll();

        RunProcess();
    }

    /// <summary>
    /// Turns the unit direction into a frame step. Example: move (1,0,0), speed 3, 1/60 s gives
    /// 0.05, then doubling x gives 0.1 per frame, which is 6 units per second; running multiplies
    /// this by 1.5 to 9 units per second.
    /// </summary>
    public void RunProcess()
    {
        if (NPC.IsInCinematic())
        {
            ResetMove();
            run = false;
        }

        if (move.x != 0 || move.z != 0)
        {
            NPC.SetState(AnimState.Walk);
        }


        if (!hasZ)
        {
            move.z = 0;
        }
        else
        {
            move.Normalize();
            move.z *= 1f;
        }

        // Depth movement is 1.2 times faster than the normalized direction before speed is
        // applied.
        move.z *= 1.2f;

        if (run)
        {
            move *= 1.5f;

            if (move.x != 0 || move.z != 0)
            {
                NPC.SetState(AnimState.Run);
            }
        }

        move *= Time.deltaTime * GetMovementSpeed();
        move.x *= 2;
    }
    /// <summary>
    /// Cinematics zero the speed, so RunProcess yields no movement.
    /// </summary>
    public float GetMovementSpeed()
    {
        if (NPC.IsInCinematic())
        {
            return 0;
        }

        return speed;
    }

    internal bool run;
    public bool stationary;
    /// <summary>
    /// Static, so this setting is shared by every enemy.
    /// </summary>
    public static bool hasZ = true;
}
