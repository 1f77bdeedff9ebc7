using UnityEngine;

/// <summary>
/// Reads the keys once a frame: the arrows for movePlayer, Space to go back in time, R to restart, H for
/// the hint and G for a camera glance. While a hint shows, every key is ignored.
/// </summary>
public class inputManager : MonoBehaviour
{
    public static bool inputUp, inputDown, inputLeft, inputRight, showingHint;
    /// <summary>
    /// 0 before any arrow, 1 while one is held, 2 once all are let go.
    /// </summary>
    public static int inputState;
    public GameObject hint;
    public string hintSteps;

    void Awake()
    {
        inputState = 0;
        showingHint = false;
    }

    void Update()
    {
        inputUp = !showingHint && Input.GetKey(KeyCode.UpArrow);
        inputDown = !showingHint && Input.GetKey(KeyCode.DownArrow);
        inputLeft = !showingHint && Input.GetKey(KeyCode.LeftArrow);
        inputRight = !showingHint && Input.GetKey(KeyCode.RightArrow);

        if(showingHint){
            return;
        }

        if(inputUp || inputDown || inputLeft || inputRight){
            inputState = 1;
        }
        else if(inputState==1){
            inputState = 2;
        }

        if(Input.GetKeyDown(KeyCode.Space) && stateManager.CompareState(3)){
            stateManager.FindPlayer().GetComponent<movePlayer>().ReverseTimeStep();
        }
        else if(Input.GetKeyDown(KeyCode.R) && (stateManager.CompareState(1) || stateManager.CompareState(3))){
            stateManager.SetState(6);
        }
        else if(Input.GetKeyDown(KeyCode.H) && stateManager.CompareState(1)){
            showingHint = true;
            hintQubeMovement hintQube = Instantiate(hint).GetComponentInChildren<hintQubeMovement>();
            hintQube.AddSteps(hintSteps);
            hintQube.ShouldRewind();
        }

        if(Input.GetKeyDown(KeyCode.G)){
            cameraMovement.SetGlance(true);
        }
    }
}
