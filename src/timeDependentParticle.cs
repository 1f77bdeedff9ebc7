/*
 * Records this object's position against stateManager time while state 3 holds, then in states 5
 * or 6 moves it back to the position stored for the current time, destroying it once time falls
 * before its creation time.
 */
using System.Collections.Generic;
using UnityEngine;

public class timeDependentParticle : MonoBehaviour
{
    Dictionary<int, Vector3> positions;
    int startTime;

    void Awake()
    {
        positions = new Dictionary<int, Vector3>();
        startTime = stateManager.GetTime();
    }


    // Update is called once per frame
    void Update()
    {
        if (stateManager.CompareState(3))
        {
            // Recording is capped at 4 × GetFPS() ticks after startTime; with 60, that is 240
            // ticks.
            if (stateManager.GetTime() - startTime < 4 * stateManager.GetFPS())
            {
                positions.Add(stateManager.GetTime(), this.transform.position);
            }
        }
        else if (stateManager.CompareState(6) || stateManager.CompareState(5))
        {
            if (positions.ContainsKey(stateManager.GetTime()))
            {
                this.transform.position = positions[stateManager.GetTime()];
            }
            else if (stateManager.GetTime() < startTime)
            {
                Destroy(gameObject, 0f);
            }
        }
        
    }
}
