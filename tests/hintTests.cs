using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static moveTests;

/// <summary>
/// Job 8: the hint.
/// </summary>
public class hintTests
{
    [Fact]
    public void TheHintPlaysItsStepsPushesItsBlockVanishesAndTheLevelRewinds()
    {
        exampleLevel.Build();
        exampleLevel.Frames(1);
        Press(KeyCode.H);
        Transform hintQube = GameObject.Find("hint(Clone)").transform.Find("hintQube"), hintBlock = GameObject.Find("hintBlock").transform;
        var stood = new List<Vector3>();
        bool rewound = false;
        while (GameObject.Find("hint(Clone)") != null)
        {
            exampleLevel.Frames(1);
            stood.Add(hintQube.position);
            rewound |= stateManager.CompareState(5);
        }
        // RJ1, LD1, FW2 and LW1 stand it on these tiles; the last walk pushes the hint block left.
        foreach (Vector3 tile in new[] { new Vector3(1, 0.9f, -4), new Vector3(0, 0.4f, -4), new Vector3(0, 0.4f, -3), new Vector3(0, 0.4f, -2), new Vector3(-1, 0.4f, -2) })
        {
            Assert.Contains(stood, p => (p - tile).magnitude < 0.01f);
        }
        Assert.Equal(new Vector3(-2, 0.5f, -2), hintBlock.position);
        Assert.True(rewound);
        Assert.Null(GameObject.Find("hintBlock"));

        Assert.StartsWith("up: state 3, time 19 | cubes: firstQube (0, 0.4, -3) present", exampleLevel.Play("up"));
        Assert.Empty(Host.errors);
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
            Assert.True(stateManager.CompareState(1));
        }
        Assert.True(inputManager.showingHint);
        Assert.Equal(new Vector3(0, 0.4f, -4), Body("firstQube").position);
        Assert.Single(Object.FindObjectsOfType<hintQubeMovement>());
        Assert.Empty(Host.errors);
    }
}
