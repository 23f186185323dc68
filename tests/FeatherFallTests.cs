/*
 * Plays the FeatherFall scene with a small steering bot and checks the catching game. Three groups
 * each ask for one feather kind and a count, and a feather falls every 2 s. Catching a wanted kind
 * lights a small feather of its group, while a bad catch costs a heart. Step inspects the current
 * feather(Clone) and the main and number frames, and Until repeats Step until a condition holds,
 * so a test can chase either good or bad catches.
 */
using System;
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class FeatherFallTests
{
    private static bool Lit(int i)
    {
        // Maps the flat index 0..26 onto nine small feathers per group: group i / 9, slot i % 9.
        // For example, 20 gives small2_2.
        return Play.Obj("small" + i / 9 + "_" + i % 9).activeSelf;
    }

    /// <summary>
    /// Steers for 0.04 s: under the oldest feather if it is wanted (an unfilled group asks for
    /// it, or with asked false none does), else away from it.
    /// </summary>
    private static void Step(bool asked)
    {
        Transform aiurel = Play.Obj("aiurel").transform;
        GameObject feather = GameObject.Find("feather(Clone)");
        // d is the feather's x minus the catcher's x, so a positive d means the feather lies to
        // the right.
        float d = feather == null ? 0f : feather.transform.position.x - aiurel.position.x;
        // This is the default when no group's main frame matches the feather: with asked true the
        // feather is then unwanted, and with asked false it is wanted.
        bool wanted = !asked;
        for (int g = 0; g < 3 && feather != null; g++)
        {
            // A group matches when its main frame equals the feather's frame. Index 9*g plus its
            // number frame is that group's last small feather. With asked true the feather is
            // wanted while that feather is unlit; with asked false it is wanted only once it is
            // lit.
            if (Play.Frame("main" + g) == feather.GetComponent<ObjectSequence>().CurrentChildIndex)
            {
                wanted = asked != Lit(9 * g + (int)Play.Frame("number" + g));
            }
        }
        // The bot only waits when there is no feather, when the feather is already more than 1.1
        // below the catcher, when a wanted feather is within 0.1, or when an unwanted one is more
        // than 1.3 away.
        if (feather == null || feather.transform.position.y < aiurel.position.y - 1.1f || (wanted ? Math.Abs(d) < 0.1f : Math.Abs(d) > 1.3f))
        {
            Play.Do("wait 0.04");
            return;
        }
        // A wanted feather is chased. An unwanted one on the right is fled leftward unless x is
        // already -8 or less. An unwanted one on the left is fled rightward unless x is beyond
        // 5.2.
        bool left = wanted ? d < 0f : d > 0f ? aiurel.position.x > -8f : aiurel.position.x > 5.2f;
        Play.Do(left ? "key LeftArrow 0.04" : "key RightArrow 0.04");
    }

    private static void Until(Func<bool> done, bool asked)
    {
        // 5000 steps of 0.04 s cap a run at 200 s of game time. If done never holds, Until just
        // returns and leaves the failure to the caller's asserts.
        for (int i = 0; i < 5000; i++)
        {
            Step(asked);
            if (done())
            {
                return;
            }
        }
    }

    [Fact]
    public void ThreeDifferentKindsAreAskedWithCountsUpTo5EasyAnd9Hard()
    {
        uint most = 0;
        for (int i = 0; i < 20; i++)
        {
            // The second argument alternates the difficulty between 0 and 1, and i serves as the
            // seed. Number frames are one less than the count, so the caps are 4 easy and 8 hard.
            Play.Start("FeatherFall", i % 2, i);
            Play.Do("wait 0.02");
            Assert.Equal(3, new[] { Play.Frame("main0"), Play.Frame("main1"), Play.Frame("main2") }.Distinct().Count());
            // Index 26 is the last small feather of group 2, which no round starts with lit.
            Assert.False(Lit(26));
            uint count = new[] { Play.Frame("number0"), Play.Frame("number1"), Play.Frame("number2") }.Max();
            Assert.True(count <= 4 + 4 * (i % 2));
            most = Math.Max(most, count);
        }
        Assert.True(most > 4);
    }

    [Fact]
    public void AFeatherFallsEvery2s()
    {
        Play.Start("FeatherFall");
        Play.Do("wait 2.1");
        GameObject feather = GameObject.Find("feather(Clone)");
        // At 2.1 s the first feather has dropped below 0.5. Each later feather, checked at the
        // same offset, must be a new instance at the same height to two decimals.
        float y = feather.transform.position.y;
        Assert.True(y < 0.5f);
        for (int i = 0; i < 2; i++)
        {
            Play.Do("wait 2");
            Assert.NotSame(feather, GameObject.Find("feather(Clone)"));
            feather = GameObject.Find("feather(Clone)");
            Assert.Equal(y, feather.transform.position.y, 2);
        }
    }

    [Fact]
    public void CatchingAnAskedKindLightsTheNextSmallFeatherOfItsGroup()
    {
        Play.Start("FeatherFall");
        // Waits for exactly one lit small feather, which has to be the first of some group: index
        // 0, 9 or 18.
        Until(() => Enumerable.Range(0, 27).Count(Lit) == 1, true);
        Assert.True(Lit(0) || Lit(9) || Lit(18));
        Assert.Equal(1, Play.Sounds("goodFX"));
        Assert.Equal("down_aiurel", Play.Obj("animator").GetComponent<Animator>().state);
        Assert.NotNull(GameObject.Find("effect(Clone)"));
    }

    [Fact]
    public void AnotherKindCostsALifeAndTheThirdLoses1sLater()
    {
        Play.Start("FeatherFall");
        // heart2 goes first and heart0 last. The loss is reported 1 s after the last heart goes
        // out.
        Until(() => !Play.Obj("heart2").activeSelf, false);
        Assert.Equal("sad_aiurel", Play.Obj("animator").GetComponent<Animator>().state);
        Assert.Equal(1, Play.Sounds("badFX"));
        Until(() => !Play.Obj("heart0").activeSelf, false);
        Play.Do("wait 0.9");
        Assert.Equal(-1, Play.Result);
        Play.Do("wait 0.1");
        Assert.Equal(0, Play.Result);
    }

    [Fact]
    public void AllThreeGroupsFullWins1sLater()
    {
        Play.Start("FeatherFall");
        // All groups are full when the lit count equals each number frame plus one, summed: for
        // example, frames 2, 4 and 1 need 10 lit.
        Until(() => Enumerable.Range(0, 27).Count(Lit) == 3 + Play.Frame("number0") + Play.Frame("number1") + Play.Frame("number2"), true);
        Play.Do("wait 0.9");
        Assert.Equal(-1, Play.Result);
        Play.Do("wait 0.2");
        Assert.Equal(1, Play.Result);
    }
}
