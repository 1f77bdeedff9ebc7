using UnityEngine;
using System.Collections;

/// <summary>
/// Plays back a scripted hint: one step per idle frame, then hides, plays particles and destroys
/// its parent.
/// </summary>
public class hintQubeMovement : MonoBehaviour {

    public Animator anim;
    private bool moving;

    int currentStep;
    float speed;
    private Vector3[] directions;
    private int[] numberOfSteps;
    /// <summary>
    /// Indexed together with directions and numberOfSteps; all three have one entry per
    /// comma-separated item.
    /// </summary>
    private int[] moves; //0 - walk, 1 - jump, 2 - drop, 3 - stay
    private Transform floorBelow;
    /// <summary>
    /// Sampled (x up, y forward) arc in units of two; the first six entries hold the cube still
    /// while the animation winds up; the last ends at 1 up, 2 forward, halved to 0.5 and 1.
    /// </summary>
    Vector2[] jumpPositions = {Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, new Vector2(0.07748f, 0.00153f), new Vector2(0.30462f, 0.01475f), new Vector2(0.62019f, 0.05566f), new Vector2(0.91254f, 0.13409f), new Vector2(1.10097f, 0.24657f), new Vector2(1.21345f, 0.40939f), new Vector2(1.29188f, 0.64304f), new Vector2(1.33278f, 0.91928f), new Vector2(1.34601f, 1.18593f), new Vector2(1.34754f, 1.40488f), new Vector2(1.26359f, 1.60947f), new Vector2(1.17377f, 1.81384f), new Vector2(1.04806f, 1.95499f), new Vector2(1f, 2f)};
    Vector2[] dropPositions = {Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, new Vector2(0.02966f,0.07808f), new Vector2(0.11321f, 0.31118f), new Vector2(0.22048f, 0.64588f), new Vector2(0.30403f, 0.97545f), new Vector2(0.33369f, 1.21765f), new Vector2(0.29459f, 1.39633f), new Vector2(0.17393f, 1.5527f), new Vector2(-0.00922f, 1.68046f), new Vector2(-0.20678f,1.78245f), new Vector2(-0.37672f, 1.8686f), new Vector2(-0.55867f, 1.93918f), new Vector2(-0.77559f, 1.98204f), new Vector2(-0.94301f, 1.99781f), new Vector2(-1f,2f)};

    // Use this for initialization
    void Start () 
    {
        moving = false;
        speed = 9f;
        FindFloorBelow();
    }

    /// <summary>
    /// Items look like "RW3": direction letter, move letter, repeat count, e.g. "FJ1,LW2". An empty
    /// item throws on item[0]; an unknown letter leaves the zero default, meaning no direction or a
    /// walk.
    /// </summary>
    public void AddSteps(string steps)
    {
        int count = 1;
        foreach (char c in steps) if (c == ',') count++;

        directions = new Vector3[count]; numberOfSteps = new int[count]; moves = new int[count];

        for (int i = 0;i<count;i++)
        {
            string item;
            if (steps.Contains(","))
            {
                item = steps.Remove(steps.IndexOf(','));
                steps = steps.Remove(0,steps.IndexOf(',')+1);
            }
            else 
            {
                item = steps;
                steps = string.Empty;
            }

            if (item[0] == 'R') directions[i] = Vector3.right;
            else if (item[0] == 'L') directions[i] = Vector3.left;
            else if (item[0] == 'B') directions[i] = Vector3.back;
            else if (item[0] == 'F') directions[i] = Vector3.forward;
            item = item.Remove(0,1);

            if (item[0] == 'W') moves[i] = 0;
            else if (item[0] == 'J') moves[i] = 1;
            else if (item[0] == 'D') moves[i] = 2;
            else if (item[0] == 'S') moves[i] = 3;
            numberOfSteps[i] = int.Parse(item.Remove(0,1));
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
        //Snap hint cube to floor (since it never moves independently in y axis)
        if (!moving) transform.position = floorBelow.position+0.4f*Vector3.up;

        //move one item to the next according to the number of steps
        if (currentStep >= 0 && numberOfSteps[currentStep] == 0 && !moving)
        {
            // Finished items are skipped one per frame once their last move ends; -1 marks the end of the script.
            if (numberOfSteps.Length > (currentStep+1)) currentStep++;
            else currentStep = -1;
        }

        //go through the items until the last one, which is -1
        if (currentStep >= 0)
        {
            if (numberOfSteps[currentStep] > 0 && !moving)
            {
                if (moves[currentStep] == 0) StartCoroutine(Walk(directions[currentStep]));
                else if (moves[currentStep] == 1) StartCoroutine(JumpDrop("jump", directions[currentStep]));
                else if (moves[currentStep] == 2) StartCoroutine(JumpDrop("drop", directions[currentStep]));
                else StartCoroutine(Stay());

                // Counted at start; the item advances once its last repeat ends.
                numberOfSteps[currentStep]--;
            }
        }
        else
        {
            // Runs every frame after the script ends until DelayedDestroy removes the parent, so
            // particles and coroutines restart repeatedly.
            foreach (MeshRenderer r in transform.parent.GetComponentsInChildren<MeshRenderer>()) r.enabled = false; //disable mesh renderer
            transform.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
            transform.GetComponentInChildren<ParticleSystem>().Play(); //play destroy particles
            StartCoroutine(DelayedDestroy()); //then destroy it
        }
	}

    public void ShouldRewind()
    {
        StartCoroutine(StartRewind());
    }

    //what it is supposed to do with blocks when stepping on one
    void OnTriggerEnter(Collider other) 
    {
        if (other.CompareTag("HintBlock"))
        {
            blockPushing block = other.GetComponent<blockPushing>();
            // Uses the current item's direction, which stays until its last move ends.
            block.ShiftBlock(directions[currentStep], transform);
        }
    }

    IEnumerator DelayedDestroy()
    {
        for (int i = 0; i<5;i++) yield return null;
        Destroy(transform.parent.gameObject);
    }

    /// <summary>
    /// Waits for playback to end, rewinds the level, then keeps the hint flag set for five more
    /// frames.
    /// </summary>
    IEnumerator StartRewind()
    {
        while (currentStep != -1) yield return null;
        rewindTime.Rewind();
        for (int i = 0; i < 5; i++) yield return null;
        inputManager.showingHint = false;
    }

    void FindFloorBelow()
    {
        RaycastHit hit;
        // Layer mask 1 is the Default layer; with no hit within 0.7, floorBelow becomes null and
        // the idle snap in Update throws.
        Physics.Raycast(transform.position, Vector3.down, out hit, 0.7f, 1);
        floorBelow = hit.transform;
    }

    //animation for walking
    IEnumerator Walk(Vector3 dir)
    {
        moving = true;
        Vector3 axis = Vector3.forward;
        Vector3 initPos = transform.position;
        if (dir == Vector3.left) axis = Vector3.forward;
        else if (dir == Vector3.forward) axis = Vector3.right;
        else if (dir == Vector3.right) axis = Vector3.back;
        else if (dir == Vector3.back) axis = Vector3.left;

            // With speed 9 this is 10 frames of 9 degrees: a 90 degree roll covering one unit,
            // rising 0.2 for the first 5 frames and falling 0.2 after.
            for (float i = 1; i <= 90f/speed; i++)
            {
                transform.Rotate(axis, speed);
                transform.position += dir/90f*speed;
                if (i <= 45f/speed) transform.position += Vector3.up*0.2f/45f*speed;
                else transform.position += Vector3.down*0.2f/45f*speed;
                yield return null;
            }


        for (int j = 0; j < 2; j++) yield return null; //snap position in case it is off because of rotation in begining

        // Snapped after the loop so accumulated float error can't leave it off grid or tilted.
        transform.position = initPos + dir;
        transform.rotation = Quaternion.identity;
        FindFloorBelow();
        moving = false;
    }

    //jump animation, values taken from jumping object in the scene manually
    IEnumerator JumpDrop(string m, Vector3 dir)
    {
        if (m == "jump") anim.SetTrigger("jump");
        else anim.SetTrigger("drop");
        moving = true;
        Vector3 initPos = transform.position;
        //Set rotation
        if (dir == Vector3.left) transform.rotation = Quaternion.Euler(0, 0, 0);
        else if (dir == Vector3.forward) transform.rotation = Quaternion.Euler(0, -90f, 0);
        else if (dir == Vector3.right) transform.rotation = Quaternion.Euler(0, 180f, 0);
        else if (dir == Vector3.back) transform.rotation = Quaternion.Euler(0, 90f, 0);

        //positions for jump
        for (float i = 0; i <= 19; i += 1.8f)
        {
            int v = (int)i;
            if (m == "jump") transform.position = initPos + new Vector3(dir.x * jumpPositions[v].y, jumpPositions[v].x, dir.z * jumpPositions[v].y)/2f;
            else if (m == "drop") transform.position = initPos + new Vector3(dir.x * dropPositions[v].y, dropPositions[v].x, dir.z * dropPositions[v].y)/2f;
            yield return null;
        }

        if (m == "drop") transform.position = initPos + dir + Vector3.down*0.5f;
        else if (m == "jump") transform.position = initPos + dir + Vector3.up*0.5f;
        transform.rotation = Quaternion.identity;
        FindFloorBelow();
        yield return null;
        moving = false;
    }

    //if at step it should stay (so it is not missing a couple of frames when it doesn't move)
    IEnumerator Stay()
    {
        moving = true;
        yield return null;
        moving = false;
    }
}
