using System.Collections;
using UnityEngine;

/// <summary>
/// A pushable block: slides one tile for the cube that pushes it, holding it for that cube meanwhile,
/// and bursts when a falling past self breaks it; a rewind to before the burst brings it back.
/// </summary>
public class blockPushing : MonoBehaviour
{
    // Hash of the pushing transform while the block slides, else 0.
    private int player;
    // -2 means whole; otherwise the game time of the burst.
    private int deathTime = -2;

    void Update()
    {
        if((stateManager.CompareState(5) || stateManager.CompareState(6)) && stateManager.GetTime()<deathTime){
            deathTime = -2;
            Show(true);
        }
    }

    public int WhichPlayer(){
        return player;
    }

    /// <summary>
    /// A block already sliding ignores another shift.
    /// </summary>
    public void ShiftBlock(Vector3 direction, Transform pusher){
        if(player==0){
            player = pusher.GetHashCode();
            StartCoroutine(Slide(direction));
        }
    }

    public bool isThereSomethingAhead(Vector3 direction){
        RaycastHit hit;
        return Physics.Raycast(transform.position, direction, out hit, 1f);
    }

    public void Burst(){
        deathTime = stateManager.GetTime();
        Show(false);
    }

    public bool isDead(){
        return deathTime!=-2;
    }

    private void Show(bool whole){
        foreach(Renderer r in GetComponentsInChildren<Renderer>()){
            r.enabled = whole;
        }
        GetComponent<Collider>().enabled = whole;
    }

    // The same ten frames as a walk, then set on the tile.
    IEnumerator Slide(Vector3 direction){
        Vector3 finalPosition = transform.position + direction;
        for(int i=0;i<10;i++){
            transform.position += direction/10f;
            yield return null;
        }
        transform.position = finalPosition;
        player = 0;
    }
}
