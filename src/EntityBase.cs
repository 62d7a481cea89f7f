/*
 * Base entity component: a scene object that looks up and runs the actions attached to it, spawns
 * further entities through the entity manager, and moves, rotates and scales itself either through
 * an optional movement component or directly through its transform. Spawning goes from SpawnStatic
 * to a manager instance, then copies position, scale and rotation, optionally sets up the spawn
 * timer, and activates the object. Activation fires OnEnable, which counts the entity and calls
 * Initialize. GetAction shares the currentIndex and modifierAction fields across calls, so
 * WasModifier must come between two calls for the second to continue after the first match. Many
 * accessors are virtual and return null here, so subclasses supply movement, visuals, state and
 * the action list.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class EntityBase : ActionData
{
	/// <summary>
	/// Lifetime in seconds. SpawnStatic adds it to the spawn time to get spawnedEnd, and outside
	/// play converts it to a frame count for the render-range check.
	/// </summary>
	public float spawnedLife = 5f;
	/// <summary>
	/// Spawn start and end times stay at -1 unless the entity is spawned with withSpawnedTimer set.
	/// Outside play they come from frame-rounded times; in play they come from Game.realTime.
	/// </summary>
	public float spawnedAt = -1f;
	public float spawnedEnd = -1f;

	#region Pausing
	private bool behaviourIsPaused;

	/// <summary>
	/// Together with currentIndex, this flag lets a GetAction call that follows WasModifier resume
	/// after the previous match instead of scanning from the start. That GetAction call clears it.
	/// </summary>
	private bool modifierAction;
	private int currentIndex;

	/// <summary>
	/// Set by SetIsASimulation. Such a copy destroys itself in OnEnable or Initialize whenever the
	/// editor action simulator is not running.
	/// </summary>
	[HideInInspector] public bool isSimulation;
	public bool fromTimeline;

	private bool isSpawned;

	/// <summary>
	/// Shared by SpawnStatic and SpawnStaticPreLoad, so the missing-manager message is logged only
	/// once across all entities.
	/// </summary>
	public static bool sentDebug;

	public bool IsBehaviourIsPaused()
	{
		return behaviourIsPaused;
	}

	public void SetBehaviourIsPaused(bool value)
	{
		behaviourIsPaused = value;
	}
	#endregion

	public virtual EntityMovement GetMovement()
	{
		return null;
	}

	/// <summary>
	/// Parent entity set through SetParent; GetMaster and GetParent both return it.
	/// </summary>
	private EntityBase master;
	/// <summary>
	/// Emptied by every Initialize and grown by AddToChildren.
	/// </summary>
	private EntityBase[] children;

	public static bool IsChicken;

	public EntityBase GetMaster()
	{
		return master;
	}

	public float diedAt;

	/// <summary>
	/// bare minimum dead
	/// </summary>
	public bool justDied;

	public bool dead;

	/// <summary>
	/// not physically .. just consider it got removed from the map
	/// </summary>
	public bool deadKinda;

	public bool isBlinking;

	/// <summary>
	/// Spawner data this instance was created from, written by SpawnStatic only when the manager
	/// returned an instance.
	/// </summary>
	private EntitySpawnerData originalSpawnerData;

	public virtual EntityBase GetEntityRaw()
	{
		return this;
	}

	/// <summary>
	/// False when this object or any ancestor is inactive, or when this component is disabled.
	/// </summary>
	public bool IsActive()
	{
		return gameObject.activeInHierarchy && enabled;
	}

	/// <summary>
	/// life time simulation
	/// </summary>
	public float lifeTime;
	public float lifeTimeWithoutExcess;
	public bool withSpawnedTimer;

	public Vector3 spawnedAt_position;
	public Quaternion spawnedAt_rotate;
	public static bool spawnedAt_force;
	public static Quaternion spawnedAt_force_rotate;
	public string enemyName;

	public virtual EntityBase GetEntity()
	{
		return this;
	}

	/// <summary>
	/// Goes through GetEntity, so a subclass that returns another entity there moves every
	/// transform-based operation of this class onto that entity's transform.
	/// </summary>
	public virtual Transform GetTransform()
	{
		if (GetEntity() != null)
		{
			return GetEntity().transform;
		}

		return null;
	}

	// state stuff
	public virtual EntityStateData ChangeState(EntityStateData newState)
	{
		return null;
	}

	/// <summary>
	/// The default state comes from the static EntityManager.GetState, not from this entity; the
	/// bool overload ignores its argument and returns the same value.
	/// </summary>
	public virtual EntityStateData GetState()
	{
		return EntityManager.GetState();
	}

	public virtual bool IsVisible()
	{
		return false;
	}

	public virtual EntityStateData GetState(bool entityOnly)
	{
		return GetState();
	}

	public virtual Statistic[] GetActionsForce()
	{
		return null;
	}

	public void AddPositionRotateScale(Vector3 positionOffset, Vector3 rotationOffset, Vector3 scaleOffset)
	{
		AddMove(positionOffset);
		AddRotate(rotationOffset);
		AddScale(scaleOffset);
	}

	/// <summary>
	/// gets array of actions by this entity
	/// </summary>
	public virtual Statistic[] GetActions()
	{
		return null;
	}

	/// <summary>
	/// With a movement component the offset goes to its direction instead of the transform.
	/// </summary>
	public void AddRotate(Vector3 offset)
	{
		EntityMovement mover = GetMovement();
		if (mover != null)
		{
			mover.AddDirection(offset);
			return;
		}

		GetTransform().Rotate(offset);
	}


	public void AddRotate(Vector3 offset, Space relativeTo)
	{
		EntityMovement mover = GetMovement();
		if (mover != null)
		{
			Debug.LogError("not yet coded");
			Debug.Break();

			mover.AddDirection(offset);
			return;
		}

		GetTransform().Rotate(offset, relativeTo);
	}

	/// <summary>
	/// optimizes performance.. mark an action as modifier if GetAction(s) was called
	/// </summary>
	public void WasModifier()
	{
		modifierAction = true;
	}

	/// <summary>
	/// grab an action from this entity
	/// </summary>
	public ActionBase GetAction(ActionData actionData)
	{
		// nothing ? return null
		if (actionData == null)
		{
			return null;
		}

		// Example: with matches at indices 2 and 5, the first call returns index 2 and stores
		// currentIndex 2; after WasModifier the next call starts at 3 and returns index 5. If
		// nothing matches past the start, null is returned and currentIndex keeps its old value,
		// while the flag is already cleared.
		int startIndex = 0;

		// we were modifying
		if (modifierAction)
		{
			// obviously it was found before.. don't retrace
			startIndex = currentIndex + 1;
			modifierAction = false;
		}

		Statistic[] acts = GetActions();

		for (int i = startIndex; i < acts.Length; i++)
		{
			if (!acts[i])
			{
				continue;
			}

			if (acts[i].IsActionData(actionData))
			{
				currentIndex = i;

				return (ActionBase)acts[i];
			}
		}
		return null;
	}

	/// <summary>
	/// grab an action from this entity including modifiers this action depend on
	/// </summary>
	public ActionBase GetActionModifier(ActionData actionData, Statistic modifier)
	{
		// nothing ? return null
		if (actionData == null)
		{
			return null;
		}
		// Only entries from the modifier's own slot onward are tested, so the modifier itself can
		// match. If the modifier is null or not in the list, the result is null.
		Statistic[] acts = GetActions();

		bool found = false;
		for (int i = 0; i < acts.Length; i++)
		{
			if (!acts[i])
			{
				continue;
			}

			if (acts[i] == modifier)
			{
				found = true;
			}

			if (found == false)
			{
				continue;
			}

			if (acts[i].IsActionData(actionData))
			{
				return (ActionBase)acts[i];
			}
		}
		return null;
	}

	public static object[] DoActionsStatic(ActionData[] actions, ActionData fromAction, EntityBase ent, object var)
	{
		// Results line up with the input: vars[i] holds the result of actions[i], and slots for
		// null entries stay null. Each action receives itself as actionData.
		object[] vars = new object[actions.Length];

		for (int i = 0; i < actions.Length; i++)
		{
			if (!actions[i])
			{
				continue;
			}
			vars[i] = actions[i].DoAction(ent, fromAction, actions[i], var);
		}
		return vars;
	}

	public object[] DoActions(ActionData[] actions, ActionData fromAction, EntityBase ent, object var)
	{
		// Same loop as DoActionsStatic; this entity is not used, and the actions run on ent.
		object[] vars = new object[actions.Length];

		for (int i = 0; i < actions.Length; i++)
		{
			if (!actions[i])
			{
				continue;
			}
			vars[i] = actions[i].DoAction(ent, fromAction, actions[i], var);
		}
		return vars;
	}

	public override object DoAction(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
	{
		// An action of this entity that matches actionData takes priority. Otherwise actionData
		// runs on its own, unless its exact runtime type is EntityActionDataPassable (subclasses
		// still run); in that case null is returned.
		Statistic stat = GetAction(actionData);


		if (stat)
		{
			return ((ActionBase)stat).DoAction(ent, fromAction, actionData, var);
		}


		if (actionData && actionData.GetType() != typeof(EntityActionDataPassable))
		{
			return actionData.DoAction(ent, fromAction, actionData, var);
		}

		return null;
	}

	public void Initialize()
	{
		// Order: velocity zeroed, children emptied, subclass actions set up, then a simulation
		// copy outside simulation is destroyed. Because the destroy comes after InitActions,
		// InitActions still runs on such a copy.
		if (GetRB())
		{
			GetRB().velocity = Vector3.zero;
		}

		ResetChildren();
		InitActions();
		DeleteIfSimulation();
	}

	public bool DeleteIfSimulation()
	{
		// Returns true when it queued the object for destruction, so callers can stop. Unity's
		// Destroy takes effect later, so the object is still reachable for the rest of the current
		// call.
		if (!EditorActionSimulator.IsSimulating() && isSimulation)
		{
			Destroy(gameObject);
			return true;
		}
		return false;
	}

	public void SetIsASimulation()
	{
		// Appends the marker on each call, so calling it twice adds it twice.
		transform.name += "(Sim)";
		isSimulation = true;
	}

	/// <summary>
	/// virtual initialization of actions e.g. Death, EntityState, Position, etc ..
	/// </summary>
	public virtual void InitActions()
	{
	}

	public void ActivateWithSetActive()
	{
		// Returns early when the object is already active, so no Initialize runs. Otherwise
		// SetActive(true) fires OnEnable, which initializes when this component is enabled, and
		// Activate then initializes again.
		if (gameObject.activeSelf)
		{
			return;
		}

		gameObject.SetActive(true);
		Activate();
	}

	public void Activate()
	{
		Initialize();
		// Velocity is zeroed again after Initialize, so any velocity set during InitActions is
		// also cleared.
		if (GetRB())
		{
			GetRB().velocity = Vector3.zero;
		}
	}

	void OnEnable()
	{
		// Counted before the simulation check, since OnDisable always decrements, also for a
		// simulation copy that destroys itself here.
		EntityManager.EntityCount++;
		if (DeleteIfSimulation())
		{
			return;
		}

		Initialize();
	}

	void OnDisable()
	{
		EntityManager.EntityCount--;
	}

	/// <summary>
	/// Switching the object off and on runs OnDisable and OnEnable, so the entity count goes down
	/// and up and Initialize runs again. An object that was already inactive is just switched on.
	/// </summary>
	public virtual void Reset()
	{
		Deactivate();
		if (gameObject)
		{
			gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// row like this, will break a lot of systemes, why the frik did we even use SetActive(false) instead of Destroy ?!
	/// </summary>
	public virtual bool Deactivate()
	{
		// Returns true only when this call switched the object off; an already inactive object
		// gives false.
		if (!gameObject.activeSelf)
		{
			return false;
		}

		if (gameObject)
		{
			gameObject.SetActive(false);
			return true;
		}

		return false;
	}

	#region Spawning

	#region Spawning Helper

	public bool IsSpawned()
	{
		return isSpawned;
	}

	public void SetAsSpawned()
	{
		isSpawned = true;
	}

	#endregion

	/// <summary>
	/// The output keeps the input's indices, and null entries or failed spawns leave null slots.
	/// Each entity is placed at this transform with this entity as parent.
	/// </summary>
	public EntityBase[] Spawn(EntitySpawnerData[] entities)
	{
		EntityBase[] newEntities = new EntityBase[entities.Length];

		for (int i = 0; i < entities.Length; i++)
		{
			if (!entities[i])
			{
				continue;
			}
			newEntities[i] = Spawn(entities[i]);
		}
		return newEntities;
	}

	public EntitySpawnerData GetOriginalSpawnerData()
	{
		return originalSpawnerData;
	}

	/// <summary>
	/// Runs the same manager checks as SpawnStatic, then asks the manager for one instance with no
	/// transform or parent, without the render-range check, and discards the reference.
	/// </summary>
	public static void SpawnStaticPreLoad(EntitySpawnerData fireEntity)
	{
		if (fireEntity == null)
		{
			return;
		}

		if (EntityManager.instance == null)
		{
			if (!sentDebug)
			{
				sentDebug = true;
				Debug.Log("no manager");
			}
			return;
		}

		if (EntityManager.instance.library == null)
		{
			Debug.Log("no manager library");
			return;
		}

		EntityManager.instance.CheckInit();

		EntityBase ent =
			EntityManager.instance.GetInstance(
				fireEntity, null, null);

		EntityLibrary.DontInitializeWithActive = false;
	}

	public static EntityBase SpawnStatic(EntitySpawnerData fireEntity, Transform tform = null, EntityBase parent = null, bool copyRotation = false)
	{
		if (fireEntity == null)
		{
			return null;
		}

		if (EntityManager.instance == null)
		{
			if (!sentDebug)
			{
				sentDebug = true;
				Debug.Log("no manager");
			}
			return null;
		}

		if (EntityManager.instance.library == null)
		{
			Debug.Log("no manager library");
			return null;
		}

		EntityManager.instance.CheckInit();

		// Kept true while the manager creates the instance, and cleared again on every return that
		// follows.
		EntityLibrary.DontInitializeWithActive = true;

		EntityBase ent;

		// Example: renderFrame 100 and a life that converts to 50 frames give frameEnd 150. With
		// the seek at frame 120 the entity spawns; at 99 or 150 SpawnStatic returns null. The
		// check applies only outside play mode and only to entities using the spawn timer.
		int frameStart = Game.renderFrame;
		int frameEnd = Game.renderFrame + Common.TimeToFrame(fireEntity.entity.spawnedLife);
		int frameNow = Common.TimeToFrame(Game.chapterSeek);

		// won't be active if out of render range
		// this if fixes a big problem with timesyncrhonzation, thx :P
		if (Game.IsPlayable == false && fireEntity.entity.withSpawnedTimer)
		{
			if (frameStart > frameNow || frameEnd <= frameNow)
			{
				EntityLibrary.DontInitializeWithActive = false;
				return null;
			}
		}

		ent = EntityManager.instance.GetInstance(
			fireEntity, tform, parent);


		if (ent)
		{
			ent.originalSpawnerData = fireEntity;

			if (tform)
			{
				ent.SetPosition(tform.position);
				ent.SetScale(tform.localScale);

				// copyRotation reads the rotation from parent, so parent must be non-null whenever
				// tform is given with copyRotation set.
				if (copyRotation)
				{
					ent.SetRotate(parent.GetRotate());
				}
			}

			if (ent.withSpawnedTimer)
			{
				if (tform)
				{
					ent.spawnedAt_position = tform.position;
				}

				if (parent)
				{
					ent.spawnedAt_rotate = parent.GetRotate();
				}

				// The static override wins over the parent's rotation for every timed spawn while
				// it is set.
				if (spawnedAt_force)
				{
					ent.spawnedAt_rotate = spawnedAt_force_rotate;
				}

				// Outside play the times come from the frame-rounded values, so spawnedAt and
				// spawnedEnd match the frame range checked above.
				if (Game.IsPlayable == false)
				{
					ent.spawnedAt = Common.FrameToTime(frameStart);
					ent.spawnedEnd = Common.FrameToTime(frameEnd);
				}
				else
				{
					ent.spawnedAt = Game.realTime;
					ent.spawnedEnd = Game.realTime + fireEntity.entity.spawnedLife;
				}
				ent.FrameStart();


				// UpdateFrame runs once before and once after activation, and activation fires
				// OnEnable, and with it Initialize, between the two calls.
				ent.UpdateFrame();
				ent.gameObject.SetActive(true);
				ent.UpdateFrame();
			}
			else
			{
				ent.gameObject.SetActive(true);
			}
		}

		// Under the editor simulator the instance is initialized once more after activation.
		if (EditorActionSimulator.IsSimulating() && ent)
		{
			ent.Initialize();
		}

		EntityLibrary.DontInitializeWithActive = false;

		return ent;
	}

	public float GetDelta()
	{
		return GetDeltaStatic();
	}

	public static float GetDeltaStatic()
	{
		return Game.DeltaTime;
	}

	/// <summary>
	/// destroy entity obviously
	/// </summary>
	public void Destroy()
	{
		// Unity does not allow Destroy outside play mode, so there the object is removed
		// immediately.
		if (!Application.isPlaying)
		{
			DestroyImmediate(gameObject);
			return;
		}

		Destroy(gameObject);
	}

	/// <summary>
	/// spawn another entity as a child
	/// </summary>
	public virtual EntityBase Spawn(EntitySpawnerData fireEntity, bool copyRotation = false)
	{
		return SpawnStatic(fireEntity, transform, this, copyRotation);
	}

	/// <summary>
	/// Position and scale come from this entity's transform, while rotation copying and parenting
	/// use from.
	/// </summary>
	public virtual EntityBase Spawn(EntitySpawnerData fireEntity, EntityBase from, bool copyRotation = false)
	{
		return SpawnStatic(fireEntity, transform, from, copyRotation);
	}
	#endregion

	public virtual MeshRenderer GetMeshRenderer()
	{
		EntityVisual visual = GetVisual();
		if (visual)
		{
			return visual.meshRenderer;
		}
		return null;
	}

	public virtual SkinnedMeshRenderer GetSkinnedMeshRenderer()
	{
		EntityVisual visual = GetVisual();
		if (visual)
		{
			return visual.skinnedRenderer;
		}
		return null;
	}

	public virtual EntityVisual GetVisual()
	{
		return null;
	}

	/// <summary>
	/// Only justDied and deadKinda count; the dead field is not consulted.
	/// </summary>
	public bool IsDead()
	{
		return deadKinda || justDied;
	}

	/// <summary>
	/// fake kill
	/// </summary>
	public void KillMeKinda()
	{
		// Only flags the entity for IsDead; the object stays active.
		deadKinda = true;
	}

	/// <summary>
	/// obv. kills..
	/// </summary>
	public void KillMe()
	{
		justDied = true;
		// Deactivate fires OnDisable, which lowers the entity count.
		Deactivate();
	}

	#region getters and setters
	public EntityBase GetParent()
	{
		return master;
	}

	public EntityBase SetParent(EntityBase entity)
	{
		return master = entity;
	}

	public void AddToChildren(EntityBase child)
	{
		int children_length = 0;

		if (children != null)
		{
			children_length = children.Length;
		}

		// Trace from an empty array: length 0 is raised to 1, the array becomes length 2 and the
		// child goes to slot 0. The next call sees length 2, grows the array to 3 and writes slot
		// 1, so one trailing slot stays null.
		if (children_length <= 0)
		{
			children_length = 1;
		}

		// The array grows by one each time, keeping the earlier children in their slots.
		Array.Resize(ref children, children_length + 1);
		children[children_length - 1] = child;
	}

	private void ResetChildren()
	{
		children = new EntityBase[0];
	}
	#endregion


	#region action stuff
	public virtual void FrameStart()
	{

	}

	public virtual void UpdateFrame()
	{

	}

	public void AddMove(Vector3 offset)
	{
		EntityMovement mover = GetMovement();
		if (mover != null)
		{
			mover.AddMove(offset);
			return;
		}

		// Without a mover, Translate moves in the transform's local space by default.
		GetTransform().Translate(offset);
	}

	public void GetPositionRotateScale(ref Vector3 position, ref Quaternion rotation, ref Vector3 scale)
	{
		position = GetPosition();
		rotation = GetRotate();
		scale = GetScale();
	}


	/// <summary>
	/// Euler overload; Quaternion.eulerAngles gives each angle in the 0 to 360 range.
	/// </summary>
	public void GetPositionRotateScale(ref Vector3 position, ref Vector3 rotation, ref Vector3 scale)
	{
		position = GetPosition();
		rotation = GetRotate().eulerAngles;
		scale = GetScale();
	}

	public void SetPositionRotateScale(Vector3 position, Quaternion rotation, Vector3 scale)
	{
		SetPosition(position);
		SetRotate(rotation);
		SetScale(scale);
	}


	public void Teleport(Vector3 position)
	{
		EntityMovement mover = GetMovement();
		if (mover != null)
		{
			mover.Teleport(position);
			return;
		}

		GetTransform().position = position;
	}

	/// <summary>
	/// With a mover the target is applied in full and lerp is not used. Without one, lerp 0 keeps
	/// the position and 1 reaches the target; Vector3.Lerp clamps values outside that range.
	/// </summary>
	public void TeleportLerp(Vector3 position, float lerp)
	{
		EntityMovement mover = GetMovement();
		if (mover != null)
		{
			mover.Teleport(position);
			return;
		}

		GetTransform().position = Vector3.Lerp(GetTransform().position, position, lerp);
	}

	public void SetPosition(Vector3 position)
	{
		Teleport(position);
	}

	public void TeleportLocal(Vector3 position)
	{
		EntityMovement mover = GetMovement();
		if (mover != null)
		{
			Debug.LogError("not yet coded");
			Debug.Break();

			mover.Teleport(position);
			return;
		}

		GetTransform().localPosition = position;
	}

	public void TeleportLocalLerp(Vector3 position, float lerp)
	{
		EntityMovement mover = GetMovement();
		if (mover != null)
		{
			Debug.LogError("not yet coded");
			Debug.Break();

			mover.Teleport(position);
			return;
		}

		GetTransform().localPosition = Vector3.Lerp(GetTransform().localPosition, position, lerp);
	}

	public void SetRotate(Quaternion newRot)
	{
		EntityMovement mover = GetMovement();
		if (mover != null)
		{
			mover.SetDirection(newRot);
			return;
		}


		GetTransform().rotation = newRot;
	}

	/// <summary>
	/// Scale always goes straight to the transform, even when a mover exists.
	/// </summary>
	public void SetScale(Vector3 newScale)
	{
		GetTransform().localScale = newScale;
	}

	public void AddScale(Vector3 newScale)
	{
		GetTransform().localScale += newScale;
	}

	public void SetPositionLerp(Vector3 position, float lerp)
	{
		TeleportLerp(position, lerp);
	}

	public void SetRotateLerp(Quaternion newRot, float lerp)
	{
		EntityMovement mover = GetMovement();
		if (mover != null)
		{
			Debug.LogError("not yet coded");
			Debug.Break();
			mover.SetDirection(newRot);
			return;
		}
		GetTransform().rotation = Quaternion.Lerp(GetTransform().rotation, newRot, lerp);
	}

	public void SetScaleLerp(Vector3 newScale, float lerp)
	{
		GetTransform().localScale = Vector3.Lerp(GetTransform().localScale, newScale, lerp);
	}

	public Vector3 GetPosition()
	{
		// Reads the Rigidbody's position when the visual provides one, and the transform's
		// otherwise.
		Rigidbody rb = GetRB();
		if (rb != null)
		{
			return rb.position;
		}
		return GetTransform().position;
	}

	public Quaternion GetRotate()
	{
		// Uses the mover's direction when one exists, matching how SetRotate writes it.
		EntityMovement mover = GetMovement();
		if (mover != null)
		{
			return mover.GetDirection();
		}

		return GetTransform().rotation;
	}

	public Vector3 GetScale()
	{
		return GetTransform().localScale;
	}
	#endregion

	public Animator GetAnimator()
	{
		if (GetVisual() == null)
		{
			return null;
		}

		if (GetVisual().animator == null)
		{
			return null;
		}

		return GetVisual().animator;
	}

	public bool Trigger(string triggerName)
	{
		if (GetVisual() == null)
		{
			return false;
		}

		if (GetVisual().animator == null)
		{
			return false;
		}

		AnimatorStateInfo oldAnimatorStateInfo = GetVisual().animator.GetCurrentAnimatorStateInfo(0);
		GetVisual().animator.SetTrigger(triggerName);
		// A zero-time Update makes the animator evaluate the trigger at once without advancing
		// time.
		GetVisual().animator.Update(0f);
		return true;
	}

	public bool SetBool(string parameterName, bool value)
	{
		if (GetVisual() == null)
		{
			return false;
		}

		if (GetVisual().animator == null)
		{
			return false;
		}


		AnimatorStateInfo oldAnimatorStateInfo = GetVisual().animator.GetCurrentAnimatorStateInfo(0);
		GetVisual().animator.SetBool(parameterName, value);

		AnimatorStateInfo newAnimatorStateInfo = GetVisual().animator.GetCurrentAnimatorStateInfo(0);


		// Returns whether the full path hash of layer 0's current state differs before and after
		// setting the parameter.
		return oldAnimatorStateInfo.fullPathHash != newAnimatorStateInfo.fullPathHash;
	}

	public void SpecialParam(int type, int id, int param, bool tap)
	{
		if (GetVisual() == null)
		{
			return;
		}

		if (GetVisual().animator == null)
		{
			return;
		}

		// The three integers are set first, so they are already in place when the optional Action
		// trigger is evaluated by Trigger's zero-time update.
		GetVisual().animator.SetInteger("Action Type", type);
		GetVisual().animator.SetInteger("Action Id", id);
		GetVisual().animator.SetInteger("Action Param", param);

		if (tap)
		{
			Trigger("Action");
		}
	}

	#region COROUTINES

	#region coroutine_funcs
	public void AddToCoroutine(Coroutine cor)
	{
	}

	public void ResetAllCoroutine()
	{
		StopAllCoroutines();
	}
	#endregion

	/// <summary>
	/// Hides MonoBehaviour.StartCoroutine for callers typed as this class. It returns null instead
	/// of starting when the routine is null or the component is not active and enabled, since Unity
	/// cannot start coroutines on inactive objects.
	/// </summary>
	public virtual Coroutine StartCoroutine(System.Collections.IEnumerator routine)
	{
		if (routine == null)
		{
			return null;
		}

		Coroutine cor = null;
		if (isActiveAndEnabled)
		{
			AddToCoroutine(cor = base.StartCoroutine(routine));
		}
		return cor;
	}
	#endregion

	public virtual Rigidbody GetRB()
	{
		// Null when there is no visual or the visual has no Rigidbody. The base GetVisual returns
		// null, so this stays null unless a subclass supplies a visual.
		if (GetVisual() == null)
		{
			return null;
		}

		if (GetVisual().rigidBody == null)
		{
			return null;
		}

		return GetVisual().rigidBody;
	}

	public virtual void RemoveModifier(ActionBase modifier)
	{
	}

	public virtual void AddModifier(ActionBase modifier)
	{
	}
}
