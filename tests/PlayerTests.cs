using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void WasdMovesThePlayerAndItFacesTheWayItMoves()
    {
        Playthrough run = Playthrough.Started();
        Assert.Equal("Player (0.38, 0.00) anim=2 health=10", run.Play("50 400 300 D").Line("Player"));
        Assert.Equal("Player (-0.23, 1.15) flipped anim=2 health=10", run.Play("100 400 300 W A").Line("Player"));
        Assert.EndsWith("flipped anim=0 health=10", run.Play("1 400 300").Line("Player"));
    }

    [Fact]
    public void SpaceDodgesFastWithoutHarmThenWaitsForTheCooldown()
    {
        Playthrough run = Playthrough.Started().Play("1 400 300 W", "1 400 300 W Space", "9 400 300 W");
        Assert.Equal(1, run.Count("sound dodge"));
        // Walking covers well under 0.2 units in these 10 frames; the dash 3.75 a second.
        Assert.StartsWith("Player (0.00, 0.7", run.Line("Player"));
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        player.GetComponent<PlayerController>().Hurt(Vector3.zero, 1);
        Assert.Equal(10, player.GetComponent<Health>().HealthRemaining);

        // The cooldown ends 20 frames and 2 seconds, 120 frames, after the dodge.
        run.Play("1 400 300", "1 400 300 Space", "105 400 300", "1 400 300 Space");
        Assert.Equal(1, run.Count("sound dodge"));
        run.Play("5 400 300", "1 400 300 Space");
        Assert.Equal(2, run.Count("sound dodge"));
    }

    [Fact]
    public void SpaceDodgesWhileACircleSlowsTime()
    {
        // At a fifth of the speed most frames have no fixed step; Space is pressed on one of them.
        Playthrough run = Playthrough.Started().Play("1 200 100 Mouse1", "3 200 100", "1 200 100 Space", "5 200 100");
        Assert.Equal(1, run.Count("sound dodge"));
    }
}
