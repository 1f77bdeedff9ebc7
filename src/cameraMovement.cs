using UnityEngine;

/// <summary>
/// Follows the present cube, keeping the offset it had at the start; during a glance it eases back to
/// its starting position instead, until the present cube's next step ends the glance.
/// </summary>
public class cameraMovement : MonoBehaviour
{
    public float smooth = 2f;

    private static bool glance;
    private Vector3 startPosition, relCameraPos;

    void Awake()
    {
        glance = false;
        startPosition = transform.position;
        relCameraPos = startPosition - GameObject.FindGameObjectWithTag("Player").transform.position;
    }

    void Update()
    {
        Vector3 finalPosition = startPosition;
        if(!glance){
            finalPosition = stateManager.FindPlayer().transform.position + relCameraPos;
        }
        // Eases like spotLightMovement: smooth × deltaTime of the remaining gap each frame.
        transform.position += Vector3.Lerp(Vector3.zero, finalPosition - transform.position, smooth*Time.deltaTime);
    }

    public static void SetGlance(bool g){
        glance = g;
    }
}
