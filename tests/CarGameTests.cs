/*
 * Plays the CarGame scene and checks the taxi's lane changes, the bar's progress to a win, and a
 * crash loss.
 */
using UnityEngine;
using Xunit;

public class CarGameTests
{
    [Fact]
    public void ArrowKeysMoveTheTaxiOneLaneAtATimeWithinTheOuterLanes()
    {
        Play.Start("CarGame");
        Transform taxi = Play.Obj("taxi").transform;
        Play.Do("key LeftArrow 0.5");
        // Each key hold moves the taxi one lane. A second Left press leaves it at -5.15, the
        // leftmost lane.
        Assert.Equal(-5.15f, taxi.position.x, 2);
        Play.Do("key LeftArrow 0.5");
        Assert.Equal(-5.15f, taxi.position.x, 2);
        Play.Do("key RightArrow 0.5");
        Assert.Equal(-1.4f, taxi.position.x, 2);
        Play.Do("key RightArrow 0.5", "key RightArrow 0.5", "key RightArrow 0.5");
        // Three more Right presses from -1.4 end at 6.12.
        Assert.Equal(6.12f, taxi.position.x, 2);
    }

    [Fact]
    public void SurvivingTheRoadFillsTheBarAndWins()
    {
        Play.Start("CarGame");
        Transform bar = Play.Obj("bar").transform;
        // After about 15 s the bar is at -2. By 30.5 s it is full at 0, while the result is still
        // -1.
        Play.Do("key LeftArrow 0.5", "wait 14.5");
        Assert.Equal(-2f, bar.localPosition.y, 1);
        Play.Do("wait 16");
        Assert.Equal(-1, Play.Result);
        Assert.Equal(0f, bar.localPosition.y, 1);
        Play.Do("wait 3");
        Assert.Equal(1, Play.Result);
    }

    [Fact]
    public void HittingAnObstacleShowsTheBangAndLosesAfterTheCrashSound()
    {
        Play.Start("CarGame");
        // Polls in 0.02 s steps, for at most 500 steps or 10 s of game time, until the bang
        // appears.
        for (int i = 0; i < 500 && GameObject.Find("bang(Clone)") == null; i++)
        {
            Play.Do("wait 0.02");
        }
        Assert.NotNull(GameObject.Find("bang(Clone)"));
        Play.Do("wait 1");
        // The loss comes between 1 s and 1.2 s after the bang appears.
        Assert.Equal(-1, Play.Result);
        Play.Do("wait 0.2");
        Assert.Equal(0, Play.Result);
    }
}
