/*
 * Casts a ray forward from 0.77 units above the turret, using a reach that grows until something
 * blocks it. Hitting a player triggers that player's Burst at the end of the frame. Hitting
 * anything else shortens the reach to that obstacle, and the laser line is redrawn to match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class turretControl : MonoBehaviour
{

    private float distance = 0;
    private blockPushing blockControl;
    private LineRenderer laser;
    private MeshRenderer head;
    private RaycastHit hit;

    void Start()
    {
        blockControl = GetComponent<blockPushing>();
        laser = GetComponentInChildren<LineRenderer>();
    }

    void Update () {
        if (!blockControl.isDead())
        {
            // The first ray has zero reach and finds nothing, so the reach grows to 1.
            if (Physics.Raycast(transform.position + 0.77f * Vector3.up, transform.forward, out hit, distance))
            {
                if (hit.collider.CompareTag("Player")){
                    StartCoroutine(WaitBurst());
                }
                else{
                    distance = hit.distance;
                    laser.SetPosition(1, Vector3.forward * (hit.distance + 0.2f) + Vector3.up*0.2f);
                }
            }
            else{
                // The reach regains 1 unit per frame, up to 30.
                distance = Mathf.Min(distance + 1f, 30f);
                laser.SetPosition(1, Vector3.forward * distance + Vector3.up * 0.2f);
            }
        }
        else if (stateManager.CompareState(5))
        {
        }
    }

    IEnumerator WaitBurst()
    {

        // The coroutine then reads the shared hit field set by the latest raycast.
        yield return new WaitForEndOfFrame();
        hit.collider.transform.GetComponent<movePlayer>().Burst();
    }

    
}
