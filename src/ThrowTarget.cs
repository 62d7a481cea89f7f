using UnityEngine;

public class ThrowTarget : MonoBehaviour
{
    public static ThrowTarget currentTarget;
    public SpriteRenderer spriteRenderer;
    public SpriteRenderer spriteRendererBoundary;
    public CinematicOption.AttackInput autoThrowAttackInput = CinematicOption.AttackInput.UpBackground;
    public EnemyLogic enemy;
    public Vector3 offset;
    // Update is called once per frame
    void Update()
    {
        // A target shows only while its boundary sprite is on screen and the enemy is alive. With
        // several visible, the last one to update becomes currentTarget.
        spriteRenderer.enabled = spriteRendererBoundary.isVisible && !enemy.NPC.dead;
        if (spriteRenderer.enabled)
            currentTarget = this;
        else if (currentTarget == this)
            currentTarget = null;
    }

    public void OnDisable()
    {
        if (currentTarget == this)
            currentTarget = null;
        // Disabling the target forces a hit of 10 on the enemy unless it is already dead.
        if (!enemy.NPC.dead)
            enemy.NPC.ForceHit(10);
    }

    internal void Damage()
    {
        if (!enemy.NPC.dead)
            enemy.NPC.ForceHit(10);
    }

    internal Vector3 GetPosition()
    {
        return offset + enemy.NPC.mainObject.transform.position;
    }
}
