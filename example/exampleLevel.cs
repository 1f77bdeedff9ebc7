/*
 * Builds one playable level from code and drives it frame by frame for the command-line example.
 * Build empties the Host scene and lays out the managers, camera, spotlight, floor, blocks, turret
 * and tesseract. It also builds three templates (debris, the next cube and the hint), which
 * Host.Prefab takes out of the scene so that scripts can copy them. Play turns a word into a held
 * key, runs frames through Frames and returns Line's report. Frames and Line share hintPath,
 * hintWas and reported, which Build resets, so Build must run before the first Play.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the engine's part: builds one small level in code, as a scene would hold it, and plays key words.
/// Tiles run x -2..2, z -4..0; the cube starts on (0, -4); (-1, -4) is lowered and (1, -4) raised; past
/// z -4 the floor ends above the kill plane. Block B1 is free, B2 has the tesseract behind it, and the
/// turret at (2, 0) fires along the row z 0.
/// </summary>
public static class exampleLevel
{
    /// <summary>
    /// Given to the inputManager, which hands it to the hint cube's AddSteps when H is pressed in
    /// state 1.
    /// </summary>
    public const string hintSteps = "RJ1,LD1,FW2,LW1,LS1";
    /// <summary>
    /// Play looks words up here; a word that is neither in this map nor "wait" is skipped and plays
    /// no frame.
    /// </summary>
    static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode> {
        ["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow, ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow,
        ["rewind"] = KeyCode.Space, ["restart"] = KeyCode.R, ["hint"] = KeyCode.H, ["glance"] = KeyCode.G };
    /// <summary>
    /// How many of Host.errors earlier lines have already shown; Line prints only the ones after
    /// this count.
    /// </summary>
    static int reported;
    /// <summary>
    /// Places where a hint cube stood still for a frame, with no place repeated twice in a row;
    /// Line prints them and empties the list.
    /// </summary>
    static List<Vector3> hintPath = new List<Vector3>();
    /// <summary>
    /// The hint cube position seen in the previous frame; a position equal to it means the cube is
    /// resting.
    /// </summary>
    static Vector3 hintWas;

    public static void Build()
    {
        Host.Clear();
        reported = 0;
        hintPath.Clear();
        // The spotlight and the camera update before the managers, so they see the present cube of the
        // frame's start even when the rewind key makes a new one.
        GameObject spotlight = Make("spotlight", new Vector3(0, 5, -6));
        spotlight.AddComponent<spotLightMovement>().startPosition = spotlight.transform.position;
        spotlight.AddComponent<spotLightEffect>().maxAngle = 30;
        spotlight.AddComponent<Projector>().fieldOfView = 30;

        // Tagged MainCamera, the tag that Unity's Camera.main looks for; deathAnimation reaches
        // shakeCamera through Camera.main.
        GameObject camera = Make("camera", new Vector3(0, 8, -10), null, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<cameraMovement>();
        camera.AddComponent<shakeCamera>();

        GameObject managers = Make("managers", Vector3.zero);
        managers.AddComponent<stateManager>();
        inputManager input = managers.AddComponent<inputManager>();
        input.hintSteps = hintSteps;
        managers.AddComponent<doNotDestroy>();

        for (int x = -2; x <= 2; x++)
        {
            for (int z = -4; z <= 0; z++)
            {
                // Each tile's collider is centred 0.5 below it, so its top face is at y: 0 for
                // most tiles, -0.5 for (-1, -4) and 0.5 for (1, -4).
                float y = z == -4 && x == -1 ? -0.5f : z == -4 && x == 1 ? 0.5f : 0f;
                Solid(Make($"tile {x} {z}", new Vector3(x, y, z), null, "Floor"), new Vector3(0, -0.5f, 0), Vector3.one);
            }
        }
        // A 50 × 1 × 50 box six units down, far below every tile, tagged Plane.
        Solid(Make("plane", new Vector3(0, -6, -2), null, "Plane"), Vector3.zero, new Vector3(50, 1, 50));
        // At y 0.5, a unit box sits exactly on a tile top at 0.
        Block("B1", new Vector3(-1, 0.5f, -2), "Block").AddComponent<timeDependent>();
        Block("B2", new Vector3(1, 0.5f, -2), "Block").AddComponent<timeDependent>();

        // Tagged Block, so that it can be pushed and broken like one.
        GameObject turret = Make("turret", new Vector3(2, 0, 0), null, "Block");
        // Turns the forward axis (0, 0, 1) to (-1, 0, 0), so the turret at x 2 faces back along
        // row z 0 toward x -2.
        turret.transform.rotation = Quaternion.Euler(0, -90, 0);
        // The collider is centred 0.5 up from y 0, so the turret fills 0..1 like a block.
        Solid(turret, new Vector3(0, 0.5f, 0), Vector3.one).AddComponent<blockPushing>();
        turret.AddComponent<turretControl>();
        turret.AddComponent<timeDependent>();
        // Line reads the beam from the first LineRenderer it finds; this laser is the only one
        // that Build makes.
        Make("laser", turret.transform.position, turret.transform).AddComponent<LineRenderer>();
        GameObject head = Make("head", new Vector3(2, 0.8f, 0), turret.transform);
        head.AddComponent<MeshRenderer>();
        head.AddComponent<turretHeadMove>();

        // One tile nearer to z 0 than B2 at (1, 0.5, -2), so the tesseract is hidden behind B2 as
        // seen from the start.
        Solid(Make("tesseract", new Vector3(1, 0.5f, -1), null, "Tesseract"), Vector3.zero, Vector3.one).AddComponent<rotateTesseract>().speed = 0.25f;

        // Debris colliders are off, so that the pieces neither stop a step nor burst a cube.
        GameObject debris = Make("debris", Vector3.zero);
        for (int i = 0; i < 4; i++)
        {
            // i % 2 picks the x offset and i / 2 the z offset, giving a 2 × 2 grid 0.2 apart; for
            // example, i 3 gives (0.1, 0, 0.1).
            GameObject piece = Make("piece", new Vector3(i % 2 * 0.2f - 0.1f, 0, i / 2 * 0.2f - 0.1f), debris.transform);
            Solid(piece, Vector3.zero, Vector3.one * 0.2f).GetComponent<BoxCollider>().enabled = false;
            piece.AddComponent<Rigidbody>().isKinematic = true;
            piece.AddComponent<timeDependentParticle>();
            piece.AddComponent<sinkParticle>().speed = 0.5f;
        }
        // Once out of the scene, the debris is only copied by deathAnimation, at the place of the
        // burst.
        Host.Prefab(debris);

        Material present = new Material("present"), past = new Material("past");
        AudioClip[] clips = { new AudioClip("walk"), new AudioClip("jump"), new AudioClip("drop"), new AudioClip("burst") };
        // The template is built with next null, so its otherPlayer is its own root; Host.Clone
        // remaps references inside a copy to the copy, so each new cube points at itself.
        GameObject next = Cube("qube", null, debris, present, past, clips);
        next.transform.Find("body").GetComponent<BoxCollider>().enabled = false;
        next.transform.Find("shadow").gameObject.SetActive(false);
        Host.Prefab(next);
        // The cube in play, whose otherPlayer is the qube template rather than itself.
        Cube("firstQube", next, debris, present, past, clips);

        GameObject hint = Make("hint", Vector3.zero);
        // The hint cube starts where the cube does.
        GameObject hintQube = Make("hintQube", new Vector3(0, 0.4f, -4), hint.transform);
        hintQube.AddComponent<BoxCollider>().size = Vector3.one * 0.8f;
        Make("mesh", hintQube.transform.position, hintQube.transform).AddComponent<SkinnedMeshRenderer>();
        Make("particles", hintQube.transform.position, hintQube.transform).AddComponent<ParticleSystem>();
        hintQube.AddComponent<hintQubeMovement>().anim = hintQube.AddComponent<Animator>();
        // Stands where B1 does, under the hint root, so every copy of the hint brings its own
        // block.
        GameObject hintBlock = Block("hintBlock", new Vector3(-1, 0.5f, -2), "HintBlock");
        hintBlock.AddComponent<destroyHintBlock>();
        hintBlock.transform.SetParent(hint.transform);
        Host.Prefab(hint);
        // inputManager instantiates this template when H is pressed.
        input.hint = hint;
    }

    static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        go.transform.position = position;
        return go;
    }

    // A box collider and a blank mesh.
    static GameObject Solid(GameObject go, Vector3 center, Vector3 size)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        go.AddComponent<MeshRenderer>();
        return go;
    }

    static GameObject Block(string name, Vector3 position, string tag)
    {
        GameObject block = Solid(Make(name, position, null, tag), Vector3.zero, Vector3.one);
        block.AddComponent<blockPushing>();
        return block;
    }

    // A cube: body, head and shadow under one parent that stands where the body does.
    static GameObject Cube(string name, GameObject next, GameObject debris, Material present, Material past, AudioClip[] clips)
    {
        // The body's 0.8 collider is centred at 0.4, so it spans 0..0.8 and rests on a tile top at
        // 0. The head sits at 0.7 and the shadow at 0.01, just above the floor.
        Vector3 at = new Vector3(0, 0.4f, -4);
        GameObject cube = Make(name, at);
        GameObject body = Make("body", at, cube.transform, "Player");
        Make("mesh", at, body.transform).AddComponent<SkinnedMeshRenderer>().material = present;
        Make("particles", at, body.transform).AddComponent<ParticleSystem>();
        body.AddComponent<BoxCollider>().size = Vector3.one * 0.8f;
        Rigidbody rigidbody = body.AddComponent<Rigidbody>();
        rigidbody.isKinematic = true;
        rigidbody.useGravity = false;
        movePlayer player = body.AddComponent<movePlayer>();
        // With no template, the cube refers to its own root.
        player.otherPlayer = next ?? cube;
        player.pastMaterial = past;
        player.anim = body.AddComponent<Animator>();
        body.AddComponent<soundManager>().clips = clips;
        body.AddComponent<deathAnimation>().debris = debris;
        body.AddComponent<AudioListener>();
        body.AddComponent<AudioSource>();
        GameObject head = Make("head", at + new Vector3(0, 0.3f, 0), cube.transform);
        head.transform.localScale = Vector3.one * 0.35f;
        head.AddComponent<MeshRenderer>();
        head.AddComponent<headMovement>();
        GameObject shadow = Make("shadow", at - new Vector3(0, 0.39f, 0), cube.transform);
        shadow.AddComponent<MeshRenderer>();
        shadow.AddComponent<shadowMovement>();
        return cube;
    }

    /// <summary>
    /// Holds the word's key for one frame and plays on: `wait` for a second, any other word for at least
    /// 20 frames and until the game waits for input again. Returns the line that tells the level.
    /// </summary>
    public static string Play(string word)
    {
        // At a fixed 1/60 second a frame, 60 frames is one second.
        if (word == "wait")
        {
            Frames(60);
        }
        else if (keys.TryGetValue(word, out KeyCode key))
        {
            Host.Hold(key);
            Frames(1);
            Host.Release(key);
            // The held frame counts as the first. The loop then runs while i is below 20, or while
            // the game is not waiting and i is below 5000. A ten-frame step thus still ends after
            // frame 20 if the state is 1 or 3, and no word runs past 5000 frames.
            for (int i = 1; i < 20 || !Waiting() && i < 5000; i++) Frames(1);
        }
        else
        {
            return $"{word}: unknown word, skipped";
        }
        return word + ": " + Line();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame();
            // The tiles that a hint cube rests on, for the line.
            foreach (hintQubeMovement hint in Object.FindObjectsOfType<hintQubeMovement>())
            {
                Vector3 p = hint.transform.position;
                // A cube that slides for ten frames and then rests at (0, 0.4, -3) is added once,
                // on its first still frame.
                if (p == hintWas && (hintPath.Count == 0 || hintPath[^1] != p)) hintPath.Add(p);
                hintWas = p;
            }
        }
    }

    /// <summary>
    /// States 1 and 3 are the ones in which inputManager accepts R, and 3 is the one in which Space
    /// rewinds; a showing hint ignores all keys.
    /// </summary>
    static bool Waiting() => (stateManager.CompareState(1) || stateManager.CompareState(3)) && !inputManager.showingHint;

    static string Line()
    {
        // The first of 1..9 that matches; a state outside that range would make First throw.
        string state = Enumerable.Range(1, 9).First(stateManager.CompareState).ToString();
        // A cube is dead once deathAnimation has turned off its SkinnedMeshRenderer. Otherwise it
        // is present if it is the current player, else past.
        IEnumerable<string> cubes = Object.FindObjectsOfType<movePlayer>().Select(p => $"{p.transform.parent.name} {Show(p.transform.position)} " +
            (!p.GetComponentInChildren<SkinnedMeshRenderer>().enabled ? "dead" : p.IsCurrentPlayer() ? "present" : "past"));
        IEnumerable<string> blocks = Object.FindObjectsOfType<blockPushing>().Select(b => $"{b.name} {Show(b.transform.position)}" + (b.isDead() ? " dead" : ""));
        // The z of the laser's second point, where the beam ends along the row.
        float beam = Object.FindObjectsOfType<LineRenderer>().First().GetPosition(1).z;
        string sounds = Host.sounds.Count > 0 ? string.Join(" ", Host.sounds) : "none";
        string errors = Host.errors.Count > reported ? string.Join("; ", Host.errors.Skip(reported)) : "none";
        string hint = hintPath.Count == 0 ? "" : $" | hint stood on {string.Join(" ", hintPath.Select(Show))}" +
            (Object.FindObjectsOfType<hintQubeMovement>().Length == 0 ? " and vanished" : "");
        // Resetting here lets the next line report only the sounds, hint places and errors that
        // come after this one.
        Host.sounds.Clear();
        hintPath.Clear();
        reported = Host.errors.Count;
        return $"state {state}, time {stateManager.GetTime()} | cubes: {string.Join(", ", cubes)} | blocks: {string.Join(", ", blocks)} | beam {N(beam)}{hint} | sounds: {sounds} | errors: {errors}";
    }

    static string Show(Vector3 v) => $"({N(v.x)}, {N(v.y)}, {N(v.z)})";
    /// <summary>
    /// Rounds to two places; adding 0f turns -0 into 0. For example, -0.004 rounds to -0, which
    /// prints as "0". InvariantCulture keeps the decimal point a dot.
    /// </summary>
    static string N(float f) => (Mathf.Round(f * 100) / 100 + 0f).ToString(CultureInfo.InvariantCulture);
}
