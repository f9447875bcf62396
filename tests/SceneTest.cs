using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scene is global, as in Unity, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and runs it at 60 frames a second.
/// </summary>
public abstract class SceneTest
{
    protected const float dt = 1f / 60f;

    protected SceneTest() => Host.Clear();

    protected static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) Host.Step(dt);
    }

    protected static Transform Child(string name, Transform parent, Vector3 localPosition)
    {
        Transform child = new GameObject(name).transform;
        child.parent = parent;
        child.localPosition = localPosition;
        return child;
    }

    protected static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"expected {expected}, got {actual}");

    /// <summary>
    /// What the action writes to the console.
    /// </summary>
    protected static string ConsoleOutput(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}
