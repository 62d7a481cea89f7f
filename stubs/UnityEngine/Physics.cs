// Stand-in for UnityEngine's physics: there are no colliders here, so a raycast hits nothing; bodies only hold their values.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        public static bool autoSimulation = true;

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => false;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            return false;
        }

        public static void Simulate(float step) { }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public void MovePosition(Vector3 target) => transform.position = target;

        public void AddForce(Vector3 force) => velocity += force;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider : Component { }

    public class Collider2D : Component { }

    public class Collision
    {
        public Collider collider;
        public Transform transform => collider?.transform;
        public GameObject gameObject => collider?.gameObject;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Transform transform => collider?.transform;
        public GameObject gameObject => collider?.gameObject;
    }
}
