/*
 * Spins the object each frame by anglularVelocity times speed degrees per second.
 */
using UnityEngine;

public class rotateTesseract : MonoBehaviour
{
    
  public Vector3 anglularVelocity = new Vector3(0, 360, 0);
    public float speed;
    private Vector3 rotationAngles;
  
    void Update () {
        transform.Rotate(anglularVelocity * speed * Time.deltaTime);
    }

}
