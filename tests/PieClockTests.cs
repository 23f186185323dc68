/*
 * Tests the PieClock scene: clocks that scale in over ovens, hour hands that turn 30 degrees and
 * then rest, door clicks that bake or burn pies depending on timing, lives, and a win that freezes
 * every hand. Time advances only through wait commands, so each expected value is tied to the
 * seconds elapsed since Start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PieClockTests
{
    /// <summary>
    /// Euler z is read in the range 0 to 360, so a hand turned 30 degrees clockwise from 0 reads
    /// 330.
    /// </summary>
    private static float Z(string name)
    {
        return Play.Obj(name).transform.eulerAngles.z;
    }

    private static uint Pie(int i)
    {
        return Play.Frame("pie" + i);
    }

    [Fact]
    public void EasyShowsOvensOneAndTwoHardAllFourEachClockGrowingIn()
    {
        Play.Start("PieClock");
        Transform clock = Play.Obj("clock2").transform;
        Play.Do("wait 2");
        Assert.Equal(new[] { false, true, true, false }, new[] { 0, 1, 2, 3 }.Select(i => Play.Obj("oven" + i).activeSelf));
        // clock2 is at scale 0 at 2 s, 0.4 at 2.2 s and full at 2.5 s. On hard, all four clocks
        // are full by 3.5 s.
        Assert.Equal(0f, clock.localScale.x, 2);
        Play.Do("wait 0.2");
        Assert.Equal(0.4f, clock.localScale.x, 2);
        Play.Do("wait 0.3");
        Assert.Equal(1f, clock.localScale.x, 2);
        Play.Start("PieClock", 1);
        Play.Do("wait 3.5");
        Assert.All(new[] { 0, 1, 2, 3 }, i => Assert.Equal(1f, Play.Obj("clock" + i).transform.localScale.x, 2));
    }

    [Fact]
    public void EachHourHandStepsThirtyDegreesInFourSecondsThenRests()
    {
        Play.Start("PieClock");
        Play.Do("wait 3.2");
        // At 3.2 s hour1 is halfway through its step at 345, and hour2, which started later, is at
        // 354. hour1 reaches 330 by 5.2 s, is still there at 6.8 s and reaches 300 by 10.9 s.
        Assert.Equal(345f, Z("hour1"), 1);
        Assert.Equal(354f, Z("hour2"), 1);
        Play.Do("wait 2");
        Assert.Equal(330f, Z("hour1"), 1);
        Play.Do("wait 1.6");
        Assert.Equal(330f, Z("hour1"), 1);
        Play.Do("wait 4.1");
        Assert.Equal(300f, Z("hour1"), 1);
    }

    [Fact]
    public void AClickWhileTheHandRestsBakesAGoodPieThenAFreshOneComes()
    {
        Play.Start("PieClock");
        // At 5.6 s hour1 is resting, so the pie frame becomes 1, a good pie. By 6.5 s the frame is
        // 0 again and the door is idle. A click at 11.2 s bakes again without costing a heart.
        Play.Do("wait 5.6", "click door1");
        Assert.Equal(1u, Pie(1));
        Assert.NotNull(GameObject.Find("good(Clone)"));
        Assert.Equal("down_usa_cuptor", Play.Obj("door1").GetComponent<Animator>().state);
        Play.Do("wait 0.9");
        Assert.Equal(0u, Pie(1));
        Assert.Equal("idle_usa_cuptor", Play.Obj("door1").GetComponent<Animator>().state);
        Play.Do("wait 4.7", "click door1");
        Assert.Equal(1u, Pie(1));
        Assert.True(Play.Obj("heart2").activeSelf);
    }

    [Fact]
    public void AClickAtAnotherTimeBurnsThePieAndCostsALifeTheThirdLoses()
    {
        Play.Start("PieClock");
        // A click at 2 s leaves frame 0 but costs heart2 and shows no burn effect, as does the
        // click on door2 at 3 s. Frame 2 and the burn effect appear for the click at 8 s, and that
        // third miss ends the game with 0.
        Play.Do("wait 2", "click door1");
        Assert.Equal(0u, Pie(1));
        Assert.False(Play.Obj("heart2").activeSelf);
        Play.Do("wait 1", "click door2");
        Assert.Null(GameObject.Find("burn(Clone)"));
        Assert.False(Play.Obj("heart1").activeSelf);
        Play.Do("wait 5", "click door1");
        Assert.Equal(2u, Pie(1));
        Assert.NotNull(GameObject.Find("burn(Clone)"));
        Assert.Equal(0, Play.Result);
    }

    [Theory]
    [InlineData(0, 1, 2, "wait 6", "wait 4.38", 10)]
    [InlineData(1, 0, 4, "wait 4.8", "wait 1.98", 15)]
    public void EnoughGoodPiesWinWithEveryHandStopped(int difficulty, int first, int ovens, string start, string gap, int pies)
    {
        Play.Start("PieClock", difficulty);
        Play.Do(start);
        for (int i = 0; i < pies; i++)
        {
            Assert.Equal(-1, Play.Result);
            // Doors are clicked in turn starting at first, 1.18 s apart, and after the last oven
            // of a cycle the wait is gap. A cycle therefore lasts 5.56 s on easy (1.18 + 4.38) and
            // 5.52 s on hard (3 × 1.18 + 1.98).
            Play.Do("click door" + (first + i % ovens), i % ovens == ovens - 1 ? gap : "wait 1.18");
        }
        Assert.Equal(1, Play.Result);
        float hour = Z("hour1"), minute = Z("minute1");
        // Fifty more frames must leave hour1 and minute1 exactly where they were at the win.
        for (int i = 0; i < 50; i++)
        {
            Engine.Frame();
        }
        Assert.Equal(hour, Z("hour1"));
        Assert.Equal(minute, Z("minute1"));
    }
}
