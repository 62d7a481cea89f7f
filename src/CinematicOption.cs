/*
 * Runs a grab cinematic while its GameObject is enabled. Update first waits for the move input to
 * return to zero. It then lets the ThrowMove entries either report a move in progress or start a
 * throw from input, and otherwise handles picking up a wieldable grabbed monster. LateUpdate moves
 * enemyObject, lerping it onto a captured ThrowTarget and damaging that target once after the
 * throw window closes. Finish disables the object, which runs OnDisable to restore the player
 * NPC's main object and swap the use objects back.
 */
using UnityEngine;

public class CinematicOption : MonoBehaviour{
	public PlayerLogic playerLogic;

	public enum AttackInput{
		None,
		Forward,
		Back,
		UpBackground,
		Down,
		Jump = 10,
		Punch = 20,
	}

	public GameObject[] activateOnUse;
	public GameObject[] deactivateOnUse;
	public ThrowMove[] throwMoves;

	bool canAttack;

	bool throwStarted;

	public GameObject camera1;
	public GameObject camera2;

	/// <summary>
	/// Time of the last Update that reached the idle branch, or of the last disable; camera choice
	/// during a throw move is measured from it.
	/// </summary>
	float grabbedAt = 0;

	public Transform enemyObject;

	public GameObject throwWindowObject;

	float lerpToTimer;

	public ThrowTarget throwTarget;

	bool throwTargetWasHit;

	public void OnEnable(){
		throwTarget = null;
		throwStarted = false;
		canAttack = false;
		lerpToTimer = 0;
		enemyObject.localPosition = Vector3.zero;
		throwTargetWasHit = false;
		Debug.LogError("cinematic Option");
	}


    public void OnDisable(){
		throwStarted = false;
		SetActivateObjects(false);
        playerLogic.NPC.mainObject.SetActive(true);
		grabbedAt = Time.time;

		UpdateFacing();
    }

    private void LateUpdate()
    {
		var pos = enemyObject.position;
		if (throwTarget != null){
			// lerpToTimer grows at 3 per second while the throw window is open and keeps growing
			// once past 0.1. Lerp clamps t to 1, so once the timer reaches 1 enemyObject sits on
			// the target's position.
			if (throwWindowObject.gameObject.activeInHierarchy || lerpToTimer > 0.1f){
				lerpToTimer += Time.deltaTime * 3;
			}
			// throwTargetWasHit limits Damage to one call per enable.
			if (!throwWindowObject.gameObject.activeInHierarchy && lerpToTimer > 0.1f && !throwTargetWasHit && throwTarget != null){
				throwTarget.Damage();
				throwTargetWasHit = true;
			}

			enemyObject.position = Vector3.Lerp(enemyObject.position, throwTarget.GetPosition(), lerpToTimer) ;
		}else{
			lerpToTimer = 0;
			var zmax = 2f;
			if (pos.z > zmax){
				pos.z = zmax;
			}
			enemyObject.position = pos;
		}
    }

    private void UpdateFacing()
    {
        transform.parent.localScale = new Vector3(playerLogic.IsFacingLeft() ? -1 : 1, 1, 1);
    }

    void Update(){
		UpdateFacing();


		// Input still held from the grab is ignored until the stick returns to neutral.
		if (!canAttack){
			if (UniversalInput.move == Vector2.zero){
				canAttack = true;
			}
			return;
		}


        foreach (var k in throwMoves){
            if (k.UpdateCheck(this)){
				if (throwTarget != null){
					return;
				}
                // Camera stages by time since grabbedAt: under 1 s both cameras are on, from 1 to
                // 2 s only camera1 is on, and after 2 s neither is.
                if (grabbedAt + 2 < Time.time){
                    
                    camera1.SetActive(false);
                    camera2.SetActive(false);
                }else if (grabbedAt + 1 < Time.time){
                    camera1.SetActive(true);
                    camera2.SetActive(false);
                }else{
                    camera1.SetActive(true);
                    camera2.SetActive(true);
                }
                return;
            }
        }

		if (throwStarted){
			return;
		}
		Game.addCameraShake2Clear = true;

		if (ThrowTarget.currentTarget != null){

			// A target whose object has been deactivated is dropped so that it is not captured.
			if (!ThrowTarget.currentTarget.gameObject.activeInHierarchy){
				ThrowTarget.currentTarget = null;
			}
		}
		throwTarget = ThrowTarget.currentTarget;

		if (throwTarget != null){
			camera1.SetActive(false);
			camera2.SetActive(false);
		}else{
			if (throwTarget == null){
				camera1.SetActive(true);
				camera2.SetActive(false);
			}
		}
		grabbedAt = Time.time;
        
        // The pickup needs faceRightFrames to equal exactly 1, so it fires on a single frame of
        // that counter.
        if (playerLogic.grabbing != null && playerLogic.grabbing.wieldableMonster && UniversalInput.faceRightFrames == 1){
            SpecialEffects.SpawnText("Picked Up", transform.position);
			AudioManager.PlayAudioStereo("item pickup", transform.position);

            playerLogic.NPC.SetState("Pickup");
            playerLogic.Wield(playerLogic.grabbing);
            playerLogic.grabbing.NPC.KillCharacter();
            Finish();
            playerLogic.weaponUse = 2;
            return;
        }

        foreach (var k in throwMoves){
            if (k.UpdateCheckInput(this)){
                throwStarted = true;
                Game.addCameraShake2 = true;
                Game.addCameraShake2Clear = false;
                camera2.transform.parent.localEulerAngles = k.GetTiltAngle(this);
                
                if (playerLogic.grabbing != null){
                    playerLogic.grabbing.NPC.KillCharacter();
					playerLogic.grabbing.ClearGrab();
					playerLogic.ClearGrab();
                }
                return;
            }
        }

        return;
    }

    public void SetActivateObjects(bool activate){
		foreach (var k in activateOnUse){
			k.SetActive(activate);
		}
		foreach (var k in deactivateOnUse){
			k.SetActive(!activate);
		}
	}

    

    public void Activate(){
		
		this.gameObject.SetActive(true);
	}

    internal bool IsActive()
    {
        return this.gameObject.activeInHierarchy;
    }

    internal void Finish()
    {
        
        this.gameObject.SetActive(false);
        playerLogic.NPC.mainObject.SetActive(true);
        if (playerLogic.grabbing != null){
            playerLogic.grabbing.NPC.KillCharacter();
            playerLogic.grabbing.ClearGrab();
            
            
        }
        playerLogic.ClearGrab();
    }
}
