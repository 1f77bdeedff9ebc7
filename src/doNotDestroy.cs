using UnityEngine;

public class doNotDestroy : MonoBehaviour
{
    
    public doNotDestroy()
	{

	}
    
	void Start()
    {
        // Keeps this object alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }
}
