/*
 * Records the object's position, and its rotation when saveRotations is set, under each
 * stateManager time while in state 3, and replays them as time runs back. State 5 plays the record
 * back and, at time 0, restores the start pose and clears the record. State 6 plays back without
 * clearing. State 7 restores the start pose and clears the record at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class timeDependent : MonoBehaviour
{
    public bool saveRotations;
    private Dictionary<int, Vector3> positions;
    private Dictionary<int, Quaternion> rotations;
    
    private Vector3 initialPosition;
    private Quaternion initialRotation;
    
    private int maxTime;

    void Awake()
    {
        if(saveRotations){
            rotations = new Dictionary<int, Quaternion>();
            initialRotation = transform.rotation;
        }

        positions = new Dictionary<int, Vector3>();
        initialPosition = transform.position;

        maxTime = 0;
    }

    void Update()
    {
        if(stateManager.CompareState(3)){

            maxTime = stateManager.GetTime();
            // Dictionary.Add throws on an existing key, so each time can be recorded only once
            // until the record is cleared.
            positions.Add(maxTime, transform.position);
            if(saveRotations){
                rotations.Add(maxTime, transform.rotation);
            }
            
        }
        else if(stateManager.CompareState(5)){

            // Only times below the last recorded one are read back, and the indexer throws for a
            // time never recorded.
            if(stateManager.GetTime()<maxTime){
                transform.position = positions[stateManager.GetTime()];
                if(saveRotations){
                    transform.rotation = rotations[stateManager.GetTime()];
                }
            }
            if(stateManager.GetTime()==0){
                transform.position = initialPosition;
                positions.Clear();
                if(saveRotations){
                    transform.rotation = initialRotation;
                    rotations.Clear();
                }
            }

        }


        
        else if(stateManager.CompareState(6)){

            // Time 0 is excluded here, so state 6 never applies the time-0 entry.
            if(stateManager.GetTime()<maxTime && stateManager.GetTime()>0){
                transform.position = positions[stateManager.GetTime()];
                if(saveRotations){
                    transform.rotation = rotations[stateManager.GetTime()];
                }
            }
        }
        else if(stateManager.CompareState(7)){
            transform.position = initialPosition;
            positions.Clear();
            if(saveRotations){
                    transform.rotation = initialRotation;
                    rotations.Clear();
                }
        }
    }
}
