/*
 * Tests the PopcornCatcher scene with a small steering bot that moves the catcher in 0.04 s key
 * presses. Next picks the lower of the good and bad corn that GameObject.Find returns. Step either
 * waits or steers toward or away from that corn, and Until repeats Step until a condition holds.
 * The tests then check drop timing, the filling of small corns, sounds, animator states, lives and
 * results.
 */
using System;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class PopcornCatcherTests
{
    /// <summary>
    /// The oldest corn in the air: the lower of the oldest good and the oldest bad one.
    /// </summary>
    private static GameObject Next()
    {
        GameObject good = GameObject.Find("Popcorn(Clone)"), bad = GameObject.Find("badCorn(Clone)");
        // With no good corn, bad is returned, and it may be null. Otherwise bad is chosen only
        // when it is lower.
        return good == null || bad != null && bad.transform.position.y < good.transform.position.y ? bad : good;
    }

    /// <summary>
    /// Steers for 0.04 s: under the next corn if it is of the kind asked for, else away from it.
    /// </summary>
    private static void Step(bool good)
    {
        Transform aiurel = Play.Obj("aiurel").transform;
        GameObject corn = Next();
        float d = corn == null ? 0f : corn.transform.position.x - aiurel.position.x;
        bool wanted = corn != null && corn.name.StartsWith("Popcorn") == good;
        // Waits when there is no corn, when the corn is already more than 1.1 below the catcher,
        // when a wanted corn is within 0.1 horizontally, or when an unwanted one is more than 1.3
        // away.
        if (corn == null || corn.transform.position.y < aiurel.position.y - 1.1f || (wanted ? Math.Abs(d) < 0.1f : Math.Abs(d) > 1.3f))
        {
            Play.Do("wait 0.04");
            return;
        }
        // Moves toward a wanted corn by the sign of d. For an unwanted corn it moves away, except
        // that at x -6.8 or less it goes right instead of left, and at 7.38 or more it goes left
        // instead of right.
        bool left = wanted ? d < 0f : d > 0f ? aiurel.position.x > -6.8f : aiurel.position.x > 7.38f;
        Play.Do(left ? "key LeftArrow 0.04" : "key RightArrow 0.04");
    }

    /// <summary>
    /// Steers for the kind asked for until done, for at most 200 s.
    /// </summary>
    private static void Until(Func<bool> done, bool good)
    {
        // 5000 steps of 0.04 s give the 200 s bound. Reaching it returns without error, and the
        // test's later assertions fail instead.
        for (int i = 0; i < 5000; i++)
        {
            Step(good);
            if (done())
            {
                return;
            }
        }
    }

    [Fact]
    public void ACornFallsEvery1_5s()
    {
        Play.Start("PopcornCatcher");
        Play.Do("wait 2.6");
        GameObject corn = Next();
        // At 2.6 s a corn is below 0. Every 1.5 s after that a different corn is at the same
        // height, so drops keep a steady 1.5 s interval.
        float y = corn.transform.position.y;
        Assert.True(y < 0f);
        for (int i = 0; i < 3; i++)
        {
            Play.Do("wait 1.5");
            Assert.NotSame(corn, Next());
            corn = Next();
            Assert.Equal(y, corn.transform.position.y, 2);
        }
    }

    [Fact]
    public void AGoodCornCaughtFillsTheNextSmallCornWithItsFrameAndPlaysEating()
    {
        Play.Start("PopcornCatcher");
        // 9 is only a start value. It must be replaced by the frame of the last good corn seen
        // before smallCorn0 turns on.
        uint frame = 9;
        Until(() =>
        {
            GameObject corn = GameObject.Find("Popcorn(Clone)");
            if (Play.Obj("smallCorn0").activeSelf)
            {
                return true;
            }
            frame = corn != null ? corn.GetComponent<ObjectSequence>().CurrentChildIndex : frame;
            return false;
        }, true);
        Assert.Equal(frame, Play.Obj("smallCorn0").GetComponent<ObjectSequence>().CurrentChildIndex);
        Assert.False(Play.Obj("smallCorn1").activeSelf);
        Assert.Equal("eating_aiurel", Play.Obj("aiurel").GetComponent<Animator>().state);
        Assert.Equal(1, Play.Sounds("goodFX"));
    }

    [Fact]
    public void The24thGoodCornWins1_5sLater()
    {
        Play.Start("PopcornCatcher");
        Until(() => Play.Obj("smallCorn23").activeSelf, true);
        // The end effect appears when smallCorn23 shows, and the win follows between 1.4 and 1.5 s
        // later.
        Assert.NotNull(GameObject.Find("endEffect(Clone)"));
        Play.Do("wait 1.4");
        Assert.Equal(-1, Play.Result);
        Play.Do("wait 0.1");
        Assert.Equal(1, Play.Result);
    }

    [Fact]
    public void ABadCornCostsALifeAndPlaysBadAndTheThirdLoses()
    {
        Play.Start("PopcornCatcher");
        // Steering for bad corn, the first catch switches off heart2, sets bad_aiurel and plays
        // badFX once. Further bad catches end the game with 0 and heart0 off.
        Until(() => !Play.Obj("heart2").activeSelf, false);
        Assert.Equal("bad_aiurel", Play.Obj("aiurel").GetComponent<Animator>().state);
        Assert.Equal(1, Play.Sounds("badFX"));
        Assert.Equal(-1, Play.Result);
        Until(() => Play.Result != -1, false);
        Assert.Equal(0, Play.Result);
        Assert.False(Play.Obj("heart0").activeSelf);
    }
}
