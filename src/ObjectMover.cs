using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;

public class ObjectMover : MonoBehaviour
{
    Vector3 rhit;
    public Camera cam;

    public Rigidbody movingRb;
    public LayerMask mask;

    /// <summary>
    /// Camera.main replaces whatever camera was assigned in the inspector.
    /// </summary>
    void Start() => cam = Camera.main;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            var ray = cam.ScreenPointToRay(Input.mousePosition);
            // Only colliders on layers in mask can be grabbed.
            if (Physics.Raycast(ray, out var hit, Mathf.Infinity, mask))
            {
                var rigidbody = hit.transform.GetComponent<Rigidbody>();
                if (rigidbody)
                {
                    // The body must be non-kinematic so that setting its velocity moves it.
                    // Gravity stays off while it is dragged.
                    rigidbody.isKinematic = false;
                    rigidbody.useGravity = false;
                    movingRb = rigidbody;
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
            if (movingRb)
            {
                // On release gravity returns, but isKinematic stays false.
                movingRb.useGravity = true;
                movingRb = null;
            }
    }

    void FixedUpdate()
    {
        if (movingRb)
        {
            var ray = cam.ScreenPointToRay(Input.mousePosition);

            // The dragged body is on a masked layer too, so its own hits are skipped. On a miss,
            // hit.transform is null and the body keeps its last velocity.
            var hit = Physics.RaycastAll(ray.origin, ray.direction, Mathf.Infinity, mask).Where(h => h.transform != movingRb.transform).OrderBy(h => h.distance).FirstOrDefault();
            if (hit.transform)
            {
                rhit = hit.point;
                // The velocity equals the offset, so it slows as the body nears the point. At 3
                // units away it moves at 3 units/s.
                movingRb.velocity = hit.point - movingRb.transform.position;
            }
        }
    }

    void OnDrawGizmos()
    {
        if (movingRb)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(rhit, 0.1f);
        }
    }
}
