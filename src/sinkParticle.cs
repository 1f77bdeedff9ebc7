/*
 * Sinks the object 3 to 3.5 seconds after it starts. Sink turns off the collider and gravity, and
 * MoveDown lowers the object at speed units per second until it is 0.4 below its start, then hides
 * the mesh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class sinkParticle : MonoBehaviour
{
    public float speed;

    private bool done;

    void Start()
    {
        done = false;
        Invoke("Sink",Random.Range(3f,3.5f));
    }

    void Update()
    {
        // The first frame in state 5 or 6 shows the mesh again, once only.
        if(stateManager.CompareState(5) || stateManager.CompareState(6)){
            if(!done){
                done = true;
                 GetComponent<MeshRenderer>().enabled = true;
            }
            
        }
    }

    private void Sink(){
        GetComponent<BoxCollider>().enabled = false;
        GetComponent<Rigidbody>().useGravity = false;
        StartCoroutine(MoveDown(transform.position));
    }

    IEnumerator MoveDown(Vector3 pos){
        while(pos.y - transform.position.y < 0.4)
        {
            transform.position += Vector3.down * Time.deltaTime * speed;
            yield return null;
        }
        GetComponent<MeshRenderer>().enabled = false;
        
    }
}
