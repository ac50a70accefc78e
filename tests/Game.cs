using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the start program as a player would, and returns what it printed.</summary>
static class Game
{
    static StringWriter output = new StringWriter();

    /// <summary>Boots the menu and plays the lines.</summary>
    public static string Start(params string[] lines)
    {
        output = new StringWriter();
        Console.SetOut(output);
        Program.Boot();
        return output + Play(lines);
    }

    /// <summary>Plays the lines, as lines of standard input; returns what they printed.</summary>
    public static string Play(params string[] lines)
    {
        int from = output.GetStringBuilder().Length;
        foreach (var line in lines)
            Program.Play(line);
        return output.ToString().Substring(from);
    }

    /// <summary>A match on these menu choices, once both players have landed.</summary>
    public static string Match(params string[] menu) => Start(menu) + Play("click:Play", "180");

    /// <summary>The key pressed and released n times, for the menu's switchers.</summary>
    public static string[] Presses(string key, int n) => Enumerable.Repeat(new[] { key, "" }, n).SelectMany(l => l).ToArray();

    /// <summary>All that was printed since the start.</summary>
    public static string Shown => output.ToString();

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static Vector3 At(string name) => GameObject.Find(name).transform.position;

    public static int Count(string prefix) => Engine.Objects.Count(o => o.name.StartsWith(prefix));

    /// <summary>Plays frames, up to a limit, until the condition holds; false if it never did.</summary>
    public static bool Until(Func<bool> condition, int frames, string line = "")
    {
        for (int i = 0; i < frames; i++)
        {
            if (condition())
                return true;
            Play(line);
        }
        return condition();
    }
}
