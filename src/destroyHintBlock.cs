/*
 * Removes its game object as soon as stateManager reports state 5.
 */
using UnityEngine;

public class destroyHintBlock : MonoBehaviour
{
    void Update()
    {
        if (stateManager.CompareState(5))
        {
            Destroy(gameObject);
        }
    }

    
}
