/*
 * Reparents this object under the current VR inner camera once it exists and keeps its original
 * local offset. Update is also called from LateUpdate and FixedUpdate, so each of those calls
 * counts toward the skip count and the reparenting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class VrCanvasToWorld : MonoBehaviour
{
    public GameObject proxyObject;
    private bool init = false;
    /// <summary>
    /// Counts down 2, 1, 0 and returns each time, so the first three calls across all callbacks do
    /// nothing.
    /// </summary>
    private int delay = 2;

    private void LateUpdate()
    {
        Update();
    }

    private void FixedUpdate()
    {
        Update();
    }

    private void Update()
    {
        if (delay >= 0)
        {
            delay--;
            return;
        }

        if (VrCamera.current == null)
        {
            return;
        }

        if (VrCamera.current.innerCamera == null)
        {
            return;
        }

        if (VrCamera.current.innerCamera.transform == null)
        {
            return;
        }

        if (init == false)
        {
            init = true;

            proxyObject = new GameObject();

            SceneManager.MoveGameObjectToScene(proxyObject, gameObject.scene);

            // The local pose is saved first because assigning a parent keeps the world pose and
            // rewrites the local values.
            Vector3 defaultLocalPosition = transform.localPosition;
            Quaternion defaultLocalRotation = transform.localRotation;

            transform.parent = VrCamera.current.innerCamera.transform;
            transform.localPosition = defaultLocalPosition;
            transform.localRotation = defaultLocalRotation;

            return;
        }

        transform.parent = VrCamera.current.innerCamera.transform;
    }
}
