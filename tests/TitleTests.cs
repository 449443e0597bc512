/*
 * Checks the title screen's first output, its texts and ghoul, and that the title music plays
 * again after 1500 frames. It also runs Program.Main on console input and checks that Escape
 * quits.
 */
using System;
using System.IO;
using Xunit;

public class TitleTests
{
    [Fact]
    public void TitleScreenShowsTheInstructionsAndLoopsTheMusic()
    {
        Playthrough game = new Playthrough();
        string show = game.Show();
        // Frame 0 prints the scene and the title sound before the first show.
        Assert.StartsWith("0 scene Title\n0 sound title\nshow", game.Output);
        Assert.Contains("Instructions (0.00, 0.00) text=\"Right click to place your spell\\nLeft click to draw your spell\"", show);
        Assert.Contains("BigText (0.00, 0.00) text=\"\"", show);
        Assert.Contains("LittleText (0.00, 0.00) text=\"\"", show);
        Assert.Contains("Ghoul (3.00, 0.00) health=3", show);

        game.Play("1499 400 300");
        Assert.Equal(1, game.Count("sound title"));
        game.Play("1 400 300");
        // One frame after the 1499 frames, the title sound is printed a second time.
        Assert.Equal(2, game.Count("sound title"));
    }

    [Fact]
    public void EscapeQuitsAndEndsTheRun()
    {
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        StringWriter printed = new StringWriter();
        // Main reads input lines from Console.In, so the test swaps both streams and restores them
        // in finally even if Main throws.
        Console.SetIn(new StringReader("2 400 300\n1 400 300 Escape\nshow\n"));
        Console.SetOut(printed);
        try
        {
            Program.Main();
        }
        finally
        {
            Console.SetIn(input);
            Console.SetOut(output);
        }
        // Two frames plus the Escape frame end the run at frame 3, and the output ends there, so
        // nothing is printed for the show line.
        Assert.EndsWith("\n3 quit\n", printed.ToString());
    }
}
