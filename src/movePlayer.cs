/*
 * Moves one player body across floor tiles, either as the live player reading inputManager or as a
 * past copy replaying recorded steps, switching behaviour each frame on the numbered state held by
 * stateManager. A step comes from input or the buffered nextMove and goes into InsertStep.
 * InsertStep picks walk, jump, drop or stay through WhichMoveToPlay and starts a coroutine through
 * AnimateMove. For the live player, it also stores the step in moves under the current time. While
 * a step coroutine runs, moving stays true and Update only carries the body with its tile and
 * buffers the next key. Past copies replay moves up to maxTime and then burst out, while rewind
 * and reset states revive, reset or destroy copies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class movePlayer : MonoBehaviour
{
    public GameObject otherPlayer;
    public Material pastMaterial;
    public Animator anim;
    /// <summary>
    /// moving is true while a step coroutine runs, and falling is set by FallAndDie. Once exiting
    /// is set, Walk and JumpDrop no longer clear moving.
    /// </summary>
    private bool currentPlayer, moving, materialSet, falling, exiting;
    /// <summary>
    /// deathTime holds the stateManager time of the last Burst, and -2 means alive. maxTime is the
    /// last time this body was live in state 3, and it bounds replay once the body becomes a past
    /// copy.
    /// </summary>
    private int maxTime, deathTime;
    private float speed = 9f;
    /// <summary>
    /// Last seen position of floorBelow, so that the tile's per-frame displacement can be added to
    /// the body while it is moving.
    /// </summary>
    private Vector3 floorBelowPreviousPosition, movementDirection;
    /// <summary>
    /// Recorded steps keyed by stateManager time; a second step at the same time overwrites the
    /// first.
    /// </summary>
    private Dictionary<int, string> moves;
    private Transform initialFloorBelow, floorBelow;
    /// <summary>
    /// Sampled by JumpDrop through a truncated float index. Each entry's y becomes travel along
    /// movementDirection and its x becomes height, both halved, and the leading zero entries hold
    /// the body at its start.
    /// </summary>
    private Vector2[] jumpPositions = { Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, new Vector2(0.07748f, 0.00153f), new Vector2(0.30462f, 0.01475f), new Vector2(0.62019f, 0.05566f), new Vector2(0.91254f, 0.13409f), new Vector2(1.10097f, 0.24657f), new Vector2(1.21345f, 0.40939f), new Vector2(1.29188f, 0.64304f), new Vector2(1.33278f, 0.91928f), new Vector2(1.34601f, 1.18593f), new Vector2(1.34754f, 1.40488f), new Vector2(1.26359f, 1.60947f), new Vector2(1.17377f, 1.81384f), new Vector2(1.04806f, 1.95499f), new Vector2(1f, 2f) };
    /// <summary>
    /// Same layout as jumpPositions, used for drops; the last entry, halved, ends one unit ahead
    /// and half a unit below the start.
    /// </summary>
    private Vector2[] dropPositions = { Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, new Vector2(0.02966f, 0.07808f), new Vector2(0.11321f, 0.31118f), new Vector2(0.22048f, 0.64588f), new Vector2(0.30403f, 0.97545f), new Vector2(0.33369f, 1.21765f), new Vector2(0.29459f, 1.39633f), new Vector2(0.17393f, 1.5527f), new Vector2(-0.00922f, 1.68046f), new Vector2(-0.20678f, 1.78245f), new Vector2(-0.37672f, 1.8686f), new Vector2(-0.55867f, 1.93918f), new Vector2(-0.77559f, 1.98204f), new Vector2(-0.94301f, 1.99781f), new Vector2(-1f, 2f) };
    private BoxCollider boxCol;
    private Material presentMaterial;
    private ParticleSystem playerDeathEffect;
    private soundManager sounds;
    /// <summary>
    /// Buffered step, which is none, takeMove (a key may now be buffered) or one of the four Move
    /// strings; a Move string is handed to InsertStep once the body is free.
    /// </summary>
    private string nextMove;

    void Awake(){
        presentMaterial = GetComponentInChildren<SkinnedMeshRenderer>().material;
        sounds = GetComponent<soundManager>();
        boxCol = GetComponentInChildren<BoxCollider>();
        nextMove = "none";
    }

    void Start()
    {

        falling = false;
        materialSet = false;

       
        currentPlayer = true;
        moving = false;
        materialSet = false;
        deathTime = -2;
        maxTime = -1;

        movementDirection = Vector3.forward;

        RaycastHit hit;
        // floorBelow is read straight away, so the body has to start within 1 unit above a
        // collider.
        Physics.Raycast(transform.position, Vector3.down, out hit, 1f);
        floorBelow = hit.transform;
        floorBelowPreviousPosition = floorBelow.position;
        // Kept so that a rewind to time 0 can put the body back on its first tile.
        initialFloorBelow = floorBelow;

        moves = new Dictionary<int, string>();

        playerDeathEffect = GetComponentInChildren<ParticleSystem>();
    }

    void Update()
    {
        // Live player branch: reads input, buffers keys and records steps.
        if (currentPlayer) {

            if(stateManager.CompareState(3)){
                
                if(!moving){

                    // -2 means alive, so a dead live player takes no new step.
                    if(deathTime==-2){
                        
                        // With nothing buffered, the body is pinned 0.4 above its tile and given
                        // the tile's rotation before input is read, which removes drift left by
                        // the last step.
                        if(nextMove=="none" || nextMove=="takeMove"){
                            nextMove="none";
                            transform.position = floorBelow.position + 0.4f * Vector3.up;
                            transform.rotation = floorBelow.rotation;
                           GetInput();
                        }
                        else{
                            // Plays the step buffered during the previous move, or by
                            // BeginTimeForward, as soon as the body is free.
                            InsertStep(nextMove);
                            nextMove="none";
                        }
                    
                    }

                }
                else{

                    if(deathTime==-2){
                        // Carries the body along with a tile that moves during the step.
                        transform.position += floorBelow.position - floorBelowPreviousPosition;
                        floorBelowPreviousPosition = floorBelow.position;
                    
                        if(nextMove=="none"){
                            // A key is buffered in two stages: inputManager input state 2 first
                            // sets takeMove, and a direction key is read on a later frame.
                            if(inputManager.inputState == 2){
                                nextMove="takeMove";
                            }
                        }
                        else if(nextMove=="takeMove"){
                            if(inputManager.inputLeft){
                                nextMove="MoveLeft";
                            }
                            else if(inputManager.inputRight){
                                nextMove="MoveRight";
                            }
                            else if(inputManager.inputUp){
                                nextMove="MoveForward";
                            }
                            else if(inputManager.inputDown){
                                nextMove="MoveBack";
                            }
                        }
                    }
                }
                // Set every frame in state 3, so after ReverseTimeStep this copy replays up to the
                // last time it was live.
                maxTime = stateManager.GetTime();
            }

            else if(stateManager.CompareState(1)){

                // Any direction key starts play, but BeginTimeForward moves to state 3 only when
                // that direction allows a step.
                if(inputManager.inputLeft || inputManager.inputRight || inputManager.inputDown || inputManager.inputUp){
                    BeginTimeForward();
                }
            }

            else if(stateManager.CompareState(4)){
                // A Lerp factor of deltaTime*4 closes a fixed share of the gap each frame, about
                // 6.7% at 60 fps, so the body only nears the target. The 0.05 check below
                // therefore ends state 4 when the body is close enough.
                transform.position = Vector3.Lerp(transform.position, floorBelow.position + Vector3.up * 2.5f, Time.deltaTime * 4f);
                transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one * 0.5f, Time.deltaTime * 4f);
                transform.parent.Find("head").localScale = Vector3.Lerp(transform.parent.Find("head").localScale, Vector3.one * 0.2f, Time.deltaTime * 4f);
                if(floorBelow.position.y + 2.5f - transform.position.y < 0.05f){
                    stateManager.SetState(5);
                }
                
            }

            else if(stateManager.CompareState(2)){
                // Undoes the lift: restores full scale, head size 0.35, the tile position, the
                // collider and the shadow, then switches to state 1.
                transform.localScale = Vector3.one;
                transform.parent.Find("head").localScale = Vector3.one * 0.35f;
                transform.position = floorBelow.position + Vector3.up * 0.4f;
                boxCol.enabled = true;
                transform.parent.Find("shadow").gameObject.SetActive(true);
                stateManager.SetState(1);
            }

            else if(stateManager.CompareState(8)){
                transform.position = floorBelow.position + 0.4f * Vector3.up;
            }
               
        }

        else if(stateManager.CompareState(3)){
            // Past copy branch: replays recorded steps for times from 0 up to maxTime.
            if(stateManager.GetTime()<= maxTime && stateManager.GetTime()>=0){

                // A step recorded at this exact time is replayed unless the copy is falling or
                // dead.
                if(moves.ContainsKey(stateManager.GetTime()) && !falling && deathTime==-2){
                    InsertStep(moves[stateManager.GetTime()]);
                }
                // Once falling, the Rigidbody moves the body, so pinning and carrying stop.
                if(!falling){
                    if(!moving){
                        transform.position = floorBelow.position + Vector3.up * 0.4f;
                    }
                    else if(moving){
                        transform.position += floorBelow.position - floorBelowPreviousPosition;
                        floorBelowPreviousPosition = floorBelow.position;
                    }
                }

            }
            
            else if(stateManager.GetTime()>maxTime || stateManager.GetTime()<0){
                // Two ticks after its last recorded time, a living copy bursts. The effect is
                // placed from its last position, then body and head are parked at (0,-3,0), a
                // height that OnTriggerEnter ignores.
                if(stateManager.GetTime()==maxTime+2 && deathTime==-2){
                    
                    var em = playerDeathEffect.emission;
                    em.enabled = true;
                    playerDeathEffect.Play();
                    playerDeathEffect.transform.localPosition = transform.position + Vector3.up * 3.5f;
                    transform.position = new Vector3(0,-3,0);
                    transform.parent.Find("head").position = new Vector3(0f,-3f,0f);
                    
                }
            }
        }
        
        // State 5 applies to live and past bodies alike.
        if(stateManager.CompareState(5)){
            // At time 0 every copy returns to its first tile, and the live one also forgets its
            // recorded steps.
            if(stateManager.GetTime()==0){
                playerDeathEffect.Stop();
                var em = playerDeathEffect.emission;
                em.enabled = false;
                
                moving=false;
                falling=false;

                floorBelow = initialFloorBelow;
                transform.rotation = Quaternion.identity;
                if(currentPlayer){
                    moves.Clear();
                }
                else{
                    transform.position = floorBelow.position + 0.4f * Vector3.up;
                }
                
            }

            if(moving){
                StopMovement();
            }
            

            // Rewinding to before the recorded death time revives the body. Renderers and collider
            // come back on, deathTime returns to -2, and the material is chosen by currentPlayer.
            if(stateManager.GetTime()<deathTime){
                deathTime = -2;
                GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
                foreach(MeshRenderer r in transform.parent.GetComponentsInChildren<MeshRenderer>()){
                    r.enabled = true;
                }
                boxCol.enabled = true;
                if(currentPlayer){
                    GetComponentInChildren<SkinnedMeshRenderer>().material = presentMaterial;  
                }
                else{
                    GetComponentInChildren<SkinnedMeshRenderer>().material = pastMaterial;  
                }   
            }


        }
        else if(stateManager.CompareState(6)){
           
            // materialSet limits the material swap and falling reset to the first state-6 frame;
            // Start clears it again.
            if(!materialSet){
                GetComponentInChildren<SkinnedMeshRenderer>().material = pastMaterial;  
                materialSet = true;
                falling = false;
            }
            if(moving){
                StopMovement();
            }
            if(stateManager.GetTime()<deathTime){
                deathTime = -2;
                GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
                foreach(MeshRenderer r in transform.parent.GetComponentsInChildren<MeshRenderer>()){
                    r.enabled = true;
                }
                boxCol.enabled = true;
            }
        }
        else if(stateManager.CompareState(7)){

            // State 7 destroys every copy except the one under firstQube. If the destroyed copy
            // held the enabled AudioListener, firstQube's copy is made current first.
            if(!transform.parent.name.Contains("firstQube")){
                
                if(GetComponent<AudioListener>().enabled){
                    GameObject.Find("firstQube").GetComponentInChildren<movePlayer>().SetCurrent();
                }

                Destroy(transform.parent.gameObject,0f);
                
            }
            else{
                GetComponent<AudioListener>().enabled = true;
                // The Start call below creates a new moves dictionary, re-reads the tile under
                // (0,0.4,-4) and sets currentPlayer again, so firstQube starts over as the live
                // player.
                moves = null;

                transform.position = new Vector3(0f, 0.4f,-4f);
                transform.rotation = Quaternion.identity;
                GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
                foreach(MeshRenderer r in transform.parent.GetComponentsInChildren<MeshRenderer>()){
                    r.enabled = true;
                }
                boxCol.enabled = true;
                GetComponentInChildren<SkinnedMeshRenderer>().material = presentMaterial;

                Start();

            }
        }
        
    }

    public void SetCurrent(){
        GetComponent<AudioListener>().enabled = true;
        currentPlayer = true;
    }


    public void ReverseTimeStep(){
        StartCoroutine(ReverseTimeSetup());
    }
    /// <summary>
    /// Waits until the current step ends, then spawns otherPlayer on this tile. This body then
    /// becomes a past copy: past material, no audio listener, state 4, and currentPlayer false. Its
    /// moves and maxTime are kept for replay.
    /// </summary>
    IEnumerator ReverseTimeSetup()
    {
        while(moving){
            yield return null;
        }
        Instantiate(otherPlayer,floorBelow.position + 0.4f * Vector3.up,Quaternion.identity);
        GetComponentInChildren<SkinnedMeshRenderer>().material = pastMaterial;
        
        GetComponent<AudioListener>().enabled = false;
        stateManager.SetState(4);
        currentPlayer = false;
        
    }

    /// <summary>
    /// Records the time of death for revival on rewind, stops step coroutines and freezes the
    /// Rigidbody so that a falling body stops.
    /// </summary>
    public void Burst(){
        sounds.PlaySound(3,Random.Range(0.5f, 0.7f));
        deathTime = stateManager.GetTime();
        GetComponent<deathAnimation>().KillPlayer();
        StopMovement();
        GetComponentInChildren<Rigidbody>().useGravity = false;
        GetComponentInChildren<Rigidbody>().isKinematic = true;
    }


    public bool IsCurrentPlayer(){
        if(currentPlayer){
            return true;
        }
        return false;
    }

    public void SetExiting(){
        exiting = true;
    }

    void OnTriggerEnter(Collider other){

        // Collisions count only in states 3 or 9, and never for a copy parked at y = -3.
        if(stateManager.CompareState(3) || stateManager.CompareState(9)){
            if(transform.position.y!=-3f){
                if(other.CompareTag("Player")){
                    Burst();
                }
                else if(other.CompareTag("Block")){

                    blockPushing block = other.GetComponent<blockPushing>();
                    // A block claimed by another body (a non-zero value that differs from this
                    // transform's hash) kills this body. A falling past copy bursts the block
                    // instead, and otherwise the block is pushed along movementDirection.
                    int w = block.WhichPlayer();
                    if(w!=0 && w!=transform.GetHashCode()){
                        Burst();
                    }
                    else if(!currentPlayer && falling){
                        other.GetComponent<blockPushing>().Burst();
                    }
                    else {
                        block.ShiftBlock(movementDirection, transform);
                    }


                    
                }
                else if(other.CompareTag("Plane")){
                    Burst();
                }
                else if(falling){
                    Burst();
                }
            }
        }
    }

    /// <summary>
    /// Called in state 1. Sets movementDirection from the key and tests the step. Only if the
    /// result is not stay does it switch to state 3 and buffer the step, which the next Update
    /// plays through InsertStep. For example, Up with open floor ahead gives nextMove =
    /// MoveForward.
    /// </summary>
    private void BeginTimeForward(){

        if(inputManager.inputUp){
            movementDirection =  Vector3.forward;
        }
        else if(inputManager.inputLeft){

            movementDirection =  Vector3.left;

            }
        else if(inputManager.inputDown){

                movementDirection =  Vector3.back;

            }

        else if(inputManager.inputRight){

                movementDirection =  Vector3.right;

            }

        string move = WhichMoveToPlay();
        if(move!="stay"){
            stateManager.SetState(3);

            if(inputManager.inputUp){
                
                nextMove = "MoveForward";
            }
            else if(inputManager.inputLeft){

                nextMove = "MoveLeft";
            }
            else if(inputManager.inputDown){

                nextMove = "MoveBack";
            }
            else if(inputManager.inputRight){

                nextMove =  "MoveRight";
            }


        }

    }
    /// <summary>
    /// StopAllCoroutines ends Walk, JumpDrop and FallAndDie, and also any pending ReverseTimeSetup.
    /// </summary>
    private void StopMovement(){

        StopAllCoroutines();
        moving = false;

    }

  

    /// <summary>
    /// Plays one step. moving is set first so that Update stops pinning the body, and an
    /// unrecognised step string keeps the previous movementDirection.
    /// </summary>
    private void InsertStep(string step){
    moving = true;

        if(step=="MoveForward"){
            movementDirection =  Vector3.forward;
        }
        else if(step=="MoveLeft"){

            movementDirection =  Vector3.left;

        }
        else if(step =="MoveBack"){

            movementDirection =  Vector3.back;

        }
        else if(step =="MoveRight"){

            movementDirection =  Vector3.right;
        }

        string move = WhichMoveToPlay();

        

        // A blocked past copy walks forward anyway and starts falling. A blocked live player stays
        // put, its head shakes, and nothing is recorded.
        if(move=="stay"){
            if(!currentPlayer){
                if(!falling){
                    AnimateMove("walk");
                    StartCoroutine(FallAndDie(transform.position));
                }
            }
            else{
                moving = false;
                transform.parent.Find("head").GetComponent<headMovement>().Shake();
            return;
            }
        }
        else{
            if(currentPlayer){
                cameraMovement.SetGlance(false);
            }
            AnimateMove(move);
            // The destination tile is found before the body moves, so the coroutine's final snap
            // and the tile tracking both use it.
            floorBelow = WhatIsThereAhead();
            if(currentPlayer){
                // Only the live player records steps; copies only replay them.
                moves[stateManager.GetTime()] = step;
                }
        }



        // Resets tile tracking so the first carry delta of the step is zero.
        floorBelowPreviousPosition = floorBelow.position;
        
    }

    /// <summary>
    /// Keys are checked in the order up, left, down, right, so only the first pressed key counts.
    /// </summary>
    private void GetInput(){

        if(inputManager.inputUp){
            InsertStep("MoveForward");
        }
        else if(inputManager.inputLeft){

            InsertStep("MoveLeft");

            }
        else if(inputManager.inputDown){

                InsertStep("MoveBack");

            }

        else if(inputManager.inputRight){

                InsertStep("MoveRight");

            }

        

    }

    /// <summary>
    /// Chooses the step from two ray casts. The first, a 1-unit cast ahead at height 0.2, returns
    /// stay for a block that cannot move on or, for the live player, another body, and returns walk
    /// for a Tesseract.
    /// </summary>
    private string WhichMoveToPlay(){
        

        RaycastHit hit;

        if(Physics.Raycast(transform.position + 0.2f * Vector3.up,movementDirection, out hit,1f)){
            if(hit.collider.CompareTag("Block")){
                if(hit.collider.GetComponent<blockPushing>().isThereSomethingAhead(movementDirection)){
                    return "stay";
                }
            }
            else if(hit.collider.CompareTag("Tesseract")){
               return "walk";
            }
            else if(hit.collider.CompareTag("Player")){
                if(currentPlayer){
                    return "stay";
                }
            }
        
        }

        // Otherwise a downward cast on layer 0, just ahead of the body, classifies the tile by hit
        // distance.
        float h_cast, dist;

        if(currentPlayer){
            h_cast = 0.12f;
            dist = 1f;
            
        }
        else{
            
            // Past copies cast higher and farther ahead, which makes their drop and jump limits
            // 0.60 and 0.50.
            h_cast = 0.15f;
            dist = 1.07f;

        }

        



        // For the live player (h_cast 0.12, reach 1.04), a Floor hit farther than 0.57 is a drop,
        // one nearer than 0.47 is a jump, and one in between is a walk. For example, 0.5 gives
        // walk, and no Floor hit gives stay.
        if(Physics.Raycast(transform.position + h_cast * Vector3.up + movementDirection*dist, Vector3.down, out hit,(h_cast+0.4f)*2f,1)){
            
            if(hit.collider.CompareTag("Floor")){
                if(hit.distance > 0.45f+h_cast){
                
                    return "drop";
                }
                else if(hit.distance < 0.35f+h_cast){
                    return "jump";
                }
                else{
                    return "walk";
                }
            }
            
        }
        
        return "stay";
    }

    private Transform WhatIsThereAhead(){
        RaycastHit hit;
        // Finds the tile one unit ahead on layer 0, within 1.3 units below the cast origin.
        Physics.Raycast(transform.position + 0.15f*Vector3.up + movementDirection, Vector3.down, out hit,1.3f,1);
        return hit.transform;

    }

   

    /// <summary>
    /// Lets the walk carry the body half a unit out over the edge, then hands it to physics.
    /// </summary>
    IEnumerator FallAndDie(Vector3 initialPosition){
        falling = true;
        while((transform.position-initialPosition).magnitude < 0.5){
            yield return null;
        }
         GetComponentInChildren<Rigidbody>().useGravity = true;
         GetComponentInChildren<Rigidbody>().isKinematic = false;
    }
    
    private void AnimateMove(string move){

        // walk uses the Walk roll, while jump and drop fire the matching animator trigger and
        // share JumpDrop; stay has no case here.
        if(move=="walk"){
            sounds.PlaySound(0,Random.Range(0.05f, 0.4f));
            StartCoroutine(Walk());
        }
        else if(move=="jump"){
            sounds.PlaySound(1,Random.Range(0.05f, 0.4f));
            anim.SetTrigger("jump");
            StartCoroutine(JumpDrop("jump"));
        }
        else if(move=="drop"){
            sounds.PlaySound(2,Random.Range(0.05f, 0.4f));
            anim.SetTrigger("drop");
            StartCoroutine(JumpDrop("drop"));
        }

    }

    /// <summary>
    /// Rolls the body one unit. With speed 9 the loop runs 10 frames, each turning 9 degrees about
    /// an axis across the direction and moving 0.1 along it. The body rises 0.04 per frame for 5
    /// frames, then sinks 0.04 per frame for 5.
    /// </summary>
    IEnumerator Walk(){

        Vector3 axis = Vector3.forward;
        transform.rotation = Quaternion.identity;

        if(movementDirection == Vector3.left){
            axis = Vector3.forward;
        }
        else if(movementDirection == Vector3.forward){
            axis = Vector3.right;
        }
        else if(movementDirection == Vector3.right){
            axis = Vector3.back;
        }
        else if(movementDirection == Vector3.back){
            axis = Vector3.left;
        }



        
            for(float i=1;i<=90f/speed;i+=1){
                transform.Rotate(axis, speed);
                transform.position +=  movementDirection / (90f) * speed;

                if(i<=45f/speed){
                    transform.position +=  Vector3.up*0.2f / (45f) * speed;
                }
                else{
                    transform.position +=  Vector3.down*0.2f / (45f) * speed;
                }
                
                yield return null;
            }

        // Two more frames pass before the body snaps to its new tile.
        for(int j=0;j<2;j++){
            yield return null;
        }

        if(!falling){
            transform.position = floorBelow.position + Vector3.up * 0.4f;
        }
        transform.rotation = Quaternion.identity;
        // When exiting is set, moving stays true, so no further step starts.
        if(!exiting){
            moving = false;
        }

    }
    /// <summary>
    /// Faces the body along movementDirection, then places it along the chosen table from initPos,
    /// one sample per frame.
    /// </summary>
    IEnumerator JumpDrop(string m){

        Vector3 initPos = transform.position;

        if(movementDirection == Vector3.left){
            transform.rotation = Quaternion.Euler(0f,0f,0f);
        }
        else if(movementDirection == Vector3.forward){
            transform.rotation = Quaternion.Euler(0f,-90f,0f);
        }
        else if(movementDirection == Vector3.right){
            transform.rotation = Quaternion.Euler(0f,180f,0f);
        }
        else if(movementDirection == Vector3.back){
            transform.rotation = Quaternion.Euler(0f,90f,0f);
        }

            // i steps by 1.8 and is truncated, so roughly every other entry is used over about 11
            // frames. Samples with i below 6 land on the zero entries.
            for(float i=0;i<=19f;i+=0.9f*2){
                int pos = (int)(i);
                if(m=="jump"){
                    transform.position = initPos + new Vector3(movementDirection.x * jumpPositions[pos].y,jumpPositions[pos].x,movementDirection.z * jumpPositions[pos].y)/2;
                }
                else if(m == "drop"){
                    transform.position = initPos + new Vector3(movementDirection.x * dropPositions[pos].y,dropPositions[pos].x,movementDirection.z * dropPositions[pos].y)/2;

                }
                
                yield return null;
            }

        if(!falling){
            transform.position = floorBelow.position + Vector3.up * 0.4f;
        }
        transform.rotation = Quaternion.identity;
        yield return null;
        if(!exiting){
            moving = false;
        }
        
    }
}
