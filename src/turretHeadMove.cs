/*
 * Eases the head's rotation toward a look direction. That direction is the parent's forward offset
 * by how far the head moved since the last frame, so movement makes the aim lag.
 */
using UnityEngine;

public class turretHeadMove : MonoBehaviour
{
    private Vector3 previousPosition;
    private Transform parent;

    private void Start()
    {
        parent = transform.parent;
        previousPosition = transform.position + parent.forward;
    }


    private void Update()
    {
        transform.rotation = Quaternion.Lerp(
            transform.rotation,
            Quaternion.LookRotation(previousPosition - this.transform.position, Vector3.up),
            Time.deltaTime*4f);

        previousPosition = transform.position + parent.forward;
    }
}
