/*
 * Nudges the camera sideways: Shake stores the start point and runs Move. Move eases toward one
 * unit right until it is range away, then toward one unit left until it is range+0.05 away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class shakeCamera : MonoBehaviour
{
    public float speed = 6f, range = 0.1f;
    /// <summary>
    /// Static, so all instances share one start point.
    /// </summary>
    private static Vector3 initialPosition;

    public void Shake(){
        initialPosition = transform.position;
        StartCoroutine("Move");
    }

    IEnumerator Move(){
        Vector3 finalPosition = initialPosition + transform.right;

        while((transform.position - initialPosition).magnitude<range){
            if((transform.position - initialPosition).magnitude>range){
                break;
            }
            // Each frame covers deltaTime*speed of the remaining gap, about 10% at 60 fps with
            // speed 6.
            transform.position += (finalPosition - transform.position) * Time.deltaTime * speed;
            yield return null;
        }
        
        finalPosition = initialPosition - transform.right;
        while((transform.position - initialPosition).magnitude < range + 0.05f){
                if((transform.position - initialPosition).magnitude > range + 0.05f){
                    break;
                }
                transform.position += (finalPosition - transform.position) * Time.deltaTime * speed;
                yield return null;
        }

        finalPosition = initialPosition;
       yield return null; 

        
    }
}
