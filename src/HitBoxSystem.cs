/*
 * Collects boxes that gameplay code registers during a frame and resolves them in LateUpdate. Each
 * enemy hurt box is tested against player hit boxes, and each player hurt box against enemy hit
 * boxes, after which all four lists are emptied. Boxes must therefore be re-registered every
 * frame. Overlap is judged on the x–z plane, and noZ skips the z test. While a hit box callback
 * runs, the static From points at the hurt box being struck.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HitBoxSystem : MonoBehaviour{
	
	/// <summary>
	/// Singleton assigned in the constructor; the static Add methods drop boxes while it is null.
	/// </summary>
	public static HitBoxSystem current;

	List<HitBox> hitBoxes = new List<HitBox>();
    List<HitBox> enemyHurtBoxes = new List<HitBox>();
    List<HitBox> enemyHitBoxes = new List<HitBox>();
    List<HitBox> playerHurtBoxes = new List<HitBox>();

    bool updated;
    public HitBoxSystem(){
		current = this;
	}
	
	
    
	public bool displayHitbox;

	public void Update(){
		HitBox.displayHitbox = displayHitbox;
        updated = true;
    }
	
	void LateUpdate(){
        // A hurt box's own callback runs only when at least one overlapping hit box callback
        // returned true, so hit box callbacks always run first.
        foreach (var k in enemyHurtBoxes){
            if (CollisionCheck(k, current.hitBoxes, true))
            {
                k.Invoke();
            }
        }
        foreach (var k in playerHurtBoxes)
        {
            if (CollisionCheck(k, current.enemyHitBoxes, true))
            {
                k.Invoke();
            }
        }
        // Clearing here makes every box live for one frame only.
        hitBoxes.Clear();
        enemyHurtBoxes.Clear();
        enemyHitBoxes.Clear();
        playerHurtBoxes.Clear();
        updated = false;
	}
    /// <summary>
    /// Set to the hurt box being hit so hit box callbacks can read its owner; it is reset to null
    /// at the start of each check and left at the last hurt box afterwards.
    /// </summary>
    public static HitBox From = null;
    public static object FromObject;

	/// <summary>
	/// With invoke every overlapping box fires its callback and the result is true when any of
	/// them returned true; without invoke the first overlap returns true.
	/// </summary>
	internal static bool CollisionCheck(HitBox fromHurtBox, List<HitBox> hitBoxes, bool invoke = true)
    {
        From = null;
        var worked = false;
        if (current != null)
        {
            foreach (var k in hitBoxes)
            {
                if (k.CheckCollider(fromHurtBox))
                {
                    if (invoke)
                    {
                        From = fromHurtBox;
                        // Invoke sits before || so every overlapping callback runs even after one
                        // has already returned true.
                        worked = k.Invoke() || worked;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }
        return worked;
    }

	

	internal static void AddSlash(object fromObject, bool player, Vector3 posFrom, Vector3 posTo, Func<bool> action)
    {
        if (current != null)
        {
            // Player boxes go to the list matched against enemy hurt boxes; the others are matched
            // against player hurt boxes.
            if (player)
            {
                current.hitBoxes.Add(new HitBox(fromObject, posFrom, posTo, action, Color.blue));
            }
            else
            {
                current.enemyHitBoxes.Add(new HitBox(fromObject, posFrom, posTo, action, Color.red));
            }
        }
    }

    internal static void AddPickup(object fromObject, bool player, Vector3 pos, float sizeX, float sizeY, Func<bool> action)
    {


        var to = GetDefaultBox(ref pos, sizeX, sizeY);



        if (current != null)
        {
            if (player)
            {
                current.hitBoxes.Add(new HitBox(fromObject, pos, to, action, Color.blue));
            }
            else
            {
                current.enemyHitBoxes.Add(new HitBox(fromObject, pos, to, action, Color.green));
            }
        }
    }

    internal static void AddSlashSimple(object fromObject, bool player, Vector3 pos, float size, Func<bool> action)
    {
        var to = GetDefaultBox(ref pos, size, size);

        if (current != null)
        {
            if (player)
            {
                current.hitBoxes.Add(new HitBox(fromObject, pos, to, action, Color.blue));
            }
            else
            {
                current.enemyHitBoxes.Add(new HitBox(fromObject, pos, to, action, Color.green));
            }
        }
    }

    internal static void AddItem(object fromObject, Vector3 pos, float sizeX, float sizeY, Func<bool> action, bool noZ = false)
    {

        var to = GetDefaultBox(ref pos, sizeX, sizeY);
        if (current != null){
			current.enemyHurtBoxes.Add(new HitBox(fromObject, pos, to, action, Color.white, noZ));
		}
	}

    internal void AddPlayer(object fromObject, Vector3 pos, float sizeX, float sizeY, Func<bool> action)
    {

        var to = GetDefaultBox(ref pos, sizeX, sizeY);
        playerHurtBoxes.Add(new HitBox(fromObject, pos, to, action, Color.white));
    }

    /// <summary>
    /// Moves pos back by sizeX in x and z and returns the far corner. The result is a box 2*sizeX
    /// wide in x and z, with its base at pos.y and a height of sizeY. For example, pos (0,0,0),
    /// sizeX 1 and sizeY 2 give start (-1,0,-1) and end (1,2,1).
    /// </summary>
    private static Vector3 GetDefaultBox(ref Vector3 pos, float sizeX, float sizeY)
    {
        var to = pos;
        to.x += sizeX;
        to.z += sizeX;
        to.y += sizeY;
        pos.x -= sizeX;
        pos.z -= sizeX;
        return to;
    }
}
public class HitBox{
	public Vector3 start = Vector3.zero;

	public Vector3 end = Vector3.zero;
	public object fromObject = null;


    public static bool displayHitbox;

	public Func<bool> action = null;
    public bool noZ;

    public HitBox(object fromObject, Vector3 start, Vector3 end, Func<bool> action, Color color, bool noZ = false){
        this.noZ = noZ;
		this.fromObject = fromObject;
		this.start = start;
		this.end = end;
		this.action = action;
        DrawHitBox(color);
	}
	public void DrawHitBox(Color color)
    {
        if (!displayHitbox) return;
        var diff = start - end;
        diff.x = Mathf.Abs(diff.x);
        diff.y = Mathf.Abs(diff.y);
        diff.z = Mathf.Abs(diff.z);

        Common.DrawHitBox((start + end) * 0.5f, diff, color);

    }

	internal bool CheckCollider(Vector3 pos)
    {
        Debug.DrawLine(pos, start);
        Debug.DrawLine(pos, end);

        // Inclusive containment test that assumes start is the minimum corner on every axis.
        if (start.x <= pos.x && start.y <= pos.y && start.z <= pos.z && end.x >= pos.x && end.y >= pos.y && end.z >= pos.z){
            return true;
        }
		return false;
	}

    internal bool CheckCollider(HitBox fromHurtBox)
    {
        Vector2 thisBox = new Vector2(start.x, start.z);
        Vector2 thisBoxSize = new Vector2(end.x - start.x, end.z - start.z);
        Vector2 thatBox = new Vector2(fromHurtBox.start.x, fromHurtBox.start.z);
        Vector2 thatBoxSize = new Vector2(fromHurtBox.end.x - fromHurtBox.start.x, fromHurtBox.end.z - fromHurtBox.start.z);

        var center = (new Vector2(start.x, start.z) + new Vector2(end.x, end.z)) / 2;
        var thatCenter = new Vector2(fromHurtBox.start.x, fromHurtBox.start.z) + new Vector2(fromHurtBox.end.x, fromHurtBox.end.z);
        thatCenter = thatCenter / 2;
        var dis = center - thatCenter;
        // Center-distance test: the boxes overlap when that distance is strictly under half their
        // summed widths, so boxes that only touch do not hit. For example, x spans -1..1 and
        // 0.5..2.5 give a distance of 1.5, which is under 2.
        if (Mathf.Abs(dis.x) < ((thisBoxSize.x + thatBoxSize.x) * 0.5f))
        {
            // If either box has noZ, only the x axis is tested; y is never compared in this
            // overload.
            if (fromHurtBox.noZ)
            {
                return true;
            }
            if (noZ)
            {
                return true;
            }
            if (Mathf.Abs(dis.y) < ((thisBoxSize.y + thatBoxSize.y) * 0.5f))
            {
                return true;
            }
        }
        return false;
    }

    internal bool CheckCollider2(HitBox fromHurtBox)
    {
        // Unlike CheckCollider(HitBox), this also compares y, and only checks whether the other
        // box's center lies inside this one.
        if (CheckCollider((fromHurtBox.start + fromHurtBox.end) / 2))
        {
            return true;
        }
        return false;
    }

    internal bool Invoke()
    {
        // A box without a callback counts as not hit.
        if (action != null){
            return action();
        }
        return false;
    }
}
