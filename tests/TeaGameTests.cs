/*
 * Tests the TeaGame scene: four cans, each with a cap, bag and line, and one cap open at a time.
 * OpenCaps reads which caps are rotated. Tests click bags while a cap is open or shut to check the
 * drop, steam, can swap, line tracking, lives and the win after fifteen bags.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class TeaGameTests
{
    private static uint Look(string name)
    {
        return Play.Obj(name).GetComponent<ObjectSequence>().CurrentChildIndex;
    }

    private static int[] OpenCaps()
    {
        // A cap counts as open when its z angle is above 1 degree; an open cap sits at 270.
        return Enumerable.Range(0, 4).Where(i => Play.Obj("cap" + i).transform.eulerAngles.z > 1f).ToArray();
    }

    [Fact]
    public void TheFourCansTakeDifferentLooks()
    {
        Play.Start("TeaGame");
        Play.Do("wait 0.1");
        // The four cans show distinct frames, and a cap and bag share their can's frame, checked
        // here on can2.
        Assert.Equal(4, Enumerable.Range(0, 4).Select(i => Look("can" + i)).Distinct().Count());
        Assert.Equal(Look("can2"), Look("cap2"));
        Assert.Equal(Look("can2"), Look("bag2"));
    }

    [Fact]
    public void EveryThreeSecondsOneCapOpensForTwo()
    {
        Play.Start("TeaGame");
        Play.Do("wait 0.3");
        // One cap is open at 0.3 s, none at 2.3 s and one again at 3.3 s.
        Assert.Single(OpenCaps());
        Assert.Equal(270f, Play.Obj("cap" + OpenCaps()[0]).transform.eulerAngles.z, 1);
        Play.Do("wait 2");
        Assert.Empty(OpenCaps());
        Play.Do("wait 1");
        Assert.Single(OpenCaps());
    }

    [Fact]
    public void ABagInAnOpenCanDropsWithSteamItsCanComesBackWithANewLookAndCapsOpenAgain()
    {
        Play.Start("TeaGame");
        Play.Do("wait 0.3");
        int open = OpenCaps()[0];
        string bag = "bag" + open, can = "can" + open;
        uint look = Look(can);
        // After a good click, steam shows and the bag is hidden by 0.3 s. At 1.3 s the can is down
        // at y -7.51 and no cap is open. At 2 s the can is back at -3.98 with another look, the
        // bag is back at 4.88 and a cap opens.
        Play.Do("click " + bag, "wait 0.3");
        Assert.NotNull(GameObject.Find("steam(Clone)"));
        Assert.False(Play.Obj(bag).activeSelf);
        Play.Do("wait 1");
        Assert.Equal(-7.51f, Play.Obj(can).transform.position.y, 2);
        Assert.Empty(OpenCaps());
        Play.Do("wait 0.7");
        Assert.Equal(-3.98f, Play.Obj(can).transform.position.y, 2);
        Assert.NotEqual(look, Look(can));
        Assert.Equal(4.88f, Play.Obj(bag).transform.position.y, 2);
        Assert.Single(OpenCaps());
    }

    [Fact]
    public void TheFifteenthBagWins()
    {
        Play.Start("TeaGame");
        for (int n = 0; n < 15; n++)
        {
            Assert.Equal(-1, Play.Result);
            Play.Do("wait 0.1");
            // Each round clicks the open bag 0.1 s in and lasts 2 s. The result stays -1 until the
            // fifteenth round ends.
            Play.Do("click bag" + OpenCaps()[0], "wait 1");
            Assert.Equal(-1, Play.Result);
            Play.Do("wait 0.9");
        }
        Assert.Equal(1, Play.Result);
    }

    [Fact]
    public void ABagInAShutCanCostsALifeAndTheThirdLoses()
    {
        Play.Start("TeaGame");
        Play.Do("wait 0.3");
        // The cap after the open one, wrapping from 3 to 0, is shut. Its bag stays in place, each
        // click costs a heart, and the third click ends the game with 0.
        string shut = "bag" + (OpenCaps()[0] + 1) % 4;
        Play.Do("click " + shut);
        Assert.False(Play.Obj("heart2").activeSelf);
        Assert.True(Play.Obj(shut).activeSelf);
        Play.Do("click " + shut);
        Assert.Equal(-1, Play.Result);
        Play.Do("click " + shut);
        Assert.Equal(0, Play.Result);
    }

    [Fact]
    public void TheLinesFollowTheBags()
    {
        Play.Start("TeaGame");
        Play.Do("wait 0.3");
        int open = OpenCaps()[0];
        LineRenderer line = Play.Obj("line" + open).GetComponent<LineRenderer>();
        // The line's second point starts at the bag's rest height of 4.88. After a click it
        // follows the bag: same x, y up to 0.5 above it, and below 3.5.
        Assert.Equal(4.88f, line.GetPosition(1).y, 2);
        Play.Do("click bag" + open, "wait 0.1");
        Vector3 bag = Play.Obj("bag" + open).transform.position;
        Assert.InRange(line.GetPosition(1).y, bag.y, bag.y + 0.5f);
        Assert.True(line.GetPosition(1).y < 3.5f);
        Assert.Equal(bag.x, line.GetPosition(1).x, 2);
    }
}
