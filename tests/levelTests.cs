/*
 * Exercises blocks, the turret's beam, bursts, the camera and the spotlight in the example level,
 * driving it with words through Play, with key presses through Press and with bare frames through
 * exampleLevel.Frames, then reading positions, renderer flags and the status line. Each test
 * rebuilds the level first, either directly or through moveTests.Play, so each starts from one
 * layout.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static moveTests;

/// <summary>
/// Blocks, the turret, bursts, and the camera, spotlight and the rest.
/// </summary>
public class levelTests
{
    /// <summary>
    /// Throws a NullReferenceException when no active object has the name, since GameObject.Find
    /// then gives null.
    /// </summary>
    static Transform Find(string name) => GameObject.Find(name).transform;

    [Fact]
    public void AFreeBlockSlidesOneTileAndABlockWithSomethingBehindRefusesTheStep()
    {
        Play("left", "up", "up");
        // The cube goes left, then up onto (-1, 0.4, -3); the next up pushes B1 from its start z
        // -2 to -1, and the cube takes B1's old tile.
        Assert.Equal(new Vector3(-1, 0.5f, -1), Find("B1").position);
        Assert.Equal(new Vector3(-1, 0.4f, -2), Body("firstQube").position);

        // The tesseract stands behind B2.
        Play("up", "right", "up");
        // B2 stays at its start pose and the cube stays one tile short, at z -3.
        Assert.Equal(new Vector3(1, 0.5f, -2), Find("B2").position);
        Assert.Equal(new Vector3(1, 0.4f, -3), Body("firstQube").position);

        // A block already sliding ignores another shift.
        blockPushing b2 = Find("B2").GetComponent<blockPushing>();
        // The second call comes before any frame runs, so it meets the slide begun by the first;
        // after 30 frames B2 has moved one tile, x 1 to 2, not two.
        b2.ShiftBlock(Vector3.right, Body("firstQube"));
        b2.ShiftBlock(Vector3.right, Body("firstQube"));
        exampleLevel.Frames(30);
        Assert.Equal(new Vector3(2, 0.5f, -2), Find("B2").position);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ABlockHeldByOneCubeBurstsTheSecondPusher()
    {
        // At time 39 firstQube's past self pushes B1 up while the present cube pushes it left.
        Play("left", "up", "up", "right", "rewind", "down", "up", "left");
        // The present cube, made by the rewind and pushing second, bursts; firstQube lives and B1
        // ends where the past push took it.
        Assert.True(Dead("qube(Clone)"));
        Assert.False(Dead("firstQube"));
        Assert.Equal(new Vector3(-1, 0.5f, -1), Find("B1").position);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheBeamGrowsToThirtyStopsAtABlockAndBurstsACube()
    {
        exampleLevel.Build();
        LineRenderer laser = Find("laser").GetComponent<LineRenderer>();
        exampleLevel.Frames(5);
        // The beam's far point is at z 5 after five frames and at z 30 after a wait.
        Assert.Equal(5, laser.GetPosition(1).z);
        exampleLevel.Play("wait");
        Assert.Equal(30, laser.GetPosition(1).z);
        // The head has turned to the turret's front.
        Assert.True(Quaternion.Angle(Find("turret").rotation, Find("turret").Find("head").rotation) < 2);

        // With B1 pushed three times, the status line shows the beam cut to 2.7.
        Assert.Contains("| beam 2.7 |", Play("left", "up", "up", "up"));
        // On a fresh level four ups walk firstQube into the beam, which bursts it.
        Play("up", "up", "up", "up");
        Assert.True(Dead("firstQube"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ABrokenTurretStopsFiring()
    {
        exampleLevel.Build();
        exampleLevel.Frames(5);
        // Bursting the turret after five frames leaves the beam frozen at z 5 and the laser
        // hidden, so the same four ups no longer burst the cube.
        Find("turret").GetComponent<blockPushing>().Burst();
        foreach (string word in new[] { "up", "up", "up", "up" }) exampleLevel.Play(word);
        Assert.False(Dead("firstQube"));
        Assert.Equal(5, Find("laser").GetComponent<LineRenderer>().GetPosition(1).z);
        Assert.False(Find("laser").GetComponent<LineRenderer>().enabled);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ABurstSoundsShakesTheCameraAndLeavesDebrisThatSinksAndReplaysOnRewind()
    {
        // As in the meeting test of the time tests, up, rewind and right burst both cubes; the
        // loop keeps the camera x of the frame before the burst sound.
        Play("up", "rewind");
        Transform camera = Find("camera");
        Press(KeyCode.RightArrow);
        float x = camera.position.x;
        while (!Host.sounds.Contains("burst"))
        {
            x = camera.position.x;
            exampleLevel.Frames(1);
        }
        exampleLevel.Frames(2);
        // Two frames after the sound the camera sits over 0.1 right of that x.
        Assert.True(camera.position.x - x > 0.1f);

        // The spawn time lets the rewind below stop within ten ticks of it.
        int spawned = stateManager.GetTime();
        sinkParticle[] debris = Object.FindObjectsOfType<sinkParticle>();
        Assert.Equal(8, debris.Length);
        float y = debris[0].transform.position.y;
        // The debris holds still for 170 frames, then within 100 more sinks at least 0.4 and is
        // hidden.
        exampleLevel.Frames(170);
        Assert.Equal(y, debris[0].transform.position.y);
        exampleLevel.Frames(100);
        Assert.True(y - debris[0].transform.position.y >= 0.4f);
        Assert.False(debris[0].GetComponent<MeshRenderer>().enabled);

        Press(KeyCode.Space);
        while (!stateManager.CompareState(5) || stateManager.GetTime() > spawned + 10) exampleLevel.Frames(1);
        Assert.Equal(y, debris[0].transform.position.y);
        Assert.True(debris[0].GetComponent<MeshRenderer>().enabled);
        exampleLevel.Frames(20);
        Assert.Empty(Object.FindObjectsOfType<sinkParticle>());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void CameraAndSpotlightFollowThePresentCubeAndTheSpotlightClosesWhileTimeTurns()
    {
        Play("up", "up", "wait", "wait");
        Transform camera = Find("camera"), spotlight = Find("spotlight"), body = Body("firstQube");
        Projector projector = spotlight.GetComponent<Projector>();
        // The camera keeps (0, 7.6, -6) from the body and the spotlight (0, 4.6, -2), each within
        // 0.05.
        Assert.True((camera.position - body.position - new Vector3(0, 7.6f, -6)).magnitude < 0.05f);
        Assert.True((spotlight.position - body.position - new Vector3(0, 4.6f, -2)).magnitude < 0.05f);
        Assert.Equal(30, projector.fieldOfView);

        Press(KeyCode.Space);
        exampleLevel.Frames(20);
        // Twenty frames after Space the state is 4 and the spotlight's field of view is 0; ten
        // frames after state 1 returns it is back at 30.
        Assert.True(stateManager.CompareState(4));
        Assert.Equal(0, projector.fieldOfView);
        while (!stateManager.CompareState(1)) exampleLevel.Frames(1);
        exampleLevel.Frames(10);
        Assert.Equal(30, projector.fieldOfView);

        Quaternion turned = Find("tesseract").rotation;
        exampleLevel.Frames(10);
        // The tesseract keeps turning: ten frames change its rotation by over 10 degrees.
        Assert.True(Quaternion.Angle(turned, Find("tesseract").rotation) > 10);
        Assert.True(GameObject.Find("managers").keptOnLoad);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AGlanceTakesTheCameraBackToItsStartUntilTheNextStep()
    {
        Play("up", "up", "glance", "wait", "wait", "wait");
        Transform camera = Find("camera");
        // (0, 8, -10) is the camera's start: after a glance and three waits it is there, not at
        // the cube offset.
        Assert.True((camera.position - new Vector3(0, 8, -10)).magnitude < 0.05f);
        // A step after the glance ends it, and the camera returns to its offset from the body.
        Play("up", "up", "glance", "right", "wait", "wait", "wait");
        Assert.True((Find("camera").position - Body("firstQube").position - new Vector3(0, 7.6f, -6)).magnitude < 0.05f);
        Assert.Empty(Host.errors);
    }
}
