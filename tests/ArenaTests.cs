/*
 * Plays the arena from a started game and checks what a player would see. ClearWave kills every
 * ghoul by calling Enemy.Hurt directly and then lets three frames pass, which is how the tests
 * step from wave to wave. The tests check four waves of growing size, a ghoul that closes in and
 * hurts the player once, the health bar's fill, a win after the fourth wave and a loss at zero
 * health.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArenaTests
{
    static GameObject[] Ghouls() => GameObject.FindGameObjectsWithTag("Enemy");

    /// <summary>
    /// Kills every ghoul through Enemy.Hurt, as a cast does, and plays on till the next wave has started.
    /// </summary>
    static void ClearWave(Playthrough run)
    {
        foreach (GameObject ghoul in Ghouls())
        {
            // ClearWave relies on 3 damage being enough to kill each ghoul, as the title ghoul's
            // health=3 suggests; a tougher ghoul would survive and the wave would not end.
            ghoul.GetComponent<Enemy>().Hurt(3);
        }
        // An input line gives the frame count, the mouse's screen x and y, then any keys held;
        // three frames with the mouse at the screen's centre give the next wave time to spawn.
        run.Play("3 400 300");
    }

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    [Fact]
    public void WavesOfOneToFourGhoulsComeFromDifferentSpawners()
    {
        Playthrough run = Playthrough.Started();
        for (int wave = 1; wave <= 4; wave++)
        {
            Assert.Equal(wave, Game.currentWave);
            // The distinct (sign of x, sign of y) pairs count the quadrants the ghouls stand in,
            // so wave 3 with ghouls at (6, 4), (-6, 4) and (6, -4) gives 3.
            Assert.Equal(wave, Ghouls().Select(g => (Mathf.Sign(g.transform.position.x), Mathf.Sign(g.transform.position.y))).Distinct().Count());
            // x squared above 30 means |x| is over about 5.48 world units, so every ghoul starts
            // well to the side of the player at the origin.
            Assert.All(Ghouls(), g => Assert.True(g.transform.position.x * g.transform.position.x > 30));
            ClearWave(run);
        }
    }

    [Fact]
    public void GhoulChasesThePlayerAndItsTouchHurtsOnceInHurtFrames()
    {
        Playthrough run = Playthrough.Started();
        Vector3 start = Ghouls()[0].transform.position;
        run.Play("50 400 300");
        Assert.Equal(1.5f, start.magnitude - Ghouls()[0].transform.position.magnitude, 1);
        // Plays one frame at a time for up to 400 frames and stops on the first frame that prints
        // the damage sound.
        for (int frame = 0; frame < 400 && run.Count("sound damage") == 0; frame++)
        {
            run.Play("1 400 300");
        }
        string player = run.Play("10 400 300").Line("Player");
        Assert.EndsWith("anim=1 health=9", player);
        // No key was held, so the player leaving the origin comes from the hit.
        Assert.DoesNotContain("(0.00, 0.00)", player);

        // Space in hurt frames neither dodges nor ends them early.
        run.Play("1 400 300 Space", "60 400 300");
        Assert.Equal(0, run.Count("sound dodge"));
        Assert.Equal(1, run.Count("sound damage"));
    }

    [Fact]
    public void HealthBarFillsToThePlayersHealthOutOfTen()
    {
        Playthrough run = Playthrough.Started();
        GameObject.FindGameObjectWithTag("Player").GetComponent<Health>().Damage(3);
        // 3 damage out of 10 leaves 7, which the bar shows as 0.7.
        Assert.Contains("HealthBar (0.00, 0.00) fill=0.7", run.Play("1 400 300").Show());
    }

    [Fact]
    public void ClearingTheLastWaveWins()
    {
        Playthrough run = Playthrough.Started();
        for (int wave = 1; wave <= 4; wave++)
        {
            Assert.False(Game.won);
            ClearWave(run);
        }
        Assert.True(Game.won);
        Assert.Contains(Text("BigText"), GameObject.Find("GameController").GetComponent<GameController>().goodEndings);
        Assert.Equal("Thanks for playing!", Text("LittleText"));
        // The ending stays as it was picked.
        string ending = Text("BigText");
        // Twenty more frames show that the ending text is not picked again each frame.
        for (int frame = 0; frame < 20; frame++)
        {
            run.Play("1 400 300");
            Assert.Equal(ending, Text("BigText"));
        }
    }

    [Fact]
    public void NoHealthLeftKillsThePlayerAndLoses()
    {
        Playthrough run = Playthrough.Started();
        GameObject.FindGameObjectWithTag("Player").GetComponent<Health>().Damage(10);
        run.Play("1 400 300");
        Assert.Equal(1, run.Count("sound die"));
        // A dead player is not active, so show prints no Player line.
        Assert.Null(run.Line("Player"));
        Assert.Contains(Text("BigText"), GameObject.Find("GameController").GetComponent<GameController>().badEndings);
        Assert.Equal("Thanks for playing!", Text("LittleText"));
    }
}
