/*
 * Eases the camera toward the target's x and y each frame, leading two units along its fox child's
 * facing.
 */
using UnityEngine;

// follow and zoom a bit
public class CameraFollow: MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        Vector3 dist = new Vector3(target.position.x, target.position.y, transform.position.z);
        dist += target.Find("fox").forward * 2;
        transform.position = Vector3.Lerp(transform.position, dist, 0.04f);
    }
}
