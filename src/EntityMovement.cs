/*
 * Moves and orients an entity using a stored heading quaternion and a pending displacement. Each
 * ActionUpdate optionally adds constant rotation and movement scaled by the entity's delta, copies
 * the heading onto rotateObject and shifts the transform by nextMovement, clamping height at zero
 * when limitToZero is set. DoActionCustom turns incoming action values into heading changes.
 * InitCustom rebuilds the heading from the default, parent and offset rotations, then clears
 * pending movement. AddMove replaces nextMovement rather than adding to it, and UpdateMovement
 * does not clear it, so a displacement repeats every frame until it is replaced.
 */
using UnityEngine;


public class EntityMovement : EntityActionUpdate
{
    public float speed;
    public DefaultProperties defaultProperties;
    public OffsetProperties offsetProperties;
    public ConstantMovement constantMovementData;
    /// <summary>
    /// Per-activation copy of constantMovementData made in InitCustom, so runtime changes do not
    /// alter the configured values.
    /// </summary>
    public ConstantMovement constantMovementDataCurrent;
    public bool constantMovement;
    public Transform rotateObject;

    [Header("Ingame")]
    public Quaternion rotation = Quaternion.identity;
    /// <summary>
    /// Displacement applied by each UpdateMovement call.
    /// </summary>
    Vector3 nextMovement = Vector3.zero;
    Vector3 previousPosition = Vector3.zero;

    public override void CopyPropertiesFrom(ActionData from)
    {
        EntityMovement entityMovement = (EntityMovement)from;
        this.constantMovement = entityMovement.constantMovement;
        this.speed = entityMovement.speed;
        this.defaultProperties = entityMovement.defaultProperties;
        this.offsetProperties = entityMovement.offsetProperties;
        this.constantMovementData = entityMovement.constantMovementData;
        this.constantMovement = entityMovement.constantMovement;
    }
    public bool updateMovement = true;
    public bool limitToZero = true;
    public override object DoActionCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
    {
        // var is either a float, treated as a pitch offset, or an object array holding a value, a
        // ManipulationType and, for SetLerp, a lerp factor.
        if (var != null)
        {
            if (var.GetType() == typeof(float))
                AddDirection((float)var);
            else
            {
                var value = ((object[])var)[0];
                ManipulationType manipulationType = (ManipulationType)((object[])var)[1];
                switch (manipulationType)
                {
                    case ManipulationType.Set:
                        if (value.GetType() == typeof(float))
                            SetDirection((float)value);
                        else if (value.GetType() == typeof(Vector3))
                            SetDirection((Vector3)value);
                        break;
                    // All additive kinds, including the move and force ones, only rotate the
                    // heading here.
                    case ManipulationType.Add:
                    case ManipulationType.AddMove:
                    case ManipulationType.AddMoveInstant:
                    case ManipulationType.AddForce:
                        if (value.GetType() == typeof(float))
                            AddDirection((float)value);
                        else if (value.GetType() == typeof(Vector3))
                            AddDirection((Vector3)value);
                        break;
                    case ManipulationType.SetLerp:
                        {
                            // SetLerp expects a Vector3 of Euler angles as the value and a float
                            // factor in the third slot.
                            var lerpFactor = ((object[])var)[2];
                            SetDirectionLerp((Vector3)value, (float)lerpFactor);
                            break;
                        }
                    default:
                        break;
                }

            }
        }
        return null;
    }
    public override void InitCustom(EntityBase ent, ActionData fromAction, ActionData actionData, object var)
    {
        // Speed is reset to 1 on each init, replacing any inspector value.
        speed = 1f;



        updateMovement = true;

        // A new object is filled field by field; Vector3 is a struct, so the current values are
        // independent copies.
        constantMovementDataCurrent = new ConstantMovement();
        constantMovementDataCurrent.movement = constantMovementData.movement;
        constantMovementDataCurrent.rotation = constantMovementData.rotation;
        constantMovementDataCurrent.movementForward = constantMovementData.movementForward;

        if (entity.GetRB() != null)
            entity.GetRB().velocity = Vector2.zero;
        UpdateDirection();
        ActivateMore();
        SetDirectionToFacing();
        InstantApplySpeedAndDirection();
        // The heading is composed as default, then parent heading, then offset. For example, a
        // default of (0,90,0) with no parent and a zero offset gives a turn of 90 degrees about Y.
        rotation = Quaternion.Euler(defaultProperties.rotation);

        if (entity.GetParent() != null)
        {
            // Only an Entity parent that has an EntityMovement contributes its heading.
            Entity parent = (Entity)entity.GetParent();
            if (parent != null)
            {
                EntityMovement parentEnt = parent.GetMovement();
                if (parentEnt != null)
                {
                    rotation *= parentEnt.rotation;
                }
            }
        }
        rotation *= Quaternion.Euler(offsetProperties.rotation);
        entity.GetTransform().position += offsetProperties.position;
        // Runs after the offset move, so previousPosition records the offset position and no stale
        // displacement carries over.
        ResetMovement();
    }
    private void SetDirectionToFacing()
    {
    }
    public override void DeactivateMore()
    {
        if (entity.GetRB() != null)
            entity.GetRB().velocity = Vector2.zero;
        UpdateDirection();
        SetDirectionToFacing();
    }
    public override void ActivateMore()
    {
    }
    public override void ActionUpdate()
    {
        // Nothing moves or animates while time is frozen.
        if (Time.timeScale == 0)
            return;

        if (!updateMovement)
        {
            UpdateAnimation();
            return;
        }


        if (constantMovement == true)
        {
            AddDirection(constantMovementDataCurrent.rotation * entity.GetDelta());
            // Per frame the heading turns by the constant rotation times delta. The displacement
            // is movementForward at half weight plus movement times speed, both scaled by delta
            // and rotated into the heading; for example, movement (0,0,2) with speed 1 and delta
            // 0.5 gives (0,0,1) before rotation.
            Vector3 mov = constantMovementDataCurrent.movementForward * 0.5f * entity.GetDelta();
            mov += constantMovementDataCurrent.movement * speed * entity.GetDelta();
            AddMove(rotation, mov);
        }
        UpdateDirection();
        UpdateAnimation();
        UpdateMovement();
        UpdateMore();
    }
    public virtual void UpdateAnimation()
    {

    }
    void ResetMovement()
    {
        previousPosition = entity.GetTransform().position;
        nextMovement = Vector3.zero;
    }
    public void UpdateMovement()
    {
        Vector3 targetPosition = entity.GetTransform().position + nextMovement;

        // Example: a position with y 0.2 and a nextMovement with y -0.5 gives a target y of -0.3,
        // which is clamped to 0.
        if (limitToZero)
        {
            if(targetPosition.y < 0.0f)
            {
                targetPosition.y = 0.0f;
            }
        }

        entity.SetPosition(targetPosition);
    }

    public void Teleport(Vector3 newPos)
    {
        previousPosition = newPos;
        entity.GetTransform().position = newPos;
    }

    public Quaternion GetRotation()
    {
        return rotation;
    }
    public void StartMove()
    {
        constantMovement = true;
    }
    public void AddMove()
    {
        AddMove(speed);
    }
    public void AddMove(Quaternion addrot, float force)
    {
        AddMove(addrot * Vector3.forward * force);
    }
    public void AddMove(Quaternion addrot, Vector3 force)
    {
        AddMove(addrot * force);
    }
    public void AddMove(float force)
    {
        AddMove(rotation * Vector3.forward * force);
    }
    /// <summary>
    /// Requires a rigidbody. The displacement is applied at once to both the rigidbody and the
    /// transform, starting from the rigidbody position, and pending movement is cleared so
    /// UpdateMovement does not apply it again.
    /// </summary>
    public virtual void AddMoveInstant(Vector3 force)
    {
        AddMove(force);
        previousPosition = entity.GetRB().position;
        entity.GetRB().MovePosition(previousPosition + nextMovement);
        Teleport(previousPosition + nextMovement);
        nextMovement = Vector3.zero;
    }
    public virtual void AddMove(Vector3 force)
    {
        nextMovement = force;
    }
    public void EndMove()
    {
        constantMovement = false;
    }
    public void AddForce()
    {
        AddForce(speed);
    }
    public void AddForce(float force)
    {
        // Forward thrust is scaled by delta and a factor of 100 before it becomes the target
        // velocity.
        AddForce(rotation * Vector3.forward * force * entity.GetDelta() * 100f);
    }
    public void AddForce(Vector3 force)
    {
        // Pushes the current velocity toward force by applying their difference; for example, a
        // target of (0,0,5) with a velocity of (0,0,3) applies (0,0,2).
        Vector3 velocityChange = (force - entity.GetRB().velocity);
        entity.GetRB().AddForce(velocityChange);
    }
    public void InstantApplySpeedAndDirection()
    {

    }
    public virtual void UpdateDirection()
    {
        if (rotateObject)
            rotateObject.rotation = rotation;
    }
    public void Turn180()
    {
        AddDirection(new Vector3(0, 180, 0));
    }
    public void LookAt(Transform at)
    {
        // The direction is measured from this component's transform, not from the entity transform
        // used elsewhere.
        rotation = Quaternion.FromToRotation(Vector3.forward, at.position - transform.position);

    }
    public void AddDirection(float offset)
    {
        // Offsets rotate about the local X axis and are applied after the current heading.
        Quaternion delta = Quaternion.Euler(offset, 0, 0);
        rotation = rotation * delta;
    }
    public void AddDirection(Vector3 offset)
    {
        AddDirection(ref rotation, offset);
    }
    public void SetDirection(float offset)
    {
        SetDirection(ref rotation, offset);
    }
    public void SetDirection(Vector3 offset)
    {

        SetDirection(ref rotation, offset);
    }
    public void SetDirection(Quaternion offset)
    {
        SetDirection(ref rotation, offset);
    }
    public Quaternion GetDirection()
    {
        return rotation;
    }
    /// <summary>
    /// The Move variants change the same heading as the Direction methods.
    /// </summary>
    public void AddDirectionMove(float offset)
    {
        Quaternion delta = Quaternion.Euler(offset, 0, 0);
        rotation = rotation * delta;
    }
    public void AddDirectionMove(Vector3 offset)
    {
        AddDirection(ref rotation, offset);
    }
    public void SetDirectionMove(float offset)
    {
        SetDirection(ref rotation, offset);
    }
    public void SetDirectionMove(Vector3 offset)
    {

        SetDirection(ref rotation, offset);
    }
    public void SetDirectionMove(Quaternion offset)
    {
        SetDirection(ref rotation, offset);
    }
    public void AddDirection(ref Quaternion variable, float offset)
    {
        Debug.LogError("offset" + offset.ToString());
        Quaternion delta = Quaternion.Euler(90, 90, 90);
        Debug.Break();
        variable = delta;
    }
    public void AddDirection(ref Quaternion variable, Vector3 offset)
    {
        Quaternion delta = Quaternion.Euler(offset);
        variable = variable * delta;
    }
    public void SetDirection(ref Quaternion variable, float offset)
    {
        variable = Quaternion.Euler(offset, 0, 0);
    }
    public void SetDirection(ref Quaternion variable, Vector3 offset)
    {
        variable = Quaternion.Euler(offset);

    }
    public void SetDirection(ref Quaternion variable, Quaternion offset)
    {
        variable = offset;
    }
    public void SetDirectionLerp(Vector3 offset, float lerp)
    {
        // A lerp of 0 keeps the heading and 1 jumps to the target Euler angles.
        rotation = Quaternion.Lerp(rotation, Quaternion.Euler(offset), lerp);
    }

    public void AddSpeed(float offset)
    {
        speed = speed + offset;
    }
    public void SetSpeed(float offset)
    {
        speed = offset;
    }
    /// <summary>
    /// The Euler angles below are in degrees, as taken by Quaternion.Euler.
    /// </summary>
    [System.Serializable]
    public class DefaultProperties
    {
        public Vector3 position = Vector3.zero;
        public Vector3 rotation = new Vector3(0, 0, 0);
    }
    [System.Serializable]
    public class OffsetProperties
    {
        public Vector3 position = Vector3.zero;
        public Vector3 rotation = new Vector3(0, 0, 0);
    }
    [System.Serializable]
    public class ConstantMovement
    {
        public Vector3 movement = Vector3.zero;
        public Vector3 movementForward = Vector3.zero;
        public Vector3 rotation = new Vector3(0, 0, 0);
    }
}
