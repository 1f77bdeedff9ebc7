/*
 * Keeps its game object alive across scene loads once it has started.
 */
using UnityEngine;

public class doNotDestroy : MonoBehaviour
{
    
	void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
}
