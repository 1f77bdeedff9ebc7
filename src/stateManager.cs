using UnityEngine;

/// <summary>
/// Holds the level's state and game clock. Every script reads one (state, time) pair for the whole
/// frame: SetState takes effect in LateUpdate, after the clock has moved by the state the frame had.
/// </summary>
public class stateManager : MonoBehaviour
{
    private static int state, time, nextState;

    void Awake()
    {
        state = 1;
        time = 0;
        nextState = 0;
    }

    void LateUpdate()
    {
        // 3 counts forward; 5 and 6 count back to 0 and, after the frame at 0, go on to 2 and 7;
        // 7 goes on to 2.
        if(state==3){
            time++;
        }
        else if(state==5 || state==6){
            if(time>0){
                time--;
            }
            else{
                state = state==5 ? 2 : 7;
            }
        }
        else if(state==7){
            state = 2;
        }

        if(nextState!=0){
            state = nextState;
            nextState = 0;
        }
    }

    public static bool CompareState(int s){
        return state==s;
    }

    public static void SetState(int s){
        nextState = s;
    }

    public static int GetTime(){
        return time;
    }

    /// <summary>
    /// Ticks in one second: one tick a frame.
    /// </summary>
    public static int GetFPS(){
        return (int)Mathf.Round(1f/Time.deltaTime);
    }

    /// <summary>
    /// The present cube: the body of the movePlayer that is the current player.
    /// </summary>
    public static GameObject FindPlayer(){
        foreach(movePlayer p in FindObjectsOfType<movePlayer>()){
            if(p.IsCurrentPlayer()){
                return p.gameObject;
            }
        }
        return null;
    }
}
