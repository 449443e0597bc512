/*
 * Checks the spell drawing from the title screen. A right click places one circle at the mouse and
 * slows time; holding the left button stamps the stroke onto a 1024 by 1024 canvas, and letting go
 * finishes it. The traced part of the ring decides the cast: half a ring takes two health from the
 * ghoul under it and leaves a damage area that goes after a while, a quarter casts nothing, and a
 * target sprite of another size logs an error instead. A full ring on the title ghoul loads the
 * arena.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SpellTests
{
    [Fact]
    public void RightClickPlacesOneCircleAndSlowsTime()
    {
        // Screen x 580 is 180 pixels right of centre, and at 60 pixels a unit that puts the circle
        // at world (3.00, 0.00).
        Playthrough game = new Playthrough().Play("1 580 300 Mouse1", "1 580 300", "1 580 300");
        Assert.Equal(1, game.Count("sound draw"));
        Assert.StartsWith("SpellCircle (3.00, 0.00)", game.Line("SpellCircle"));
        Assert.Equal(0.204f, Time.timeScale, 3);

        // A second right click adds neither a circle nor a draw sound, and after 1000 frames time
        // runs at full speed again.
        game.Play("1 100 100 Mouse1", "1 100 100", "1000 100 100");
        Assert.Single(game.Show().Split('\n'), l => l.StartsWith("SpellCircle"));
        Assert.Equal(1, game.Count("sound draw"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void HoldingTheLeftButtonStampsTheStrokeOnTheCanvas()
    {
        // The left button is held while the mouse moves from screen x 400 to 450 along the centre
        // row.
        Playthrough game = new Playthrough().Play("1 400 300 Mouse1", "1 400 300", "1 400 300 Mouse0", "1 425 300 Mouse0", "1 450 300 Mouse0");
        DrawOnTextureController surface = GameObject.Find("Sprite_DrawingSurface").GetComponent<DrawOnTextureController>();
        Color[] canvas = surface.texture.GetPixels();
        Assert.Equal(1024 * 1024, canvas.Length);
        // The stroke runs from the canvas's centre to 50 screen pixels, 213 canvas pixels, right.
        Assert.All(new[] { 512, 600, 720 }, x => Assert.Equal(1f, canvas[512 * 1024 + x].a));
        // Column 400 lies left of where the stroke starts and column 760 lies past its end at
        // about 725, and row 600 lies below the line.
        Assert.All(new[] { 400, 760 }, x => Assert.Equal(0f, canvas[512 * 1024 + x].a));
        Assert.Equal(0f, canvas[600 * 1024 + 600].a);
        Assert.False(surface.finished);

        // A frame without Mouse0 releases the button, which finishes the drawing.
        game.Play("1 450 300");
        Assert.True(surface.finished);
    }

    [Fact]
    public void TracingHalfTheRingCastsTwoDamageThenTheAreaGoes()
    {
        Playthrough game = new Playthrough().Cast(580, 300, 0.5f);
        Assert.Equal(1, game.Count("sound fire"));
        // The ghoul's health falls from 3 to 1, so half a ring dealt 2.
        Assert.Contains("Ghoul (3.00, 0.00) health=1", game.Show());
        Assert.Null(game.Line("SpellCircle"));
        Assert.Equal(1f, Time.timeScale);

        // The damage area is still there after 40 frames and gone 20 frames later.
        Assert.NotNull(game.Play("40 400 300").Line("DamageArea"));
        Assert.Null(game.Play("20 400 300").Line("DamageArea"));
    }

    [Fact]
    public void ScoreBelowPointFourCastsNothing()
    {
        Playthrough game = new Playthrough().Cast(580, 300, 0.25f);
        Assert.Equal(0, game.Count("sound fire"));
        Assert.Contains("Ghoul (3.00, 0.00) health=3", game.Show());
        Assert.Null(game.Line("SpellCircle"));
    }

    [Fact]
    public void TargetOfAnotherSizeLogsTheErrorAndCastsNothing()
    {
        Playthrough game = new Playthrough().Play("1 580 300 Mouse1", "1 580 300");
        // A 512 by 512 target against the 1024 by 1024 canvas triggers the size check.
        GameObject.Find("Sprite_TargetCircle").GetComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(512, 512), new Rect(0, 0, 512, 512), new Vector2(0.5f, 0.5f), 128);
        game.Cast(580, 300, 1);
        Assert.Equal(1, game.Count("Target and Drawn surfaces should be the same size! Now I don't know what to do :("));
        Assert.Equal(0, game.Count("sound fire"));
        Assert.Contains("Ghoul (3.00, 0.00) health=3", game.Show());
    }

    [Fact]
    public void KillingTheTitleGhoulStartsTheGame()
    {
        Playthrough game = new Playthrough().Cast(580, 300, 1);
        Assert.Equal(1, game.Count("scene Arena"));
        Assert.Equal(1, game.Count("sound combat"));
        string[] show = game.Show().Split('\n');
        Assert.All(new[] { "BigText", "LittleText", "Instructions" }, text => Assert.Contains(text + " (0.00, 0.00) text=\"\"", show));
        Assert.Contains("HealthBar (0.00, 0.00) fill=1", show);
        Assert.Contains("Player (0.00, 0.00) anim=0 health=10", show);
        Assert.All(new[] { "Main Camera", "Canvas", "GameController", "CircleSpawner", "EnemySpawnManager" }, name => Assert.Contains(show, l => l.StartsWith(name + " (")));
        // The title ghoul at (3.00, 0.00) is gone once the arena has loaded.
        Assert.DoesNotContain(show, l => l.StartsWith("Ghoul (3.00"));
    }
}
