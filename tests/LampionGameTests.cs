/*
 * Plays the LampionGame scene and checks the rising lantern. It climbs at a steady pace while the
 * camera and height bar follow, and it steers between x limits. Obstacles raise its damage frame
 * and cost a life, bonuses lower the frame, and above y 105 it flies off and wins. Damage reads
 * the lantern's sequence frame, which the tests treat as its damage level.
 */
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class LampionGameTests
{
    private static uint Damage()
    {
        return Play.Obj("lampion").GetComponent<ObjectSequence>().CurrentChildIndex;
    }

    [Fact]
    public void TheLanternClimbsEveryFrameSteersWithinItsLimitsAndTheBarFollows()
    {
        Play.Start("LampionGame");
        Transform lampion = Play.Obj("lampion").transform;
        Play.Do("wait 1");
        // After 1 s the lantern is at y -0.25 and the letterbox camera at y 2.5.
        Assert.Equal(-0.25f, lampion.position.y, 3);
        Assert.Equal(2.5f, Play.Obj("letterBoxCam").transform.position.y, 3);
        // The bar maps y -2.7 to a local y of -3 and adds 3 per 103 units up, so y 100.3 gives 0.
        Assert.Equal(-3f + 3f * (lampion.position.y + 2.7f) / 103f, Play.Obj("bar").transform.localPosition.y, 3);
        Play.Do("key LeftArrow 5");
        Assert.Equal(-8.8f, lampion.position.x, 2);
        Play.Do("key RightArrow 9");
        Assert.Equal(8.8f, lampion.position.x, 2);
    }

    [Fact]
    public void AnObstaclePuffsRaisesTheDamageFrameAndCostsALife()
    {
        Play.Start("LampionGame");
        // 1.6 s to the right sets a course that meets an obstacle within the next 4 s.
        Play.Do("key RightArrow 1.6", "wait 4");
        Assert.NotNull(GameObject.Find("poof(Clone)"));
        Assert.Equal(1u, Damage());
        Assert.False(Play.Obj("heart2").activeSelf);
        Assert.Equal(1, Play.Sounds("badFX"));
        Assert.Equal(-1, Play.Result);
    }

    [Fact]
    public void TheThirdObstacleLoses()
    {
        Play.Start("LampionGame");
        // On the same course, the result is still open at 12.5 s and a loss by 12.8 s.
        Play.Do("key RightArrow 1.6", "wait 10.9");
        Assert.Equal(-1, Play.Result);
        Play.Do("wait 0.3");
        Assert.Equal(0, Play.Result);
    }

    [Fact]
    public void ABonusLowersTheDamageFrameNeverBelowZeroWithOneGoodSoundAndIsGone()
    {
        Play.Start("LampionGame");
        Play.Do("key RightArrow 1.6", "wait 1.6");
        // A collected bonus is destroyed, so Play.Obj finds nothing. With no damage yet, the frame
        // stays at 0.
        Assert.Null(Play.Obj("GlowBlue0"));
        Assert.Equal(0u, Damage());
        Play.Do("wait 2.4");
        // An obstacle then raises the frame to 1, and the next bonus brings it back to 0 with a
        // second goodFX.
        Assert.Equal(1u, Damage());
        Play.Do("wait 2.4");
        Assert.Null(Play.Obj("GlowBlue1"));
        Assert.Equal(0u, Damage());
        Assert.Equal(2, Play.Sounds("goodFX"));
    }

    [Fact]
    public void AboveY105TheLanternFliesOffAndWins2_3sLater()
    {
        Play.Start("LampionGame");
        Transform lampion = Play.Obj("lampion").transform;
        // 1 s to the left keeps the lantern on an open path. By 43.2 s it is above 105, 2.1 s
        // later it rests at 120, and the win lands at 2.3 s.
        Play.Do("key LeftArrow 1", "wait 42.2");
        Assert.True(lampion.position.y > 105f);
        Play.Do("wait 2.1");
        Assert.Equal(120f, lampion.position.y, 0);
        Assert.Equal(-1, Play.Result);
        Play.Do("wait 0.2");
        Assert.Equal(1, Play.Result);
    }
}
