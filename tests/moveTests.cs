using System.Linq;
using UnityEngine;
using Xunit;

// The engine's stand-in and the game's statics are shared: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Moving, and the first step starting time, through the example's level.
/// </summary>
public class moveTests
{
    public static Transform Body(string cube) => GameObject.Find(cube).transform.Find("body");

    // Builds the level and plays the words; returns the last line.
    public static string Play(params string[] words)
    {
        exampleLevel.Build();
        string line = null;
        foreach (string word in words) line = exampleLevel.Play(word);
        return line;
    }

    // Holds the key for one frame.
    public static void Press(KeyCode key)
    {
        Host.Hold(key);
        exampleLevel.Frames(1);
        Host.Release(key);
    }

    public static bool Dead(string cube) => !Body(cube).GetComponentInChildren<SkinnedMeshRenderer>().enabled;

    [Fact]
    public void ArrowsWalkJumpDropAndRefuseAStepWithNoFloor()
    {
        exampleLevel.Build();
        Transform body = Body("firstQube"), head = GameObject.Find("firstQube").transform.Find("head");
        // No floor past the start tile: in state 1 the step does not start time.
        exampleLevel.Play("down");
        Assert.True(stateManager.CompareState(1));

        Assert.Contains("sounds: jump |", exampleLevel.Play("right"));
        Assert.Equal(new Vector3(1, 0.9f, -4), body.position);
        exampleLevel.Frames(120);
        Quaternion rest = head.rotation;
        // Once time runs, the refused step moves nothing and shakes the head.
        Press(KeyCode.DownArrow);
        exampleLevel.Frames(5);
        Assert.Equal(new Vector3(1, 0.9f, -4), body.position);
        Assert.True(Quaternion.Angle(rest, head.rotation) > 10);
        Assert.Contains("sounds: drop |", exampleLevel.Play("left"));
        Assert.Equal(new Vector3(0, 0.4f, -4), body.position);
        exampleLevel.Play("left");
        Assert.Equal(new Vector3(-1, -0.1f, -4), body.position);
        Assert.Contains("sounds: jump |", exampleLevel.Play("up"));
        Assert.Equal(new Vector3(-1, 0.4f, -3), body.position);
        exampleLevel.Frames(30);
        // Head and shadow follow the body.
        Assert.True((head.position - body.position - new Vector3(0, 0.3f, 0)).magnitude < 0.05f);
        Assert.Equal(new Vector3(-1, 0.01f, -3), GameObject.Find("firstQube").transform.Find("shadow").position);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheFirstArrowStartsTimeAndTheClockCounts()
    {
        exampleLevel.Build();
        exampleLevel.Play("wait");
        Assert.True(stateManager.CompareState(1));
        Assert.Equal(0, stateManager.GetTime());

        Assert.StartsWith("up: state 3, time 19 |", exampleLevel.Play("up"));
        exampleLevel.Play("wait");
        Assert.Equal(79, stateManager.GetTime());
        Assert.Empty(Host.errors);
    }
}
