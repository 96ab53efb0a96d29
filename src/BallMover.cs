/*
 * Turns axis input 45 degrees about y and pushes the rigidbody with a force of fixed size 5 each
 * physics step. Falling below y -10 resets it to the origin.
 */
using UnityEngine;
using ZSerializer;

public class BallMover : PersistentMonoBehaviour
{
    internal Rigidbody rb;

    Vector3 movement;

    void Start() => rb = GetComponent<Rigidbody>();

    void Update()
    {
        movement = Quaternion.Euler(0, 45, 0) * new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));

        if (transform.position.y < -10)
        {
            rb.velocity = Vector3.zero;
            transform.position = Vector3.zero;
        }
    }

    void FixedUpdate() => rb.AddForce(movement.normalized * 5);


}
