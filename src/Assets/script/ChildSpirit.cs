/*
 * Moves a CharacterController steadily along +x at speed units per second, under gravity. Vertical
 * speed is cleared while grounded, and z is pinned to its starting value so it stays on one plane.
 */
using UnityEngine;

// spirit that keeps moving to the right
public class ChildSpirit: MonoBehaviour
{
    private CharacterController c;
    private float fixedZ;

    public float speed = 2.0f;
    private Vector3 ySpeed = Vector3.zero;

    void Start()
    {
        c = GetComponent<CharacterController>();

        fixedZ = transform.position.z;
    }

    void Update()
    {
        // gravity
        if (c.isGrounded)
            ySpeed = Vector3.zero;
        else
            ySpeed += Physics.gravity * Time.deltaTime;

        Vector3 velocity = ySpeed + speed * Vector3.right;
        c.Move(velocity * Time.deltaTime);

        // fix position z
        transform.position = new Vector3(transform.position.x, transform.position.y, fixedZ);
    }
}
