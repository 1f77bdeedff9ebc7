using UnityEngine;
using Xunit;
using static moveTests;

/// <summary>
/// Going back in time, the paradox and the restart.
/// </summary>
public class timeTests
{
    [Fact]
    public void GoingBackInTimeLetsEachPastSelfReplayItsSteps()
    {
        Assert.StartsWith("rewind: state 1, time 0 | cubes: firstQube (0, 0.4, -4) past, qube(Clone) (0, 0.4, -3) present |", Play("up", "rewind"));
        Play("up", "rewind", "up", "rewind", "right");
        Assert.Equal(new Vector3(0, 0.4f, -3), Body("firstQube").position);
        Assert.Equal(new Vector3(0, 0.4f, -2), Body("qube(Clone)").position);
        Assert.Equal(new Vector3(1, 0.4f, -1), Body("qube(Clone)(Clone)").position);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void APastSelfVanishesTwoTicksAfterItsLastStep()
    {
        // The rewind key came at time 19, so the last tick firstQube acted was 18.
        Play("up", "rewind", "up");
        exampleLevel.Frames(1);
        Assert.Equal(new Vector3(0, 0.4f, -3), Body("firstQube").position);
        exampleLevel.Frames(1);
        Assert.Equal(new Vector3(0, -3, 0), Body("firstQube").position);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ABlockedPastSelfBreaksTheBlockAndFallsToItsBurst()
    {
        // firstQube pushed B1 up at time 39; a rewind brings B1 back to its time-0 pose, and the present
        // cube now stands behind it.
        Play("left", "up", "up", "right", "rewind");
        Assert.Equal(new Vector3(-1, 0.5f, -2), GameObject.Find("B1").transform.position);
        string line = exampleLevel.Play("up") + exampleLevel.Play("left") + exampleLevel.Play("wait");
        Assert.True(Dead("firstQube"));
        Assert.True(GameObject.Find("B1").GetComponent<blockPushing>().isDead());
        Assert.False(Dead("qube(Clone)"));
        Assert.Contains("burst", line);
        // A rewind to before the break brings the block back.
        exampleLevel.Play("rewind");
        Assert.False(GameObject.Find("B1").GetComponent<blockPushing>().isDead());
        Assert.True(GameObject.Find("B1").GetComponent<BoxCollider>().enabled);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void CubesThatMeetBothBurstAndARewindBeforeThatBringsThemBack()
    {
        Play("up", "rewind", "right");
        Assert.True(Dead("firstQube"));
        Assert.True(Dead("qube(Clone)"));
        Assert.False(Body("firstQube").GetComponent<BoxCollider>().enabled);
        exampleLevel.Play("rewind");
        Assert.False(Dead("firstQube"));
        Assert.False(Dead("qube(Clone)"));
        Assert.True(Body("firstQube").GetComponent<BoxCollider>().enabled);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void RestartLeavesOnlyFirstQubeAtTheStartAndTheBlocksAtTheirStartPose()
    {
        // The rewind key does nothing outside state 3.
        Assert.StartsWith("rewind: state 1, time 0 | cubes: firstQube (0, 0.4, -4) present |", Play("rewind"));
        Assert.StartsWith("restart: state 1, time 0 | cubes: firstQube (0, 0.4, -4) present | blocks: B1 (-1, 0.5, -2), B2 (1, 0.5, -2), turret (2, 0, 0) |",
            Play("left", "rewind", "up", "up", "up", "restart"));
        Assert.Empty(Host.errors);
    }
}
