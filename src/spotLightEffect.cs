/*
 * Opens a Projector's field of view to maxAngle while the state is 1 or 3, and closes it to zero
 * otherwise. Update starts a ramp only when lightOn disagrees with the state, stopping the
 * opposite ramp first. Each coroutine flips lightOn as it starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class spotLightEffect : MonoBehaviour
{
    public float maxAngle;
    private Projector spotLight;
    private bool lightOn;

    void Start()
    {
        
        // Starts true, so a first frame outside states 1 and 3 closes the light.
        lightOn = true;  
        spotLight = GetComponent<Projector>();
    }

    // Update is called once per frame
    void Update()
    {
        if(stateManager.CompareState(1) || stateManager.CompareState(3)){
                if(!lightOn){
                    StopAllCoroutines();
                    StartCoroutine(FocusLight());
                }
        }
        else{
                if(lightOn){
                    StopAllCoroutines();
                    StartCoroutine(ShutLight());
                }
        }
        
    }

    IEnumerator FocusLight(){

            lightOn=true;
            
            while(spotLight.fieldOfView<maxAngle){
                    // Changes at 210 degrees per second, clamped at maxAngle; for example,
                    // maxAngle 42 is reached in 0.2 s.
                    spotLight.fieldOfView = Mathf.Min(maxAngle, spotLight.fieldOfView + Time.deltaTime*21f*10);
                    yield return null;
            }
            
       
    }

    IEnumerator ShutLight(){

            lightOn=false;
            
            while(spotLight.fieldOfView>0f){
                    spotLight.fieldOfView = Mathf.Max(0, spotLight.fieldOfView - Time.deltaTime*21f*10);
                    
                    yield return null;
            }
            
       

    }
  
}
