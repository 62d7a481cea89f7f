/*
 * Drives one character, enemy, item or wall each frame. Update first resets the requested
 * animation state to Idle, then derives a state from the Jump component, lets the attached
 * PickupLogic move, applies full-screen damage, and runs any hit callback. Only then does
 * UpdateAnimation play the request on the Animator. A state set by SetState therefore lasts only
 * if it is set after that reset in the same frame. ForceHit applies damage, swaps in hit materials
 * for two frames and installs a timed animationAction. On a lethal hit it runs the deathEffects
 * and flings the body through Jump. animStatePrior holds the state played last frame, and several
 * queries read it rather than the pending request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using RotaryHeart.Lib.ProjectPreferences;

public class NPC : MonoBehaviour
{
    public bool isBossWall = false;
    public Entity entity;
    public bool hasBlood = true;
    public bool isGrabbable = true;
    /// <summary>
    /// Hit points. OnEnable raises hpMax to 200 for the final boss before calling Reset, and the
    /// main player's copy is also published to PrototypeSystem every frame.
    /// </summary>
    public InteractableObject health = new InteractableObject();
    public GameObject mainObject;
    public Animator animator;
    public PickupLogic logic;
    /// <summary>
    /// Rerolled to a random value between 0.1 and 1.0 each time the object is enabled.
    /// </summary>
    float attackDebug;
    public Jump jump;
    public SkinnedMeshRenderer blinkOnHitSkinRenderer;
    public SkinnedMeshRenderer blinkOnHitSkinRenderer2;
    /// <summary>
    /// Materials swapped in by ForceHit. The matching Original arrays are put back by Update on the
    /// frame stored in blinkUntilFrame.
    /// </summary>
    public Material[] blinkOnHitSkinRenderer_Materials;
    public Material[] blinkOnHitSkinRenderer_Materials2;
    public Material[] blinkOnHitSkinRenderer_MaterialsOriginal;
    public Material[] blinkOnHitSkinRenderer_Materials2Original;
    public MeshRenderer blinkOnHitRenderer;
    public Material[] blinkOnHitRenderer_Materials;
    public Material[] blinkOnHitRenderer_MaterialsOriginal;
    /// <summary>
    /// walktime and runtime count seconds spent in the Walk and Run states and reset to 0 on any
    /// other state. step remembers whether the current half-cycle already spawned a step particle.
    /// </summary>
    float walktime;
    float runtime;
    bool step;
    /// <summary>
    /// Seconds left in which Land overrides the requested clip. It keeps decreasing below zero,
    /// which is harmless because only values above 0 are checked.
    /// </summary>
    float landingAnim;
    /// <summary>
    /// Per-frame callback installed by StartHitAnimation. While it is set, it replaces the normal
    /// restore of mainObject's visibility and rest position, and it clears itself when its timer
    /// reaches zero.
    /// </summary>
    internal System.Action animationAction;
    /// <summary>
    /// Latch that lets one full-screen damage pulse hit this character once. It is cleared when
    /// FullScreenDamage returns to zero.
    /// </summary>
    bool fullScreenAttacked;

    public Transform shadow;
    public AudioClip playOnDisable;
    internal bool dead;
    /// <summary>
    /// Incremented for each hit animation. Its parity alternates Hit1 and Hit2.
    /// </summary>
    int hitCount = 0;
    /// <summary>
    /// forceLastAttack and forceHardPunch are cleared by the next ForceHit. forceCriticalHit stays
    /// set until the next OnEnable, so every hit until then is lethal.
    /// </summary>
    internal bool forceLastAttack;
    internal bool forceCriticalHit;
    internal bool forceHardPunch;
    /// <summary>
    /// States are compared as strings because some names ("Throw Flung", "Throw Knockdown",
    /// "Crouch") are not AnimState members.
    /// </summary>
    internal string animStatePrior = AnimState.Idle.ToString();
    internal string animStateCurrent = AnimState.Idle.ToString();
    string animStateQueue = AnimState.Idle.ToString();
    public bool noPushback = false;
    public bool noShakeStun = false;
    public bool finalBoss = false;
    internal NPC attackedBy;
    public NPCAnimationDetail animationDetail;
    /// <summary>
    /// Local rest position of mainObject, restored every frame in which no animationAction runs.
    /// </summary>
    public Vector3 mainObjectPosition = Vector3.zero;
    public GameEffect[] deathEffects;
    public CinematicOption cinematicOption;
    public GameObject criticalHit;
    /// <summary>
    /// Starts below any real Time.frameCount, so the material restore in Update cannot fire before
    /// a hit.
    /// </summary>
    int blinkUntilFrame = -100;

    public void SetState(AnimState animState)
    {
        SetState(animState.ToString());
    }
    /// <summary>
    /// Only queues the name. It reaches the Animator when UpdateAnimation runs at the end of
    /// Update.
    /// </summary>
    public void SetState(string animState)
    {
        animStateQueue = animState;
    }

    /// <summary>
    /// Turns the queued state into an Animator clip, spawns step particles, and then records the
    /// queue as animStatePrior for the next frame's queries.
    /// </summary>
    void UpdateAnimation()
    {
        if(animStateQueue == AnimState.Walk.ToString())
        {
            walktime += Time.deltaTime;
        }
        else
        {
            walktime = 0;
        }
        // Running drops a step particle once per 0.3 s cycle. With playDuration 0.15, the particle
        // fires at the moment runtime enters the first half of each cycle (0, 0.3, 0.6 ...).
        if (animStateQueue == AnimState.Run.ToString())
        {
            float playDuration = 0.15f;
            if(Mathf.Repeat(runtime,playDuration*2) < playDuration)
            {
                if(step == false)
                {
                    BulletSettings.AddStepParticle(transform.position);
                }
                step = true;
            }
            else
            {
                step = false;
            }
            runtime += Time.deltaTime;
        }
        else
        {
            runtime = 0;
        }

        if (animator != null)
        {
            if (animStateQueue == AnimState.Walk.ToString())
            {
                // Land wins over Walk while landingAnim is positive.
                if(landingAnim > 0)
                {
                    animator.Play("Land");
                }
                else
                {
                    // For the first 0.1 s of walking the Idle clip plays. After that Walk plays,
                    // and a step particle spawns at the start of each 0.56 s cycle, at about
                    // walktime 0.1, 0.56 and 1.12.
                    float gap = 0.1f;
                    float playDuration = 0.28f;
                    if (walktime <= gap)
                    {
                        animator.Play(AnimState.Idle.ToString());
                    }
                    else
                    {
                        animator.Play(AnimState.Walk.ToString());
                        if (Mathf.Repeat(walktime,playDuration*2) < playDuration)
                        {
                            if(step == false)
                            {
                                BulletSettings.AddStepParticle(transform.position);
                            }
                            step = true;
                        }
                        else
                        {
                            step = false;
                        }
                    }
                }
            }
            else
            {
                // Outside walking, Land is shown only when a Jump exists and the body is not being
                // flung.
                if(landingAnim > 0 && jump != null && jump.isFlung == false)
                {
                    animator.Play("Land");
                }
                else
                {
                    // The main player's crouch input turns a plain Idle request into the "Crouch"
                    // clip. Other states are not affected.
                    if (logic != null && logic.IsMainPlayer() && UniversalInput.HeldDownCrouch())
                    {
                        if (animStateQueue == AnimState.Idle.ToString())
                        {
                            animStateQueue = "Crouch";
                        }
                    }
                    animator.Play(animStateQueue);
                }
            }
        }
        // Queries such as IsKnockDown and IsJumping read this value, so they report last frame's
        // state until the next UpdateAnimation.
        animStatePrior = animStateQueue;
        landingAnim -= Time.deltaTime;
        if (animationDetail != null)
        {
            animationDetail.Animate(animStateQueue);
        }
    }
    /// <summary>
    /// Gives the Land clip 0.15 s of priority in UpdateAnimation.
    /// </summary>
    public void TriggerLanding()
    {
        landingAnim = 0.15f;
    }
    /// <summary>
    /// For the main player this reports its facing. For anyone else it reports whether it stands
    /// right of the camera. ForceHit uses the result to pick the fling direction.
    /// </summary>
    public bool IsRightGameplay()
    {
        if (logic != null && logic.IsMainPlayer())
        {
            return !IsFacingLeft();
        }
        return transform.position.x > CameraController.current.transform.position.x;
    }
    /// <summary>
    /// Clears the death and critical flags, and drops any running hit callback, so a reused object
    /// starts fresh.
    /// </summary>
    void OnEnable()
    {
        dead = false;
        forceCriticalHit = false;
        Reroll();
        // hpMax must be set before health.Reset is called, so the reset sees the boss's value.
        if (logic != null && logic.IsFinalBoss())
        {
            health.hpMax = 200;
        }
        health.Reset();
        animationAction = null;
    }
    void Reroll()
    {
        attackDebug = Random.Range(0.1f, 1.0f);
    }
    void Update()
    {
        // Restores the original materials exactly two frames after the hit that swapped them. A
        // later hit moves this frame forward.
        if (Time.frameCount == blinkUntilFrame)
        {
            if (blinkOnHitSkinRenderer != null)
                blinkOnHitSkinRenderer.materials = blinkOnHitSkinRenderer_MaterialsOriginal;
            if (blinkOnHitSkinRenderer2 != null)
                blinkOnHitSkinRenderer2.materials = blinkOnHitSkinRenderer_Materials2Original;

            if (blinkOnHitRenderer != null)
                blinkOnHitRenderer.materials = blinkOnHitRenderer_MaterialsOriginal;
        }

        // Once the game is complete, every NPC removes itself on its next Update.
        if (Game.gameComplete)
        {
            KillCharacter();
            return;
        }
        if (logic != null && logic.IsMainPlayer())
        {
            PrototypeSystem.current.mainCharacter = health;
            // In Story and Boss modes the main player is healed by 100 every frame.
            if (UIInteractTemplate.gameTypeUsed == UIInteractTemplate.GameType.Story || UIInteractTemplate.gameTypeUsed == UIInteractTemplate.GameType.Boss)
            {
                PrototypeSystem.current.mainCharacter.Heal(100);
            }
        }
        // Resets the request each frame. The Jump states below and later logic can overwrite it
        // before UpdateAnimation plays it.
        SetState(AnimState.Idle);
        if (jump != null)
        {
            if (jump.isFlung)
            {
                if (jump.isThrown)
                {
                    SetState("Throw Flung");
                }
                else
                {
                    if(jump.IsFlungUp())
                        SetState(AnimState.Throw_Flung_Up);
                    else
                        SetState(AnimState.Throw_Flung_Down);
                }
                // A boss wall shows its floor pose instead of any flung pose.
                if (isBossWall)
                {
                    SetState(AnimState.Final_Boss_Floor);
                }
            }
            else if (jump.isJump)
            {
                SetState(AnimState.Jump);
            }
            else if (jump.isSuddenFall)
            {
                SetState(AnimState.Jump);
            }
        }
        // UpdateCollision runs only when there is no logic or UpdateLogic returns true. The base
        // PickupLogic.Move returns false.
        if (logic == null || logic.UpdateLogic())
        {
            UpdateCollision();
        }
        if (PrototypeSystem.FullScreenDamage > 0)
        {
            // Exempt characters and those that are airborne, flung or knocked down skip the pulse.
            // For them the latch is not set, so they can still be hit later in the same pulse.
            if (!fullScreenAttacked && CanBeFullScreenAttacked() && CanBeAttacked())
            {
                if (!dead && health.hp > 0)
                {
                    ForceHit(10);
                }
                fullScreenAttacked = true;
            }
        }
        else
        {
            fullScreenAttacked = false;
        }
        if (animationAction != null)
        {
            animationAction();
            if (logic != null)
            {
                // Attack logic is reset on every frame a hit callback runs.
                logic.ResetAttackLogic();
            }
        }
        else
        {
            mainObject.SetActive(true);
            mainObject.transform.localPosition = mainObjectPosition;
        }

        UpdateAnimation();

        if (shadow != null)
        {
            // Pins the shadow to the ground plane, y = 0, whatever the body's height.
            shadow.position = new Vector3(shadow.position.x, 0, shadow.position.z);
        }
    }
    /// <summary>
    /// Excludes the player, items, walls, the final boss, and stationary, boundary-free or
    /// throw-target enemies. Anything without logic is included.
    /// </summary>
    bool CanBeFullScreenAttacked()
    {
        if (logic != null)
        {
            if (logic.IsMainPlayer())
            {
                return false;
            }
            if (logic.IsItem())
            {
                return false;
            }
            if (logic.isWall)
            {
                return false;
            }
            if (logic.isWall)
            {
                return false;
            }
            if (logic.IsFinalBoss())
            {
                return false;
            }
            if (logic is EnemyLogic enemyLogic)
            {
                if (enemyLogic.stationary)
                {
                    return false;
                }
                if (enemyLogic.removeBoundary)
                {
                    return false;
                }
                if (enemyLogic.throwTargetEnemy)
                {
                    return false;
                }
            }
        }
        return true;
    }
    public bool IsKnockDown()
    {
        if (animStatePrior == "Throw Knockdown")
        {
            return true;
        }
        if (animStatePrior == AnimState.Final_Boss_Floor.ToString())
        {
            return true;
        }
        return false;
    }
    public bool IsJumping()
    {
        if (animStatePrior == AnimState.Jump.ToString())
        {
            return true;
        }
        return false;
    }
    public bool IsHitAnim()
    {
        if (animStatePrior == AnimState.Hit1.ToString())
        {
            return true;
        }
        if (animStatePrior == AnimState.Hit2.ToString())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Last frame's knockdown poses and this frame's flung or knockdown requests block attacks.
    /// Passing withFlung false ignores the three flung requests.
    /// </summary>
    public bool IsAttackableAnimationState(bool withFlung = true)
    {
        if (animStatePrior == AnimState.Final_Boss_Floor.ToString())
        {
            return false;
        }
        if (animStatePrior == "Throw Knockdown")
        {
            return false;
        }
        if (withFlung)
        {
            if (animStateQueue == AnimState.Throw_Flung_Up.ToString())
            {
                return false;
            }
            if (animStateQueue == AnimState.Throw_Flung_Down.ToString())
            {
                return false;
            }
            if (animStateQueue == "Throw Flung")
            {
                return false;
            }
        }
        if (animStateQueue == "Throw Knockdown")
        {
            return false;
        }
        if (animStateQueue == AnimState.Final_Boss_Floor.ToString())
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Same checks as IsAttackableAnimationState, but also requires the pending request to be plain
    /// Idle.
    /// </summary>
    public bool IsAttackableAnimationStateForThrow(bool withFlung = true)
    {
        if (animStatePrior == AnimState.Final_Boss_Floor.ToString())
        {
            return false;
        }
        if (animStatePrior == "Throw Knockdown")
        {
            return false;
        }
        if (withFlung)
        {
            if (animStateQueue == AnimState.Throw_Flung_Up.ToString())
            {
                return false;
            }
            if (animStateQueue == AnimState.Throw_Flung_Down.ToString())
            {
                return false;
            }
            if (animStateQueue == "Throw Flung")
            {
                return false;
            }
        }
        if (animStateQueue == "Throw Knockdown")
        {
            return false;
        }
        if (animStateQueue == AnimState.Final_Boss_Floor.ToString())
        {
            return false;
        }
        if(animStateQueue == AnimState.Idle.ToString())
        {
            return true;
        }
        return false;
    }
    public void ChangeDirection(Quaternion quaternion)
    {
        mainObject.transform.rotation = quaternion;
    }
    public void UpdateCollision()
    {
        if (CanBeAttacked())
        {
            if (Attacked())
            {
                ForceHit();
            }
        }
    }
    /// <summary>
    /// The stagger test fires when the hit crosses 30 hp. For example, hp 35 with damage 10 gives
    /// 25, so it staggers. hp 30 does not, because it was not above 30.
    /// </summary>
    public void ForceHit(int damage = 10)
    {

        Debug.LogError("forcehit");
        bool deathFlung = false;
        bool stagger = false;
        int boundaryDamage = 30;
        if (health.hp > boundaryDamage && health.hp-damage <= boundaryDamage)
        {
            stagger = true;
        }
        // A hard punch moves the body 1 unit along the knockback direction, always staggers, and
        // shows the criticalHit object if one is set.
        if (forceHardPunch)
        {
            if (forceHardPunch && criticalHit != null)
            {
                criticalHit.SetActive(true);
            }
            Vector3 dir = KnockbackDirection();
            transform.position += dir.normalized * 1;
            if(logic != null)
            {
                logic.PunchRerollPause();
                logic.ResetAttackLogicHit();
            }
            stagger = true;
        }
        if (blinkOnHitSkinRenderer != null)
        {
            blinkOnHitSkinRenderer.materials = blinkOnHitSkinRenderer_Materials;
        }
        if (blinkOnHitSkinRenderer2 != null)
        {
            blinkOnHitSkinRenderer2.materials = blinkOnHitSkinRenderer_Materials2;
        }
        if (blinkOnHitRenderer != null)
        {
            blinkOnHitRenderer.materials = blinkOnHitRenderer_Materials;
        }
        // Material restore happens in Update two frames from now.
        blinkUntilFrame = Time.frameCount+2;
        // The shake and pushback animation is skipped when there is no logic, for the final boss,
        // or when noShakeStun is set.
        if (noShakeStun == false && logic != null && logic.IsFinalBoss() == false)
        {
            StartHitAnimation(UpdateShake, false, stagger);
        }
        forceHardPunch = false;
        forceLastAttack = false;
        Game.AddCameraShake(1, 0.15f);
        BulletSettings.AddHitParticle(transform.position + Vector3.up, hasBlood);

        // Non-player targets become PrototypeSystem's mainEnemy. KillCharacter clears that
        // reference again.
        if (logic != null && logic.IsMainPlayer())
        {
            PrototypeSystem.current.mainCharacter = health;
        }
        else
        {
            PrototypeSystem.current.mainEnemy = health;
        }
        if ((logic != null && logic.IsFinalBoss()) || (logic != null && logic.IsMainPlayer()) || noPushback)
        {
            forceLastAttack = false;
            deathFlung = false;
        }

        // The main player always takes 3, whatever damage was passed in.
        if (logic != null && logic.IsMainPlayer())
        {
            damage = 3;
        }

        // During full-screen damage, everything except a boss wall and the player takes 1000,
        // enough to kill outright.
        if (!isBossWall && PrototypeSystem.FullScreenDamage > 0 && (logic == null || !logic.IsMainPlayer()))
        {
            damage = 1000;
        }
        // A lethal Attack result or a pending critical hit leads to the death branch.
        if (health.Attack(damage) || forceCriticalHit || deathFlung)
        {
            if (isBossWall && criticalHit != null)
            {
                criticalHit.SetActive(true);
            }
            // deathEffects run only on the first lethal hit, because dead is set right after.
            if (!dead)
            {
                foreach (var item in deathEffects)
                {
                    if (item != null)
                    {
                        item.ApplyEffect(this);
                    }
                }
            }
            dead = true;
            // A critical hit deals a further 100 damage after the lethal check.
            if (forceCriticalHit)
            {
                health.Attack(100);
                if (forceCriticalHit && criticalHit != null)
                {
                    criticalHit.SetActive(true);
                }
            }
            if (deathFlung)
            {
                KillCharacter();
            }
            else
            {
                AudioManager.PlayAudioStereo("container crash", transform.position);
                BulletSettings.AddLandParticle(transform.position);
                if (jump != null)
                {
                    // The death fling goes 4 units toward the side given by IsRightGameplay, with
                    // 0.8 as the second fling value. When the fling completes, the blink-to-death
                    // callback takes over. Without a Jump no death animation starts.
                    jump.Fling(() =>
                    {
                        StartHitAnimation(UpdateBlinkToDeath, true, true);
                    }, (IsRightGameplay() ? 2 : -2) * 2, 0.8f);
                }

                // Walls make no death or hit sound, and neither does a character without logic,
                // which names those sounds.
                if (logic == null || logic.isWall)
                {
                    return;
                }

                AudioManager.PlayAudioStereo(logic.GetDeathAudio(), transform.position);
            }
        }
        else
        {
            // A non-lethal hit plays the hit sound, again except for walls and characters without
            // logic.
            if (logic == null || logic.isWall)
            {
                return;
            }

            AudioManager.PlayAudioStereo(logic.GetHitAudio(), transform.position);
        }
    }
    /// <summary>
    /// Any yaw above 90 degrees counts as facing left. With eulerAngles in 0 to 360, 180 and 270
    /// both qualify.
    /// </summary>
    public bool IsFacingLeft()
    {
        return mainObject.transform.eulerAngles.y > 90;
    }
    /// <summary>
    /// The knockback direction, which is opposite to the facing.
    /// Walls are always pushed right.
    /// </summary>
    public Vector3 KnockbackDirection()
    {
        // logic is read without a null check here, so callers need a PickupLogic assigned.
        if (logic.isWall)
        {
            return Vector3.right;
        }
        if (!IsFacingLeft())
        {
            return -Vector3.right;
        }
        return Vector3.right;
    }
    string GetName()
    {
        if (logic != null && logic.IsItem())
        {
            return "Item";
        }
        return "Enemy";
    }
    /// <summary>
    /// Drops the mainEnemy reference first if it points at this health, then pools the object
    /// through its Entity or destroys it.
    /// </summary>
    public void KillCharacter()
    {
        if(PrototypeSystem.current.mainEnemy == health)
        {
            PrototypeSystem.current.mainEnemy = null;
        }
        if (entity != null)
        {
            entity.Deactivate();
        }
        else
        {
            GameObject.Destroy(gameObject);
        }
    }
    /// <summary>
    /// The timer starts at 1 s, 0.5 s for players, 0.25 s with noPushback (which overrides the
    /// player value), and 1 s again for a boss wall's death. It then counts down in unscaled time.
    /// A new call replaces any running callback.
    /// </summary>
    public void StartHitAnimation(System.Action<float, float, bool> updateBlink, bool deathFlung = false, bool stagger = false)
    {
        hitCount++;
        float shaking = 1.0f;
        if (logic != null && logic.IsPlayer())
        {
            shaking = 0.50f;
        }
        if (noPushback)
        {
            shaking = 0.25f;
        }
        if (deathFlung && isBossWall)
        {
            shaking = 1;
        }
        animationAction = () =>
        {
            EnemyLogic enemyLogic = this.logic as EnemyLogic;
            if (enemyLogic != null)
            {
                enemyLogic.ResetMove();
            }
            // The hit clip plays only on the ground and only for bloodless characters or
            // staggering hits. The first hit, with hitCount 1, shows Hit2.
            if ((jump == null || jump.IsGrounded()) && (!hasBlood || stagger))
            {
                SetState((hitCount%2==0) ? AnimState.Hit1 : AnimState.Hit2);
            }
            if (updateBlink != null)
            {
                updateBlink(shaking, 0.1f, stagger);
            }
            shaking -= Time.unscaledDeltaTime;
            if (shaking <= 0)
            {
                animationAction = null;
            }
        };
    }
    /// <summary>
    /// With gap 0.1, mainObject switches between hidden and shown every 0.05 s.
    /// </summary>
    void UpdateBlink(float shaking = 0.0f, float gap = 0.1f)
    {
        if (Mathf.Repeat(shaking, gap) < gap/2)
        {
            mainObject.SetActive(false);
        }
        else
        {
            mainObject.SetActive(true);
        }
    }
    /// <summary>
    /// Pushes along KnockbackDirection at shaking×3 units per second, which fades as the timer
    /// drops. With morePushBack the push is applied twice. mainObject also jitters on x by
    /// ±shaking×0.1, for example 0.1 units at shaking 1, switching every 0.05 s.
    /// </summary>
    public void UpdateShake(float shaking = 0.0f, float gap = 0.1f, bool morePushBack = false)
    {
        float standardShake = 0.10f;
        if (!noPushback)
        {
            Vector3 dir = KnockbackDirection();
            if (morePushBack)
            {
                transform.position += dir.normalized * (shaking*3)* Time.deltaTime;
                
            }
            transform.position += dir.normalized * (shaking*3)* Time.deltaTime;
        }
        if (Mathf.Repeat(shaking, gap) < gap/2)
        {
            mainObject.transform.localPosition = mainObjectPosition - Vector3.left * (shaking*standardShake);
        }
        else
        {
            mainObject.transform.localPosition = mainObjectPosition + Vector3.left * (shaking*standardShake);
        }
    }
    void UpdateBlinkToDeath(float shaking = 0.0f, float gap = 0.1f, bool morePushBack = false)
    {
        // The fall sound and big camera shake play only on the first frame, and only when the
        // timer started at 1.
        if (shaking >= 1.0f)
        {
            AudioManager.PlayAudioStereo("hard fall", transform.position);
            Game.AddCameraShake(1,1);
        }
        // jump is read without a check. This callback is installed only from a Jump fling
        // completion, where jump exists.
        if (jump.isThrown)
        {
            SetState("Throw Knockdown");
        }
        else
        {
            SetState(AnimState.Final_Boss_Floor);
        }
        UpdateBlink(shaking, gap);
        // Looks one decrement ahead, so the end runs on the last frame before StartHitAnimation's
        // lambda clears itself. The player or a boss wall reloads scene 0 before KillCharacter.
        if (shaking - Time.unscaledDeltaTime <= 0)
        {
            if ((logic != null && logic.IsMainPlayer()) || isBossWall)
            {
                SceneManager.LoadScene(0);
            }
            KillCharacter();
        }
    }
    public void LoadEnding()
    {
        // Setting gameComplete makes every NPC's Update kill itself.
        Game.gameComplete = true;
        UIInteractTemplate.LoadScenes(new string[]{"end screen","[Systems]","[Main][Particles]","[Shared][Camera]"});

        // Increments the persisted completion count and saves it immediately.
        int timesFinished = SettingsPref.GetInt("Player", "Times Finished", 0);
        SettingsPref.SetInt("Player", "Times Finished", timesFinished + 1);
        SettingsPref.Save();

        UIInteractTemplate.RemoveSceneMain(true);
    }
    public void LoadGameover()
    {
        Game.gameComplete = false;
        UIInteractTemplate.LoadSceneSingle("GameOver", true);
    }

    /// <summary>
    /// Blocks hits while flung up or down, while last frame showed a knockdown pose, and while a
    /// Jump reports the body airborne.
    /// </summary>
    public bool CanBeAttacked()
    {
        if (animStateQueue == AnimState.Throw_Flung_Up.ToString())
        {
            return false;
        }
        if (animStateQueue == AnimState.Throw_Flung_Down.ToString())
        {
            return false;
        }
        if (IsKnockDown())
        {
            return false;
        }
        if(jump != null && jump.IsGrounded() == false)
        {
            return false;
        }
        return true;
    }
    bool Attacked()
    {
        return true;
    }
    internal bool IsInCinematic()
    {
        // Returns the cinematic's IsActive result only when an option is assigned.
        if (cinematicOption != null && cinematicOption.IsActive())
        {
            Debug.LogError("isincime");
            return cinematicOption.IsActive();
        }
        return false;
    }
}
