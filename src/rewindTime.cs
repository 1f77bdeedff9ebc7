using UnityEngine;

/// <summary>
/// Sends time back to 0 (state 5); past selves are kept and replay their steps again.
/// </summary>
public class rewindTime : MonoBehaviour
{
    public static void Rewind(){
        stateManager.SetState(5);
    }
}
