/*
 * Keeps a flat shadow under the sibling body, following its x, z and yaw, but with height snapped
 * to the nearest half unit of the body's local y plus a fixed offset.
 */
using UnityEngine;

public class shadowMovement : MonoBehaviour
{
    
    private Vector3 finalPosition;
    private float deltaPosition;
    private Transform body;

    void Awake(){
        body = transform.parent.Find("body");
        deltaPosition = body.position.y - 0.4f;
    }

    void Update()
    {

        
        finalPosition = body.position;
        finalPosition.y = Mathf.Round(body.localPosition.y * 2f) / 2f + deltaPosition;
        transform.position = finalPosition + 0.01f*Vector3.up;
        transform.rotation = Quaternion.Euler(90f,body.rotation.eulerAngles.y,0f);
        
    }


}
