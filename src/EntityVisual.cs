/*
 * Holds references to an entity's renderers, physics bodies, animators and effects. Init clears
 * the trail and moves any mesh or skinned renderer on layer 30 to layer 0. IsVisible asks the
 * sprite renderer first, then the mesh renderer, and returns false when neither is set.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class EntityVisual : MonoBehaviour
{
    public Rigidbody rigidBody;
    public Transform graphicTransform;
    public MeshRenderer meshRenderer;
    public SpriteRenderer spriteRenderer;
    public SkinnedMeshRenderer skinnedRenderer;
    public SkinnedMeshRenderer skinnedRenderer2;
    public Animator animator;
    public Animator animator2;
    public Rigidbody2D rigidBody2D;
    public Camera camera;
    public TrailRenderer trail;
    public ActionData entityTeam;
    public bool isBullet = false;
    public ParticleSystem particleSystem;
    public void Init()
    {
        if (trail)
            trail.Clear();

        var skip = 30;
        if (meshRenderer && meshRenderer.gameObject.layer == skip)
            meshRenderer.gameObject.layer = 0;
        if (skinnedRenderer && skinnedRenderer.gameObject.layer == skip)
            skinnedRenderer.gameObject.layer = 0;
    }

    public bool IsVisible()
    {
        // Renderer.isVisible counts any camera, including editor scene views.
        if (spriteRenderer != null)
        {
            return spriteRenderer.isVisible;
        }
        else if (meshRenderer != null)
            return meshRenderer.isVisible;
        return false;
    }
}
