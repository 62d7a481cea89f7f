/*
 * Flies a projectile along fireSpeed, spinning hold as it travels, and registers a player hit box
 * around it every frame; striking a hurt box or passing the camera's left or right edge
 * deactivates its entity.
 */
using UnityEngine;

public class BulletTest : MonoBehaviour{
	public EntityBase entity;

	public Transform holder;

	public Transform hold;

	public Vector3 fireSpeed = Vector3.right;

	void OnEnable(){
		time = 0;
	}

	float time;

	// Update is called once per frame
	void Update(){
		var speedToMove = fireSpeed * Time.deltaTime * 1f;
		time += speedToMove.x;
		hold.rotation = Quaternion.Euler(0,0,time*-40*2*1);
		transform.position += speedToMove;
		var height = 1f;
		var offset = 0.5f;
		var from = transform.position;
		var to = transform.position;
		from.y += height;
		to.y += height;
		from.y -= offset;
		to.y += offset;
		from.x -= offset;
		from.z -= offset;
		to.x += offset;
		to.z += offset;


		// Re-added each frame because HitBoxSystem clears its boxes after checking them; the box
		// spans 1 unit in x and z, with y from 0.5 to 1.5 above the bullet.
		HitBoxSystem.AddSlash(this, true, from, to, 
		() => { 
			var npc = (NPC)HitBoxSystem.From.fromObject;
			if (npc != null)
			{
				npc.forceLastAttack = true;
			}
			entity.Deactivate();
			return true; 
		}
		);

		if (IsOffCamera()){
			entity.Deactivate();
		}
	}



	bool IsOffCamera(){
		var pos = transform.position;
		float skip = -5;
		skip = 0;
		
		if (pos.x < CameraController.current.leftSide.position.x + skip){
			return true;
		}
		if (pos.x > CameraController.current.rightSide.position.x - skip){
			return true;
		}
		return false;
	}
}
