using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in holds static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the start's scenes from typed commands, as a player does.
/// </summary>
public abstract class Play {
    static StringWriter output;
    static int read;

    // The wrist swings that make a wave, and the moves that grasp the glass, lift it and tip it.
    protected static readonly string[] Wave = { "run 10", "axis WristHorizontal 1", "run 1", "axis WristHorizontal -1", "run 1", "axis WristHorizontal 1", "run 1", "axis WristHorizontal -1", "run 1" };
    protected static readonly string[] Drink = { "run 150", "axis ElbowVertical 1", "run 40", "axis ElbowVertical 0.3", "run 40", "button ElbowToHand 1", "axis ElbowVertical 0", "axis ElbowHorizontal 1", "run 40" };

    // Starts the scene afresh and plays the commands; what was printed comes back.
    protected static string Start(string scene, params string[] commands) {
        Console.SetOut(output = new StringWriter());
        read = 0;
        Scenes.Register();
        Engine.Start(scene);
        return Then(commands);
    }

    // Plays on from where the last commands left off; what was printed since then comes back.
    protected static string Then(params string[] commands) {
        Program.Run(new StringReader(string.Join("\n", commands)));
        string printed = output.ToString().Substring(read);
        read += printed.Length;
        return printed;
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static Transform Named(string name) => Engine.Find(name).Single().transform;

    protected static object Private(object script, string field) {
        return script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script);
    }

    protected static void Near(Vector3 expected, Vector3 actual, float within = 0.05f) {
        Assert.True(Vector3.Distance(expected, actual) < within, $"{actual} is not near {expected}");
    }
}
