/*
 * Drives entity scripts, physics and a looping timeline from OnDrawGizmos while the editor is out
 * of play mode, then puts entities back where they started. Each gizmo pass registers the
 * component as the static instance and rebuilds one EditorActionSimulatorData per entry in
 * entities whenever that list changes. It then either steps the entities (update on) or
 * re-captures their current transforms as the baseline (update off). Static helpers let entities
 * add or remove themselves and register spawned objects, but only through that instance and only
 * outside play mode. The reset and firstUpdate flags form a small state machine, so switching
 * update on or off triggers a single ResetSimulator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Remembers one entity's position, rotation and scale so the simulator can restore them. The
/// constructor captures them immediately; with a null entity every method does nothing or returns
/// false.
/// </summary>
[Serializable]
public class EditorActionSimulatorData
{
    public EntityBase entityBase;
    public Vector3 originalPosition;
    public Quaternion originalRotation;
    public Vector3 originalScale;
    public bool dontResetOnPlay;
    public bool changed;

    public EditorActionSimulatorData(EntityBase entityBase)
    {
        this.entityBase = entityBase;
        if (entityBase == null)
            return;

        UpdateData();
    }
    public void UpdateData()
    {
        if (entityBase == null)
            return;

        // Fills the three original fields through ref parameters with the entity's current
        // transform values.
        entityBase.GetPositionRotateScale(ref originalPosition, ref originalRotation, ref originalScale);
    }

    public bool CheckChanged()
    {
        if (entityBase == null)
            return false;
        // Only position is compared, so a rotation or scale change on its own leaves changed
        // false.
        changed = false;
        var currentTransform = entityBase.GetTransform();
        if (entityBase.GetPosition() != originalPosition)
            changed = true;
        return changed;
    }

    public void Reset()
    {
        if (entityBase == null)
            return;

        entityBase.SetPositionRotateScale(originalPosition, originalRotation, originalScale);

        // While the simulator is actively stepping, the entity is also re-initialized after being
        // moved back, so its scripts restart from the restored state.
        if (EditorActionSimulator.IsSimulatingUpdating())
            entityBase.Initialize();
        changed = false;
    }
}
/// <summary>
/// Tracks time elapsed in the simulated loop. The simulator copies timeScale into Time.timeScale,
/// and currentTime wraps after loopDuration.
/// </summary>
[Serializable]
public class EditorActionSimulatorTimeline
{
    public float timeScale = 1f;
    public float loopDuration = 1f;
    public float currentTime;

    public bool HasLoopEnded()
    {
        // A negative loopDuration reports an ended loop on every call, so the simulator resets on
        // each pass. Otherwise currentTime is zeroed once it passes loopDuration; with
        // loopDuration 1 and steps of 0.02, the check made after currentTime reaches about 1.02
        // returns true.
        if (loopDuration < 0)
            return true;
        if (currentTime > loopDuration)
        {
            currentTime = 0;
            return true;
        }
        return false;
    }
    public void UpdateTime()
    {
        currentTime += Game.DeltaTime;
    }

}
/// <summary>
/// Inspector toggles for one EntityCondition; UpdateShortcuts sets the condition's
/// forceConditionPass from them on each gizmo pass.
/// </summary>
[Serializable]
public class EditorActionSimulatorConditionShortcut
{
    public EntityCondition condition;
    public bool forceConditionPass;
    public bool forceActionHold;
}
[Serializable]
public class EditorActionDebugTools
{
    public ActionData action;
    public EntityBase from;
    public bool forceAction;
    public bool forceActionHold;
    /// <summary>
    /// forceAction is a one-shot request that is cleared after firing, while forceActionHold fires
    /// the action on every pass for as long as it stays set. The same ActionData is passed as both
    /// the source action and the action to run.
    /// </summary>
    public void ActionCheck()
    {
        if (!forceActionHold && !forceAction)
            return;

        if (from != null)
        {
            from.DoAction(from, action, action, null);
        }
        forceAction = false;
    }
}
[AddComponentMenu("[General Systems/Simulator")]
[DisallowMultipleComponent]
public class EditorActionSimulator : MonoBehaviour
{

    /// <summary>
    /// Set once editorActionSimulatorData matches entities. CheckIfReInitialize or Refresh clears
    /// it to force a rebuild on the next pass.
    /// </summary>
    [SerializeField] bool initialized = false;
    /// <summary>
    /// Requests a ResetSimulator while update is off. It is set true on every updating pass, so
    /// turning update off restores the entities.
    /// </summary>
    public bool reset;
    /// <summary>
    /// When true, the gizmo pass steps entity scripts, physics and the timeline; when false, it
    /// only re-captures transforms.
    /// </summary>
    public bool update = true;

    public bool changed;
    public bool scriptDebugOn = true;
    /// <summary>
    /// One-shot flag, consumed at the end of a gizmo pass by StopAllCoroutinesSimulator.
    /// </summary>
    public bool stopAllCoroutine;

    [Header("---")]
    //Editor related Shortcuts
    public EntityBase[] entities;
    public EditorActionSimulatorConditionShortcut[] conditionShortcuts;
    public EditorActionDebugTools[] debugTools;

    [Header("---Debug Tools")]
    public EditorActionSimulatorTimeline simulatorTimeline;

    public EditorActionSimulatorData[] editorActionSimulatorData;
    /// <summary>
    /// Objects registered through AddToSpawnSimulate. RemoveSimulationSpawned deactivates them but
    /// leaves them in the list.
    /// </summary>
    public List<EntityBase> simulationSpawned = new List<EntityBase>();

    //Others
    public static EditorActionSimulator instance;
    /// <summary>
    /// Starts true so the first updating pass resets entities before stepping them. It is set again
    /// whenever a reset happens with update off.
    /// </summary>
    bool firstUpdate = true;
    bool checkedSim;

    /// <summary>
    /// Time stamp of the last handled gizmo pass, used to skip repeated calls made at the same
    /// realtimeSinceStartup.
    /// </summary>
    float lastTime = -1;
    public GameObject interfaceObject;
    public Text simulationText;
    private void OnValidate()
    {
        Debug.Log("<color=red>Inspector has been changed</color>");
    }
    void Refresh()
    {
        initialized = false;
        reset = true;
    }
    /// <summary>
    /// Flags a rebuild when the data array is missing, its length differs from entities, or any
    /// non-null entry wraps a different entity than the same slot of entities. Null entries are not
    /// compared.
    /// </summary>
    public void CheckIfReInitialize()
    {
        if (editorActionSimulatorData == null || editorActionSimulatorData.Length != entities.Length)
            initialized = false;
        else
        {
            for (int i = 0; i < editorActionSimulatorData.Length; i++)
            {
                if (editorActionSimulatorData[i] != null)
                    if (editorActionSimulatorData[i].entityBase != entities[i])
                    {
                        initialized = false;
                        break;
                    }
            }
        }
    }
    public void UpdateDebugTools()
    {
        for (int i = 0; i < debugTools.Length; i++)
        {
            if (debugTools[i] != null)
            {
                debugTools[i].ActionCheck();
            }
        }

    }
    /// <summary>
    /// With no instance, simulation counts as updating whenever play mode is off; with an instance,
    /// the instance's update flag must also be set.
    /// </summary>
    public static bool IsSimulatingUpdating()
    {
        if (instance == null)
            return !Application.isPlaying;
        else
            return (!Application.isPlaying && instance.update) == true;
    }
    public static bool IsSimulating()
    {
        return !Application.isPlaying;
    }
    public bool IsInSimulateEntity(EntityBase entityBase)
    {
        for (int i = 0; i < entities.Length; i++)
        {
            if (entities[i] == entityBase)
                return true;
        }

        return false;
    }
    /// <summary>
    /// An entity with a parent counts as a spawn and is kept out of entities.
    /// </summary>
    public bool IsASpawn(EntityBase entityBase)
    {
        return entityBase.GetParent() != null;
    }
    public void AddToSimulateEntity(EntityBase entityBase)
    {
        if (IsInSimulateEntity(entityBase))
            return;

        if (IsASpawn(entityBase))
            return;

        // Grows the array by one, copying the old entries and appending at the end. Duplicates and
        // spawns are rejected above.
        EntityBase[] newEntities = new EntityBase[entities.Length + 1];
        for (int ii = 0; ii < entities.Length; ii++)
            newEntities[ii] = entities[ii];

        newEntities[entities.Length] = entityBase;
        entities = newEntities;
    }
    public void RemoveFromSimulateEntity(EntityBase entityBase)
    {
        if (!IsInSimulateEntity(entityBase))
            return;
        // Entities are returned to their recorded transforms before the list shrinks, because the
        // next rebuild would otherwise record the removed entity's moved position as its original.
        instance.ResetSimulator();
        // AddToSimulateEntity never appends an entity that is already present, so for an entity
        // added that way exactly one slot is dropped.
        EntityBase[] newEntities = new EntityBase[entities.Length - 1];
        int index = 0;
        for (int ii = 0; ii < entities.Length; ii++)
        {
            if (entities[ii] == entityBase)
            {

                continue;
            }

            newEntities[index] = entities[ii];
            index++;
        }
        entities = newEntities;
    }

    /// <summary>
    /// These static entry points act only outside play mode and only once a gizmo pass has
    /// registered an instance.
    /// </summary>
    public static void AddToSimulate(EntityBase entityBase)
    {
        if (!Application.isPlaying && instance)
            instance.AddToSimulateEntity(entityBase);
    }
    public static void RemoveFromSimulate(EntityBase entityBase)
    {
        if (!Application.isPlaying && instance)
            instance.RemoveFromSimulateEntity(entityBase);
    }
    public static void AddToSpawnSimulate(EntityBase entityBase)
    {
        if (!Application.isPlaying && instance)
        {
            instance.simulationSpawned.Add(entityBase);
            entityBase.SetIsASimulation();
        }
    }
    public void RemoveSimulationSpawnedCheck()
    {
    }
    private void Update()
    {
        if (!IsSimulating())
        {
            RemoveSimulationSpawnedCheck();
        }
    }
    /// <summary>
    /// Deactivates every surviving spawned object and asks the current EntityManager's library to
    /// reset its simulation state; checkedSim is cleared first.
    /// </summary>
    public void RemoveSimulationSpawned()
    {
        checkedSim = false;
        foreach (var spawned in simulationSpawned)
        {
            if (spawned != null)
                spawned.gameObject.SetActive(false);
        }
        RemoveSimulationSpawnedCheck();
        if (EntityManager.current != null)
        {
            EntityManager.current.library.SimulationResetAll();
        }
    }
    static EditorActionSimulator()
    {
    }
    static void OnSceneSaved(Scene scene)
    {
    }
    public void OnDrawGizmos()
    {
        // Repeated calls at the same time stamp are skipped so that only one pass does the work.
        // instance is set before the play-mode check, so static helpers find it in either mode.
        if (lastTime == Time.realtimeSinceStartup)
            return;
        RemoveSimulationSpawnedCheck();
        lastTime = Time.realtimeSinceStartup;
        instance = this;
        if (Application.isPlaying)
            return;

        // Negative time scales are clamped to zero before being copied into Time.timeScale.
        if (simulatorTimeline.timeScale < 0)
            simulatorTimeline.timeScale = 0;

        Time.timeScale = simulatorTimeline.timeScale;
        UpdateDebugTools();
        UpdateShortcuts();
        CheckIfReInitialize();
        if (!initialized)
        {
            // A rebuild captures each entity's current transform as its new original.
            editorActionSimulatorData = new EditorActionSimulatorData[entities.Length];
            for (int i = 0; i < editorActionSimulatorData.Length; i++)
            {
                editorActionSimulatorData[i] = new EditorActionSimulatorData(entities[i]);
            }
            initialized = true;
        }
        // changed ends up true if any entity has moved away from its recorded position.
        changed = false;
        if (editorActionSimulatorData != null)
        {
            for (int ii = 0; ii < editorActionSimulatorData.Length; ii++)
            {
                if (editorActionSimulatorData[ii].CheckChanged())
                    changed = true;
            }
        }

        // Update was turned off after having run: hide the interface, restore entities once, arm
        // firstUpdate for the next start and request a coroutine stop at the end of this pass.
        if (update == false && reset)
        {
            if (interfaceObject != null)
                interfaceObject.gameObject.SetActive(false);
            reset = false;
            ResetSimulator();
            firstUpdate = true;
            stopAllCoroutine = true;
        }
        // First pass with update on: show the interface and restore entities before stepping them.
        if (update == true && firstUpdate)
        {
            if (interfaceObject != null)
                interfaceObject.gameObject.SetActive(true);
            firstUpdate = false;
            ResetSimulator();
        }

        for (int i = 0; i < editorActionSimulatorData.Length; i++)
        {
            if (update == true)
            {
                UpdateEntityScripts(editorActionSimulatorData[i].entityBase);
                reset = true;
            }
            else
            {
                // While paused, the recorded transform follows the entity, so edits made in the
                // scene become the new reset point.
                editorActionSimulatorData[i].UpdateData();
            }

        }

        // Iterates over a copy, so entity updates that register new spawns do not change the list
        // being walked.
        var checkSpawnedList = simulationSpawned.ToArray();
        for (int ii = 0; ii < checkSpawnedList.Length; ii++)
        {
            if (update == true)
            {
                UpdateEntityScripts(checkSpawnedList[ii]);
            }
        }
        if (update == true)
        {
            SimulatePhysics();

            //Timeline check;
            simulatorTimeline.UpdateTime();
            if (simulationText != null)
                simulationText.text = ">SIMULATING " + simulatorTimeline.currentTime.ToString();

            // At the end of each loop every entity is restored, so the simulation replays from the
            // same start.
            if (simulatorTimeline.HasLoopEnded())
                ResetSimulator();
        }
        if (stopAllCoroutine)
        {
            StopAllCoroutinesSimulator();
        }

    }
    /// <summary>
    /// Physics.Simulate is meant to be called with automatic simulation off, so it is disabled for
    /// one fixedDeltaTime step and then restored.
    /// </summary>
    private void SimulatePhysics()
    {
        Physics.autoSimulation = false;
        Physics.Simulate(Time.fixedDeltaTime);
        Physics.autoSimulation = true;
    }
    /// <summary>
    /// Stops coroutines on this component and on every listed entity, then clears the request flag.
    /// </summary>
    private void StopAllCoroutinesSimulator()
    {
        StopAllCoroutines();
        stopAllCoroutine = false;
        for (int i = 0; i < editorActionSimulatorData.Length; i++)
        {
            if (editorActionSimulatorData[i].entityBase != null)
                editorActionSimulatorData[i].entityBase.StopAllCoroutines();
        }
    }
    void ResetSimulatorChangeToPlayMode()
    {
        // Null entries and entities marked dontResetOnPlay are left where they are.
        for (int i = 0; i < editorActionSimulatorData.Length; i++)
        {
            if (editorActionSimulatorData[i] != null)
                if (!editorActionSimulatorData[i].dontResetOnPlay)
                    editorActionSimulatorData[i].Reset();
        }

        RemoveSimulationSpawned();
    }
    /// <summary>
    /// Unlike ResetSimulatorChangeToPlayMode, this restores every entry regardless of
    /// dontResetOnPlay and does not touch spawned objects.
    /// </summary>
    void ResetSimulator()
    {
        StopAllCoroutinesSimulator();
        for (int i = 0; i < editorActionSimulatorData.Length; i++)
        {
            editorActionSimulatorData[i].Reset();
        }

    }
    void UpdateEntityScripts(EntityBase entityBase)
    {
        if (entityBase == null)
            return;

        // EntityConditionUpdate is checked first; entities of neither type are not stepped. Update
        // is called directly because this runs from the gizmo pass rather than the player loop.
        if (entityBase.GetType() == typeof(EntityConditionUpdate) || entityBase.GetType().IsSubclassOf(typeof(EntityConditionUpdate)))
        {
            ((EntityConditionUpdate)entityBase).Update();
        }
        else if (entityBase.GetType() == typeof(Entity) || entityBase.GetType().IsSubclassOf(typeof(Entity)))
        {
            ((Entity)entityBase).Update();
        }
    }
    public void UpdateShortcuts()
    {
        if (conditionShortcuts != null && conditionShortcuts.Length > 0)
        {
            for (int ii = 0; ii < conditionShortcuts.Length; ii++)
            {
                // Either toggle sets the condition's forceConditionPass. The shortcut's own
                // forceConditionPass is cleared after one pass, while forceActionHold stays set
                // and keeps forcing the condition on every pass.
                if (conditionShortcuts[ii].forceActionHold || conditionShortcuts[ii].forceConditionPass)
                {
                    conditionShortcuts[ii].condition.forceConditionPass = true;
                    conditionShortcuts[ii].forceConditionPass = false;
                }
            }
        }
    }
}
