/*
 * Keeps the head trailing a sibling transform named "body" with frame-rate-scaled smoothing. The
 * head turns toward the body while the head is moving and eases back to a fixed rest rotation when
 * it is still. Shake starts a coroutine that swings the head between two targets over 22 frames.
 * The shaking flag stops Update's look-at during the shake and keeps a second shake from starting
 * until the first one ends.
 */
using UnityEngine;
using System.Collections;

public class headMovement : MonoBehaviour {

    private bool shaking;

    private Vector3 headPos, previousPosition;
    private Quaternion initialRotation;

    private Transform body;

    /// <summary>
    /// Euler angles for the rest rotation; Awake reads them only once, so changing them later has
    /// no effect.
    /// </summary>
    public Vector3 rotation = new Vector3(90,180f,0);
    float smooth = 10.0f;
    float smoothRotation = 10.0f;

    // Use this for initialization
    void Awake () 
    {
        shaking = false;
        body = transform.parent.Find("body");
        headPos = transform.localPosition;
        previousPosition = body.position;
        initialRotation = Quaternion.Euler(rotation);
    }

    // Update is called once per frame
    void Update () 
    {
        SmoothTranslate(body.position);
        if (!shaking) 
        {
            SmoothLookAt(body.position);
        }
        // This is stored after the translate, so next frame's SmoothLookAt measures how far the
        // head itself moved in one frame.
        previousPosition = transform.position;
    }

    void SmoothTranslate(Vector3 pos)
    {
        Vector3 headWrtBody = pos - transform.position + headPos;

        // Lerp from zero takes smooth*deltaTime of the gap; at 60 fps that is about 0.17 of it per
        // frame, and Lerp clamps values above 1 to a full snap.
        transform.position += Vector3.Lerp(Vector3.zero, headWrtBody, smooth * Time.deltaTime);
    }

    void SmoothLookAt(Vector3 pos) 
    {
        if ((previousPosition-transform.position).magnitude > 0.00001f)
        {
            pos -= transform.position;
            Quaternion rot = Quaternion.LookRotation(pos, Vector3.up);
            transform.rotation = Quaternion.Lerp(transform.rotation, rot, smoothRotation * Time.deltaTime);
        }
        else transform.rotation = Quaternion.Lerp(transform.rotation, initialRotation, smoothRotation * Time.deltaTime);
    }

    public void Shake() 
    {
        // Keeps two shake coroutines from fighting over the rotation.
        if (!shaking) {StartCoroutine(ShakeHead());}
    }

    IEnumerator ShakeHead() 
    {
        float v = 5f;
        shaking = true;
        Quaternion final = Quaternion.Euler(90f, 90f, 0);
        for (int i = 0; i < 5; i++) 
        {
            // RotateTowards turns at most 5 degrees per frame and never overshoots the target.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, final, v);
            yield return null;
        }
        final = Quaternion.Euler(90f, -90f, 0);
        for (int i = 0; i < 8; i++) 
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, final, v);
            yield return null;
        }
        final = Quaternion.Euler(90f, 90f, 0);
        for (int i = 0; i < 6; i++) 
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, final, v);
            yield return null;
        }
        final = Quaternion.Euler(90f, -90f, 0);
        for (int i = 0; i < 3; i++) 
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, final, v);
            yield return null;
        }

        // Cleared only after all four swings finish; Update then eases the rotation back through
        // SmoothLookAt.
        shaking = false;
    }
}
