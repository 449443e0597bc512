using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one per process, so the games run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A run of the start program, played by input lines as a player plays it.
/// </summary>
class Playthrough
{
    StringWriter output = new StringWriter();

    public Playthrough()
    {
        Program.Begin(output);
    }

    public string Output => output.ToString();

    public Playthrough Play(params string[] lines)
    {
        Array.ForEach(lines, Program.Play);
        return this;
    }

    /// <summary>
    /// What "show" prints.
    /// </summary>
    public string Show()
    {
        int start = output.GetStringBuilder().Length;
        Program.Play("show");
        return Output.Substring(start);
    }

    /// <summary>
    /// The line that "show" prints for the first active object with this name, or null.
    /// </summary>
    public string Line(string name) => Show().Split('\n').FirstOrDefault(l => l.StartsWith(name + " ("));

    public int Count(string printed) => Output.Split('\n').Count(l => l.EndsWith(" " + printed));

    /// <summary>
    /// Places a circle at screen (x, y) with a right click, then traces this part of its ring,
    /// 94 pixels out, with the left button held, and lets go.
    /// </summary>
    public Playthrough Cast(float x, float y, float part)
    {
        Play($"1 {x} {y} Mouse1", $"1 {x} {y}");
        int steps = (int)(72 * part);
        for (int k = 0; k <= steps; k++)
        {
            Play($"1 {x + 94 * MathF.Cos(k * MathF.PI / 36)} {y + 94 * MathF.Sin(k * MathF.PI / 36)} Mouse0");
        }
        return Play($"5 {x} {y}");
    }

    /// <summary>
    /// A whole ring on the title ghoul: the game starts and the first wave comes.
    /// </summary>
    public static Playthrough Started() => new Playthrough().Cast(580, 300, 1).Play("2 400 300");
}
