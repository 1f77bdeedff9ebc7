using UnityEngine;

/// <summary>
/// Bursts the cube: hides it, turns its collider off (movePlayer's rewind turns them on again), leaves
/// debris where it stood and shakes the main camera.
/// </summary>
public class deathAnimation : MonoBehaviour
{
    public GameObject debris;

    public void KillPlayer(){
        GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
        foreach(MeshRenderer r in transform.parent.GetComponentsInChildren<MeshRenderer>()){
            r.enabled = false;
        }
        GetComponent<BoxCollider>().enabled = false;
        Instantiate(debris, transform.position, Quaternion.identity);
        Camera.main.GetComponent<shakeCamera>().Shake();
    }
}
