/*
 * Moves a light to keep a fixed offset from the current player and turns it toward them, easing
 * both each frame. During rewind states it eases toward a stored rewind point instead.
 */
using UnityEngine;

public class spotLightMovement : MonoBehaviour
{

    public float smooth = 2f;
    public float smoothRotation = 2f;
    public Vector3 startPosition;

    private bool afterLift;
    private Vector3 playerPosition, relLightPos, finalPosition, rewindPosition;

    void Awake()
    {
        playerPosition = GameObject.FindGameObjectWithTag("Player").transform.position;
        // Offset taken from the first Player-tagged object at load and kept for the whole scene.
        relLightPos = startPosition - playerPosition;
        rewindPosition = playerPosition;
    }


    void Update()
    {
       playerPosition = stateManager.FindPlayer().transform.position;

        if(stateManager.CompareState(3) || stateManager.CompareState(1)){
           
           SmoothTranslate(playerPosition);
           SmoothLookAt(playerPosition);
            
        }
        else if(stateManager.CompareState(4)){

            // Marks that a lift happened, so the first rewind frame targets the player's position.
            afterLift = true;
            
        }
        
        else if(stateManager.CompareState(6) || stateManager.CompareState(5)){
            // State 6 resets the target to (0,0.5,-4) every frame, and the afterLift check below
            // can override that for one frame.
            if(stateManager.CompareState(6)){
                rewindPosition = new Vector3(0,0.5f,-4f);
            }
            if(afterLift){
                afterLift = false;
                rewindPosition = playerPosition;
            }
                SmoothTranslate(rewindPosition);
                SmoothLookAt(rewindPosition);
        
        }
        else if(stateManager.CompareState(7)){
            rewindPosition = new Vector3(0,0.5f,-4f);
        }
        
    }

     void SmoothTranslate(Vector3 pos){
         finalPosition =  pos + relLightPos - transform.position;
         // Lerp from zero moves smooth*deltaTime of the gap each frame, about 3% at 60 fps with
         // smooth 2.
         transform.position += Vector3.Lerp(Vector3.zero, finalPosition, smooth*Time.deltaTime);
    }

    void SmoothLookAt(Vector3 pos){
        pos = pos - transform.position  ;
        Quaternion newRotation = Quaternion.LookRotation(pos, Vector3.up);
        transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, smoothRotation * Time.deltaTime);
    }
}
