/*
 * Checks the hint: with a script of steps in inputManager.hintSteps, pressing H spawns a
 * "hint(Clone)" object whose hintQube plays the steps, and the test samples where it stands frame
 * by frame. ShowHintAndRewind builds the level afresh on each call, so both scripts start from one
 * layout, runs frames until the hint object is gone and then checks the hint block's end position,
 * that state 5 was seen, and that the block is gone. The other test presses keys while the hint
 * shows and checks that nothing moves.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static moveTests;

/// <summary>
/// The hint.
/// </summary>
public class hintTests
{
    [Fact]
    public void TheHintPlaysItsStepsPushesItsBlockVanishesAndTheLevelRewinds()
    {
        // RJ1, LD1, FW2 and LW1 stand it on these tiles; the walk left pushes the hint block left.
        ShowHintAndRewind(exampleLevel.hintSteps, new Vector3(1, 0.9f, -4), new Vector3(0, 0.4f, -4), new Vector3(0, 0.4f, -3), new Vector3(0, 0.4f, -2), new Vector3(-1, 0.4f, -2));
        // The state, time and firstQube line match a first up on a fresh level, so the hint left
        // the real cube and clock as they were.
        Assert.StartsWith("up: state 3, time 19 | cubes: firstQube (0, 0.4, -3) present", exampleLevel.Play("up"));
        Assert.Empty(Host.errors);

        // A script that ends on the push: the block goes the last walk's way, and that walk is played out.
        ShowHintAndRewind("FW2,LW1", new Vector3(-1, 0.4f, -2));
        Assert.Empty(Host.errors);
    }

    static void ShowHintAndRewind(string steps, params Vector3[] tiles)
    {
        exampleLevel.Build();
        // The script replaces the level's hint steps and is set before the first frame and the H
        // press.
        GameObject.Find("managers").GetComponent<inputManager>().hintSteps = steps;
        exampleLevel.Frames(1);
        Press(KeyCode.H);
        // Both are found while the hint exists; the C# references stay readable after the objects
        // go, which the final position check relies on.
        Transform hintQube = GameObject.Find("hint(Clone)").transform.Find("hintQube"), hintBlock = GameObject.Find("hintBlock").transform;
        var stood = new List<Vector3>();
        bool rewound = false;
        // Runs one frame per pass with no cap, so a hint that never ends hangs the test.
        while (GameObject.Find("hint(Clone)") != null)
        {
            exampleLevel.Frames(1);
            stood.Add(hintQube.position);
            // State 5 may hold for only a few frames, so it is checked on each frame and or-ed in.
            rewound |= stateManager.CompareState(5);
        }
        foreach (Vector3 tile in tiles)
        {
            // Each tile must be hit within 0.01 of some sampled position; the order and any extra
            // positions are not checked.
            Assert.Contains(stood, p => (p - tile).magnitude < 0.01f);
        }
        // Both scripts leave the block at (-2, 0.5, -2), one tile left of the last tile (-1, 0.4,
        // -2).
        Assert.Equal(new Vector3(-2, 0.5f, -2), hintBlock.position);
        Assert.True(rewound);
        Assert.Null(GameObject.Find("hintBlock"));
    }

    [Fact]
    public void KeysDoNothingWhileTheHintShows()
    {
        exampleLevel.Build();
        exampleLevel.Frames(1);
        Press(KeyCode.H);
        foreach (KeyCode key in new[] { KeyCode.UpArrow, KeyCode.Space, KeyCode.R, KeyCode.H })
        {
            Press(key);
            // State 1 after each key shows that none of them started time.
            Assert.True(stateManager.CompareState(1));
        }
        Assert.True(inputManager.showingHint);
        Assert.Equal(new Vector3(0, 0.4f, -4), Body("firstQube").position);
        // Exactly one hint cube: the second H did not spawn another.
        Assert.Single(Object.FindObjectsOfType<hintQubeMovement>());
        Assert.Empty(Host.errors);
    }
}
